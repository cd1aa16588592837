/*
 * Acts as the app's central registry: it holds constant URLs and text, enums that number textures,
 * fonts, animations, meshes, groups, save data and tasks, and dictionaries that the static
 * constructor fills with how each id's asset is loaded. Screens pass a table of ids and a group
 * number to a buildGroup* method. Each entry goes through a create* method, which looks up the
 * id's descriptor, falling back to the Dummy entry for an id that is not registered. It then asks
 * the matching MainFrame manager to create an object under that numeric id and group, and sets the
 * object up from the descriptor. The releaseGroup* methods pass only the group number back to the
 * manager, so build and release have to use the same group, while referSaveData creates and loads
 * one save object per id on first use.
 */
using Common;
using System;
using System.Collections.Generic;
using UnityEngine;

namespace App
{
	/// <summary>
	/// Every member is static, and the CLR runs the static constructor before any member is first
	/// used, so the maps are already filled when any lookup runs.
	/// </summary>
	public static class Global
	{
		/// <summary>
		/// バナー画像URL
		/// </summary>
		public static readonly string BANNER_IMAGE_URL = "https://cdn.example/appdoc/minigame20/17Takoyaki/banner_button.png";
		
		/// <summary>
		/// バナーリンクURL
		/// </summary>
		public static readonly string BANNER_LINK_URL = "http://festival.example/?ref=app_minigame";
	
		/// <summary>
		/// GooglePlayストアURL
		/// </summary>
		public static readonly string GOOGLE_PLAY_STORE_URL = "https://play.google.com/store/apps/details?id=com.example.takoyaki";

		/// <summary>
		/// AppStoreURL
		/// </summary>
		public static readonly string APP_STORE_URL = "https://itunes.apple.com/jp/app/id0000000000";
		
		/// <summary>
		/// シェアテキスト
		/// </summary>
		public static readonly string SHARE_TEXT = "サンプル施設ナビの公式ミニゲーム！『たこ焼き職人たちの戦い』をお楽しみ下さい！";

		/// <summary>
		/// 「こうしきサイト」のリンクURL
		/// </summary>
		public static readonly string FACILITY_OFFICIAL_SITE_LINK_URL = "http://navi.example/?ref=app_minigame";

		/// <summary>
		/// ゲームギャラリーバナー画像URL
		/// </summary>
		public static readonly string GAME_GALLERY_BANNER_IMAGE_URL = "https://cdn.example/appdoc/minigame20/gallery_banner.png";

		/// <summary>
		/// ゲームギャラリーバナーリンクURL
		/// </summary>
		public static readonly string GAME_GALLERY_BANNER_LINK_URL = "http://portal.example/game_gallery/?ref=app_minigame";
		
		/// <summary>
		/// テクスチャBuildInfoクラス
		/// </summary>
		public struct TextureBuildInfo
		{
			/// <summary>
			/// Wraps a single TextureId so screens can declare their textures as an array;
			/// buildGroupTexture reads only this field.
			/// </summary>
			public TextureId textureId;
            public TextureBuildInfo(TextureId textureId)
            {
				this.textureId = textureId;
            }
        };

		/// <summary>
		/// テクスチャIDリスト
		/// </summary>
        public enum TextureId : uint
		{
			/// <summary>
			/// Dummy starts the numbering at 1, and each later member is one more than the one
			/// above it, so WallpaperLR is 2 and WallpaperT is 3. createSpriteTexture casts the
			/// value to uint and passes it as the texture manager's id, so inserting or reordering
			/// members changes the id of every member after that point. Dummy is also the fallback
			/// key in getTextureFileInfo.
			/// </summary>
			Dummy = 1,
			WallpaperLR,					// 壁紙(横レイアウト左右)
			WallpaperT,						// 壁紙(縦レイアウト上部)
			WallpaperB,						// 壁紙(縦レイアウト下部)
			SplashImage,					// スプラッシュ画像
			TitleBackground,				// タイトル背景
			AboutBackground,				// このアプリについて背景
			HeaderBackground,				// ヘッダー背景
			BackButton,						// 戻るボタン
			CloseButton,					// 閉じるボタン
			PauseButton,					// ポーズボタン
			Banner,							// バナー
			StartButton,					// ゲームスタートボタン
			HowToPlayButton,				// あそびかたボタン
			ShareButton,					// シェアボタン
			ReviewButton,					// レビューボタン
			AboutButton,					// このアプリについてボタン
			PagePoint,						// 説明ページのページポイント
			PageNextButton,					// 説明ページの次へボタン
			PageBackButton,					// 説明ページの戻るボタン
			PauseWindow,					// ポーズウィンドウ
			ContinueButton,					// ゲーム続行ボタン
			RetryButton,					// リトライボタン
			GiveUpButton,					// あきらめるボタン
			VersionCopyright,				// バージョン＆著作権表記
			HowToPlay1,						// 遊び方1
			HowToPlay2,						// 遊び方2
			HowToPlay3,						// 遊び方3
			HowToPlay4,						// 遊び方4
			HighScoreBackground,			// ハイスコア背板
			HighScoreNumber,				// 今日の最高点の数字
			SoundButton,					// サウンドボタン
			SoundSettingsWindow,			// サウンド設定ウィンドウ
			SoundSettingsOkButton,			// サウンド設定のOKボタン
			SoundSettingsOnButtonEnable,	// サウンド設定のBGM/SEボタン(On)(活性状態)
			SoundSettingsOnButtonDisable,	// サウンド設定のBGM/SEボタン(On)(非活性状態)
			SoundSettingsOffButtonEnable,	// サウンド設定のBGM/SEボタン(Off)(活性状態)
			SoundSettingsOffButtonDisable,	// サウンド設定のBGM/SEボタン(Off)(非活性状態)
			FacilityButton,					// 施設検索ボタン画像
			FacilityBackground,				// 施設検索誘導カード背板画像
			FacilityCloseButton,			// 施設検索誘導カードの閉じるボタン画像
			FacilityOfficialSiteButton,		// 施設検索誘導カードの公式サイトへボタン画像
			GameGalleryBanner,				// ゲームギャラリーバナー
			GameBackground,					// ゲーム背景
			Tray,							// たこ焼きトレイ
			UncookedHalfBallTakoyaki,		// 未調理半球たこ焼き
			HalfFriedBallTakoyaki,			// 生焼け半球たこ焼き
			FriedBallTakoyaki,				// 焼完了半球たこ焼き
			CharredHalfBallTakoyaki,		// 焦げ半球たこ焼き
			CharredBallTakoyaki,			// 焦げ球たこ焼き
			CookingDoneTakoyaki,			// 調理完了たこ焼き
			Steam,							// 蒸気エフェクト
			BlackSmoke,						// 黒い煙エフェクト
			OrderBallon,					// 注文ふきだし
			OrderNumber,					// 注文数字
			ScoreBoard,						// スコアボード
			ScoreNumber,					// 点数数字
			ObtainedPlusScoreNumber,		// 得点数字(プラス)
			ObtainedMinusScoreNumber,		// 得点数字(マイナス)
			TimeCaption,					// 時間キャプション
			TimeNumber,						// 制限時間数字
			MessageText,					// メッセージ
			ResultWindow,					// 結果ウィンドウ
			ResultNumber,					// 結果数字
			ResultText,						// 結果文字列
		};

