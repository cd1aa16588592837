/*
 * Sets up and tears down the retry confirmation state under the RetryConfirmationState group
 * number. It builds four empty resource tables on start and releases them in reverse order on end.
 * Before releasing, onStateEnd deletes the in-game task unless StateManager.isPlayPausingState
 * accepts the next state, so the session survives only while play stays suspended.
 */
using Common;
using UnityEngine;

namespace App {
    /// <summary>
    /// 「再挑戦確認」状態の実装クラス
    /// </summary>
    public class RetryConfirmationStateImplement : StateImplementBase {
        // 構築するテクスチャグループのビルド情報テーブル
        private static readonly Global.TextureBuildInfo[] TEXTURE_BUILD_INFO_TABLE = new Global.TextureBuildInfo[0];

        // 構築するフォントグループのビルド情報テーブル
        private static readonly Global.FontBuildInfo[] FONT_BUILD_INFO_TABLE = new Global.FontBuildInfo[0];

        // 構築するアニメーショングループのビルド情報テーブル
        private static readonly Global.AnimationBuildInfo[] ANIMATION_BUILD_INFO_TABLE = new Global.AnimationBuildInfo[0];

        // 構築するメッシュグループのビルド情報テーブル
        private static readonly Global.MeshBuildInfo[] MESH_BUILD_INFO_TABLE = new Global.MeshBuildInfo[0];

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public RetryConfirmationStateImplement() {
        }

        /// <summary>
        /// 「再挑戦確認」状態を取得します
        /// </summary>
        public RetryConfirmationState getRetryConfirmationState() {
            // Gives null if the base class's state is not a RetryConfirmationState.
            return getState() as RetryConfirmationState;
        }

        /// <summary>
        /// 「再挑戦確認」レイアウトの実装クラスを取得します
        /// </summary>
        public RetryConfirmationLayoutImplement getRetryConfirmationLayoutImplement() {
            // Throws NullReferenceException if getRetryConfirmationState gives null. Gives null if
            // the layout's implementation is of another type.
            return getRetryConfirmationState().getRetryConfirmationLayout().getLayoutImplement() as RetryConfirmationLayoutImplement;
        }

        /// <summary>
        /// ステートがスタートした時のメソッド
        /// </summary>
        public override void onStateStart(StateManager.StateId prevStateId, object origin) {
            Debug.Log(string.Format("App.RetryConfirmationStateImplement onStateStart! <- [{0}] [{1}]", prevStateId, origin));

            Global.buildGroupTexture(getMainFrame(), TEXTURE_BUILD_INFO_TABLE, (uint)Global.GroupNumber.RetryConfirmationState);
            Global.buildGroupFont(getMainFrame(), FONT_BUILD_INFO_TABLE, (uint)Global.GroupNumber.RetryConfirmationState);
            Global.buildGroupAnimation(getMainFrame(), ANIMATION_BUILD_INFO_TABLE, (uint)Global.GroupNumber.RetryConfirmationState);
            Global.buildGroupMesh(getMainFrame(), MESH_BUILD_INFO_TABLE, (uint)Global.GroupNumber.RetryConfirmationState);
        }

        /// <summary>
        /// ステートが終了する時のメソッド
        /// </summary>
        public override void onStateEnd(StateManager.StateId nextStateId, object origin) {
            Debug.Log(string.Format("App.RetryConfirmationStateImplement onStateEnd! -> [{0}] [{1}]", nextStateId, origin));

            // A play-pausing next state keeps the in-game task alive so play can resume. Any other
            // next state ends the session by deleting it.
            if (!StateManager.isPlayPausingState(nextStateId)) {
                IngameTask task = getMainFrame().getTaskManager().getTask((uint)Global.TaskId.Ingame) as IngameTask;
                // Skipped when no task has that id or the found task is not an IngameTask, because
                // the as cast then yields null.
                if (task != null) {
                    getMainFrame().getTaskManager().deleteTask(task);
                }
            }

            // The state's own groups go last, in the reverse of the build order.
            Global.releaseGroupMesh(getMainFrame(), (uint)Global.GroupNumber.RetryConfirmationState);
            Global.releaseGroupAnimation(getMainFrame(), (uint)Global.GroupNumber.RetryConfirmationState);
            Global.releaseGroupFont(getMainFrame(), (uint)Global.GroupNumber.RetryConfirmationState);
            Global.releaseGroupTexture(getMainFrame(), (uint)Global.GroupNumber.RetryConfirmationState);
        }

        /// <summary>
        /// ステートがアップデートしている時のメソッド
        /// </summary>
        public override void update() {
        }
    }
}
