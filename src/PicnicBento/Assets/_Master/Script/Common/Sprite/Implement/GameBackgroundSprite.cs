/*
 * Creates the in-game background sprite under the IngameTask group. In initialize it gives the
 * sprite the GameBackground texture, a fixed size and the GameBackground display priority.
 */
using UnityEngine;
using Common;

namespace App
{
  /// <summary>
  /// ゲーム背景スプライトクラス
  /// </summary>
  public class GameBackgroundSprite : SimpleSprite
  {
    /// <summary>
    /// Draw size passed to setSize: 960 wide, 1120 high.
    /// </summary>
    public static readonly Vector2 DRAW_SIZE = new Vector2(960, 1120);

    /// <summary>
    /// スプライトを生成
    /// </summary>
    public static GameBackgroundSprite createSprite(MainFrame mainFrame)
    {
      // The as cast returns null if the manager gives back another type.
      GameBackgroundSprite sprite = mainFrame.getSpriteManager().createSprite(typeof(GameBackgroundSprite), 0, (uint)Global.GroupNumber.IngameTask, null, mainFrame.getIngameGroupGameObject()) as GameBackgroundSprite;
      return sprite;
    }

    /// <summary>
    /// 初期化
    /// </summary>
    public override void initialize()
    {
      // Base setup runs first, before the texture, size and priority are set.
      base.initialize();

      // テクスチャを取得
      SpriteTexture spriteTexture = getMainFrame().getTextureManager().getSpriteTexture((uint)Global.TextureId.GameBackground);
      // テクスチャをセット
      setSpriteTexture(spriteTexture);
      setSize(DRAW_SIZE);
      setLayoutDisplayPriority((ushort)IngameCommon.DisplayPriority.GameBackground);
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