		/// <summary>
		/// テクスチャファイル情報クラス
		/// </summary>
		public struct TextureFileInfo
		{
			public string initialSetupPath;
			/// <summary>
			/// Regions handed to the web sprite setup; this is read only in the web branch of
			/// createSpriteTexture.
			/// </summary>
			public WebSpriteTexture.PatternSettings[] webSpriteTexturePatternSettingsArray;
			/// <summary>
			/// Default resource path handed to the web sprite setup; this is read only in the web
			/// branch.
			/// </summary>
			public string webSpriteDefaultResourcePath;
			/// <summary>
			/// Each overload assigns every field, as a struct constructor must, and sets any field
			/// it is not given to null.
			/// </summary>
			public TextureFileInfo(string initialSetupPath)
			{
				this.initialSetupPath = initialSetupPath;
				this.webSpriteTexturePatternSettingsArray = null;
				this.webSpriteDefaultResourcePath = null;
			}
			public TextureFileInfo(string initialSetupPath, WebSpriteTexture.PatternSettings[] webSpriteTexturePatternSettingsArray)
			{
				this.initialSetupPath = initialSetupPath;
				this.webSpriteTexturePatternSettingsArray = webSpriteTexturePatternSettingsArray;
				this.webSpriteDefaultResourcePath = null;
			}
			public TextureFileInfo(string initialSetupPath, WebSpriteTexture.PatternSettings[] webSpriteTexturePatternSettingsArray, string webSpriteDefaultResourcePath)
			{
				this.initialSetupPath = initialSetupPath;
				this.webSpriteTexturePatternSettingsArray = webSpriteTexturePatternSettingsArray;
				this.webSpriteDefaultResourcePath = webSpriteDefaultResourcePath;
			}
		};

		/// <summary>
		/// テクスチャファイル情報マップ
		/// </summary>
		public static readonly Dictionary<TextureId, TextureFileInfo> TEXTURE_FILE_INFO_MAP = new Dictionary<TextureId, TextureFileInfo>();

