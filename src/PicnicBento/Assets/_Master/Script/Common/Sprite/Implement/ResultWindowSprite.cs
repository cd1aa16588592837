/*
 * Creates the result window sprite in the IngameTask group and initializes it with the
 * ResultWindow texture, size auto-fit and the ResultWindow display priority. Unlike the text
 * sprites, it has no pattern to select.
 */
using UnityEngine;
using Common;

namespace App
{
  /// <summary>
  /// リザルトウィンドウスプライトクラス
  /// </summary>
  public class ResultWindowSprite : SimpleSprite
  {
    /// <summary>
    /// スプライトを生成
    /// </summary>
    public static ResultWindowSprite createSprite(MainFrame mainFrame)
    {
      // The as cast yields null if the returned sprite is of another type.
      ResultWindowSprite sprite = mainFrame.getSpriteManager().createSprite(typeof(ResultWindowSprite), 0, (uint)Global.GroupNumber.IngameTask, null, mainFrame.getIngameGroupGameObject()) as ResultWindowSprite;
      return sprite;
    }

    /// <summary>
    /// 初期化
    /// </summary>
    public override void initialize()
    {
      base.initialize();

      // Auto-fit is set before the texture, and no explicit size follows.
      this.setSpritePatternTextureSizeAutoFit(true);

      // テクスチャを取得
      SpriteTexture spriteTexture = getMainFrame().getTextureManager().getSpriteTexture((uint)Global.TextureId.ResultWindow);
      // テクスチャをセット
      setSpriteTexture(spriteTexture);
      this.setLayoutDisplayPriority((ushort)IngameCommon.DisplayPriority.ResultWindow);
    }

    /// <summary>
    /// 解放
    /// </summary>
    public override void release()
    {
      base.release();
    }
  }
}
