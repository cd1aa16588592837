/*
 * Builds and releases the title state's four resource groups under the TitleState group number,
 * and on start shows the saved high score in the title layout. The score comes from the Record
 * save data and is written as text once the groups are built. onStateEnd only releases the groups
 * in reverse build order.
 */
using Common;
using UnityEngine;

namespace App {
    /// <summary>
    /// 「タイトル」状態の実装クラス
    /// </summary>
    public class TitleStateImplement : StateImplementBase {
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
        public TitleStateImplement() {
        }

        /// <summary>
        /// 「タイトル」状態を取得します
        /// </summary>
        public TitleState getTitleState() {
            // Gives null if the base class's state is not a TitleState.
            return getState() as TitleState;
        }

        /// <summary>
        /// ステートがスタートした時のメソッド
        /// </summary>
        public override void onStateStart(StateManager.StateId prevStateId, object origin) {
            Debug.Log(string.Format("App.TitleStateImplement onStateStart! <- [{0}] [{1}]", prevStateId, origin));

            Global.buildGroupTexture(getMainFrame(), TEXTURE_BUILD_INFO_TABLE, (uint)Global.GroupNumber.TitleState);
            Global.buildGroupFont(getMainFrame(), FONT_BUILD_INFO_TABLE, (uint)Global.GroupNumber.TitleState);
            Global.buildGroupAnimation(getMainFrame(), ANIMATION_BUILD_INFO_TABLE, (uint)Global.GroupNumber.TitleState);
            Global.buildGroupMesh(getMainFrame(), MESH_BUILD_INFO_TABLE, (uint)Global.GroupNumber.TitleState);

            // ハイスコアを取得して表示
            {
                // The state is taken from the state manager's current state. If it is not a
                // TitleState, the cast gives null and the next line throws NullReferenceException.
                TitleState titleState = getMainFrame().getStateManager().getCurrentState() as TitleState;
                TitleLayout titleLayout = titleState.getTitleLayout();

                // The Record save data is fetched by id and typed as RecordSaveData.
                RecordSaveData recordSaveData = Global.referSaveData<RecordSaveData>(getMainFrame(), Global.SaveDataId.Record);
                // D6 pads the integer to at least six digits with leading zeros. A highScore of
                // 1234 becomes "001234", while 1234567 is shown in full.
                titleLayout.getHighScoreText().setContent(string.Format("{0:D6}", recordSaveData.highScore));
            }
        }

        /// <summary>
        /// ステートが終了する時のメソッド
        /// </summary>
        public override void onStateEnd(StateManager.StateId nextStateId, object origin) {
            Debug.Log(string.Format("App.TitleStateImplement onStateEnd! -> [{0}] [{1}]", nextStateId, origin));

            // Released mesh to texture, mirroring the build order in onStateStart.
            Global.releaseGroupMesh(getMainFrame(), (uint)Global.GroupNumber.TitleState);
            Global.releaseGroupAnimation(getMainFrame(), (uint)Global.GroupNumber.TitleState);
            Global.releaseGroupFont(getMainFrame(), (uint)Global.GroupNumber.TitleState);
            Global.releaseGroupTexture(getMainFrame(), (uint)Global.GroupNumber.TitleState);
        }

        /// <summary>
        /// ステートがアップデートしている時のメソッド
        /// </summary>
        public override void update() {
        }
    }
}