		/// <summary>
		/// Static field initializers run before this body, including the later-declared
		/// FONT_FILE_INFO_MAP, ANIMATION_DATA_INFO_MAP and MESH_DATA_INFO_MAP and the URL
		/// constants, so this body can fill every map and read BANNER_IMAGE_URL. Each map gets a
		/// default-valued Dummy entry, and the get*Info methods fall back to it, so an id without
		/// its own entry resolves to null fields and zero numbers. Assigning through the indexer
		/// overwrites, so a repeated key keeps its last value.
		/// </summary>
		static Global()
		{
			// スプライト画像
			TEXTURE_FILE_INFO_MAP[TextureId.Dummy] = default(TextureFileInfo);

			// インガメ
			TEXTURE_FILE_INFO_MAP[TextureId.WallpaperLR] = new TextureFileInfo("Textures/Common/tablet_background");
			TEXTURE_FILE_INFO_MAP[TextureId.WallpaperT] = new TextureFileInfo("Textures/Common/top_background");
			TEXTURE_FILE_INFO_MAP[TextureId.WallpaperB] = new TextureFileInfo("Textures/Common/bottom_background");

			TEXTURE_FILE_INFO_MAP[TextureId.SplashImage] = new TextureFileInfo("Textures/Common/splash");

			TEXTURE_FILE_INFO_MAP[TextureId.TitleBackground] = new TextureFileInfo("Textures/Top/top_background");
			TEXTURE_FILE_INFO_MAP[TextureId.AboutBackground] = new TextureFileInfo("Textures/About/konoappli_background");

			TEXTURE_FILE_INFO_MAP[TextureId.HeaderBackground] = new TextureFileInfo("Textures/AppCommon/header");
			TEXTURE_FILE_INFO_MAP[TextureId.BackButton] = new TextureFileInfo("Textures/AppCommon/back_button");
			// CloseButton loads from AppCommon, while FacilityCloseButton further down loads a
			// separate file of the same name from Common.
			TEXTURE_FILE_INFO_MAP[TextureId.CloseButton] = new TextureFileInfo("Textures/AppCommon/close_button");
			TEXTURE_FILE_INFO_MAP[TextureId.PauseButton] = new TextureFileInfo("Textures/AppCommon/pause_button");

			// Banner is a web texture: its path is the https URL, the array lists regions of the
			// downloaded image, and the last argument is the default resource path. Both Rects
			// have width 0.9958506 and height 0.49881235. The first starts at y 0.5011876 and so
			// ends at 0.99999995, directly above the second, which starts at y 0.
			TEXTURE_FILE_INFO_MAP[TextureId.Banner] = new TextureFileInfo(BANNER_IMAGE_URL,
			new WebSpriteTexture.PatternSettings[] {
				new WebSpriteTexture.PatternSettings(new Rect(0f, 0.5011876f, 0.9958506f, 0.49881235f)),
				new WebSpriteTexture.PatternSettings(new Rect(0f, 0f, 0.9958506f, 0.49881235f))
			},
			"Textures/Common/no_connect_banner");

			TEXTURE_FILE_INFO_MAP[TextureId.StartButton] = new TextureFileInfo("Textures/Common/top_start_button");
			TEXTURE_FILE_INFO_MAP[TextureId.HowToPlayButton] = new TextureFileInfo("Textures/Top/top_how_to_play_button");
			TEXTURE_FILE_INFO_MAP[TextureId.ShareButton] = new TextureFileInfo("Textures/About/konoappli_tomodachi_button");
			TEXTURE_FILE_INFO_MAP[TextureId.ReviewButton] = new TextureFileInfo("Textures/About/konoappli_review_button");
			TEXTURE_FILE_INFO_MAP[TextureId.AboutButton] = new TextureFileInfo("Textures/Top/top_about_app_button");
			TEXTURE_FILE_INFO_MAP[TextureId.PagePoint] = new TextureFileInfo("Textures/HowToPlay/pager");
			TEXTURE_FILE_INFO_MAP[TextureId.PageNextButton] = new TextureFileInfo("Textures/HowToPlay/next_button");
			TEXTURE_FILE_INFO_MAP[TextureId.PageBackButton] = new TextureFileInfo("Textures/HowToPlay/prev_button");

			TEXTURE_FILE_INFO_MAP[TextureId.PauseWindow] = new TextureFileInfo("Textures/Pause/pouse_background");
			TEXTURE_FILE_INFO_MAP[TextureId.ContinueButton] = new TextureFileInfo("Textures/Pause/continue_button");
			TEXTURE_FILE_INFO_MAP[TextureId.RetryButton] = new TextureFileInfo("Textures/Pause/try_again_button");
			TEXTURE_FILE_INFO_MAP[TextureId.GiveUpButton] = new TextureFileInfo("Textures/Pause/give_up_button");
			TEXTURE_FILE_INFO_MAP[TextureId.VersionCopyright] = new TextureFileInfo("Textures/About/version_copylight");
			TEXTURE_FILE_INFO_MAP[TextureId.HowToPlay1] = new TextureFileInfo("Textures/HowToPlay/howtoplay_1");
			TEXTURE_FILE_INFO_MAP[TextureId.HowToPlay2] = new TextureFileInfo("Textures/HowToPlay/howtoplay_2");
			TEXTURE_FILE_INFO_MAP[TextureId.HowToPlay3] = new TextureFileInfo("Textures/HowToPlay/howtoplay_3");
			TEXTURE_FILE_INFO_MAP[TextureId.HowToPlay4] = new TextureFileInfo("Textures/HowToPlay/howtoplay_4");

			TEXTURE_FILE_INFO_MAP[TextureId.HighScoreBackground] = new TextureFileInfo("Textures/Top/top_highscore_background");
			TEXTURE_FILE_INFO_MAP[TextureId.HighScoreNumber] = new TextureFileInfo("Textures/Top/top_highscore_number");
			
			TEXTURE_FILE_INFO_MAP[TextureId.SoundButton] = new TextureFileInfo("Textures/Pause/sound_button");
			TEXTURE_FILE_INFO_MAP[TextureId.SoundSettingsWindow] = new TextureFileInfo("Textures/Pause/sound_background");
			TEXTURE_FILE_INFO_MAP[TextureId.SoundSettingsOkButton] = new TextureFileInfo("Textures/Pause/sound_ok_button");
			TEXTURE_FILE_INFO_MAP[TextureId.SoundSettingsOnButtonEnable] = new TextureFileInfo("Textures/Pause/sound_on_button_on");
			TEXTURE_FILE_INFO_MAP[TextureId.SoundSettingsOnButtonDisable] = new TextureFileInfo("Textures/Pause/sound_on_button_off");
			TEXTURE_FILE_INFO_MAP[TextureId.SoundSettingsOffButtonEnable] = new TextureFileInfo("Textures/Pause/sound_off_button_on");
			TEXTURE_FILE_INFO_MAP[TextureId.SoundSettingsOffButtonDisable] = new TextureFileInfo("Textures/Pause/sound_off_button_off");
			
			TEXTURE_FILE_INFO_MAP[TextureId.FacilityButton] = new TextureFileInfo("Textures/Common/shisetsukensaku_button");
			TEXTURE_FILE_INFO_MAP[TextureId.FacilityBackground] = new TextureFileInfo("Textures/Common/shisetsukensaku_background");
			TEXTURE_FILE_INFO_MAP[TextureId.FacilityCloseButton] = new TextureFileInfo("Textures/Common/close_button");
			TEXTURE_FILE_INFO_MAP[TextureId.FacilityOfficialSiteButton] = new TextureFileInfo("Textures/Common/koushiki_site_button");

			// Like Banner, this is a web texture, but its single PatternSettings covers the whole
			// image, Rect(0, 0, 1, 1), and its default resource is
			// WebSpriteTexture.TRANSPARENT_DEFAULT_RESOURCE_PATH.
			TEXTURE_FILE_INFO_MAP[TextureId.GameGalleryBanner] = new TextureFileInfo(GAME_GALLERY_BANNER_IMAGE_URL,
			new WebSpriteTexture.PatternSettings[] {
				new WebSpriteTexture.PatternSettings(new Rect(0f, 0f, 1f, 1f))
			},
			WebSpriteTexture.TRANSPARENT_DEFAULT_RESOURCE_PATH);


			TEXTURE_FILE_INFO_MAP[TextureId.GameBackground] = new TextureFileInfo("Textures/Game/game_background");

			TEXTURE_FILE_INFO_MAP[TextureId.Tray] = new TextureFileInfo("Textures/Game/game_tray");

			TEXTURE_FILE_INFO_MAP[TextureId.UncookedHalfBallTakoyaki] = new TextureFileInfo("Textures/Game/game_tane");

			// The file for each cooking stage is chosen only here: HalfFriedBallTakoyaki loads
			// game_undercooked and FriedBallTakoyaki loads game_burnt, so to replace a stage's
			// art, check this map rather than the id name.
			TEXTURE_FILE_INFO_MAP[TextureId.HalfFriedBallTakoyaki] = new TextureFileInfo("Textures/Game/game_undercooked");
			TEXTURE_FILE_INFO_MAP[TextureId.FriedBallTakoyaki] = new TextureFileInfo("Textures/Game/game_burnt");

			// The two charred stages load game_dispose_2 for the half ball and game_dispose for
			// the full ball.
			TEXTURE_FILE_INFO_MAP[TextureId.CharredHalfBallTakoyaki] = new TextureFileInfo("Textures/Game/game_dispose_2");
			TEXTURE_FILE_INFO_MAP[TextureId.CharredBallTakoyaki] = new TextureFileInfo("Textures/Game/game_dispose");
			TEXTURE_FILE_INFO_MAP[TextureId.CookingDoneTakoyaki] = new TextureFileInfo("Textures/Game/game_complete");

			TEXTURE_FILE_INFO_MAP[TextureId.Steam] = new TextureFileInfo("Textures/Game/game_steam");
			TEXTURE_FILE_INFO_MAP[TextureId.BlackSmoke] = new TextureFileInfo("Textures/Game/game_smoke");
			TEXTURE_FILE_INFO_MAP[TextureId.OrderBallon] = new TextureFileInfo("Textures/Game/game_order");
			TEXTURE_FILE_INFO_MAP[TextureId.OrderNumber] = new TextureFileInfo("Textures/Game/game_order_number");

			TEXTURE_FILE_INFO_MAP[TextureId.ScoreBoard] = new TextureFileInfo("Textures/Game/score_text");
			TEXTURE_FILE_INFO_MAP[TextureId.ScoreNumber] = new TextureFileInfo("Textures/Game/score_number");
			// The + and - characters in these file names are part of the resource path as written.
			// Fonts with the same names are registered separately in FONT_FILE_INFO_MAP.
			TEXTURE_FILE_INFO_MAP[TextureId.ObtainedPlusScoreNumber] = new TextureFileInfo("Textures/Game/16x16num+");
			TEXTURE_FILE_INFO_MAP[TextureId.ObtainedMinusScoreNumber] = new TextureFileInfo("Textures/Game/16x16num-");
			TEXTURE_FILE_INFO_MAP[TextureId.TimeCaption] = new TextureFileInfo("Textures/Game/time_text");
			TEXTURE_FILE_INFO_MAP[TextureId.TimeNumber] = new TextureFileInfo("Textures/Game/time_number");

			TEXTURE_FILE_INFO_MAP[TextureId.MessageText] = new TextureFileInfo("Textures/Game/message_text");
			TEXTURE_FILE_INFO_MAP[TextureId.ResultWindow] = new TextureFileInfo("Textures/Game/score_background");
			TEXTURE_FILE_INFO_MAP[TextureId.ResultNumber] = new TextureFileInfo("Textures/Game/kekka_number");
			TEXTURE_FILE_INFO_MAP[TextureId.ResultText] = new TextureFileInfo("Textures/Game/game_end_message");

			// Every font registered here has a resource path, so createFont builds a CustomFont
			// for each, and the second argument becomes fontHeight. The Dummy entry has no path,
			// no name array and a height of 0, so an unregistered FontId reaches the DynamicFont
			// branch with those values.
			FONT_FILE_INFO_MAP[FontId.Dummy] = default(FontFileInfo);
			FONT_FILE_INFO_MAP[FontId.HighScoreNumber] = new FontFileInfo("Fonts/Top/HighScoreNumber", 60);
			FONT_FILE_INFO_MAP[FontId.OrderNumber] = new FontFileInfo("Fonts/Game/OrderNumber", 68);
			FONT_FILE_INFO_MAP[FontId.ScoreNumber] = new FontFileInfo("Fonts/Game/ScoreNumber", 56);
			FONT_FILE_INFO_MAP[FontId.ObtainedPlusScoreNumber] = new FontFileInfo("Fonts/Game/ObtainedPlusScoreNumber", 52);
			FONT_FILE_INFO_MAP[FontId.ObtainedMinusScoreNumber] = new FontFileInfo("Fonts/Game/ObtainedMinusScoreNumber", 52);
			FONT_FILE_INFO_MAP[FontId.TimeNumber] = new FontFileInfo("Fonts/Game/TimeNumber", 56);
			FONT_FILE_INFO_MAP[FontId.ResultNumber] = new FontFileInfo("Fonts/Game/ResultNumber", 38);

			// Both animations load from JSON resource paths; the Dummy entry has neither a path
			// nor an animation object.
			ANIMATION_DATA_INFO_MAP[AnimationId.Dummy] = default(AnimationDataInfo);
			ANIMATION_DATA_INFO_MAP[AnimationId.SteamShow] = new AnimationDataInfo("Animations/SteamShow");
			ANIMATION_DATA_INFO_MAP[AnimationId.BlackSmokeShow] = new AnimationDataInfo("Animations/BlackSmokeShow");

			// Dummy is the only mesh entry, so every MeshId lookup returns a descriptor whose
			// fields are all null.
			MESH_DATA_INFO_MAP[MeshId.Dummy] = default(MeshDataInfo);
		}

