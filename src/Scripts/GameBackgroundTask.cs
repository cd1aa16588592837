/*
 * Owns the in-game background sprite for the task's lifetime: initialize creates it through
 * GameBackgroundSprite.createSprite and release hands it back to the sprite manager. The task is
 * registered with id 0 under the IngameTask group and defines no per-frame update of its own.
 */
using UnityEngine;

namespace App
{
    //-----------------------------------------------------------------------------
    /// <summary>
    /// ゲーム用背景処理タスク.
    /// </summary>
    public class GameBackgroundTask : Common.TaskBase
    {
        private GameBackgroundSprite m_GameBackgroundSprite = null;

        /// <summary>
        /// コンストラクタ.
        /// </summary>
        public GameBackgroundTask()
        {
        }

        /// <summary>
        /// タスク作成.
        /// 関与したスプライトは全てこのタスクで削除する.
        /// </summary>
        public static GameBackgroundTask createTask(Common.MainFrame mainFrame)
        {
            GameBackgroundTask task = mainFrame.getTaskManager().createTask(typeof(GameBackgroundTask), 0, (uint)Global.GroupNumber.IngameTask, null, null, null, null) as GameBackgroundTask;
            return task;
        }

        /// <summary>
        /// 開始時の初期化.
        /// </summary>
        public override void initialize()
        {
            base.initialize();

            // The only reference to the sprite is kept here so that release can delete it.
            m_GameBackgroundSprite = GameBackgroundSprite.createSprite(getMainFrame());
        }

        /// <summary>
        /// 終了時の解放.
        /// </summary>
        public override void release()
        {
            base.release();

            // The null check and reset make a second release a no-op for the sprite.
            if (m_GameBackgroundSprite != null) {
                getMainFrame().getSpriteManager().deleteSprite(m_GameBackgroundSprite);
                m_GameBackgroundSprite = null;
            }
        }
    }
}
