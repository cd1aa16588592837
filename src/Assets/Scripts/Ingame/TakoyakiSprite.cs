/*
 * Makes a fixed-size sprite in the in-game sprite group whose texture follows a stored display
 * pattern. createSprite gets the instance from the sprite manager, parented under the in-game
 * group object. initialize sets the size and applies the texture for the current pattern.
 * setDisplayPattern stores a new pattern and reapplies the texture right away, so the image and
 * getDisplayPattern stay in step.
 */
using Common;
using UnityEngine;

namespace App {
    /// <summary>
    /// たこ焼きスプライトクラス
    /// </summary>
    public class TakoyakiSprite : SimpleSprite {
        //! たこ焼きの描画サイズ
        public static readonly Vector2 DRAW_SIZE = new Vector2(192, 192);

        //! たこ焼きの表示状態
        private IngameCommon.TakoyakiDisplayPattern m_DisplayPattern;

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public TakoyakiSprite() {
        }

        /// <summary>
        /// 生成
        /// </summary>
        public static new TakoyakiSprite createSprite(MainFrame mainFrame) {
            // The as cast gives null instead of throwing if the manager hands back some other
            // type.
            TakoyakiSprite sprite = mainFrame.getSpriteManager().createSprite(typeof(TakoyakiSprite), 0, (uint)Global.GroupNumber.IngameTask, null, mainFrame.getIngameGroupGameObject()) as TakoyakiSprite;
            return sprite;
        }

        /// <summary>
        /// 描画パターンの設定
        /// </summary>
        public void setDisplayPattern(IngameCommon.TakoyakiDisplayPattern displayPattern) {
            m_DisplayPattern = displayPattern;

            // Without this call, a pattern change made after initialize would keep showing the old
            // texture.
            applySpriteTextureAtDisplayPattern();
        }

        /// <summary>
        /// 描画パターンの取得
        /// </summary>
        public IngameCommon.TakoyakiDisplayPattern getDisplayPattern() {
            return m_DisplayPattern;
        }

        /// <summary>
        /// 初期化
        /// </summary>
        public override void initialize() {
            base.initialize();

            setSize(DRAW_SIZE);

            // If no pattern has been set yet, the field still holds the enum's default value, so
            // that pattern's texture is applied.
            applySpriteTextureAtDisplayPattern();
        }

        /// <summary>
        /// 解放
        /// </summary>
        public override void release() {
            base.release();
        }

        //==========================================================
        /// <summary>
        /// プライベート関数
        /// </summary>

        /// <summary>
        /// 描画パターンに基づいたスプライトテクスチャを適用
        /// </summary>
        void applySpriteTextureAtDisplayPattern() {
            // The pattern maps to a display-info entry whose textureId picks the texture; the id
            // is cast to uint for the texture manager's lookup.
            IngameCommon.TakoyakiDisplayInfo takoyakiDisplayInfo = IngameCommon.getTakoyakiDisplayInfo(m_DisplayPattern);
            SpriteTexture spriteTexture = getMainFrame().getTextureManager().getSpriteTexture((uint)takoyakiDisplayInfo.textureId);
            setSpriteTexture(spriteTexture);
        }
    }
}