		/// <summary>
		/// テクスチャ生成
		/// </summary>
		public static void buildGroupTexture(MainFrame mainFrame, TextureBuildInfo[] textureBuildInfoTable, uint groupId)
		{
			// Creates one texture per table entry, in array order, all under groupId, and ignores
			// each returned texture. Passing the same groupId to releaseGroupTexture deletes them.
			// An empty table creates nothing, and a null table throws in foreach.
			foreach (TextureBuildInfo textureBuildInfo in textureBuildInfoTable)
			{
				createSpriteTexture(mainFrame, textureBuildInfo.textureId, groupId);
			}
		}

		/// <summary>
		/// テクスチャ解放
		/// </summary>
		public static void releaseGroupTexture(MainFrame mainFrame, uint groupId)
		{
			// Only the group number goes to the manager; the individual texture ids are not needed
			// to release them.
			mainFrame.getTextureManager().deleteGroupTexture(groupId);
		}

		/// <summary>
		/// テクスチャ作成
		/// </summary>
		public static SpriteTexture createSpriteTexture(MainFrame mainFrame, TextureId textureId, uint groupId)
		{
			// An id that is missing from the map yields the Dummy entry, whose initialSetupPath is
			// null.
			TextureFileInfo textureFileInfo = getTextureFileInfo(textureId);
			// When the path is null, the URL test is skipped, because IndexOf on null would throw,
			// and control falls through to the resource branch.
			if (textureFileInfo.initialSetupPath != null)
			{
				if (textureFileInfo.initialSetupPath.IndexOf("http://") >= 0 || textureFileInfo.initialSetupPath.IndexOf("https://") >= 0)
				{
					// テクスチャ生成
					WebSpriteTexture webSpriteTexture = mainFrame.getTextureManager().createWebSpriteTexture((uint)textureId, groupId);
					// 初期画像ファイルセットアップ
					webSpriteTexture.requestSpriteSetup(textureFileInfo.initialSetupPath, textureFileInfo.webSpriteTexturePatternSettingsArray, -1d, textureFileInfo.webSpriteDefaultResourcePath);

					return webSpriteTexture;
				}
			}
			// Reached for every path that is not a URL, including the null path from the Dummy
			// fallback, which setupSprite receives unchanged.
			ResourceSpriteTexture resourceSpriteTexture = mainFrame.getTextureManager().createResourceSpriteTexture((uint)textureId, groupId);
			// 初期ファイルセットアップ
			resourceSpriteTexture.setupSprite(textureFileInfo.initialSetupPath);

			return resourceSpriteTexture;
		}

