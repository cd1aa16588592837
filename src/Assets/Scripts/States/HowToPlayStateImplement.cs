/*
 * Runs the how-to-play state. On start it builds four tutorial textures plus empty font, animation
 * and mesh groups under the HowToPlayState group number. It then wraps each texture in a canvas
 * sprite and hands it to the current main-layer layout as a page. On end it deletes those page
 * sprites by group and releases the four resource groups in reverse build order. update does
 * nothing.
 */
using Common;
using UnityEngine;

namespace App {
    /// <summary>
    /// 「あそびかた」状態の実装クラス
    /// </summary>
    public class HowToPlayStateImplement : StateImplementBase {
        // 構築するテクスチャグループのビルド情報テーブル
        private static readonly Global.TextureBuildInfo[] TEXTURE_BUILD_INFO_TABLE = {
            new Global.TextureBuildInfo(Global.TextureId.HowToPlay1),
            new Global.TextureBuildInfo(Global.TextureId.HowToPlay2),
            new Global.TextureBuildInfo(Global.TextureId.HowToPlay3),
            new Global.TextureBuildInfo(Global.TextureId.HowToPlay4),
        };

        // 構築するフォントグループのビルド情報テーブル
        private static readonly Global.FontBuildInfo[] FONT_BUILD_INFO_TABLE = new Global.FontBuildInfo[0];

        // 構築するアニメーショングループのビルド情報テーブル
        private static readonly Global.AnimationBuildInfo[] ANIMATION_BUILD_INFO_TABLE = new Global.AnimationBuildInfo[0];

        // 構築するメッシュグループのビルド情報テーブル
        private static readonly Global.MeshBuildInfo[] MESH_BUILD_INFO_TABLE = new Global.MeshBuildInfo[0];

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public HowToPlayStateImplement() {
        }

        /// <summary>
        /// 「あそびかた」状態を取得します
        /// </summary>
        public HowToPlayState getHowToPlayState() {
            // Gives null if the base class's state is not a HowToPlayState.
            return getState() as HowToPlayState;
        }

        /// <summary>
        /// ステートがスタートした時のメソッド
        /// </summary>
        public override void onStateStart(StateManager.StateId prevStateId, object origin) {
            Debug.Log(string.Format("App.HowToPlayStateImplement onStateStart! <- [{0}] [{1}]", prevStateId, origin));

            // The four HowToPlay textures must be built here before addHowToPlayImage below
            // fetches them by id.
            Global.buildGroupTexture(getMainFrame(), TEXTURE_BUILD_INFO_TABLE, (uint)Global.GroupNumber.HowToPlayState);
            Global.buildGroupFont(getMainFrame(), FONT_BUILD_INFO_TABLE, (uint)Global.GroupNumber.HowToPlayState);
            Global.buildGroupAnimation(getMainFrame(), ANIMATION_BUILD_INFO_TABLE, (uint)Global.GroupNumber.HowToPlayState);
            Global.buildGroupMesh(getMainFrame(), MESH_BUILD_INFO_TABLE, (uint)Global.GroupNumber.HowToPlayState);

            // Pages reach the layout in this call order, and each one uses pattern index 0 of its
            // texture.
            addHowToPlayImage((uint)Global.TextureId.HowToPlay1, 0);
            addHowToPlayImage((uint)Global.TextureId.HowToPlay2, 0);
            addHowToPlayImage((uint)Global.TextureId.HowToPlay3, 0);
            addHowToPlayImage((uint)Global.TextureId.HowToPlay4, 0);
        }

        /// <summary>
        /// ステートが終了する時のメソッド
        /// </summary>
        public override void onStateEnd(StateManager.StateId nextStateId, object origin) {
            Debug.Log(string.Format("App.HowToPlayStateImplement onStateEnd! -> [{0}] [{1}]", nextStateId, origin));

            // The page sprites are removed before their textures are released at the end of this
            // method.
            getMainFrame().getSpriteManager().deleteGroupSprite((uint)Global.GroupNumber.HowToPlayState);

            // Groups are released in the reverse of the build order in onStateStart.
            Global.releaseGroupMesh(getMainFrame(), (uint)Global.GroupNumber.HowToPlayState);
            Global.releaseGroupAnimation(getMainFrame(), (uint)Global.GroupNumber.HowToPlayState);
            Global.releaseGroupFont(getMainFrame(), (uint)Global.GroupNumber.HowToPlayState);
            Global.releaseGroupTexture(getMainFrame(), (uint)Global.GroupNumber.HowToPlayState);
        }

        /// <summary>
        /// ステートがアップデートしている時のメソッド
        /// </summary>
        public override void update() {
        }

        /// <summary>
        /// 「どうやってあそぶの？」の画像描画を追加
        /// </summary>
        private void addHowToPlayImage(uint uniqueId, uint patternIndex) {
            // The direct cast throws InvalidCastException if the main-layer layout is of another
            // type, so this method needs a HowToPlayLayout to be current.
            HowToPlayLayout layout = (HowToPlayLayout)getMainFrame().getLayoutManager().getCurrentLayout(LayoutManager.LayoutLayer.Main);
            // Putting the sprite in the HowToPlayState group is what lets onStateEnd delete every
            // page with one deleteGroupSprite call.
            CanvasSprite sprite = getMainFrame().getSpriteManager().createCanvasSprite(0, (uint)Global.GroupNumber.HowToPlayState, "howToPlayImage", null, null, null);
            // uniqueId is a texture id that the caller has cast to uint.
            SpriteTexture spriteTexture = getMainFrame().getTextureManager().getSpriteTexture(uniqueId);
            sprite.setSpriteTexture(spriteTexture);
            sprite.setSpritePatternIndex(patternIndex);
            layout.addHowToPlayPage(sprite);
        }
    }
}
