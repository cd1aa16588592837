/*
 * Loads the artwork for one screen layout, hands it to that layout's objects, and frees it again.
 * onInitialize builds the texture, font, animation and mesh groups listed in the static tables,
 * tagging each with RESOURCE_USER_ID, then points two image objects and three buttons at texture
 * ids from the texture table. onRelease frees all four kinds by that id alone, in the reverse of
 * the build order. Only the texture table has entries, and onUpdate and onEvent do nothing.
 */
using UnityEngine;
using Common;

namespace App
{
	//==============================================================
	/* アプリ - レイアウト実装クラス. */
	//==============================================================
	public class AboutLayoutImplement : LayoutImplementBase
	{
		//==============================================================
		/* コンストラクタ. */
		public AboutLayoutImplement()
		{
			/* nop. */
		}


		//==============================================================
		/* レイアウトデータ取得. */
		public Common.AboutLayout getAboutLayout()
		{
			// The as cast yields null rather than throwing when the layout held by the base class
			// is some other type, and onInitialize uses the result directly, so this class must be
			// paired with a Common.AboutLayout.
			return getLayout() as Common.AboutLayout;
		}


		//==============================================================
		/* 初期化通知. */
		public override void onInitialize()
		{
			// The build calls come before any sprite or button is touched. Every texture id used
			// further down is one of the five rows of TEXTURE_BUILD_INFO_TABLE, so an image given
			// a new id also needs a matching row there.
			UnityEngine.Debug.Log(string.Format("App.AboutLayoutImplement onInitialize!"));

			/* 必要なテクスチャを構築. */
			Global.buildGroupTexture(getMainFrame(), TEXTURE_BUILD_INFO_TABLE, RESOURCE_USER_ID);

			/* 必要なフォントを構築. */
			Global.buildGroupFont(getMainFrame(), FONT_BUILD_INFO_TABLE, RESOURCE_USER_ID);

			/* 必要なアニメーションを構築. */
			Global.buildGroupAnimation(getMainFrame(), ANIMATION_BUILD_INFO_TABLE, RESOURCE_USER_ID);

			/* 必要なメッシュを構築. */
			Global.buildGroupMesh(getMainFrame(), MESH_BUILD_INFO_TABLE, RESOURCE_USER_ID);


			Common.AboutLayout aboutLayout = getAboutLayout();

			/* テクスチャ切り替え. */
			getMainFrame().getTextureManager().changeGameObjectSpriteAtUniqueId(aboutLayout.getBackgroundImageGameObject(), (uint)Global.TextureId.AboutBackground, 0);
			// The two plain image objects change sprite through the main frame's texture manager
			// by unique id, while the three buttons below take their ids through their own
			// setTexture; every call passes 0 as the last argument.
			getMainFrame().getTextureManager().changeGameObjectSpriteAtUniqueId(aboutLayout.getVersionCopyrightImageGameObject(), (uint)Global.TextureId.VersionCopyright, 0);

			/* テクスチャ設定. */
			aboutLayout.getShareButton().setTexture((uint)Global.TextureId.ShareButton, 0);
			aboutLayout.getReviewButton().setTexture((uint)Global.TextureId.ReviewButton, 0);
			aboutLayout.getGameGalleryButton().setTexture((uint)Global.TextureId.GameGalleryBanner, 0);


			/* バージョン・著作権画像の位置を調整. */
			Common.GameObjectUtility.adjustGameObjectPosition(aboutLayout.getVersionCopyrightImageGameObject(), new UnityEngine.Vector2(0, -52));
		}

		//==============================================================
		/* リリース通知. */
		public override void onRelease()
		{
			// Release takes only the group id, not the tables, so whatever onInitialize registered
			// under RESOURCE_USER_ID is freed here, mesh first and texture last.
			UnityEngine.Debug.Log(string.Format("App.AboutLayoutImplement onRelease!"));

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
		private const uint RESOURCE_USER_ID = (uint)Global.GroupNumber.AboutLayout;

		/* 当クラスが使用するテクスチャの構築情報一覧. */
		private static readonly Global.TextureBuildInfo[] TEXTURE_BUILD_INFO_TABLE = new Global.TextureBuildInfo[] {
			new Global.TextureBuildInfo(Global.TextureId.AboutBackground),		/* このゲームについて - 背景. */
			new Global.TextureBuildInfo(Global.TextureId.ShareButton),			/* シェア. */
			new Global.TextureBuildInfo(Global.TextureId.ReviewButton),			/* レビュー. */
			new Global.TextureBuildInfo(Global.TextureId.VersionCopyright),		/* バージョン・著作権. */
			new Global.TextureBuildInfo(Global.TextureId.GameGalleryBanner),	/* ゲーム一覧バナー. */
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