		/// <summary>
		/// テクスチャ情報取得
		/// </summary>
		public static TextureFileInfo getTextureFileInfo(TextureId textureId)
		{
			// Falls back to the Dummy key instead of throwing KeyNotFoundException, which relies
			// on the static constructor having registered Dummy. For example, (TextureId)999 is
			// not a key, so default(TextureFileInfo) is returned.
			return TEXTURE_FILE_INFO_MAP[(TEXTURE_FILE_INFO_MAP.ContainsKey(textureId) ? textureId : TextureId.Dummy)];
		}


		/// <summary>
		/// フォントBuildInfoクラス
		/// </summary>
		public struct FontBuildInfo
		{
			/// <summary>
			/// Wraps a single FontId so screens can list the fonts they build as an array.
			/// </summary>
			public FontId fontId;
            public FontBuildInfo(FontId fontId)
            {
				this.fontId = fontId;
            }
		};

		/// <summary>
		/// フォントID列挙
		/// </summary>
		public enum FontId : uint
		{
			/// <summary>
			/// Numbered from 1 like TextureId, so the same numbers occur in both enums; font ids go
			/// only to the font manager and texture ids only to the texture manager.
			/// </summary>
			Dummy = 1,
			HighScoreNumber,
			OrderNumber,
			ScoreNumber,
			ObtainedPlusScoreNumber,
			ObtainedMinusScoreNumber,
			TimeNumber,
			ResultNumber,
		};

