/*
 * Makes a caption sprite in the in-game sprite group. createSprite gets the instance from the
 * sprite manager under the in-game group object, and initialize gives it the TimeCaption texture,
 * its fixed draw size and its display priority.
 */
using Common;
using UnityEngine;

namespace App {
    /// <summary>
    /// タイムキャプションスプライトクラス
    /// </summary>
    public class TimeCaptionSprite : SimpleSprite {
        //! タイムキャプションの描画サイズ
        public static readonly Vector2 DRAW_SIZE = new Vector2(134, 52);

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public TimeCaptionSprite() {
        }

        /// <summary>
        /// 生成
        /// </summary>
        public static new TimeCaptionSprite createSprite(MainFrame mainFrame) {
            // Returns null rather than throwing if the manager's result is not a
            // TimeCaptionSprite.
            TimeCaptionSprite sprite = mainFrame.getSpriteManager().createSprite(typeof(TimeCaptionSprite), 0, (uint)Global.GroupNumber.IngameTask, null, mainFrame.getIngameGroupGameObject()) as TimeCaptionSprite;
            return sprite;
        }

        /// <summary>
        /// 初期化
        /// </summary>
        public override void initialize() {
            base.initialize();

            // The texture is fetched by id from the texture manager rather than created here.
            SpriteTexture spriteTexture = getMainFrame().getTextureManager().getSpriteTexture((uint)Global.TextureId.TimeCaption);
            setSpriteTexture(spriteTexture);

            setSize(DRAW_SIZE);

            // The priority enum value is cast to ushort, the type setLayoutDisplayPriority takes.
            setLayoutDisplayPriority((ushort)IngameCommon.DisplayPriority.TimeCaption);
        }

        /// <summary>
        /// 解放
        /// </summary>
        public override void release() {
            base.release();
        }
    }
}
