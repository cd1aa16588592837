/*
 * Sets up the title screen. onInitialize builds seven textures and one font under the TitleLayout
 * group. It then assigns the background and high-score background sprites, the start, about,
 * how-to-play and facility button textures, and the font for the high-score text. onRelease frees
 * the group in reverse of the build order, so the font is released before the textures.
 */
using System;
using UnityEngine;
using Common;

namespace App
{
  /// <summary>
  /// レイアウト実装クラス:タイトル
  /// </summary>
  public class TitleLayoutImplement : LayoutImplementBase
  {
    /// <summary>
    /// Every texture ID that onInitialize assigns appears here. The assignments pass these same IDs
    /// after buildGroupTexture has run, so a new button needs its entry added here too.
    /// </summary>
    static private readonly Global.TextureBuildInfo[] TEXTURE_BUILD_INFO_TABLE = new Global.TextureBuildInfo[]
    {
        new Global.TextureBuildInfo(Global.TextureId.TitleBackground),
        new Global.TextureBuildInfo(Global.TextureId.StartButton),
        new Global.TextureBuildInfo(Global.TextureId.HowToPlayButton),
        new Global.TextureBuildInfo(Global.TextureId.AboutButton),
        new Global.TextureBuildInfo(Global.TextureId.FacilityButton),
        new Global.TextureBuildInfo(Global.TextureId.HighScoreBackground),
        new Global.TextureBuildInfo(Global.TextureId.HighScoreNumber),
    };
    /// <summary>
    /// This is the only layout here with a font entry. onInitialize fetches this font from the font
    /// manager using the same ID.
    /// </summary>
    static private readonly Global.FontBuildInfo[] FONT_BUILD_INFO_TABLE = new Global.FontBuildInfo[]
    {
      new Global.FontBuildInfo(Global.FontId.HighScoreNumber),
    };
    static private readonly Global.AnimationBuildInfo[] ANIMATION_BUILD_INFO_TABLE = new Global.AnimationBuildInfo[]
    {
    };
    static private readonly Global.MeshBuildInfo[] MESH_BUILD_INFO_TABLE = new Global.MeshBuildInfo[]
    {
    };

    /// <summary>
    /// カスタムレイアウト取得
    /// </summary>
    public TitleLayout getTitleLayout()
    {
      // The as cast gives null if the current layout is not a TitleLayout, and onInitialize would
      // fail on it at once.
      return getLayout() as TitleLayout;
    }

    /// <summary>
    /// 初期化
    /// </summary>
    public override void onInitialize()
    {
      Debug.Log(string.Format("App.TitleLayoutImplement onInitialize!"));

      // テクスチャをビルド
      Global.buildGroupTexture(getMainFrame(), TEXTURE_BUILD_INFO_TABLE, (uint)Global.GroupNumber.TitleLayout);
      // フォントをビルド
      Global.buildGroupFont(getMainFrame(), FONT_BUILD_INFO_TABLE, (uint)Global.GroupNumber.TitleLayout);
      // アニメーションをビルド
      Global.buildGroupAnimation(getMainFrame(), ANIMATION_BUILD_INFO_TABLE, (uint)Global.GroupNumber.TitleLayout);
      // メッシュをビルド
      Global.buildGroupMesh(getMainFrame(), MESH_BUILD_INFO_TABLE, (uint)Global.GroupNumber.TitleLayout);

      // カスタムレイアウトインスタンスを取得
      TitleLayout titleLayout = getTitleLayout();

      // テクスチャをセットアップ
      getMainFrame().getTextureManager().changeGameObjectSpriteAtUniqueId(titleLayout.getBackgroundImageGameObject(), (uint)Global.TextureId.TitleBackground, 0);
      titleLayout.getStartButton().setTexture((uint)Global.TextureId.StartButton, 0);
      titleLayout.getAboutButton().setTexture((uint)Global.TextureId.AboutButton, 0);
      titleLayout.getHowToPlayButton().setTexture((uint)Global.TextureId.HowToPlayButton, 0);
      titleLayout.getFacilityButton().setTexture((uint)Global.TextureId.FacilityButton, 0);
      getMainFrame().getTextureManager().changeGameObjectSpriteAtUniqueId(titleLayout.getHighScoreBackgroundImageGameObject(), (uint)Global.TextureId.HighScoreBackground, 0);
      // Comes after buildGroupFont, which was given this same FontId through
      // FONT_BUILD_INFO_TABLE.
      titleLayout.getHighScoreText().setFont(getMainFrame().getFontManager().getFont((uint)Global.FontId.HighScoreNumber));
    }

    /// <summary>
    /// 解放
    /// </summary>
    public override void onRelease()
    {
      Debug.Log(string.Format("App.TitleLayoutImplement onRelease!"));

      // Release order is mesh, animation, font, texture, the reverse of the build order.
      Global.releaseGroupMesh(getMainFrame(), (uint)Global.GroupNumber.TitleLayout);
      Global.releaseGroupAnimation(getMainFrame(), (uint)Global.GroupNumber.TitleLayout);
      Global.releaseGroupFont(getMainFrame(), (uint)Global.GroupNumber.TitleLayout);
      Global.releaseGroupTexture(getMainFrame(), (uint)Global.GroupNumber.TitleLayout);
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
    }
  }
}