		/// <summary>
		/// フォントファイル情報クラス
		/// </summary>
		public struct FontFileInfo
		{
			/// <summary>
			/// When this is not null, createFont builds a CustomFont from it; when it is null,
			/// createFont builds a DynamicFont from fontNameArray.
			/// </summary>
			public string resourcePath;
			/// <summary>
			/// Font names for a DynamicFont; these are used only when resourcePath is null.
			/// </summary>
			public string[] fontNameArray;
			/// <summary>
			/// Passed as the height to whichever setup call runs; the Dummy entry's value is 0.
			/// </summary>
			public int fontHeight;
			public FontFileInfo(string resourcePath, int fontHeight)
			{
				this.resourcePath = resourcePath;
				this.fontNameArray = null;
				this.fontHeight = fontHeight;
			}
			public FontFileInfo(string[] fontNameArray, int fontHeight)
			{
				this.resourcePath = null;
				this.fontNameArray = fontNameArray;
				this.fontHeight = fontHeight;
			}
            /// <summary>
            /// Leaves both sources null, which sends createFont down the DynamicFont branch with a
            /// null name array.
            /// </summary>
            public FontFileInfo(int fontHeight)
            {
				this.resourcePath = null;
				this.fontNameArray = null;
				this.fontHeight = fontHeight;
			}
		};

		/// <summary>
		/// フォントファイル情報マップ
		/// </summary>
		public static readonly Dictionary<FontId, FontFileInfo> FONT_FILE_INFO_MAP = new Dictionary<FontId, FontFileInfo>();

		/// <summary>
		/// フォント生成
		/// </summary>
		public static void buildGroupFont(MainFrame mainFrame, FontBuildInfo[] fontBuildInfoTable, uint groupId)
		{
			// Follows the same pattern as buildGroupTexture: one font per entry, all under
			// groupId, with the return values ignored.
			foreach (FontBuildInfo fontBuildInfo in fontBuildInfoTable)
			{
				createFont(mainFrame, fontBuildInfo.fontId, groupId);
			}
		}

		/// <summary>
		/// フォント解放
		/// </summary>
		public static void releaseGroupFont(MainFrame mainFrame, uint groupId)
		{
			mainFrame.getFontManager().deleteGroupFont(groupId);
		}

		/// <summary>
		/// フォント生成
		/// </summary>
		public static FontBase createFont(MainFrame mainFrame, FontId fontId, uint groupId)
		{
			// An unregistered id yields the Dummy entry.
			FontFileInfo fontFileInfo = getFontFileInfo(fontId);
			// The branch depends only on resourcePath and fontNameArray is not checked, so a
			// descriptor with both set produces a CustomFont.
			if (fontFileInfo.resourcePath != null)
			{
				// CustomFont生成
				CustomFont customFont = mainFrame.getFontManager().createCustomFont((uint)fontId, groupId);
				// CustomFontセットアップ
				customFont.setupCustomFont(fontFileInfo.resourcePath, fontFileInfo.fontHeight);

				return customFont;
			}
			else
			{
				// DynamicFont生成
				DynamicFont dynamicFont = mainFrame.getFontManager().createDynamicFont((uint)fontId, groupId);
				// DynamicFontセットアップ
				dynamicFont.setupDynamicFont(fontFileInfo.fontNameArray, fontFileInfo.fontHeight);

				return dynamicFont;
			}
		}

		/// <summary>
		/// フォントファイル情報取得
		/// </summary>
		public static FontFileInfo getFontFileInfo(FontId fontId)
		{
			// Falls back to Dummy instead of throwing, in the same way as getTextureFileInfo.
			return FONT_FILE_INFO_MAP[(FONT_FILE_INFO_MAP.ContainsKey(fontId) ? fontId : FontId.Dummy)];
		}
		

		/// <summary>
		/// アニメーションBuildInfoクラス
		/// </summary>
		public struct AnimationBuildInfo
		{
			/// <summary>
			/// Wraps a single AnimationId so screens can list the animations they build as an
			/// array.
			/// </summary>
			public AnimationId animationId;
            public AnimationBuildInfo(AnimationId animationId)
            {
				this.animationId = animationId;
            }
		};

		/// <summary>
		/// アニメーションID列挙
		/// </summary>
		public enum AnimationId : uint
		{
			/// <summary>
			/// Numbered from 1, so SteamShow is 2 and BlackSmokeShow is 3; these values are passed
			/// as uint ids to the animation data manager.
			/// </summary>
			Dummy = 1,
			SteamShow,
			BlackSmokeShow,
		};

		/// <summary>
		/// アニメーションデータ情報クラス
		/// </summary>
		public struct AnimationDataInfo
		{
			/// <summary>
			/// JSON resource the animation loads from; when this is null, createKeyFrameAnimData
			/// uses animation instead.
			/// </summary>
			public string jsonResourcePath;
			/// <summary>
			/// Animation object that is used directly; only the second constructor sets it.
			/// </summary>
			public KeyFrameAnimData.Animation animation;
			public AnimationDataInfo(string jsonResourcePath)
			{
				this.jsonResourcePath = jsonResourcePath;
				this.animation = null;
			}
			public AnimationDataInfo(KeyFrameAnimData.Animation animation)
			{
				this.jsonResourcePath = null;
				this.animation = animation;
			}
		};

		/// <summary>
		/// アニメーションデータ情報マップ
		/// </summary>
		public static readonly Dictionary<AnimationId, AnimationDataInfo> ANIMATION_DATA_INFO_MAP = new Dictionary<AnimationId, AnimationDataInfo>();

