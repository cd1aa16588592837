/*
 * Registers instances by unique ID and, when their group number is non-zero, also in per-group
 * lists, and removes them through reference counting. Callers may request a specific ID below
 * 0x80000000, or pass 0 to get one from a rotating cursor over 0x80000000..0xffffffff that skips
 * IDs already in use. deleteInstance releases an instance only once its count drops to zero, and
 * marks it discarded first so that repeated or nested deletes do nothing.
 */
using System.Collections.Generic;

namespace Common
{
    /// <summary>
    /// インスタンスマネージャ
    /// </summary>
    public abstract class InstanceManager
    {
        private static readonly uint                AUTO_ASSIGN_UNIQUE_ID              = 0u;            // 一意のIDの自動割り当て

        private static readonly uint                AUTO_INCREMENT_UNIQUE_ID_TOP       = 0x80000000u;    // 自動割り当てIDの開始値
        private static readonly uint                AUTO_INCREMENT_UNIQUE_ID_END       = 0xffffffffu;    // 自動割り当てIDの終了値
        /// <summary>
        /// 1 + END - TOP wraps around in unchecked uint arithmetic to 0x80000000, the number of IDs
        /// in the automatic range.
        /// </summary>
        private static readonly uint                AUTO_INCREMENT_UNIQUE_ID_COUNT     = (1u + AUTO_INCREMENT_UNIQUE_ID_END - AUTO_INCREMENT_UNIQUE_ID_TOP);    // 自動割り当てIDの数

        private MainFrame                           m_MainFrame = null;     // メインフレーム

        private Dictionary<uint, InstanceInterface> m_InstanceMap = null;     // インスタンスマップ
        /// <summary>
        /// Register and unregister skip group number 0, so instances without a group never enter
        /// these lists.
        /// </summary>
        private Dictionary<uint, List<InstanceInterface>>   m_GroupInstanceMap = null;     // グループインスタンスマップ

        /// <summary>
        /// The cursor only moves forward and wraps, so a freed ID below it is handed out again only
        /// after the cursor comes round.
        /// </summary>
        private uint                                m_AutoIncrementUniqueId = AUTO_INCREMENT_UNIQUE_ID_TOP;    // 自動割り当てID

        public InstanceManager(MainFrame mainFrame)
        {
            m_MainFrame = mainFrame;

            m_InstanceMap = new Dictionary<uint, InstanceInterface>();
            m_GroupInstanceMap = new Dictionary<uint, List<InstanceInterface>>();
        }

        /// <summary>
        /// メインフレームの取得
        /// </summary>
        /// <returns></returns>
        public MainFrame getMainFrame()
        {
            return m_MainFrame;
        }

        /// <summary>
        /// インスタンスの削除
        /// </summary>
        /// <param name="instance"></param>
        public void deleteInstance(InstanceInterface instance)
        {
            // NULLチェック
            if (instance == null)
            {
                return;
            }

            // 削除済みチェック
            if (instance.isDiscard() == true)
            {
                // Discarded instances are ignored, so deleting an instance that has already been
                // released does not release it twice.
                return;
            }

            // 参照計数デクリメント
            instance.decrementReferenceCount();

            // まだ参照されてるかどうかのチェック
            if (instance.getReferenceCount() > 0u)
            {
                // Each delete removes one reference; an instance that still has references stays
                // registered and live.
                return;
            }

            // 削除済みとしてマーク
            instance.discard();

            // コンテンツ解放
            try
            {
                // The instance is marked discarded before release, so a deleteInstance reached
                // from inside release returns early. An exception from release is only logged, and
                // shutdown and unregistering still run.
                instance.release();
            }
            catch (System.Exception exception)
            {
                UnityEngine.Debug.LogException(exception);
            }

            // インスタンス停止
            instance.shutdown();

            // インスタンスマップから登録を解除
            unregisterInstanceFromMap(instance);
        }

        /// <summary>
        /// グループインスタンスの削除
        /// </summary>
        /// <param name="groupNumber"></param>
        public void deleteGroupInstance(uint groupNumber)
        {
            // Iterates a copy because each completed delete removes the instance from the live
            // group list. Instances still referenced elsewhere lose one reference and remain.
            List<InstanceInterface> instanceList = findGroupInstance(groupNumber);
            foreach(InstanceInterface instance in instanceList)
            {
                deleteInstance(instance);
            }
        }

        /// <summary>
        /// インスタンスの取得
        /// </summary>
        /// <param name="uniqueId"></param>
        /// <returns></returns>
        public InstanceInterface getInstance(uint uniqueId)
        {
            InstanceInterface instance = null;
            if (m_InstanceMap.ContainsKey(uniqueId))
            {
                instance = m_InstanceMap[uniqueId];
            }
            return instance;
        }

