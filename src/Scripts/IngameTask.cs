/*
 * Runs one play session. It loads the in-game textures, fonts and animations under the IngameTask
 * group, creates every gameplay and UI child task, and then on each frame advances a step machine
 * and updates the children. The steps go from the Ready and Start messages through a countdown of
 * play frames, the End message and sound, and a result screen with high-score saving, to a request
 * to return to the title state. Other tasks read its play flag, remaining frames and score through
 * getTask and change the score through addScore. release deletes the children in reverse creation
 * order before freeing the group resources.
 */
using UnityEngine;

namespace App
{
    //-----------------------------------------------------------------------------
    /// <summary>
    /// ゲーム内処理タスク.
    /// </summary>
    public class IngameTask : Common.TaskBase
    {
        //-------------------------------------------------------------------------
        /// <summary>
        /// メインステップ.
        /// </summary>
        private enum MainStep : byte
        {
            PlayStartInitializing = 0,      // プレイ開始の初期化.
            PlayStartReadyMessageShowing,   // プレイ開始レディメッセージ表示中.
            PlayStartMessageShowing,        // プレイ開始メッセージ表示中.
            
            PlayProcessing,                 // プレイ中.

            PlayEndInitializing,            // プレイ終了の初期化.
            PlayEndMessageShowing,          // プレイ終了メッセージ表示中.

            ResultShowInitializing,         // リザルト表示の初期化.
            ResultShowing,                  // リザルト表示中.

            PlayFinished,                   // プレイ終了.
        };

        //-------------------------------------------------------------------------
        private static readonly int     PLAY_START_READY_MESSAGE_SHOW_FRAME_COUNT = 60;
        /// <summary>
        /// Message durations are in frames and are handed to MessageShowTask.showMessage, which
        /// counts them down in its own updateFrame.
        /// </summary>
        private static readonly int     PLAY_START_MESSAGE_SHOW_FRAME_COUNT = 60;
        private static readonly int     PLAY_END_MESSAGE_SHOW_FRAME_COUNT = 120;

        /// <summary>
        /// Built in initialize under GroupNumber.IngameTask and freed as a group in release.
        /// </summary>
        private static readonly Global.TextureBuildInfo[] TEXTURE_BUILD_INFO_TABLE = new Global.TextureBuildInfo[]
        {
            new Global.TextureBuildInfo(Global.TextureId.GameBackground),
            new Global.TextureBuildInfo(Global.TextureId.Tray),
            new Global.TextureBuildInfo(Global.TextureId.UncookedHalfBallTakoyaki),
            new Global.TextureBuildInfo(Global.TextureId.HalfFriedBallTakoyaki),
            new Global.TextureBuildInfo(Global.TextureId.FriedBallTakoyaki),
            new Global.TextureBuildInfo(Global.TextureId.CharredHalfBallTakoyaki),
            new Global.TextureBuildInfo(Global.TextureId.CharredBallTakoyaki),
            new Global.TextureBuildInfo(Global.TextureId.CookingDoneTakoyaki),
            new Global.TextureBuildInfo(Global.TextureId.Steam),
            new Global.TextureBuildInfo(Global.TextureId.BlackSmoke),
            new Global.TextureBuildInfo(Global.TextureId.OrderBallon),
            new Global.TextureBuildInfo(Global.TextureId.OrderNumber),
            new Global.TextureBuildInfo(Global.TextureId.ScoreBoard),
            new Global.TextureBuildInfo(Global.TextureId.ScoreNumber),
            new Global.TextureBuildInfo(Global.TextureId.ObtainedPlusScoreNumber),
            new Global.TextureBuildInfo(Global.TextureId.ObtainedMinusScoreNumber),
            new Global.TextureBuildInfo(Global.TextureId.TimeCaption),
            new Global.TextureBuildInfo(Global.TextureId.TimeNumber),
            new Global.TextureBuildInfo(Global.TextureId.MessageText),
            new Global.TextureBuildInfo(Global.TextureId.ResultWindow),
            new Global.TextureBuildInfo(Global.TextureId.ResultNumber),
            new Global.TextureBuildInfo(Global.TextureId.ResultText),
        };

