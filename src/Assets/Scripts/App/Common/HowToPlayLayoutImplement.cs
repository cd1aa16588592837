/*
 * Prepares a paged layout's artwork and frees it again. onInitialize builds the three textures in
 * TEXTURE_BUILD_INFO_TABLE under this layout's group id, gives the next and back buttons their
 * ids, and switches the sprites of two page-point objects. Both of those objects draw from the one
 * PagePoint texture. onRelease frees every kind by group id alone, in the reverse of the build
 * order. The other tables are empty, and onUpdate and onEvent do nothing.
 */
using UnityEngine;
using Common;

namespace App
{
	//==============================================================
	/* アプリ - レイアウト実装クラス. */
	//==============================================================
	public class HowToPlayLayoutImplement : LayoutImplementBase
	{
		//==============================================================
		/* コンストラクタ. */
		public HowToPlayLayoutImplement()
		{
			/* nop. */
		}


		//==============================================================
		/* レイアウトデータ取得. */
		public Common.HowToPlayLayout getHowToPlayLayout()
		{
			// The as cast yields null when the held layout is not a Common.HowToPlayLayout, and
			// onInitialize uses the result without a check.
			return getLayout() as Common.HowToPlayLayout;
		}


		//==============================================================
		/* 初期化通知. */
		public override void onInitialize()
		{
			// PageNextButton, PageBackButton and PagePoint, the only texture ids used below, are
			// the three rows built here before any object refers to them.
			UnityEngine.Debug.Log(string.Format("App.HowToPlayLayoutImplement onInitialize!"));

			/* 必要なテクスチャを構築. */
			Global.buildGroupTexture(getMainFrame(), TEXTURE_BUILD_INFO_TABLE, RESOURCE_USER_ID);

			/* 必要なフォントを構築. */
			Global.buildGroupFont(getMainFrame(), FONT_BUILD_INFO_TABLE, RESOURCE_USER_ID);

			/* 必要なアニメーションを構築. */
			Global.buildGroupAnimation(getMainFrame(), ANIMATION_BUILD_INFO_TABLE, RESOURCE_USER_ID);

			/* 必要なメッシュを構築. */
			Global.buildGroupMesh(getMainFrame(), MESH_BUILD_INFO_TABLE, RESOURCE_USER_ID);


			// The layout is fetched after the builds. The two buttons take their ids through
			// setTexture with 0 as the last argument, and the two page-point objects are switched
			// through the texture manager.
			Common.HowToPlayLayout howToPlayLayout = getHowToPlayLayout();

			/* テクスチャ設定. */
			howToPlayLayout.getPageNextButton().setTexture((uint)Global.TextureId.PageNextButton, 0);
			howToPlayLayout.getPageBackButton().setTexture((uint)Global.TextureId.PageBackButton, 0);

			/* テクスチャ切り替え. */
			getMainFrame().getTextureManager().changeGameObjectSpriteAtUniqueId(howToPlayLayout.getPagePointOnGameObject(), (uint)Global.TextureId.PagePoint, 0);
			// Both page-point objects use the single PagePoint texture and are told apart only by
			// the last argument: 0 for the on object and 1 for the off object.
			getMainFrame().getTextureManager().changeGameObjectSpriteAtUniqueId(howToPlayLayout.getPagePointOffGameObject(), (uint)Global.TextureId.PagePoint, 1);
		}

		//==============================================================
		/* リリース通知. */
		public override void onRelease()
		{
			// Frees everything held under RESOURCE_USER_ID, so PagePoint is released once here
			// even though two objects use it.
			UnityEngine.Debug.Log(string.Format("App.HowToPlayLayoutImplement onRelease!"));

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
		private const uint RESOURCE_USER_ID = (uint)Global.GroupNumber.HowToPlayLayout;

		/* 当クラスが使用するテクスチャの構築情報一覧. */
		private static readonly Global.TextureBuildInfo[] TEXTURE_BUILD_INFO_TABLE = new Global.TextureBuildInfo[] {
			new Global.TextureBuildInfo(Global.TextureId.PageNextButton),	/* ページ送りボタン. */
			new Global.TextureBuildInfo(Global.TextureId.PageBackButton),	/* ページ戻しボタン. */
			new Global.TextureBuildInfo(Global.TextureId.PagePoint),		/* ページ位置. */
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
