/*
 * Shows the give-up confirmation popup and then waits; its update only notifies and never requests
 * a state change itself. On exit it empties the popup layer and restores full music volume unless
 * the next state is a play-pausing one.
 */
using UnityEngine;

namespace Common
{
    /// <summary>
    /// ギブアップ確認ステート
    /// </summary>
    public class GiveUpConfirmationState : StateBase
    {
        private GiveUpConfirmationLayout m_GiveUpConfirmationLayout;

        public GiveUpConfirmationState(StateManager stateManager) : base(stateManager, StateManager.StateId.GiveUpConfirmation)
        { }

        public GiveUpConfirmationLayout getGiveUpConfirmationLayout()
        {
            return m_GiveUpConfirmationLayout;
        }

        public override void onStateStart(StateManager.StateId prevStateId, object origin)
        {
            Debug.Log(string.Format("Common.GiveUpConfirmationState onStateStart! <- [{0}] [{1}]", prevStateId, origin));

            m_GiveUpConfirmationLayout = getLayoutManager().changeLayout(LayoutManager.LayoutLayer.Popup, LayoutManager.LayoutId.GiveUpConfirmation) as GiveUpConfirmationLayout;

            notifyStateStart(prevStateId, origin);
        }

        public override void onStateEnd(StateManager.StateId nextStateId, object origin)
        {
            Debug.Log(string.Format("Common.GiveUpConfirmationState onStateEnd! -> [{0}] [{1}]", nextStateId, origin));

            // PauseState halves the music cap before this popup is reached from it. The cap stays
            // at half when the next state passes isPlayPausingState and goes back to 1.0
            // otherwise.
            if (StateManager.isPlayPausingState(nextStateId) == false)
            {
                getSoundManager().setBGMMaxVolume(1.0f);
            }

            getLayoutManager().changeLayout(LayoutManager.LayoutLayer.Popup, LayoutManager.LayoutId.None);

            notifyStateEnd(nextStateId, origin);
        }

        public override void update()
        {
            notifyUpdate();
        }
    }
}