		/// <summary>
		/// アニメーション生成
		/// </summary>
		public static void buildGroupAnimation(MainFrame mainFrame, AnimationBuildInfo[] animationBuildInfoTable, uint groupId)
		{
			// Builds one animation per entry, all under groupId, and ignores the return values.
			foreach (AnimationBuildInfo animationBuildInfo in animationBuildInfoTable)
			{
				createKeyFrameAnimData(mainFrame, animationBuildInfo.animationId, groupId);
			}
		}

		/// <summary>
		/// アニメーション解放
		/// </summary>
		public static void releaseGroupAnimation(MainFrame mainFrame, uint groupId)
		{
			mainFrame.getAnimDataManager().deleteGroupAnimData(groupId);
		}

		/// <summary>
		/// キーフレームアニメーションデータ作成
		/// </summary>
		public static KeyFrameAnimData createKeyFrameAnimData(MainFrame mainFrame, AnimationId animationId, uint groupId)
		{
			AnimationDataInfo animationDataInfo = getAnimationDataInfo(animationId);
			// The manager creates the data object before the descriptor is checked, so an object
			// is registered under this id and group even when the Dummy fallback applies.
			KeyFrameAnimData keyFrameAnimData = mainFrame.getAnimDataManager().createKeyFrameAnimData((uint)animationId, groupId);
			// The Dummy entry has a null path and a null animation, so an unregistered id reaches
			// setupAnimation with null.
			if (animationDataInfo.jsonResourcePath != null)
			{
				// JSONリソースパスアニメセットアップ
				keyFrameAnimData.setupAnimationFromJsonResource(animationDataInfo.jsonResourcePath);
			}
			else
			{
				// アニメオブジェクトセットアップ
				keyFrameAnimData.setupAnimation(animationDataInfo.animation);
			}

			return keyFrameAnimData;
		}

		/// <summary>
		/// アニメーションデータ情報取得
		/// </summary>
		public static AnimationDataInfo getAnimationDataInfo(AnimationId animationId)
		{
			// Falls back to Dummy instead of throwing, in the same way as the other lookups.
			return ANIMATION_DATA_INFO_MAP[(ANIMATION_DATA_INFO_MAP.ContainsKey(animationId) ? animationId : AnimationId.Dummy)];
		}


		/// <summary>
		/// メッシュBuildInfoクラス
		/// </summary>
		public struct MeshBuildInfo
		{
			/// <summary>
			/// Wraps a single MeshId so screens can list the meshes they build as an array.
			/// </summary>
			public MeshId meshId;
			public MeshBuildInfo(MeshId meshId)
			{
				this.meshId = meshId;
			}
		};

		/// <summary>
		/// メッシュID列挙
		/// </summary>
		public enum MeshId : uint
		{
			/// <summary>
			/// Dummy is the only member.
			/// </summary>
			Dummy = 1,
		};

		/// <summary>
		/// メッシュデータ情報クラス
		/// </summary>
		public struct MeshDataInfo
		{
			public List<Vector3> vertexPositionList;                    // 頂点座標リスト
			public List<Color> vertexColorList;                         // 頂点色リスト
			public List<Vector2> vertexTextureCoordinateList;           // テクスチャ座標リスト
			public Type simpleMeshClassType;							// 作成メッシュクラス
			/// <summary>
			/// Use this overload for a mesh built from vertex lists; createSimpleMesh applies only
			/// the lists that are not null.
			/// </summary>
			public MeshDataInfo(List<Vector3> vertexPositionList, List<Color> vertexColorList, List<Vector2> vertexTextureCoordinateList)
			{
				this.vertexPositionList = vertexPositionList;
				this.vertexColorList = vertexColorList;
				this.vertexTextureCoordinateList = vertexTextureCoordinateList;
				this.simpleMeshClassType = null;
			}
			/// <summary>
			/// Use this overload to have the mesh manager create an instance of the given type;
			/// createSimpleMesh takes that path only when the type is SimpleMesh or derives from
			/// it.
			/// </summary>
			public MeshDataInfo(Type simpleMeshClassType)
			{
				this.vertexPositionList = null;
				this.vertexColorList = null;
				this.vertexTextureCoordinateList = null;
				this.simpleMeshClassType = simpleMeshClassType;
			}
		};

		/// <summary>
		/// メッシュデータ情報マップ
		/// </summary>
		public static readonly Dictionary<MeshId, MeshDataInfo> MESH_DATA_INFO_MAP = new Dictionary<MeshId, MeshDataInfo>();

		/// <summary>
		/// メッシュ生成
		/// </summary>
		public static void buildGroupMesh(MainFrame mainFrame, MeshBuildInfo[] meshBuildInfoTable, uint groupId)
		{
			// Builds one mesh per entry, all under groupId, and ignores the return values.
			foreach (MeshBuildInfo meshBuildInfo in meshBuildInfoTable)
			{
				createSimpleMesh(mainFrame, meshBuildInfo.meshId, groupId);
			}
		}

		/// <summary>
		/// メッシュ解放
		/// </summary>
		public static void releaseGroupMesh(MainFrame mainFrame, uint groupId)
		{
			mainFrame.getMeshManager().deleteGroupMesh(groupId);
		}

