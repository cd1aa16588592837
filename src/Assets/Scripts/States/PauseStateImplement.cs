/*
 * Suspends and resumes the in-game session around the pause state. On start it builds its four
 * empty resource groups and pauses task, sprite and model updates for the IngameTask group. On end
 * it resumes them only when returning to Play, and deletes the in-game task when the next state is
 * not a play-pausing one. Otherwise it leaves everything paused, then releases its own groups in
 * reverse build order.
 */
using Common;
using UnityEngine;

namespace App {
    /// <summary>
    /// 「ポーズ」状態の実装クラス
    /// </summary>
    public class PauseStateImplement : StateImplementBase {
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
        public PauseStateImplement() {
        }

        /// <summary>
        /// 「ポーズ」状態を取得します
        /// </summary>
        public PauseState getPauseState() {
            // Gives null if the base class's state is not a PauseState.
            return getState() as PauseState;
        }

        /// <summary>
        /// ステートがスタートした時のメソッド
        /// </summary>
        public override void onStateStart(StateManager.StateId prevStateId, object origin) {
            Debug.Log(string.Format("App.PauseStateImplement onStateStart! <- [{0}] [{1}]", prevStateId, origin));

            Global.buildGroupTexture(getMainFrame(), TEXTURE_BUILD_INFO_TABLE, (uint)Global.GroupNumber.PauseState);
            Global.buildGroupFont(getMainFrame(), FONT_BUILD_INFO_TABLE, (uint)Global.GroupNumber.PauseState);
            Global.buildGroupAnimation(getMainFrame(), ANIMATION_BUILD_INFO_TABLE, (uint)Global.GroupNumber.PauseState);
            Global.buildGroupMesh(getMainFrame(), MESH_BUILD_INFO_TABLE, (uint)Global.GroupNumber.PauseState);

            // Updates for the IngameTask group are paused for tasks, sprites and models alike.
            // Nothing is deleted, so play can pick up where it stopped.
            TaskManager taskManager = getMainFrame().getTaskManager();
            taskManager.pauseGroupTaskUpdate((uint)Global.GroupNumber.IngameTask);
            SpriteManager spriteManager = getMainFrame().getSpriteManager();
            spriteManager.pauseGroupSpriteUpdate((uint)Global.GroupNumber.IngameTask);
            ModelManager modelManager = getMainFrame().getModelManager();
            modelManager.pauseGroupModelUpdate((uint)Global.GroupNumber.IngameTask);
        }

        /// <summary>
        /// ステートが終了する時のメソッド
        /// </summary>
        public override void onStateEnd(StateManager.StateId nextStateId, object origin) {
            Debug.Log(string.Format("App.PauseStateImplement onStateEnd! -> [{0}] [{1}]", nextStateId, origin));

            // There are three cases. If the next state is Play, the three pauses are undone. If it
            // is neither Play nor a play-pausing state, the session is over and the in-game task
            // is deleted. If it is another play-pausing state, nothing changes here and updates
            // stay paused.
            if (nextStateId == StateManager.StateId.Play) {
                TaskManager taskManager = getMainFrame().getTaskManager();
                taskManager.resumeGroupTaskUpdate((uint)Global.GroupNumber.IngameTask);
                SpriteManager spriteManager = getMainFrame().getSpriteManager();
                spriteManager.resumeGroupSpriteUpdate((uint)Global.GroupNumber.IngameTask);
                ModelManager modelManager = getMainFrame().getModelManager();
                modelManager.resumeGroupModelUpdate((uint)Global.GroupNumber.IngameTask);
            } else if (!StateManager.isPlayPausingState(nextStateId)) {
                IngameTask task = getMainFrame().getTaskManager().getTask((uint)Global.TaskId.Ingame) as IngameTask;
                // Skipped when no task has the Ingame id or the found task is not an IngameTask.
                if (task != null) {
                    getMainFrame().getTaskManager().deleteTask(task);
                }
            }

            // Released mesh to texture, mirroring the build order in onStateStart.
            Global.releaseGroupMesh(getMainFrame(), (uint)Global.GroupNumber.PauseState);
            Global.releaseGroupAnimation(getMainFrame(), (uint)Global.GroupNumber.PauseState);
            Global.releaseGroupFont(getMainFrame(), (uint)Global.GroupNumber.PauseState);
            Global.releaseGroupTexture(getMainFrame(), (uint)Global.GroupNumber.PauseState);
        }

        /// <summary>
        /// ステートがアップデートしている時のメソッド
        /// </summary>
        public override void update() {
        }
    }
}
