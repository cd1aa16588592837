/*
 * Fills the layout's left, right, top and bottom wallpaper images. onInitialize builds three
 * textures under the WallpaperBlindLayout group and assigns them. The left and right images share
 * WallpaperLR, while the top and bottom images get WallpaperT and WallpaperB. onRelease frees the
 * group with the resource kinds in reverse order, and onUpdate and onEvent do nothing.
 */
using System;
using UnityEngine;
using Common;

namespace App
{
  /// <summary>
  /// レイアウト実装クラス:壁紙ブラインド
  /// </summary>
  public class WallpaperBlindLayoutImplement : LayoutImplementBase
  {
    /// <summary>
    /// Three IDs feed four images, because WallpaperLR serves both side images.
    /// </summary>
    static private readonly Global.TextureBuildInfo[] TEXTURE_BUILD_INFO_TABLE = new Global.TextureBuildInfo[]
      {
          new Global.TextureBuildInfo(Global.TextureId.WallpaperLR),
          new Global.TextureBuildInfo(Global.TextureId.WallpaperT),
          new Global.TextureBuildInfo(Global.TextureId.WallpaperB),
      };
    /// <summary>
    /// The font, animation and mesh tables are empty and are passed to their build calls as they
    /// are.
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
    public WallpaperBlindLayout getWallpaperBlindLayout()
    {
      // Returns null through the as cast if the current layout is another type, and onInitialize
      // dereferences the result without a check.
      return getLayout() as WallpaperBlindLayout;
    }

    /// <summary>
    /// 初期化
    /// </summary>
    public override void onInitialize()
    {
      Debug.Log(string.Format("App.WallpaperBlindLayoutImplement onInitialize!"));

      // テクスチャをビルド
      Global.buildGroupTexture(getMainFrame(), TEXTURE_BUILD_INFO_TABLE, (uint)Global.GroupNumber.WallpaperBlindLayout);
      // フォントをビルド
      Global.buildGroupFont(getMainFrame(), FONT_BUILD_INFO_TABLE, (uint)Global.GroupNumber.WallpaperBlindLayout);
      // アニメーションをビルド
      Global.buildGroupAnimation(getMainFrame(), ANIMATION_BUILD_INFO_TABLE, (uint)Global.GroupNumber.WallpaperBlindLayout);
      // メッシュをビルド
      Global.buildGroupMesh(getMainFrame(), MESH_BUILD_INFO_TABLE, (uint)Global.GroupNumber.WallpaperBlindLayout);

      // カスタムレイアウトインスタンスを取得
      WallpaperBlindLayout wallpaperBlindLayout = getWallpaperBlindLayout();

      // テクスチャをセットアップ
      getMainFrame().getTextureManager().changeGameObjectSpriteAtUniqueId(wallpaperBlindLayout.getWallpaperImageLGameObject(), (uint)Global.TextureId.WallpaperLR, 0);
      // Uses the same texture ID as the left image. Only the last argument differs: 1 here,
      // against 0 for the left image.
      getMainFrame().getTextureManager().changeGameObjectSpriteAtUniqueId(wallpaperBlindLayout.getWallpaperImageRGameObject(), (uint)Global.TextureId.WallpaperLR, 1);
      // The top and bottom images use their own IDs with the last argument 0, like the left image.
      getMainFrame().getTextureManager().changeGameObjectSpriteAtUniqueId(wallpaperBlindLayout.getWallpaperImageTGameObject(), (uint)Global.TextureId.WallpaperT, 0);
      getMainFrame().getTextureManager().changeGameObjectSpriteAtUniqueId(wallpaperBlindLayout.getWallpaperImageBGameObject(), (uint)Global.TextureId.WallpaperB, 0);
    }

    /// <summary>
    /// 解放
    /// </summary>
    public override void onRelease()
    {
      Debug.Log(string.Format("App.WallpaperBlindLayoutImplement onRelease!"));

      // Freed in reverse of the build order under the same group number.
      Global.releaseGroupMesh(getMainFrame(), (uint)Global.GroupNumber.WallpaperBlindLayout);
      Global.releaseGroupAnimation(getMainFrame(), (uint)Global.GroupNumber.WallpaperBlindLayout);
      Global.releaseGroupFont(getMainFrame(), (uint)Global.GroupNumber.WallpaperBlindLayout);
      Global.releaseGroupTexture(getMainFrame(), (uint)Global.GroupNumber.WallpaperBlindLayout);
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