		/// <summary>
		/// シンプルメッシュ作成
		/// </summary>
		public static SimpleMesh createSimpleMesh(MainFrame mainFrame, MeshId meshId, uint groupId)
		{
			MeshDataInfo meshDataInfo = getMeshDataInfo(meshId);
			SimpleMesh simpleMesh;
			// IsAssignableFrom returns false for a null type, so descriptors built from vertex
			// lists, as well as the Dummy entry, take the else branch. In the typed branch, the
			// manager's result is cast with as, which yields null for an object that is not a
			// SimpleMesh.
			if (typeof(SimpleMesh).IsAssignableFrom(meshDataInfo.simpleMeshClassType))
			{
				// 生成時パラメータあり
				simpleMesh = mainFrame.getMeshManager().createMesh(meshDataInfo.simpleMeshClassType, (uint)meshId, groupId) as SimpleMesh;
			}
			else
			{
				// シンプルメッシュ生成
				simpleMesh = mainFrame.getMeshManager().createSimpleMesh((uint)meshId, groupId);
				// シンプルメッシュセットアップ
				simpleMesh.setupEmptyMesh();
				// 頂点座標設定
				if (meshDataInfo.vertexPositionList != null)
				{
					// Each list is applied only when present, after setupEmptyMesh; Dummy has all
					// three lists null, so it produces an empty mesh.
					simpleMesh.setVertexPositionList(meshDataInfo.vertexPositionList);
				}
				// 頂点色設定
				if (meshDataInfo.vertexColorList != null)
				{
					simpleMesh.setVertexColorList(meshDataInfo.vertexColorList);
				}
				// 頂点テクスチャ座標設定
				if (meshDataInfo.vertexTextureCoordinateList != null)
				{
					simpleMesh.setVertexTextureCoordinateList(meshDataInfo.vertexTextureCoordinateList);
				}
			}

			return simpleMesh;
		}

		/// <summary>
		/// メッシュデータ情報取得
		/// </summary>
		public static MeshDataInfo getMeshDataInfo(MeshId meshId)
		{
			// Falls back to Dummy instead of throwing, in the same way as the other lookups.
			return MESH_DATA_INFO_MAP[(MESH_DATA_INFO_MAP.ContainsKey(meshId) ? meshId : MeshId.Dummy)];
		}
		
		/// <summary>
		/// グループ番号
		/// </summary>
		public enum GroupNumber : uint
		{
			/// <summary>
			/// None is 0 and the other members count up from 1 in declaration order, so LogoState
			/// is 1 and IngameTask is 26; inserting a member shifts every number after it.
			/// </summary>
			None = 0,

			LogoState,							// ロゴステート
			TitleState,							// タイトルステート
			PlayState,							// プレイステート
			PauseState,							// ポーズステート
			AboutState,							// このゲームの説明ステート
			HowToPlayState,						// 遊び方の説明ステート
			RetryState,							// もう一度遊ぶステート
			FirstSettingsState,					// 初回設定ステート
			SoundSettingsState,					// サウンド設定ステート
			FacilityIntroductionState,			// 施設検索画面導線ステート
			RetryConfirmationState,				// もう一回しますか？ステート
			GiveUpConfirmationState,			// やめますか？ステート

			/// <summary>
			/// The layout members continue the same sequence after the states, so
			/// WallpaperBlindLayout is 13.
			/// </summary>
			WallpaperBlindLayout,				// 両脇黒背景レイアウト
			MenuHeaderLayout,					// メニューヘッダーレイアウト
			BannerFooterLayout,					// バナーフッターレイアウト
			LogoLayout,							// ロゴレイアウト
			TitleLayout,						// タイトルレイアウト
			IngameLayout,						// インゲームレイアウト
			PauseLayout,						// ポーズレイアウト
			AboutLayout,						// このゲームの説明レイアウト
			HowToPlayLayout,					// 遊び方の説明レイアウト
			SoundSettingsLayout,				// サウンド設定レイアウト
			FacilityIntroductionLayout,			// 施設検索画面導線レイアウト
			RetryConfirmationLayout,			// もう一回しますか？レイアウト
			GiveUpConfirmationLayout,			// やめますか？レイアウト
			IngameTask,							// インゲームタスク

		};


		/// <summary>
		/// セーブデータID
		/// </summary>
		public enum SaveDataId : uint
		{
			/// <summary>
			/// Record is 1, and referSaveData passes this value to the save data manager as the id.
			/// </summary>
			Record = 1
		}

		/// <summary>
		/// セーブデータ参照
		/// </summary>
		public static Type referSaveData<Type>(MainFrame mainFrame, SaveDataId saveDataId) where Type : SaveDataBase
		{
			// The type parameter is named Type, so in this method Type and typeof(Type) refer to
			// the requested SaveDataBase subclass, not to System.Type.
			SaveDataManager saveDataManager = mainFrame.getSaveDataManager();
			// The as cast yields null when nothing is stored under this id or when the stored
			// object is of another type, and in either case a new object is created below.
			Type saveData = saveDataManager.getSaveData((uint)saveDataId) as Type;
			if (saveData == null)
			{
				saveData = saveDataManager.createSaveData(typeof(Type), (uint)saveDataId, 0) as Type;
				// Only objects that derive from BinaryFileSaveData load from file, and only when
				// they are created here, so later calls with the same id return the object already
				// held by the manager without reading the file again.
				BinaryFileSaveData binaryFileSaveData = saveData as BinaryFileSaveData;
				if (binaryFileSaveData != null)
				{
					binaryFileSaveData.readBinaryFile();
				}
			}

			return saveData;
		}


		/// <summary>
		/// タスクID
		/// </summary>
		public enum TaskId : uint
		{
			/// <summary>
			/// Numbered from 1 in declaration order, so HotPlate is 2 and OrderManager is 6.
			/// </summary>
			Ingame = 1,
			HotPlate,
			TrayManager,
			TakoyakiManager,
			PopEffectManager,
			OrderManager,
		}

	}
}
