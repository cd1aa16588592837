/*
 * Creates the order balloon sprite under the IngameTask group and sets it up with the OrderBallon
 * texture, a fixed 420 by 326 size and its own display priority.
 */
using UnityEngine;
using Common;

namespace App
{
  /// <summary>
  /// オーダーバルーンスプライトクラス
  /// </summary>
  public class OrderBallonSprite : SimpleSprite
  {
    public static readonly Vector2 DRAW_SIZE = new Vector2(420, 326);

    /// <summary>
    /// スプライトを生成
    /// </summary>
    public static OrderBallonSprite createSprite(MainFrame mainFrame)
    {
      // Returns null through the as cast if the manager returns a different type.
      OrderBallonSprite sprite = mainFrame.getSpriteManager().createSprite(typeof(OrderBallonSprite), 0, (uint)Global.GroupNumber.IngameTask, null, mainFrame.getIngameGroupGameObject()) as OrderBallonSprite;
      return sprite;
    }

    /// <summary>
    /// 初期化
    /// </summary>
    public override void initialize()
    {
      // Base initialization runs first, then the texture, size and priority are set.
      base.initialize();

      // テクスチャを取得
      SpriteTexture spriteTexture = getMainFrame().getTextureManager().getSpriteTexture((uint)Global.TextureId.OrderBallon);
      // テクスチャをセット
      setSpriteTexture(spriteTexture);
      setSize(DRAW_SIZE);
      setLayoutDisplayPriority((ushort)IngameCommon.DisplayPriority.OrderBallon);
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