        /// <summary>
        /// グループ番号に紐づくインスタンスの取得
        /// </summary>
        /// <param name="groupNumber"></param>
        /// <returns></returns>
        public List<InstanceInterface> findGroupInstance(uint groupNumber)
        {
            // Returns a copy of the live list, which callers can iterate while deleting. For an
            // unknown group, an empty list is also stored in the group map as a side effect.
            return new List<InstanceInterface>(referGroupInstanceList(groupNumber));
        }

        /// <summary>
        /// インスタンスをマップへ登録
        /// </summary>
        /// <param name="instance"></param>
        public void registerInstanceToMap(InstanceInterface instance)
        {
            if (instance == null)
            {
                return;
            }

            uint uniqueId = instance.getUniqueId();
            // An entry already stored under this unique ID is replaced in the ID map.
            m_InstanceMap[uniqueId] = instance;

            uint groupNumber = instance.getGroupNumber();
            if (groupNumber != 0u)
            {
                List<InstanceInterface> instanceList = referGroupInstanceList(groupNumber);
                instanceList.Add(instance);
            }
        }

        /// <summary>
        /// インスタンスをマップから解除
        /// </summary>
        /// <param name="instance"></param>
        public void unregisterInstanceFromMap(InstanceInterface instance)
        {
            if (instance == null)
            {
                return;
            }

            uint uniqueId = instance.getUniqueId();
            m_InstanceMap.Remove(uniqueId);

            uint groupNumber = instance.getGroupNumber();
            if (groupNumber != 0u)
            {
                List<InstanceInterface> instanceList = referGroupInstanceList(groupNumber);
                // List.Remove removes only the first matching entry from the group list.
                instanceList.Remove(instance);
            }
        }

        /// <summary>
        /// IDを識別して返す
        /// </summary>
        /// <param name="requestUniqueId"></param>
        /// <returns></returns>
        protected uint assignUniqueId(uint requestUniqueId)
        {
            // There are three cases. A request of 0 gets an automatic ID. A request inside the
            // automatic range is refused with the error value 0x7fffffff (TOP - 1). Any other
            // request is returned unchanged, without checking whether that ID is taken.
            if (requestUniqueId == AUTO_ASSIGN_UNIQUE_ID)
            {
                // 自動で割り当てる
                if (m_InstanceMap.ContainsKey(m_AutoIncrementUniqueId) == true)
                {
                    // 未使用の番号を探す
                    for (uint i = 1u; i < AUTO_INCREMENT_UNIQUE_ID_COUNT; ++i)
                    {
                        // The loop advances the cursor at most COUNT - 1 times and stops at the
                        // first ID that is not in the map.
                        nextAssignedAutoIncrementUniqueId();
                        if (m_InstanceMap.ContainsKey(m_AutoIncrementUniqueId) == false)
                        {
                            break;
                        }
                    }
                }

                // Example: if the cursor at 0x80000005 is taken and 0x80000006 is free, the loop
                // moves the cursor to 0x80000006 and stops. This call then returns 0x80000006 and
                // leaves the cursor at 0x80000007.
                return nextAssignedAutoIncrementUniqueId();
            }
            else if (requestUniqueId >= AUTO_INCREMENT_UNIQUE_ID_TOP)
            {
                // 自動割り当ての範囲内なのでエラー
                return AUTO_INCREMENT_UNIQUE_ID_TOP - 1u;
            }

            // リクエストされたＩＤを割り当てる
            return requestUniqueId;
        }

        /// <summary>
        /// グループインスタンスリストの参照
        /// </summary>
        /// <param name="groupNumber"></param>
        /// <returns></returns>
        protected List<InstanceInterface> referGroupInstanceList(uint groupNumber)
        {
            List<InstanceInterface> instanceList = null;
            if (m_GroupInstanceMap.ContainsKey(groupNumber))
            {
                // 参照を取る
                instanceList = m_GroupInstanceMap[groupNumber];
            }
            else
            {
                // なかったので作る
                instanceList = new List<InstanceInterface>();
                // The new list is stored in the map, so later callers get the same list object,
                // and changes to it change the group map.
                m_GroupInstanceMap[groupNumber] = instanceList;
            }
            return instanceList;
        }

        /// <summary>
        /// 次に割り当てられるＩＤの取得
        /// </summary>
        /// <returns></returns>
        private uint nextAssignedAutoIncrementUniqueId()
        {
            uint result = m_AutoIncrementUniqueId;
            // The check stops the increment at END, where ++ would wrap to 0 outside the range.
            // The cursor returns to TOP instead, so 0xffffffff is followed by 0x80000000.
            if (m_AutoIncrementUniqueId < AUTO_INCREMENT_UNIQUE_ID_END)
            {
                ++m_AutoIncrementUniqueId;
            }
            else
            {
                m_AutoIncrementUniqueId = AUTO_INCREMENT_UNIQUE_ID_TOP;
            }
            return result;
        }
    }
}
