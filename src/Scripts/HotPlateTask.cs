/*
 * Models the hot plate's holes and turns taps on an empty hole into new takoyaki. createTask
 * passes the plate kind through an OptionParameter, initialize reads it back and looks up the hole
 * layout, and the query methods getHolePosition, findHoleAtPosition and getHolesByNearOrder all
 * read positions from that layout. updateFrame, driven from IngameTask, runs processDoughPour,
 * which consults IngameTask's play flag, the input manager and TakoyakiManagerTask before adding a
 * takoyaki. The task is registered under TaskId.HotPlate so that getTask can find it from other
 * tasks.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace App
{
    //-----------------------------------------------------------------------------
    /// <summary>
    /// ホットプレート処理タスク.
    /// </summary>
    public class HotPlateTask : Common.TaskBase
    {
        //-------------------------------------------------------------------------
        /// <summary>
        /// オプションパラメータクラス.
        /// </summary>
        public class OptionParameter
        {
            /// <summary>
            /// Carries the plate kind from createTask to initialize, where it is read back once
            /// through getOptionParameter.
            /// </summary>
            public IngameCommon.HotPlateKind    hotPlateKind;
        }

        //-------------------------------------------------------------------------
        [SerializeField]
        private IngameCommon.HotPlateKind       m_HotPlateKind = default;
        [SerializeField]
        private IngameCommon.HotPlateKindInfo   m_HotPlateKindInfo = null;
        /// <summary>
        /// Scratch list reused by getHolesByNearOrder and cleared at the start of each call, so its
        /// contents only mean something during that call.
        /// </summary>
        private List<HoleSortWork>              m_HoleSortWorkList = new List<HoleSortWork>();

        /// <summary>
        /// コンストラクタ.
        /// </summary>
        public HotPlateTask()
        {
        }

        /// <summary>
        /// タスク作成.
        /// 関与したスプライトは全てこのタスクで削除する.
        /// </summary>
        public static HotPlateTask createTask(Common.MainFrame mainFrame, IngameCommon.HotPlateKind hotPlateKind)
        {
            OptionParameter optionParameter = new OptionParameter();
            optionParameter.hotPlateKind = hotPlateKind;

            // Registered with TaskId.HotPlate, the key getTask looks up; the option parameter is
            // what initialize later reads.
            HotPlateTask task = mainFrame.getTaskManager().createTask(typeof(HotPlateTask), (uint)Global.TaskId.HotPlate, (uint)Global.GroupNumber.IngameTask, null, null, null, optionParameter) as HotPlateTask;
            return task;
        }

        /// <summary>
        /// タスク取得.
        /// </summary>
        public static HotPlateTask getTask(Common.MainFrame mainFrame)
        {
            return mainFrame.getTaskManager().getTask((uint)Global.TaskId.HotPlate) as HotPlateTask;
        }

        /// <summary>
        /// 穴の位置を参照.
        /// </summary>
        public Vector2 getHolePosition(int holeIndex)
        {
            // Indices outside the layout return Vector2.zero instead of throwing, for example the
            // -1 that findHoleAtPosition returns when nothing is hit.
            if (holeIndex < 0 || holeIndex >= m_HotPlateKindInfo.holePositionArray.Length) {
                return Vector2.zero;
            }
            return m_HotPlateKindInfo.holePositionArray[holeIndex];
        }

        /// <summary>
        /// 開始時の初期化.
        /// </summary>
        public override void initialize()
        {
            base.initialize();

            OptionParameter optionParameter = (getOptionParameter() as OptionParameter);
            m_HotPlateKind = optionParameter.hotPlateKind;
            // All hole positions come from this info, so the query methods depend on initialize
            // having run first.
            m_HotPlateKindInfo = IngameCommon.getHotPlateKindInfo(m_HotPlateKind);
        }

        /// <summary>
        /// 終了時の解放.
        /// </summary>
        public override void release()
        {
            base.release();
        }

        /// <summary>
        /// フレーム更新.
        /// </summary>
        public void updateFrame()
        {
            processDoughPour();
        }

        /// <summary>
        /// たこ焼き生地注ぎ込みの処理.
        /// </summary>
        private void processDoughPour()
        {
            IngameTask ingameTask = IngameTask.getTask(getMainFrame());
            // Taps are ignored outside the play phase, for example while the Ready, Start or End
            // message is on screen; the following early returns also skip frames with no getTpTri
            // input and taps that hit no hole.
            if (!ingameTask.isPlayAllowing())
            {
                return;
            }

            Common.InputManager inputManager = getMainFrame().getInputManager();
            if (!inputManager.getTpTri())
            {
                return;
            }

            Vector2 tpPos = inputManager.getInGameTpPos();
            // A search radius of 0 means the tap must lie within HOT_PLATE_HOLE_HIT_RADIUS of a
            // hole centre.
            int holeIndex = findHoleAtPosition(tpPos, 0.0f);
            if (holeIndex < 0)
            {
                return;
            }

            Vector2 holePosition = m_HotPlateKindInfo.holePositionArray[holeIndex];

            // 指定穴にたこ焼きがあったらキャンセル.
            TakoyakiManagerTask takoyakiManagerTask = TakoyakiManagerTask.getTask(getMainFrame());
            // Occupancy is tested by position, around the hole centre with the same hit radius,
            // rather than by hole index.
            TakoyakiTask takoyakiTask = takoyakiManagerTask.findTakoyakiAtPosition(holePosition, IngameCommon.HOT_PLATE_HOLE_HIT_RADIUS);
            if (takoyakiTask != null)
            {
                return;
            }

            takoyakiTask = takoyakiManagerTask.addTakoyaki(holePosition);
            // Passes the hole index to the newly added takoyaki through relateToHotPlate.
            takoyakiTask.relateToHotPlate(holeIndex);

            getMainFrame().getSoundManager().playSE((int)SoundSeList.SE_NO.TANE, -1, 1.0f, 0, 1.0f);
        }

        /// <summary>
        /// 指定位置に近い穴を探索.
        /// </summary>
        public int findHoleAtPosition(Vector2 position, float searchRadius)
        {
            // Returns the nearest hole whose centre lies within searchRadius +
            // HOT_PLATE_HOLE_HIT_RADIUS of position, or -1 if none does. On equal distances the
            // lower index wins, because a later hole replaces the current one only when it is
            // strictly closer. Example: with a hit radius of 20 and searchRadius 0, holes at
            // distances 15 and 25 give the first hole, since 25 > 20.
            int foundHoleIndex = -1;
            float holeDistance = float.MaxValue;

            int holeCount = m_HotPlateKindInfo.holePositionArray.Length;
            for (int i = 0; i < holeCount; i++)
            {
                Vector2 holePosition = m_HotPlateKindInfo.holePositionArray[i];

                float distance = Vector2.Distance(position, holePosition);
                if (distance > (searchRadius + IngameCommon.HOT_PLATE_HOLE_HIT_RADIUS))
                {
                    continue;
                }

                if (foundHoleIndex >= 0)
                {
                    if (holeDistance <= distance)
                    {
                        continue;
                    }
                }

                foundHoleIndex = i;
                holeDistance = distance;
            }

            return foundHoleIndex;
        }

        /// <summary>
        /// 指定位置に近い順に穴のインデックスを並べた配列を取得.
        /// </summary>
        public int[] getHolesByNearOrder(Vector2 position)
        {
            // Every hole is included whatever its distance, so the result has one entry per hole,
            // nearest first; an empty layout yields an empty array.
            int holeCount = m_HotPlateKindInfo.holePositionArray.Length;

            m_HoleSortWorkList.Clear();

            for (int i = 0; i < holeCount; i++)
            {
                Vector2 holePosition = m_HotPlateKindInfo.holePositionArray[i];
                float distance = Vector2.Distance(position, holePosition);

                m_HoleSortWorkList.Add(new HoleSortWork(i, distance));
            }

            m_HoleSortWorkList.Sort(HoleSortWorkComparer.instance);

            int[] foundHoleArray = new int[holeCount];
            for (int i = 0; i < holeCount; i++)
            {
                HoleSortWork work = m_HoleSortWorkList[i];
                foundHoleArray[i] = work.holeIndex;
            }

            return foundHoleArray;
        }

        //-------------------------------------------------------------------------
        /// <summary>
        /// 穴ソート時の作業用構造体.
        /// </summary>
        private struct HoleSortWork
        {
            /// <summary>
            /// Pairs a hole index with its distance so that sorting by distance keeps track of the
            /// index.
            /// </summary>
            public readonly int     holeIndex;
            public readonly float   distance;

            /// <summary>
            /// コンストラクタ.
            /// </summary>
            public HoleSortWork(int holeIndex, float distance)
            {
                this.holeIndex = holeIndex;
                this.distance = distance;
            }
        }

        /// <summary>
        /// 穴ソート時の作業用の比較クラス.
        /// </summary>
        private class HoleSortWorkComparer : IComparer<HoleSortWork>
        {
            /// <summary>
            /// One shared comparer instance is used, so a sort does not allocate a new comparer.
            /// </summary>
            public static readonly HoleSortWorkComparer instance = new HoleSortWorkComparer();

            /// <summary>
            /// コンストラクタ.
            /// </summary>
            public HoleSortWorkComparer()
            {
            }

            /// <summary>
            /// 比較処理.
            /// </summary>
            public int Compare(HoleSortWork work1, HoleSortWork work2)
            {
                // Distances are truncated to int before subtracting, so for example 3.2 and 3.9
                // both become 3 and compare equal; List.Sort is not stable, so such holes may come
                // out in either order.
                return (int)work1.distance - (int)work2.distance;
            }
        }                
    }
}
