/*
 * Sets up and tears down the first-settings state's resources under the FirstSettingsState group
 * number. On start, four groups (texture, font, animation, mesh) are built from tables that are
 * all empty here. On end, the same groups are released in reverse order. update has no per-frame
 * work.
 */
using Common;
using UnityEngine;

namespace App {
    /// <summary>
    /// 「初回設定」状態の実装クラス
    /// </summary>
    public class FirstSettingsStateImplement : StateImplementBase {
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
        public FirstSettingsStateImplement() {
        }

        /// <summary>
        /// 「初回設定」状態を取得します
        /// </summary>
        public FirstSettingsState getFirstSettingsState() {
            // Gives null when the base class's state is not a FirstSettingsState.
            return getState() as FirstSettingsState;
        }

        /// <summary>
        /// ステートがスタートした時のメソッド
        /// </summary>
        public override void onStateStart(StateManager.StateId prevStateId, object origin) {
            // Logs the previous state id and the origin object supplied by the caller.
            Debug.Log(string.Format("App.FirstSettingsStateImplement onStateStart! <- [{0}] [{1}]", prevStateId, origin));

            // Any entries placed in the tables above are built here. Each call uses the group
            // number that onStateEnd releases, and the two must stay equal.
            Global.buildGroupTexture(getMainFrame(), TEXTURE_BUILD_INFO_TABLE, (uint)Global.GroupNumber.FirstSettingsState);
            Global.buildGroupFont(getMainFrame(), FONT_BUILD_INFO_TABLE, (uint)Global.GroupNumber.FirstSettingsState);
            Global.buildGroupAnimation(getMainFrame(), ANIMATION_BUILD_INFO_TABLE, (uint)Global.GroupNumber.FirstSettingsState);
            Global.buildGroupMesh(getMainFrame(), MESH_BUILD_INFO_TABLE, (uint)Global.GroupNumber.FirstSettingsState);
        }

        /// <summary>
        /// ステートが終了する時のメソッド
        /// </summary>
        public override void onStateEnd(StateManager.StateId nextStateId, object origin) {
            Debug.Log(string.Format("App.FirstSettingsStateImplement onStateEnd! -> [{0}] [{1}]", nextStateId, origin));

            // Release order is the reverse of build order, mesh first and texture last. Keep the
            // two in step when adding a kind of group.
            Global.releaseGroupMesh(getMainFrame(), (uint)Global.GroupNumber.FirstSettingsState);
            Global.releaseGroupAnimation(getMainFrame(), (uint)Global.GroupNumber.FirstSettingsState);
            Global.releaseGroupFont(getMainFrame(), (uint)Global.GroupNumber.FirstSettingsState);
            Global.releaseGroupTexture(getMainFrame(), (uint)Global.GroupNumber.FirstSettingsState);
        }

        /// <summary>
        /// ステートがアップデートしている時のメソッド
        /// </summary>
        public override void update() {
        }
    }
}
