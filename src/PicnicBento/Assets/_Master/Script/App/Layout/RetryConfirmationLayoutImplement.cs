/*
 * Manages resources for the retry confirmation layout. onInitialize passes all four build tables
 * to the group build calls under the RetryConfirmationLayout group number, and onRelease frees
 * that group with the resource kinds in reverse order. Unlike the pause layout it assigns no
 * textures, and onUpdate and onEvent do nothing.
 */
using System;
using UnityEngine;
using Common;

namespace App
{
  /// <summary>
  /// レイアウト実装クラス:リトライ確認
  /// </summary>
  public class RetryConfirmationLayoutImplement : LayoutImplementBase
  {
    /// <summary>
    /// All four tables are empty, so the build calls are passed no entries. A resource this layout
    /// needs goes into the matching table.
    /// </summary>
    static private readonly Global.TextureBuildInfo[] TEXTURE_BUILD_INFO_TABLE = new Global.TextureBuildInfo[]
    {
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
    /// カスタムレイアウト取得
    /// </summary>
    public RetryConfirmationLayout getRetryConfirmationLayout()
    {
      // Returns null through the as cast if the current layout is some other type, so callers
      // should check the result.
      return getLayout() as RetryConfirmationLayout;
    }

    /// <summary>
    /// 初期化
    /// </summary>
    public override void onInitialize()
    {
      Debug.Log(string.Format("App.RetryConfirmationLayoutImplement onInitialize!"));

      // テクスチャをビルド
      Global.buildGroupTexture(getMainFrame(), TEXTURE_BUILD_INFO_TABLE, (uint)Global.GroupNumber.RetryConfirmationLayout);
      // フォントをビルド
      Global.buildGroupFont(getMainFrame(), FONT_BUILD_INFO_TABLE, (uint)Global.GroupNumber.RetryConfirmationLayout);
      // アニメーションをビルド
      Global.buildGroupAnimation(getMainFrame(), ANIMATION_BUILD_INFO_TABLE, (uint)Global.GroupNumber.RetryConfirmationLayout);
      // メッシュをビルド
      Global.buildGroupMesh(getMainFrame(), MESH_BUILD_INFO_TABLE, (uint)Global.GroupNumber.RetryConfirmationLayout);
    }

    /// <summary>
    /// 解放
    /// </summary>
    public override void onRelease()
    {
      Debug.Log(string.Format("App.RetryConfirmationLayoutImplement onRelease!"));

      // Frees the group in reverse of the build order and uses the same group number as
      // onInitialize, so the build and release calls stay paired.
      Global.releaseGroupMesh(getMainFrame(), (uint)Global.GroupNumber.RetryConfirmationLayout);
      Global.releaseGroupAnimation(getMainFrame(), (uint)Global.GroupNumber.RetryConfirmationLayout);
      Global.releaseGroupFont(getMainFrame(), (uint)Global.GroupNumber.RetryConfirmationLayout);
      Global.releaseGroupTexture(getMainFrame(), (uint)Global.GroupNumber.RetryConfirmationLayout);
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
