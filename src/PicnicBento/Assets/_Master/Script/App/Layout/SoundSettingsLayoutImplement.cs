/*
 * Drives the sound settings window, whose BGM and SE on/off buttons mirror the main frame's enable
 * flags. onInitialize builds resources under the SoundSettingsLayout group, caches the layout in
 * m_SoundSettingsLayout, sets the window and OK button textures, and then draws both button pairs
 * from the current flags. After that, onEvent repaints a pair when it receives the matching
 * refresh event. The refresh methods read the flag at call time, so the flag must be changed
 * before the event is sent. onRelease frees the group with the resource kinds in reverse order.
 */
using System;
using UnityEngine;
using Common;

namespace App
{
  /// <summary>
  /// レイアウト実装クラス：サウンド設定
  /// </summary>
  public class SoundSettingsLayoutImplement : LayoutImplementBase
  {
    /// <summary>
    /// Holds all four states of the on and off buttons, so the refresh methods can swap between
    /// enable and disable IDs without building anything again.
    /// </summary>
    static private readonly Global.TextureBuildInfo[] TEXTURE_BUILD_INFO_TABLE = new Global.TextureBuildInfo[]
    {
        new Global.TextureBuildInfo(Global.TextureId.SoundSettingsWindow),
        new Global.TextureBuildInfo(Global.TextureId.SoundSettingsOkButton),
        new Global.TextureBuildInfo(Global.TextureId.SoundSettingsOnButtonEnable),
        new Global.TextureBuildInfo(Global.TextureId.SoundSettingsOnButtonDisable),
        new Global.TextureBuildInfo(Global.TextureId.SoundSettingsOffButtonEnable),
        new Global.TextureBuildInfo(Global.TextureId.SoundSettingsOffButtonDisable),
    };
    static private readonly Global.FontBuildInfo[] FONT_BUILD_INFO_TABLE = new Global.FontBuildInfo[]
    {
    };
    static private readonly Global.AnimationBuildInfo[] ANIMATION_BUILD_INFO_TABLE = new Global.AnimationBuildInfo[]
    {
    };
    static private readonly Global.MeshBuildInfo[] MESH_BUILD_INFO_TABLE = new Global.MeshBuildInfo[]
    {
    };

    /// <summary>
    /// Set in onInitialize. Both refresh methods dereference it, so calling either of them before
    /// onInitialize fails.
    /// </summary>
    private SoundSettingsLayout m_SoundSettingsLayout;

    /// <summary>
    /// Bgmオン・オフボタンのテクスチャを更新
    /// </summary>
    public void refreshBgmOnOffButtonTexture()
    {
      // Exactly one button of the pair shows its enable texture. With BGM on, On gets
      // SoundSettingsOnButtonEnable and Off gets SoundSettingsOffButtonDisable; with BGM off, the
      // two are swapped.
      bool bgmEnable = getMainFrame().getBgmEnable();

      m_SoundSettingsLayout.getBgmOnButton().setTexture(
        (uint)(bgmEnable ? Global.TextureId.SoundSettingsOnButtonEnable : Global.TextureId.SoundSettingsOnButtonDisable),
        0);
      m_SoundSettingsLayout.getBgmOffButton().setTexture(
        (uint)(bgmEnable ? Global.TextureId.SoundSettingsOffButtonDisable : Global.TextureId.SoundSettingsOffButtonEnable),
        0);
    }

    /// <summary>
    /// Seオン・オフボタンのテクスチャを更新
    /// </summary>
    public void refreshSeOnOffButtonTexture()
    {
      // Follows the same rule as the BGM pair, driven by the SE flag instead.
      bool seEnable = getMainFrame().getSeEnable();

      m_SoundSettingsLayout.getSeOnButton().setTexture(
        (uint)(seEnable ? Global.TextureId.SoundSettingsOnButtonEnable : Global.TextureId.SoundSettingsOnButtonDisable),
        0);
      m_SoundSettingsLayout.getSeOffButton().setTexture(
        (uint)(seEnable ? Global.TextureId.SoundSettingsOffButtonDisable : Global.TextureId.SoundSettingsOffButtonEnable),
        0);
    }

    /// <summary>
    /// カスタムレイアウト取得
    /// </summary>
    public SoundSettingsLayout getSoundSettingsLayout()
    {
      return getLayout() as SoundSettingsLayout;
    }

    /// <summary>
    /// 初期化
    /// </summary>
    public override void onInitialize()
    {
      Debug.Log(string.Format("App.SoundSettingsLayoutImplement onInitialize!"));

      // テクスチャをビルド
      Global.buildGroupTexture(getMainFrame(), TEXTURE_BUILD_INFO_TABLE, (uint)Global.GroupNumber.SoundSettingsLayout);
      // フォントをビルド
      Global.buildGroupFont(getMainFrame(), FONT_BUILD_INFO_TABLE, (uint)Global.GroupNumber.SoundSettingsLayout);
      // アニメーションをビルド
      Global.buildGroupAnimation(getMainFrame(), ANIMATION_BUILD_INFO_TABLE, (uint)Global.GroupNumber.SoundSettingsLayout);
      // メッシュをビルド
      Global.buildGroupMesh(getMainFrame(), MESH_BUILD_INFO_TABLE, (uint)Global.GroupNumber.SoundSettingsLayout);

      // カスタムレイアウトインスタンスを取得
      m_SoundSettingsLayout = getSoundSettingsLayout();

      // テクスチャをセットアップ
      getMainFrame().getTextureManager().changeGameObjectSpriteAtUniqueId(m_SoundSettingsLayout.getWindowBackgroundImageGameObject(), (uint)Global.TextureId.SoundSettingsWindow, 0);
      m_SoundSettingsLayout.getOkButton().setTexture((uint)Global.TextureId.SoundSettingsOkButton, 0);
      // Draws both pairs once from the current flags, so the window opens showing the stored
      // settings.
      refreshBgmOnOffButtonTexture();
      refreshSeOnOffButtonTexture();
    }

    /// <summary>
    /// 解放
    /// </summary>
    public override void onRelease()
    {
      Debug.Log(string.Format("App.SoundSettingsLayoutImplement onRelease!"));

      // Release runs in reverse of the build order under the same group number.
      Global.releaseGroupMesh(getMainFrame(), (uint)Global.GroupNumber.SoundSettingsLayout);
      Global.releaseGroupAnimation(getMainFrame(), (uint)Global.GroupNumber.SoundSettingsLayout);
      Global.releaseGroupFont(getMainFrame(), (uint)Global.GroupNumber.SoundSettingsLayout);
      Global.releaseGroupTexture(getMainFrame(), (uint)Global.GroupNumber.SoundSettingsLayout);
    }

    /// <summary>
    /// 更新
    /// </summary>
    public override void onUpdate()
    {
    }

    /// <summary>
    /// イベント
    /// </summary>
    public override void onEvent(uint eventId, System.Object eventParameter)
    {
      // Only the two refresh IDs are handled. Any other ID is ignored, and eventParameter is never
      // read.
      switch(eventId)
      {
        case (uint)SoundSettingsLayout.EventId.BgmOnOffRefresh:
          refreshBgmOnOffButtonTexture();
          break;
        case (uint)SoundSettingsLayout.EventId.SeOnOffRefresh:
          refreshSeOnOffButtonTexture();
          break;
      }
    }
  }
}
