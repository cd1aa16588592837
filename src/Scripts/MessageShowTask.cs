/*
 * Shows one message sprite for a set number of frames. showMessage picks the text pattern, loads
 * the timer and enters Showing; updateFrame counts the timer down and returns to Idling. Every
 * state change goes through changeShowState, so the sprite's visibility always follows the state.
 * IngameTask polls isShowing to decide when to move to its next step.
 */
using UnityEngine;

namespace App
{
    //-----------------------------------------------------------------------------
    /// <summary>
    /// メッセージ表示処理タスク.
    /// </summary>
    public class MessageShowTask : Common.TaskBase
    {
        //-------------------------------------------------------------------------
        /// <summary>
        /// 表示状態.
        /// </summary>
        public enum ShowState : byte
        {
            Idling = 0,
            Showing,
        }

        //-------------------------------------------------------------------------
        private MessageTextSprite           m_MessageTextSprite = null;
        private ShowState                   m_ShowState = ShowState.Idling;
        private IngameCommon.MessageTextPattern m_ShowMessageTextPattern = default;
        /// <summary>
        /// Frames left, decremented once per updateFrame while in Showing.
        /// </summary>
        private int                         m_ShowTimer = 0;

        /// <summary>
        /// コンストラクタ.
        /// </summary>
        public MessageShowTask()
        {
        }

        /// <summary>
        /// タスク作成.
        /// 関与したスプライトは全てこのタスクで削除する.
        /// </summary>
        public static MessageShowTask createTask(Common.MainFrame mainFrame)
        {
            MessageShowTask task = mainFrame.getTaskManager().createTask(typeof(MessageShowTask), 0, (uint)Global.GroupNumber.IngameTask, null, null, null, null) as MessageShowTask;
            return task;
        }

        //-------------------------------------------------------------------------
        /// <summary>
        /// メッセージ表示.
        /// </summary>
        public void showMessage(IngameCommon.MessageTextPattern messageTextPattern, int frameCount)
        {
            // Calling this while a message is already showing replaces the pattern and restarts
            // the timer.
            m_ShowMessageTextPattern = messageTextPattern;
            m_MessageTextSprite.setMessageTextPattern(m_ShowMessageTextPattern);
            m_ShowTimer = frameCount;
            changeShowState(ShowState.Showing);
        }

        /// <summary>
        /// 表示中か.
        /// </summary>
        public bool isShowing()
        {
            return m_ShowState == ShowState.Showing;
        }

        /// <summary>
        /// 表示状態を参照.
        /// </summary>
        public ShowState getShowState()
        {
            return m_ShowState;
        }

        /// <summary>
        /// 開始時の初期化.
        /// </summary>
        public override void initialize()
        {
            base.initialize();

            // The sprite has to exist before applySpriteVisible runs, which hides it because the
            // initial state is Idling.
            m_MessageTextSprite = MessageTextSprite.createSprite(getMainFrame());

            applySpriteVisible();
        }

        /// <summary>
        /// 終了時の解放.
        /// </summary>
        public override void release()
        {
            base.release();

            // The null check and reset make a repeated release harmless for the sprite.
            if (m_MessageTextSprite != null)
            {
                getMainFrame().getSpriteManager().deleteSprite(m_MessageTextSprite);
                m_MessageTextSprite = null;
            }
        }

        /// <summary>
        /// フレーム更新.
        /// </summary>
        public void updateFrame()
        {
            processShow();
        }

        /// <summary>
        /// 表示の処理.
        /// </summary>
        private void processShow()
        {
            switch (m_ShowState) {
            case ShowState.Idling:
                break;

            case ShowState.Showing:
                // 表示中.
                if (m_ShowTimer > 0) {
                    --m_ShowTimer;
                    break;
                }
                changeShowState(ShowState.Idling);
                break;
            }
        }

        /// <summary>
        /// 表示状態を変更.
        /// </summary>
        private void changeShowState(ShowState state)
        {
            m_ShowState = state;

            // Visibility is applied on every state change, so the sprite and the state cannot
            // drift apart.
            applySpriteVisible();
        }

        /// <summary>
        /// スプライトの表示状態を反映.
        /// </summary>
        private void applySpriteVisible()
        {
            bool isVisible = (m_ShowState == ShowState.Showing);
            m_MessageTextSprite.setVisible(isVisible);
        }
    }
}
