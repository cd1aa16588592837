/*
 * Starts and ends the play state and ties the in-game task's lifetime to it. onStateStart builds
 * four empty resource groups under PlayState and creates the in-game task only when the previous
 * state is not a play-pausing one. onStateEnd releases those groups in reverse order and deletes
 * the task unless the next state is play-pausing.
 */
using Common;
using UnityEngine;

namespace App {
    /// <summary>
    /// 「プレイ」状態の実装クラス
    /// </summary>
    public class PlayStateImplement : StateImplementBase {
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
        public PlayStateImplement() {
        }

        /// <summary>
        /// 「プレイ」状態を取得します
        /// </summary>
        public PlayState getPlayState() {
            // Gives null if the base class's state is not a PlayState.
            return getState() as PlayState;
        }

        /// <summary>
        /// ステートがスタートした時のメソッド
        /// </summary>
        public override void onStateStart(StateManager.StateId prevStateId, object origin) {
            Debug.Log(string.Format("App.PlayStateImplement onStateStart! <- [{0}] [{1}]", prevStateId, origin));

            Global.buildGroupTexture(getMainFrame(), TEXTURE_BUILD_INFO_TABLE, (uint)Global.GroupNumber.PlayState);
            Global.buildGroupFont(getMainFrame(), FONT_BUILD_INFO_TABLE, (uint)Global.GroupNumber.PlayState);
            Global.buildGroupAnimation(getMainFrame(), ANIMATION_BUILD_INFO_TABLE, (uint)Global.GroupNumber.PlayState);
            Global.buildGroupMesh(getMainFrame(), MESH_BUILD_INFO_TABLE, (uint)Global.GroupNumber.PlayState);

            // Coming back from a play-pausing state reuses the task kept alive during that state,
            // instead of creating a second one with the same id.
            if (!StateManager.isPlayPausingState(prevStateId)) {
                // The task is placed in the IngameTask group, the group the pause state pauses and
                // resumes. It uses the Ingame task id, which the state end handlers look up to
                // delete it.
                getMainFrame().getTaskManager().createTask(typeof(IngameTask), (uint)Global.TaskId.Ingame, (uint)Global.GroupNumber.IngameTask, null, null, null, null);
            }
        }

        /// <summary>
        /// ステートが終了する時のメソッド
        /// </summary>
        public override void onStateEnd(StateManager.StateId nextStateId, object origin) {
            Debug.Log(string.Format("App.PlayStateImplement onStateEnd! -> [{0}] [{1}]", nextStateId, origin));

            // Here the groups are released before the task check.
            Global.releaseGroupMesh(getMainFrame(), (uint)Global.GroupNumber.PlayState);
            Global.releaseGroupAnimation(getMainFrame(), (uint)Global.GroupNumber.PlayState);
            Global.releaseGroupFont(getMainFrame(), (uint)Global.GroupNumber.PlayState);
            Global.releaseGroupTexture(getMainFrame(), (uint)Global.GroupNumber.PlayState);

            // Moving into a play-pausing state keeps the task so that play can continue
            // afterwards. Any other next state deletes it.
            if (!StateManager.isPlayPausingState(nextStateId)) {
                IngameTask task = getMainFrame().getTaskManager().getTask((uint)Global.TaskId.Ingame) as IngameTask;
                if (task != null) {
                    getMainFrame().getTaskManager().deleteTask(task);
                }
            }
        }

        /// <summary>
        /// ステートがアップデートしている時のメソッド
        /// </summary>
        public override void update() {
        }
    }
}
