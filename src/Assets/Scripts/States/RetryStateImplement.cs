/*
 * Brackets the retry state with resource setup and teardown under the RetryState group number.
 * onStateStart builds texture, font, animation and mesh groups from four tables that are all empty
 * here. onStateEnd releases those groups in the reverse order. update has no per-frame work.
 */
using Common;
using UnityEngine;

namespace App {
    /// <summary>
    /// 「再挑戦」状態の実装クラス
    /// </summary>
    public class RetryStateImplement : StateImplementBase {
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
        public RetryStateImplement() {
        }

        /// <summary>
        /// 「再挑戦」状態を取得します
        /// </summary>
        public RetryState getRetryState() {
            // Gives null if the base class's state is not a RetryState.
            return getState() as RetryState;
        }

        /// <summary>
        /// ステートがスタートした時のメソッド
        /// </summary>
        public override void onStateStart(StateManager.StateId prevStateId, object origin) {
            // Logs the previous state id and the origin object supplied by the caller.
            Debug.Log(string.Format("App.RetryStateImplement onStateStart! <- [{0}] [{1}]", prevStateId, origin));

            // Entries put in the tables above are built here. The group number has to equal the
            // one onStateEnd releases.
            Global.buildGroupTexture(getMainFrame(), TEXTURE_BUILD_INFO_TABLE, (uint)Global.GroupNumber.RetryState);
            Global.buildGroupFont(getMainFrame(), FONT_BUILD_INFO_TABLE, (uint)Global.GroupNumber.RetryState);
            Global.buildGroupAnimation(getMainFrame(), ANIMATION_BUILD_INFO_TABLE, (uint)Global.GroupNumber.RetryState);
            Global.buildGroupMesh(getMainFrame(), MESH_BUILD_INFO_TABLE, (uint)Global.GroupNumber.RetryState);
        }

        /// <summary>
        /// ステートが終了する時のメソッド
        /// </summary>
        public override void onStateEnd(StateManager.StateId nextStateId, object origin) {
            Debug.Log(string.Format("App.RetryStateImplement onStateEnd! -> [{0}] [{1}]", nextStateId, origin));

            // Released mesh first and texture last, mirroring the build order. Keep both lists
            // matched when adding a kind of group.
            Global.releaseGroupMesh(getMainFrame(), (uint)Global.GroupNumber.RetryState);
            Global.releaseGroupAnimation(getMainFrame(), (uint)Global.GroupNumber.RetryState);
            Global.releaseGroupFont(getMainFrame(), (uint)Global.GroupNumber.RetryState);
            Global.releaseGroupTexture(getMainFrame(), (uint)Global.GroupNumber.RetryState);
        }

        /// <summary>
        /// ステートがアップデートしている時のメソッド
        /// </summary>
        public override void update() {
        }
    }
}
