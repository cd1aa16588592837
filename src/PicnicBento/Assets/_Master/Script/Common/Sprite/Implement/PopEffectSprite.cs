/*
 * A short animated effect sprite whose look comes from a PopEffectKind. createSprite passes the
 * kind through an OptionParameter. initialize reads it back, takes the texture, draw size and
 * animation from the kind's info, and creates a keyframe animation controller. updateFrame steps
 * that animation and applies it to the sprite, and release deletes the controller before the base
 * release runs.
 */
using UnityEngine;
using Common;

namespace App
{
  /// <summary>
  /// ゲームシーンで利用するポップエフェクトスプライトクラス
  /// </summary>
  public class PopEffectSprite : SimpleSprite
  {
    public class OptionParameter
    {
      public IngameCommon.PopEffectKind popEffectKind;
    }

    /// <summary>
    /// Set in initialize and set to null in release. isAnimationFinished reads it directly, so call
    /// that method only in between.
    /// </summary>
    private KeyFrameAnimCtrl m_KeyFrameAnimCtrl = null;
    [SerializeField]
    private IngameCommon.PopEffectKind m_PopEffectKind;

    /// <summary>
    /// スプライトを生成
    /// </summary>
    public static PopEffectSprite createSprite(MainFrame mainFrame, IngameCommon.PopEffectKind popEffectKind)
    {
      PopEffectSprite.OptionParameter optionParameter = new PopEffectSprite.OptionParameter();
      optionParameter.popEffectKind = popEffectKind;

      // The OptionParameter is what carries the kind to initialize, so a sprite created without it
      // leaves initialize nothing to read.
      PopEffectSprite sprite = mainFrame.getSpriteManager().createSprite(typeof(PopEffectSprite), 0, (uint)Global.GroupNumber.IngameTask, null, mainFrame.getIngameGroupGameObject(),null, optionParameter) as PopEffectSprite;
      return sprite;
    }

    /// <summary>
    /// アニメーションが終了しているかを判定
    /// </summary> 
    public bool isAnimationFinished()
    {
      return m_KeyFrameAnimCtrl.isAnimationFinished();
    }

    /// <summary>
    /// 初期化
    /// </summary>
    public override void initialize()
    {
      base.initialize();

      // Obtained with an as cast. initialize reads popEffectKind from it, so the sprite must have
      // been created through createSprite.
      PopEffectSprite.OptionParameter optionParameter = getOptionParameter() as PopEffectSprite.OptionParameter;

      // キープ
      m_PopEffectKind = optionParameter.popEffectKind;

      // 種類情報取得
      IngameCommon.PopEffectKindInfo popEffectKindInfo = IngameCommon.getPopEffectKindInfo(m_PopEffectKind);

      // 描画するテクスチャを取得
      SpriteTexture spriteTexture = getMainFrame().getTextureManager().getSpriteTexture((uint)popEffectKindInfo.textureId);
      // テクスチャをセット
      setSpriteTexture(spriteTexture);
      // 描画サイズを設定
      this.setSize(popEffectKindInfo.drawSize);
      this.setLayoutDisplayPriority((ushort)IngameCommon.DisplayPriority.PopEffect);

      // 描画用のキーフレームアニメーションコントローラを生成
      m_KeyFrameAnimCtrl = getMainFrame().getAnimCtrlManager().createKeyFrameAnimCtrl(0, (uint)Global.GroupNumber.IngameTask);

      // アニメーションを設定
      KeyFrameAnimData keyFrameAnimData = getMainFrame().getAnimDataManager().getKeyFrameAnimData((uint)popEffectKindInfo.animationId);
      m_KeyFrameAnimCtrl.changeAnimation(keyFrameAnimData, 0f, true);
    }

    /// <summary>
    /// 解放
    /// </summary>
    public override void release()
    {
      // Deleted before base.release and then set to null, so a second release or a later
      // updateFrame does nothing with it.
      if (m_KeyFrameAnimCtrl != null)
      {
        getMainFrame().getAnimCtrlManager().deleteAnimCtrl(m_KeyFrameAnimCtrl);
        m_KeyFrameAnimCtrl = null;
      }

      base.release();
    }

    /// <summary>
    /// 状態を更新
    /// </summary> 
    public void updateFrame()
    {
      processAnimation();
    }

    /// <summary>
    /// アニメーション処理
    /// </summary>
    private void processAnimation()
    {
      // Makes updateFrame calls made after release do nothing.
      if (this.m_KeyFrameAnimCtrl == null)
      {
        return;
      }

      // アニメーションを進める
      m_KeyFrameAnimCtrl.stepAnimation(1f/*timeRate*/);

      // 計算したフレームをスプライトに適用
      m_KeyFrameAnimCtrl.applyAnimationToSprite(this);
    }
  }
}
