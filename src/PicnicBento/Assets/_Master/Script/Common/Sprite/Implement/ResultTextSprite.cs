/*
 * An in-game sprite that shows one pattern of the ResultText texture, picked by a
 * ResultTextPattern. setResultTextPattern stores the pattern and applies it as the sprite pattern
 * index right away. initialize turns on size auto-fit before setting the texture and display
 * priority, with no fixed size.
 */
using UnityEngine;
using Common;

namespace App
{
  /// <summary>
  /// リザルトテキストスプライトクラス
  /// </summary>
  public class ResultTextSprite : SimpleSprite
  {
    /// <summary>
    /// Only setResultTextPattern changes it; getResultTextPattern returns the value last set.
    /// </summary>
    private IngameCommon.ResultTextPattern m_ResultTextPattern;

    /// <summary>
    /// スプライトを生成
    /// </summary>
    public static ResultTextSprite createSprite(MainFrame mainFrame)
    {
      ResultTextSprite sprite = mainFrame.getSpriteManager().createSprite(typeof(ResultTextSprite), 0, (uint)Global.GroupNumber.IngameTask, null, mainFrame.getIngameGroupGameObject()) as ResultTextSprite;
      return sprite;
    }

    /// <summary>
    /// リザルトテキストパターンを設定
    /// </summary> 
    public void setResultTextPattern(IngameCommon.ResultTextPattern resultTextPattern)
    {
      m_ResultTextPattern = resultTextPattern;
      this.applySpritePatternIndex();
    }

    /// <summary>
    /// リザルトテキストパターンを取得
    /// </summary> 
    public IngameCommon.ResultTextPattern getResultTextPattern()
    {
      return m_ResultTextPattern;
    }

    /// <summary>
    /// 初期化
    /// </summary>
    public override void initialize()
    {
      base.initialize();

      // Enabled ahead of setSpriteTexture, and no setSize call follows.
      this.setSpritePatternTextureSizeAutoFit(true);

      // テクスチャを取得
      SpriteTexture spriteTexture = getMainFrame().getTextureManager().getSpriteTexture((uint)Global.TextureId.ResultText);
      // テクスチャをセット
      setSpriteTexture(spriteTexture);
      this.setLayoutDisplayPriority((ushort)IngameCommon.DisplayPriority.ResultText);
    }

    /// <summary>
    /// 解放
    /// </summary>
    public override void release()
    {
      base.release();
    }

    /// <summary>
    /// パターンインデックスを適用
    /// </summary>
    private void applySpritePatternIndex()
    {
      // Cast to byte and then widened, so only the low eight bits reach the index. For example, a
      // pattern of 2 becomes index 2.
      uint spritePatternIndex = (byte)this.m_ResultTextPattern; /* 都合上、キャスト */
      setSpritePatternIndex(spritePatternIndex);
    }
  }
}
