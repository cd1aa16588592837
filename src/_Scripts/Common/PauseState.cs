/*
 * Shows the pause popup over play and maps its buttons to the next state. Continue returns to
 * play, retry and give up go either to a confirmation state or straight on, and the sound button
 * opens sound settings. Two flags, set through the setters, decide whether retry and give up pass
 * through a confirmation first. Music is capped at half on entry and restored on exit only when
 * the next state is not a play-pausing one.
 */
using UnityEngine;

namespace Common
{
    /// <summary>
    /// 「ポーズ中の表示」ステート
    /// </summary>
    public class PauseState : StateBase
    {
        private PauseLayout m_PauseLayout;
        /// <summary>
        /// Both flags default to false, so until a setter is called retry goes straight to the
        /// Retry state and give up straight to Title.
        /// </summary>
        private bool m_RetryConfirmationEnable = false;
        private bool m_GiveUpConfirmationEnable = false;

        public PauseState(StateManager stateManager) : base(stateManager, StateManager.StateId.Pause)
        {}

        public void setRetryConfirmationEnable(bool enable)
        {
            m_RetryConfirmationEnable = enable;
        }

        public bool isRetryConfirmationEnable()
        {
            return m_RetryConfirmationEnable;
        }

        public void setGiveUpConfirmationEnable(bool enable)
        {
            m_GiveUpConfirmationEnable = enable;
        }

        public bool isGiveUpConfirmationEnable()
        {
            return m_GiveUpConfirmationEnable;
        }

        public PauseLayout getPauseLayout()
        {
            return m_PauseLayout;
        }

        public override void onStateStart(StateManager.StateId prevStateId, object origin)
        {
            Debug.Log(string.Format("Common.PauseState onStateStart! <- [{0}] [{1}]", prevStateId, origin));

            m_PauseLayout = getLayoutManager().changeLayout(LayoutManager.LayoutLayer.Popup, LayoutManager.LayoutId.Pause) as PauseLayout;

            getSoundManager().setBGMMaxVolume(0.5f);

            notifyStateStart(prevStateId, origin);
        }

        public override void onStateEnd(StateManager.StateId nextStateId, object origin)
        {
            Debug.Log(string.Format("Common.PauseState onStateEnd! -> [{0}] [{1}]", nextStateId, origin));

            getLayoutManager().changeLayout(LayoutManager.LayoutLayer.Popup, LayoutManager.LayoutId.None);

            // The cap set on entry is kept when isPlayPausingState accepts the next state and is
            // restored to 1.0 otherwise; RetryConfirmationState and GiveUpConfirmationState run
            // the same check when they exit.
            if (StateManager.isPlayPausingState(nextStateId) == false)
            {
                getSoundManager().setBGMMaxVolume(1.0f);
            }

            notifyStateEnd(nextStateId, origin);
        }

        public override void update()
        {
            // One button is handled per frame, checked in the order continue, retry, give up,
            // sound.
            if (m_PauseLayout.getContinueButton().isTap())
            {
                // 「再開」ボタンが押下された
                getStateManager().requestStateChange(StateManager.StateId.Play, m_PauseLayout.getContinueButton());
            }
            else if (m_PauseLayout.getRetryButton().isTap())
            {
                // 「リトライ」ボタンが押下された
                if (m_RetryConfirmationEnable == true)
                {
                    getStateManager().requestStateChange(StateManager.StateId.RetryConfirmation, m_PauseLayout.getRetryButton());
                }
                else
                {
                    getStateManager().requestStateChange(StateManager.StateId.Retry, m_PauseLayout.getRetryButton());
                }
            }
            else if (m_PauseLayout.getGiveUpButton().isTap())
            {
                if (m_GiveUpConfirmationEnable == true)
                {
                    getStateManager().requestStateChange(StateManager.StateId.GiveUpConfirmation, m_PauseLayout.getGiveUpButton());
                }
                else
                {
                    // With confirmation off, give up skips GiveUpConfirmation and requests Title
                    // directly.
                    getStateManager().requestStateChange(StateManager.StateId.Title, m_PauseLayout.getGiveUpButton());
                }
            }
            else if (m_PauseLayout.getSoundButton().isTap())
            {
                // 「音量設定」ボタンが押下された
                getStateManager().requestStateChange(StateManager.StateId.SoundSettings, m_PauseLayout.getSoundButton());
            }

            notifyUpdate();
        }
    }
}
