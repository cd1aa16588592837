/*
 * Shows the retry confirmation popup; update only notifies and never requests a state change
 * itself. On exit it empties the popup layer and sets the music cap back to 1.0 unless the next
 * state passes isPlayPausingState, which keeps the half cap from PauseState while play is still
 * paused.
 */
using UnityEngine;

namespace Common
{
    /// <summary>
    /// リトライ確認ステート
    /// </summary>
    public class RetryConfirmationState : StateBase
    {
        private RetryConfirmationLayout m_RetryConfirmationLayout;

        public RetryConfirmationState(StateManager stateManager) : base(stateManager, StateManager.StateId.RetryConfirmation)
        { }

        public RetryConfirmationLayout getRetryConfirmationLayout()
        {
            return m_RetryConfirmationLayout;
        }

        public override void onStateStart(StateManager.StateId prevStateId, object origin)
        {
            Debug.Log(string.Format("Common.RetryConfirmationState onStateStart! <- [{0}] [{1}]", prevStateId, origin));

            m_RetryConfirmationLayout = getLayoutManager().changeLayout(LayoutManager.LayoutLayer.Popup, LayoutManager.LayoutId.RetryConfirmation) as RetryConfirmationLayout;

            notifyStateStart(prevStateId, origin);
        }

        public override void onStateEnd(StateManager.StateId nextStateId, object origin)
        {
            Debug.Log(string.Format("Common.RetryConfirmationState onStateEnd! -> [{0}] [{1}]", nextStateId, origin));

            if (StateManager.isPlayPausingState(nextStateId) == false)
            {
                getSoundManager().setBGMMaxVolume(1.0f);
            }

            // The popup has to be cleared here because the states that can follow, such as Retry,
            // never set the popup layer themselves.
            getLayoutManager().changeLayout(LayoutManager.LayoutLayer.Popup, LayoutManager.LayoutId.None);

            notifyStateEnd(nextStateId, origin);
        }

        public override void update()
        {
            notifyUpdate();
        }
    }
}
