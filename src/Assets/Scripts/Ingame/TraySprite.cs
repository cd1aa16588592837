/*
 * Makes a tray sprite in the in-game sprite group. createSprite gets the instance from the sprite
 * manager under the in-game group object, and initialize applies the Tray texture, the fixed draw
 * size and the tray's display priority.
 */
using Common;
using UnityEngine;

namespace App {
    /// <summary>
    /// トレイスプライトクラス
    /// </summary>
    public class TraySprite : SimpleSprite {
        //! トレイの描画サイズ
        public static readonly Vector2 DRAW_SIZE = new Vector2(430, 896);

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public TraySprite() {
        }

        /// <summary>
        /// 生成
        /// </summary>
        public static new TraySprite createSprite(MainFrame mainFrame) {
            // Returns null rather than throwing if the manager's result is not a TraySprite.
            TraySprite sprite = mainFrame.getSpriteManager().createSprite(typeof(TraySprite), 0, (uint)Global.GroupNumber.IngameTask, null, mainFrame.getIngameGroupGameObject()) as TraySprite;
            return sprite;
        }

        /// <summary>
        /// 初期化
        /// </summary>
        public override void initialize() {
            base.initialize();

            SpriteTexture spriteTexture = getMainFrame().getTextureManager().getSpriteTexture((uint)Global.TextureId.Tray);
            setSpriteTexture(spriteTexture);

            setSize(DRAW_SIZE);

            // The enum is cast to ushort for setLayoutDisplayPriority.
            setLayoutDisplayPriority((ushort)IngameCommon.DisplayPriority.Tray);
        }

        /// <summary>
        /// 解放
        /// </summary>
        public override void release() {
            base.release();
        }
    }
}
