/*
 * Creates the score board sprite in the IngameTask group and sets it up with the ScoreBoard
 * texture, a fixed draw size and the ScoreBoard display priority.
 */
using UnityEngine;
using Common;

namespace App
{
  /// <summary>
  /// スコアボードスプライトクラス
  /// </summary>
  public class ScoreBoardSprite : SimpleSprite
  {
    /// <summary>
    /// Passed to setSize in initialize: 464 wide, 68 high.
    /// </summary>
    public static readonly Vector2 DRAW_SIZE = new Vector2(464, 68);

    /// <summary>
    /// スプライトを生成
    /// </summary>
    public static ScoreBoardSprite createSprite(MainFrame mainFrame)
    {
      // Returns null through the as cast if the manager returns another type.
      ScoreBoardSprite sprite = mainFrame.getSpriteManager().createSprite(typeof(ScoreBoardSprite), 0, (uint)Global.GroupNumber.IngameTask, null, mainFrame.getIngameGroupGameObject()) as ScoreBoardSprite;
      return sprite;
    }

    /// <summary>
    /// 初期化
    /// </summary>
    public override void initialize()
    {
      // Base setup runs before the texture, size and priority are set.
      base.initialize();

      // テクスチャを取得
      SpriteTexture spriteTexture = getMainFrame().getTextureManager().getSpriteTexture((uint)Global.TextureId.ScoreBoard);
      // テクスチャをセット
      setSpriteTexture(spriteTexture);
      setSize(DRAW_SIZE);
      setLayoutDisplayPriority((ushort)IngameCommon.DisplayPriority.ScoreBoard);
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
