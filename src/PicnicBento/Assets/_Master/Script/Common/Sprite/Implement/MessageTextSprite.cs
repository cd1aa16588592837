/*
 * An in-game sprite that shows one pattern of the MessageText texture, chosen by a
 * MessageTextPattern. setMessageTextPattern stores the pattern and immediately turns it into the
 * sprite's pattern index. initialize enables size auto-fit and sets the texture and display
 * priority instead of a fixed size.
 */
using UnityEngine;
using Common;

namespace App
{
  /// <summary>
  /// メッセージテキストスプライトクラス
  /// </summary>
  public class MessageTextSprite : SimpleSprite
  {
    /// <summary>
    /// Kept so getMessageTextPattern can return the value last set; it changes only through
    /// setMessageTextPattern.
    /// </summary>
    private IngameCommon.MessageTextPattern m_MessageTextPattern;

    /// <summary>
    /// スプライトを生成
    /// </summary>
    public static MessageTextSprite createSprite(MainFrame mainFrame)
    {
      MessageTextSprite sprite = mainFrame.getSpriteManager().createSprite(typeof(MessageTextSprite), 0, (uint)Global.GroupNumber.IngameTask, null, mainFrame.getIngameGroupGameObject()) as MessageTextSprite;
      return sprite;
    }

    /// <summary>
    /// メッセージテキストパターンを設定
    /// </summary> 
    public void setMessageTextPattern(IngameCommon.MessageTextPattern messageTextPattern)
    {
      m_MessageTextPattern = messageTextPattern;
      this.applySpritePatternIndex();
    }

    /// <summary>
    /// メッセージテキストパターンを取得
    /// </summary> 
    public IngameCommon.MessageTextPattern getMessageTextPattern()
    {
      return m_MessageTextPattern;
    }

    /// <summary>
    /// 初期化
    /// </summary>
    public override void initialize()
    {
      base.initialize();

      // Auto-fit is switched on before the texture is set, and no setSize call follows.
      this.setSpritePatternTextureSizeAutoFit(true);

      // テクスチャを取得
      SpriteTexture spriteTexture = getMainFrame().getTextureManager().getSpriteTexture((uint)Global.TextureId.MessageText);
      // テクスチャをセット
      setSpriteTexture(spriteTexture);
      this.setLayoutDisplayPriority((ushort)IngameCommon.DisplayPriority.MessageText);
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
      // The enum is cast to byte first, so only its low eight bits become the index. For example,
      // a pattern valued 3 gives index 3.
      uint spritePatternIndex = (byte)this.m_MessageTextPattern; /* 都合上、キャスト */
      setSpritePatternIndex(spritePatternIndex);
    }
  }
}
