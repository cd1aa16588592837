/*
 * Builds the one texture this footer layout needs under its group id, assigns it to the footer
 * background button, and frees the group again on release. The font, animation and mesh tables are
 * empty, onUpdate and onEvent do nothing, and release goes by group id alone, in the reverse of
 * the build order.
 */
using UnityEngine;
using Common;

namespace App
{
	//==============================================================
	/* アプリ - レイアウト実装クラス. */
	//==============================================================
	public class BannerFooterLayoutImplement : LayoutImplementBase
	{
		//==============================================================
		/* コンストラクタ. */
		public BannerFooterLayoutImplement()
		{
			/* nop. */
		}


		//==============================================================
		/* レイアウトデータ取得. */
		public Common.BannerFooterLayout getBannerFooterLayout()
		{
			// The as cast returns null instead of throwing when the held layout is not a
			// Common.BannerFooterLayout, and onInitialize uses the result without a check.
			return getLayout() as Common.BannerFooterLayout;
		}


		//==============================================================
		/* 初期化通知. */
		public override void onInitialize()
		{
			// The Banner texture, the only row of TEXTURE_BUILD_INFO_TABLE, is built here before
			// the button at the end of this method is given its id.
			UnityEngine.Debug.Log(string.Format("App.BannerFooterLayoutImplement onInitialize!"));

			/* 必要なテクスチャを構築. */
			Global.buildGroupTexture(getMainFrame(), TEXTURE_BUILD_INFO_TABLE, RESOURCE_USER_ID);

			/* 必要なフォントを構築. */
			Global.buildGroupFont(getMainFrame(), FONT_BUILD_INFO_TABLE, RESOURCE_USER_ID);

			/* 必要なアニメーションを構築. */
			Global.buildGroupAnimation(getMainFrame(), ANIMATION_BUILD_INFO_TABLE, RESOURCE_USER_ID);

			/* 必要なメッシュを構築. */
			Global.buildGroupMesh(getMainFrame(), MESH_BUILD_INFO_TABLE, RESOURCE_USER_ID);


			// The footer background is a button, so its image is set with setTexture rather than
			// through the texture manager, with 0 as the last argument.
			Common.BannerFooterLayout bannerFooterLayout = getBannerFooterLayout();

			/* テクスチャ設定. */
			bannerFooterLayout.getFooterBackgroundImageButton().setTexture((uint)Global.TextureId.Banner, 0);
		}

		//==============================================================
		/* リリース通知. */
		public override void onRelease()
		{
			// Frees everything registered under RESOURCE_USER_ID, mesh first and texture last,
			// mirroring the build calls in onInitialize.
			UnityEngine.Debug.Log(string.Format("App.BannerFooterLayoutImplement onRelease!"));

			/* 必要なメッシュを解放. */
			Global.releaseGroupMesh(getMainFrame(), RESOURCE_USER_ID);

			/* 必要なアニメーションを解放. */
			Global.releaseGroupAnimation(getMainFrame(), RESOURCE_USER_ID);

			/* 必要なフォントを解放. */
			Global.releaseGroupFont(getMainFrame(), RESOURCE_USER_ID);

			/* 必要なテクスチャを解放. */
			Global.releaseGroupTexture(getMainFrame(), RESOURCE_USER_ID);
		}


		//==============================================================
		/* 更新通知. */
		public override void onUpdate()
		{
			/* nop. */
		}


		//==============================================================
		/* イベント通知. */
		public override void onEvent(uint eventId, object eventParameter)
		{
			/* nop. */
		}


		/* 当クラスが使用するリソースのユーザーID. */
		private const uint RESOURCE_USER_ID = (uint)Global.GroupNumber.BannerFooterLayout;

		/* 当クラスが使用するテクスチャの構築情報一覧. */
		private static readonly Global.TextureBuildInfo[] TEXTURE_BUILD_INFO_TABLE = new Global.TextureBuildInfo[] {
			new Global.TextureBuildInfo(Global.TextureId.Banner),	/* バナー. */
		};
		/* 当クラスが使用するフォントの構築情報一覧. */
		private static readonly Global.FontBuildInfo[] FONT_BUILD_INFO_TABLE = new Global.FontBuildInfo[] {
		};
		/* 当クラスが使用するアニメーションの構築情報一覧. */
		private static readonly Global.AnimationBuildInfo[] ANIMATION_BUILD_INFO_TABLE = new Global.AnimationBuildInfo[] {
		};
		/* 当クラスが使用するメッシュの構築情報一覧. */
		private static readonly Global.MeshBuildInfo[] MESH_BUILD_INFO_TABLE = new Global.MeshBuildInfo[] {
		};
	}
}
