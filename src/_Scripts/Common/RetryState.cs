/*
 * Passes straight through to play: its update requests the Play state, so Play is entered again
 * through PlayState.onStateStart, which assigns its layouts anew. This state changes no layouts or
 * volume of its own.
 */
using UnityEngine;

namespace Common
{
    /// <summary>
    /// リトライ開始ステート
    /// </summary>
    public class RetryState : StateBase
    {
        public RetryState(StateManager stateManager) : base(stateManager, StateManager.StateId.Retry)
        { }

        public override void onStateStart(StateManager.StateId prevStateId, object origin)
        {
            Debug.Log(string.Format("Common.RetryState onStateStart! <- [{0}] [{1}]", prevStateId, origin));

            notifyStateStart(prevStateId, origin);
        }

        public override void onStateEnd(StateManager.StateId nextStateId, object origin)
        {
            Debug.Log(string.Format("Common.RetryState onStateEnd! -> [{0}] [{1}]", nextStateId, origin));

            notifyStateEnd(nextStateId, origin);
        }

        public override void update()
        {
            // ゲームプレイ開始へ戻る
            getStateManager().requestStateChange(StateManager.StateId.Play, this);

            notifyUpdate();
        }
    }
}