        private static readonly Global.FontBuildInfo[] FONT_BUILD_INFO_TABLE = new Global.FontBuildInfo[]
        {
            new Global.FontBuildInfo(Global.FontId.OrderNumber),
            new Global.FontBuildInfo(Global.FontId.ScoreNumber),
            new Global.FontBuildInfo(Global.FontId.ObtainedPlusScoreNumber),
            new Global.FontBuildInfo(Global.FontId.ObtainedMinusScoreNumber),
            new Global.FontBuildInfo(Global.FontId.TimeNumber),
            new Global.FontBuildInfo(Global.FontId.ResultNumber),
        };

        private static readonly Global.AnimationBuildInfo[] ANIMATION_BUILD_INFO_TABLE = new Global.AnimationBuildInfo[]
        {
            new Global.AnimationBuildInfo(Global.AnimationId.SteamShow),
            new Global.AnimationBuildInfo(Global.AnimationId.BlackSmokeShow),
        };

        private static readonly Global.MeshBuildInfo[] MESH_BUILD_INFO_TABLE = new Global.MeshBuildInfo[]
        {
        };

        //-------------------------------------------------------------------------
        private MainStep                m_MainStep = default;
        private GameBackgroundTask      m_GameBackgroundTask = null;
        private HotPlateTask            m_HotPlateTask = null;
        private TrayManagerTask         m_TrayManagerTask = null;
        private TakoyakiManagerTask     m_TakoyakiManagerTask = null;
        private PopEffectManagerTask    m_PopEffectManagerTask = null;
        private OrderManagerTask        m_OrderManagerTask = null;
        private ScoreUITask             m_ScoreUITask = null;
        private ObtainedScoreUITask     m_ObtainedScoreUITask = null;
        private TimeUITask              m_TimeUITask = null;
        private MessageShowTask         m_MessageShowTask = null;
        private ResultShowTask          m_ResultShowTask = null;
        /// <summary>
        /// Kept within 0..IngameCommon.SCORE_MAX by addScore.
        /// </summary>
        private int                     m_CurrentScore = 0;
        /// <summary>
        /// Counts down once per update during PlayProcessing; OrderManagerTask stamps each order
        /// with it and measures service time against it.
        /// </summary>
        private int                     m_RemainingPlayFrame = 0;
        /// <summary>
        /// True only from the end of the Start message until the countdown runs out; HotPlateTask
        /// and OrderManagerTask skip their work while it is false.
        /// </summary>
        private bool                    m_PlayAllowing = false;
        /// <summary>
        /// Loaded in initialize and used in ResultShowInitializing to compare and store the high
        /// score.
        /// </summary>
        private RecordSaveData          m_RecordSaveData = null;

        /// <summary>
        /// コンストラクタ.
        /// </summary>
        public IngameTask()
        {
        }

        /// <summary>
        /// タスク取得.
        /// </summary>
        public static IngameTask getTask(Common.MainFrame mainFrame)
        {
            // The as cast yields null if the task registered under TaskId.Ingame is not an
            // IngameTask.
            return mainFrame.getTaskManager().getTask((uint)Global.TaskId.Ingame) as IngameTask;
        }

        /// <summary>
        /// 現在スコアを参照.
        /// </summary>
        public int getCurrentScore()
        {
            return m_CurrentScore;
        }

        /// <summary>
        /// スコアを加算.
        /// </summary>
        public void addScore(int score)
        {
            // Clamps the new total into 0..SCORE_MAX, so for example a score of 10 plus -30 gives
            // 0; the popup still shows the unclamped amount that was passed in.
            m_CurrentScore = Mathf.Min(Mathf.Max(m_CurrentScore + score, 0), IngameCommon.SCORE_MAX);

            m_ObtainedScoreUITask.showObtainedScore(score, IngameCommon.OBTAINED_SCORE_SHOW_FRAME_COUNT);
        }

        /// <summary>
        /// プレイ残りフレームを参照.
        /// </summary>
        public int getRemainingPlayFrame()
        {
            return m_RemainingPlayFrame;
        }

        /// <summary>
        /// プレイ許可フラグを参照.
        /// </summary>
        public bool isPlayAllowing()
        {
            return m_PlayAllowing;
        }

