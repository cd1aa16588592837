/*
 * Pops up the most recently gained or lost score for a limited time. IngameTask.addScore calls
 * showObtainedScore, which sets the number text, makes it visible and loads a frame timer;
 * updateFrame counts the timer down and hides the text when it runs out. The text is created and
 * placed once in initialize and deleted in release.
 */
using UnityEngine;

namespace App
{
    //-----------------------------------------------------------------------------
    /// <summary>
    /// 獲得スコアＵＩ処理タスク.
    /// </summary>
    public class ObtainedScoreUITask : Common.TaskBase
    {
        //-------------------------------------------------------------------------
        public static readonly Vector2      OBTAINED_SCORE_NUMBER_DRAW_POSITION = new Vector2(422.0f, 382.0f);

        //-------------------------------------------------------------------------
        private ObtainedScoreNumberText     m_ObtainedScoreNumberText = null;
        [SerializeField]
        private int                         m_ObtainedScore = 0;
        [SerializeField]
        private bool                        m_ObtainedScoreShowing = false;
        [SerializeField]
        private int                         m_ObtainedScoreShowTimer = 0;

        /// <summary>
        /// コンストラクタ.
        /// </summary>
        public ObtainedScoreUITask()
        {
        }

        /// <summary>
        /// タスク作成.
        /// 関与したスプライトは全てこのタスクで削除する.
        /// </summary>
        public static ObtainedScoreUITask createTask(Common.MainFrame mainFrame)
        {
            ObtainedScoreUITask task = mainFrame.getTaskManager().createTask(typeof(ObtainedScoreUITask), 0, (uint)Global.GroupNumber.IngameTask, null, null, null, null) as ObtainedScoreUITask;
            return task;
        }

        //-------------------------------------------------------------------------
        /// <summary>
        /// 獲得スコアを表示.
        /// </summary>
        public void showObtainedScore(int obtainedScore, int showFrameCount)
        {
            // A new score replaces any popup that is still showing and restarts its timer.
            m_ObtainedScore = obtainedScore;
            m_ObtainedScoreNumberText.setObtainedScore(m_ObtainedScore);

            setObtainedScoreVisible(true);

            m_ObtainedScoreShowTimer = showFrameCount;
            m_ObtainedScoreShowing = true;
        }

        /// <summary>
        /// 開始時の初期化.
        /// </summary>
        public override void initialize()
        {
            base.initialize();

            m_ObtainedScoreNumberText = ObtainedScoreNumberText.createText(getMainFrame());
            // The position is set only once, because every later popup reuses the same text
            // object.
            m_ObtainedScoreNumberText.setPosition(OBTAINED_SCORE_NUMBER_DRAW_POSITION);

            // The text starts hidden until the first score arrives.
            setObtainedScoreVisible(false);
        }

        /// <summary>
        /// 終了時の解放.
        /// </summary>
        public override void release()
        {
            base.release();

            // The null check and reset make a repeated release harmless for the text.
            if (m_ObtainedScoreNumberText != null)
            {
                getMainFrame().getTextManager().deleteText(m_ObtainedScoreNumberText);
                m_ObtainedScoreNumberText = null;
            }
        }

        /// <summary>
        /// フレーム更新.
        /// </summary>
        public void updateFrame()
        {
            processObtainedScoreShow();
        }

        /// <summary>
        /// 獲得スコア表示の処理.
        /// </summary>
        private void processObtainedScoreShow()
        {
            // The showing flag stops the timer from being consulted again once the popup has been
            // hidden.
            if (!m_ObtainedScoreShowing) {
                return;
            }

            // A timer of N keeps the text visible for N decrements plus the update that sees 0.
            if (m_ObtainedScoreShowTimer > 0) {
                --m_ObtainedScoreShowTimer;
                return;
            }

            setObtainedScoreVisible(false);

            m_ObtainedScoreShowing = false;
        }

        /// <summary>
        /// 獲得スコアの表示状態を設定.
        /// </summary>
        private void setObtainedScoreVisible(bool visible)
        {
            m_ObtainedScoreNumberText.setVisible(visible);
        }
    }
}
