/*
 * Prepares and tears down the pause screen's resources. onInitialize builds the texture, font,
 * animation and mesh tables under the PauseLayout group number, then fetches the PauseLayout and
 * assigns the window background sprite and the continue, retry, give-up and sound button textures.
 * onRelease frees the same group, taking the resource kinds in reverse order. The build calls come
 * before the assignments because the assignments refer to the texture IDs that were just built.
 */
using System;
using UnityEngine;
using Common;

namespace App
{
  /// <summary>
  /// レイアウト実装クラス:ポーズ
  /// </summary>
  public class PauseLayoutImplement : LayoutImplementBase
  {
    /// <summary>
    /// Textures built for this group. Each ID listed here is one that the setup step in
    /// onInitialize later assigns, so a new button needs its ID added here as well.
    /// </summary>
    static private readonly Global.TextureBuildInfo[] TEXTURE_BUILD_INFO_TABLE = new Global.TextureBuildInfo[]
    {
        new Global.TextureBuildInfo(Global.TextureId.PauseWindow),
        new Global.TextureBuildInfo(Global.TextureId.ContinueButton),
        new Global.TextureBuildInfo(Global.TextureId.RetryButton),
        new Global.TextureBuildInfo(Global.TextureId.GiveUpButton),
        new Global.TextureBuildInfo(Global.TextureId.SoundButton),
    };
    /// <summary>
    /// The font, animation and mesh tables are empty, but onInitialize still passes each of them to
    /// its build call.
    /// </summary>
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
    /// カスタムレイアウト取得
    /// </summary>
    public PauseLayout getPauseLayout()
    {
      // The as cast yields null when the current layout is not a PauseLayout, and onInitialize
      // would then fail on its first use of the result.
      return getLayout() as PauseLayout;
    }

    /// <summary>
    /// 初期化
    /// </summary>
    public override void onInitialize()
    {
      Debug.Log(string.Format("App.PauseLayoutImplement onInitialize!"));

      // テクスチャをビルド
      Global.buildGroupTexture(getMainFrame(), TEXTURE_BUILD_INFO_TABLE, (uint)Global.GroupNumber.PauseLayout);
      // フォントをビルド
      Global.buildGroupFont(getMainFrame(), FONT_BUILD_INFO_TABLE, (uint)Global.GroupNumber.PauseLayout);
      // アニメーションをビルド
      Global.buildGroupAnimation(getMainFrame(), ANIMATION_BUILD_INFO_TABLE, (uint)Global.GroupNumber.PauseLayout);
      // メッシュをビルド
      Global.buildGroupMesh(getMainFrame(), MESH_BUILD_INFO_TABLE, (uint)Global.GroupNumber.PauseLayout);

      // カスタムレイアウトインスタンスを取得
      PauseLayout pauseLayout = getPauseLayout();

      // テクスチャをセットアップ
      getMainFrame().getTextureManager().changeGameObjectSpriteAtUniqueId(pauseLayout.getWindowBackgroundImageGameObject(), (uint)Global.TextureId.PauseWindow, 0);
      pauseLayout.getContinueButton().setTexture((uint)Global.TextureId.ContinueButton, 0);
      pauseLayout.getRetryButton().setTexture((uint)Global.TextureId.RetryButton, 0);
      pauseLayout.getGiveUpButton().setTexture((uint)Global.TextureId.GiveUpButton, 0);
      pauseLayout.getSoundButton().setTexture((uint)Global.TextureId.SoundButton, 0);
    }

    /// <summary>
    /// 解放
    /// </summary>
    public override void onRelease()
    {
      Debug.Log(string.Format("App.PauseLayoutImplement onRelease!"));

      // Release runs mesh, animation, font, texture, which is the reverse of the build order in
      // onInitialize, and every call uses the same group number.
      Global.releaseGroupMesh(getMainFrame(), (uint)Global.GroupNumber.PauseLayout);
      Global.releaseGroupAnimation(getMainFrame(), (uint)Global.GroupNumber.PauseLayout);
      Global.releaseGroupFont(getMainFrame(), (uint)Global.GroupNumber.PauseLayout);
      Global.releaseGroupTexture(getMainFrame(), (uint)Global.GroupNumber.PauseLayout);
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