        /// <summary>
        /// 開始時の初期化.
        /// </summary>
        public override void initialize()
        {
            base.initialize();

            Debug.Log("App.IngameTask initialize!");

            // All four tables are built under the IngameTask group number, the same number release
            // later uses to free them, and they are built before any child task is created.
            Global.buildGroupTexture(getMainFrame(), TEXTURE_BUILD_INFO_TABLE, (uint)Global.GroupNumber.IngameTask);
            Global.buildGroupFont(getMainFrame(), FONT_BUILD_INFO_TABLE, (uint)Global.GroupNumber.IngameTask);
            Global.buildGroupAnimation(getMainFrame(), ANIMATION_BUILD_INFO_TABLE, (uint)Global.GroupNumber.IngameTask);
            Global.buildGroupMesh(getMainFrame(), MESH_BUILD_INFO_TABLE, (uint)Global.GroupNumber.IngameTask);

            // release mirrors this creation order in reverse; the hot plate uses the eight-hole
            // layout.
            m_GameBackgroundTask = GameBackgroundTask.createTask(getMainFrame());
            m_HotPlateTask = HotPlateTask.createTask(getMainFrame(), IngameCommon.HotPlateKind.EightHoles);
            m_TrayManagerTask = TrayManagerTask.createTask(getMainFrame());
            m_TakoyakiManagerTask = TakoyakiManagerTask.createTask(getMainFrame());
            m_PopEffectManagerTask = PopEffectManagerTask.createTask(getMainFrame());
            m_OrderManagerTask = OrderManagerTask.createTask(getMainFrame());
            m_ScoreUITask = ScoreUITask.createTask(getMainFrame());
            m_ObtainedScoreUITask = ObtainedScoreUITask.createTask(getMainFrame());
            m_TimeUITask = TimeUITask.createTask(getMainFrame());
            m_MessageShowTask = MessageShowTask.createTask(getMainFrame());
            m_ResultShowTask = ResultShowTask.createTask(getMainFrame());

            // Starts the step machine from its first step and resets the countdown; play stays
            // disallowed until the Start message has finished.
            m_MainStep = MainStep.PlayStartInitializing;
            m_RemainingPlayFrame = IngameCommon.PLAY_FRAME_COUNT;
            m_PlayAllowing = false;

            m_RecordSaveData = Global.referSaveData<RecordSaveData>(getMainFrame(), Global.SaveDataId.Record);
        }

        /// <summary>
        /// 終了時の解放.
        /// </summary>
        public override void release()
        {
            Debug.Log("App.IngameTask release!");

            // Children are deleted in reverse creation order, and each deletion is null-checked
            // and reset, so a task that was never created is simply skipped.
            if (m_ResultShowTask != null) {
                getMainFrame().getTaskManager().deleteTask(m_ResultShowTask);
                m_ResultShowTask = null;
            }

            if (m_MessageShowTask != null) {
                getMainFrame().getTaskManager().deleteTask(m_MessageShowTask);
                m_MessageShowTask = null;
            }

            if (m_TimeUITask != null) {
                getMainFrame().getTaskManager().deleteTask(m_TimeUITask);
                m_TimeUITask = null;
            }

            if (m_ObtainedScoreUITask != null) {
                getMainFrame().getTaskManager().deleteTask(m_ObtainedScoreUITask);
                m_ObtainedScoreUITask = null;
            }

            if (m_ScoreUITask != null) {
                getMainFrame().getTaskManager().deleteTask(m_ScoreUITask);
                m_ScoreUITask = null;
            }

            if (m_OrderManagerTask != null) {
                getMainFrame().getTaskManager().deleteTask(m_OrderManagerTask);
                m_OrderManagerTask = null;
            }

            if (m_PopEffectManagerTask != null) {
                getMainFrame().getTaskManager().deleteTask(m_PopEffectManagerTask);
                m_PopEffectManagerTask = null;
            }

            if (m_TakoyakiManagerTask != null) {
                getMainFrame().getTaskManager().deleteTask(m_TakoyakiManagerTask);
                m_TakoyakiManagerTask = null;
            }
            
            if (m_TrayManagerTask != null) {
                getMainFrame().getTaskManager().deleteTask(m_TrayManagerTask);
                m_TrayManagerTask = null;
            }

            if (m_HotPlateTask != null) {
                getMainFrame().getTaskManager().deleteTask(m_HotPlateTask);
                m_HotPlateTask = null;
            }

            if (m_GameBackgroundTask != null) {
                getMainFrame().getTaskManager().deleteTask(m_GameBackgroundTask);
                m_GameBackgroundTask = null;
            }

            // Group resources are freed only after every child task has been deleted, in reverse
            // of the order they were built.
            Global.releaseGroupMesh(getMainFrame(), (uint)Global.GroupNumber.IngameTask);
            Global.releaseGroupAnimation(getMainFrame(), (uint)Global.GroupNumber.IngameTask);
            Global.releaseGroupFont(getMainFrame(), (uint)Global.GroupNumber.IngameTask);
            Global.releaseGroupTexture(getMainFrame(), (uint)Global.GroupNumber.IngameTask);

            // base.release comes last here, whereas the child tasks call it first.
            base.release();
        }

