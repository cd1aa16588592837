/*
 * Builds the header's four textures under one group id, then switches the header background sprite
 * and gives the back, close and pause buttons their texture ids. onRelease frees every resource
 * kind by that id alone, mesh first and texture last. The font, animation and mesh tables are
 * empty, and onUpdate and onEvent do nothing.
 */
using UnityEngine;
using Common;

namespace App
{
	//==============================================================
	/* アプリ - レイアウト実装クラス. */
	//==============================================================
	public class MenuHeaderLayoutImplement : LayoutImplementBase
	{
		//==============================================================
		/* コンストラクタ. */
		public MenuHeaderLayoutImplement()
		{
			/* nop. */
		}


		//==============================================================
		/* レイアウトデータ取得. */
		public Common.MenuHeaderLayout getMenuHeaderLayout()
		{
			// The as cast yields null when the held layout is not a Common.MenuHeaderLayout, and
			// onInitialize uses the result without a check.
			return getLayout() as Common.MenuHeaderLayout;
		}


		//==============================================================
		/* 初期化通知. */
		public override void onInitialize()
		{
			// The four texture ids used below are exactly the four rows of
			// TEXTURE_BUILD_INFO_TABLE, and they are built here first.
			UnityEngine.Debug.Log(string.Format("App.MenuHeaderLayoutImplement onInitialize!"));

			/* 必要なテクスチャを構築. */
			Global.buildGroupTexture(getMainFrame(), TEXTURE_BUILD_INFO_TABLE, RESOURCE_USER_ID);

			/* 必要なフォントを構築. */
			Global.buildGroupFont(getMainFrame(), FONT_BUILD_INFO_TABLE, RESOURCE_USER_ID);

			/* 必要なアニメーションを構築. */
			Global.buildGroupAnimation(getMainFrame(), ANIMATION_BUILD_INFO_TABLE, RESOURCE_USER_ID);

			/* 必要なメッシュを構築. */
			Global.buildGroupMesh(getMainFrame(), MESH_BUILD_INFO_TABLE, RESOURCE_USER_ID);


			// The background is a plain GameObject switched through the texture manager, while the
			// three controls below are buttons set through setTexture; each call passes 0 as the
			// last argument.
			Common.MenuHeaderLayout menuHeaderLayout = getMenuHeaderLayout();

			/* テクスチャ切り替え. */
			getMainFrame().getTextureManager().changeGameObjectSpriteAtUniqueId(menuHeaderLayout.getHeaderBackgroundImageGameObject(), (uint)Global.TextureId.HeaderBackground, 0);

			/* テクスチャ設定. */
			menuHeaderLayout.getBackButton().setTexture((uint)Global.TextureId.BackButton, 0);
			// All three buttons receive their textures in every case; nothing here chooses which
			// of back, close or pause is shown.
			menuHeaderLayout.getCloseButton().setTexture((uint)Global.TextureId.CloseButton, 0);
			menuHeaderLayout.getPauseButton().setTexture((uint)Global.TextureId.PauseButton, 0);
		}

		//==============================================================
		/* リリース通知. */
		public override void onRelease()
		{
			// Frees everything registered under MenuHeaderLayout by group id, mesh first and
			// texture last.
			UnityEngine.Debug.Log(string.Format("App.MenuHeaderLayoutImplement onRelease!"));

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
		private const uint RESOURCE_USER_ID = (uint)Global.GroupNumber.MenuHeaderLayout;

		/* 当クラスが使用するテクスチャの構築情報一覧. */
		private static readonly Global.TextureBuildInfo[] TEXTURE_BUILD_INFO_TABLE = new Global.TextureBuildInfo[] {
			new Global.TextureBuildInfo(Global.TextureId.HeaderBackground),	/* ヘッダー背景. */
			new Global.TextureBuildInfo(Global.TextureId.BackButton),		/* 戻るボタン. */
			new Global.TextureBuildInfo(Global.TextureId.CloseButton),		/* 閉じるボタン. */
			new Global.TextureBuildInfo(Global.TextureId.PauseButton),		/* ポーズボタン. */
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