        /// <summary>
        /// 更新処理.
        /// </summary>
        private void Update()
        {
            // processMain runs before the children, so a step change such as setting the play flag
            // is already visible to them in the same update.
            processMain();

            // Children are updated from here in a fixed order, so for example a takoyaki added by
            // the hot plate is seen by TakoyakiManagerTask in the same frame.
            m_HotPlateTask.updateFrame();
            m_TrayManagerTask.updateFrame();
            m_TakoyakiManagerTask.updateFrame();
            m_PopEffectManagerTask.updateFrame();
            m_OrderManagerTask.updateFrame();
            m_ScoreUITask.updateFrame();
            m_ObtainedScoreUITask.updateFrame();
            m_TimeUITask.updateFrame();
            m_MessageShowTask.updateFrame();
            m_ResultShowTask.updateFrame();
        }

        /// <summary>
        /// メイン処理.
        /// </summary>
        private void processMain()
        {
            switch (m_MainStep) {
            // This step lasts one update: it shows Ready and moves on at once.
            case MainStep.PlayStartInitializing:
                // プレイ開始の初期化.
                m_MessageShowTask.showMessage(IngameCommon.MessageTextPattern.Ready, PLAY_START_READY_MESSAGE_SHOW_FRAME_COUNT);
                m_MainStep = MainStep.PlayStartReadyMessageShowing;
                break;

            case MainStep.PlayStartReadyMessageShowing:
                // プレイ開始レディメッセージ表示中.
                if (m_MessageShowTask.isShowing()) {
                    break;
                }
                m_MessageShowTask.showMessage(IngameCommon.MessageTextPattern.Start, PLAY_START_MESSAGE_SHOW_FRAME_COUNT);
                m_MainStep = MainStep.PlayStartMessageShowing;
                break;

            case MainStep.PlayStartMessageShowing:
                // プレイ開始メッセージ表示中.
                if (m_MessageShowTask.isShowing()) {
                    break;
                }
                // The play flag turns on here, which is what lets taps pour dough and orders
                // appear.
                m_PlayAllowing = true;
                m_MainStep = MainStep.PlayProcessing;
                break;

            case MainStep.PlayProcessing:
                // プレイ中.
                if (m_RemainingPlayFrame > 0) {
                    --m_RemainingPlayFrame;
                } else {
                    // Play is disallowed as soon as the countdown is exhausted, one update before
                    // the End message is shown.
                    m_PlayAllowing = false;
                    m_MainStep = MainStep.PlayEndInitializing;
                    break;
                }
                break;

            case MainStep.PlayEndInitializing:
                // プレイ終了の初期化.
                m_MessageShowTask.showMessage(IngameCommon.MessageTextPattern.End, PLAY_END_MESSAGE_SHOW_FRAME_COUNT);
                // The End sound starts together with the End message.
                getMainFrame().getSoundManager().playSE((int)SoundSeList.SE_NO.END, -1, 1.0f, 0, 1.0f);
                m_MainStep = MainStep.PlayEndMessageShowing;
                break;

            case MainStep.PlayEndMessageShowing:
                // プレイ終了メッセージ表示中.
                if (m_MessageShowTask.isShowing()) {
                    break;
                }
                m_MainStep = MainStep.ResultShowInitializing;
                break;

            case MainStep.ResultShowInitializing:
                // リザルト表示の初期化.
                if (m_CurrentScore > m_RecordSaveData.highScore)
                {
                    m_RecordSaveData.highScore = m_CurrentScore;
                    m_RecordSaveData.writeBinaryFile();
                }
                // Receives the possibly updated high score, so when a new record is set both
                // values shown are equal.
                m_ResultShowTask.showResult(m_CurrentScore, m_RecordSaveData.highScore);
                m_MainStep = MainStep.ResultShowing;
                break;

            case MainStep.ResultShowing:
                // リザルト表示.
                if (m_ResultShowTask.isShowing()) {
                    break;
                }
                m_MainStep = MainStep.PlayFinished;
                break;

            case MainStep.PlayFinished:
                // プレイ終了.
                getMainFrame().getStateManager().requestStateChange(Common.StateManager.StateId.Title, this);
                break;
            }
        }
    }
}
