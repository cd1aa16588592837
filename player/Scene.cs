/*
 * Builds the running scene from code: an orthographic camera, a W×H main screen rectangle, and a
 * MainFrame whose camera, screen and eleven layout prefabs are assigned before
 * App.MainFrameImplement is added. Each prefab is a Canvas root made by layout() and filled by
 * child() with named, sized rectangles placed in canvas units around the canvas centre. The
 * MainFrame object stays inactive until every field is set, because Unity runs its components'
 * Awake only once the object becomes active.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Player
{
	// The scene that Unity's editor would hold: camera, main screen, MainFrame and the layout prefabs.
	// Canvas units are world units are screen pixels: the camera sits at the origin with orthographicSize 852,
	// so it sees x -480..480, y -852..852, and every layout's root canvas is 960×1704 at the origin.
	// Layout children are placed around the canvas centre (y up): header 120 high at the top,
	// the in-game area 960×1120 just under it, the banner footer below.
	public static class Scene
	{
		private static readonly int W = Common.MainFrame.GAME_RESOLUTION_WIDTH;
		private static readonly int H = Common.MainFrame.GAME_RESOLUTION_HEIGHT;
		private static readonly int INGAME_W = Common.MainFrame.INGAME_RESOLUTION_WIDTH;
		private static readonly int INGAME_H = Common.MainFrame.INGAME_RESOLUTION_HEIGHT;
		/// <summary>
		/// Header centre: the top edge at 852 minus half the 120 height, so the bar spans y 732 to
		/// 852.
		/// </summary>
		private const float HEADER_Y = 792f;
		/// <summary>
		/// In-game centre: 732 - 1120/2 = 172, so the 1120-high area spans y -388 to 732, directly
		/// under the header.
		/// </summary>
		private const float INGAME_Y = 172f;

		public static Common.MainFrame build()
		{
			GameObject cameraObject = new GameObject("MainCamera");
			Camera camera = cameraObject.AddComponent<Camera>();
			camera.orthographic = true;
			camera.orthographicSize = H / 2f;
			camera.transform.position = new Vector3(0f, 0f, -10f);

			GameObject mainScreen = new GameObject("MainScreen");
			mainScreen.AddComponent<RectTransform>().sizeDelta = new Vector2(W, H);

			GameObject frameObject = new GameObject("MainFrame");
			// Awake of MainFrame and MainFrameImplement waits for the SetActive(true) below, which
			// comes after every prefab field is filled.
			frameObject.SetActive(false);
			Common.MainFrame frame = frameObject.AddComponent<Common.MainFrame>();
			frame.mainCamera = camera;
			frame.mainScreen = mainScreen;
			frame.wallpaperBlindLayoutPrefab = wallpaperBlind();
			frame.menuHeaderLayoutPrefab = menuHeader();
			frame.bannerFooterLayoutPrefab = bannerFooter();
			frame.logoLayoutPrefab = logo();
			frame.titleLayoutPrefab = title();
			frame.ingameLayoutPrefab = ingame();
			frame.pauseLayoutPrefab = pause();
			frame.aboutLayoutPrefab = about();
			frame.howToPlayLayoutPrefab = howToPlay();
			frame.soundSettingsLayoutPrefab = soundSettings();
			frame.facilityIntroductionLayoutPrefab = facilityIntroduction();
			frameObject.AddComponent<App.MainFrameImplement>();
			frameObject.SetActive(true);
			return frame;
		}

		private static GameObject layout(string name)
		{
			GameObject root = Engine.createPrefab(name);
			// The Canvas must be added first: it gives the object a RectTransform, and the cast on
			// the next line relies on that.
			root.AddComponent<Canvas>();
			((RectTransform)root.transform).sizeDelta = new Vector2(W, H);
			return root;
		}

		// A child with a RectTransform of that size, centred at (x, y) in its parent; with an Image if drawn.
		private static GameObject child(GameObject parent, string name, float w, float h, float x, float y, bool image = true)
		{
			GameObject go = new GameObject(name);
			go.transform.SetParent(parent.transform, false);
			// Adding a RectTransform replaces the plain Transform and keeps the parent just set.
			RectTransform rt = go.AddComponent<RectTransform>();
			rt.sizeDelta = new Vector2(w, h);
			rt.localPosition = new Vector3(x, y, 0f);
			if(image)
			{
				go.AddComponent<Image>();
			}
			return go;
		}

		private static void blackout(GameObject parent)
		{
			// Full-canvas black at 50% alpha; each caller adds it first, so later siblings draw on
			// top of it.
			child(parent, "BlackoutImage", W, H, 0f, 0f).GetComponent<Image>().color = new Color(0f, 0f, 0f, 0.5f);
		}

		private static GameObject wallpaperBlind()
		{
			GameObject root = layout("WallpaperBlindLayout");
			// The four strips lie just outside the canvas: L spans x -960 to -480, R 480 to 960, T
			// y 852 to 1332 (centre 852 + 240), and B -1332 to -852, framing the canvas on every
			// side.
			child(root, "WallpaperImageL", 480f, H, -720f, 0f);
			child(root, "WallpaperImageR", 480f, H, 720f, 0f);
			child(root, "WallpaperImageT", W, 480f, 0f, H / 2f + 240f);
			// The bottom strip is an undrawn holder, and its image child sits at the holder's
			// centre.
			GameObject mask = child(root, "WallpaperMaskB", W, 480f, 0f, -H / 2f - 240f, false);
			child(mask, "WallpaperImageB", W, 480f, 0f, 0f);
			return root;
		}

		private static GameObject menuHeader()
		{
			GameObject root = layout("MenuHeaderLayout");
			child(root, "HeaderBackgroundImage", W, 120f, 0f, HEADER_Y);
			// Back sits on the left (x -460 to -360); Close and Pause share one spot on the right.
			// All are 100 square inside the 120-high header.
			child(root, "BackButton", 100f, 100f, -410f, HEADER_Y);
			child(root, "CloseButton", 100f, 100f, 410f, HEADER_Y);
			child(root, "PauseButton", 100f, 100f, 410f, HEADER_Y);
			return root;
		}

		private static GameObject bannerFooter()
		{
			GameObject root = layout("BannerFooterLayout");
			// It is 420 high and centred at -620, so it spans y -830 to -410.
			child(root, "FooterBackgroundImage", W, 420f, 0f, -620f);
			return root;
		}

		private static GameObject logo()
		{
			GameObject root = layout("LogoLayout");
			child(root, "LogoImage", W, H, 0f, 0f);
			return root;
		}

		private static GameObject title()
		{
			GameObject root = layout("TitleLayout");
			child(root, "BackgroundImage", W, H, 0f, 0f);
			child(root, "HighScoreBackgroundImage", 600f, 120f, 0f, 300f);
			child(root, "StartButton", 480f, 160f, 0f, 80f);
			child(root, "HowToPlayButton", 300f, 100f, -170f, -120f);
			child(root, "AboutButton", 300f, 100f, 170f, -120f);
			child(root, "FacilityButton", 300f, 100f, 0f, -260f);
			return root;
		}

		private static GameObject ingame()
		{
			GameObject root = layout("IngameLayout");
			// This is a rectangle only, with no Image; the group and the touch area below share
			// the in-game area's rectangle.
			child(root, "BackgroundImage", W, H, 0f, 0f, false);
			child(root, "IngameGroup", INGAME_W, INGAME_H, 0f, INGAME_Y, false);
			child(root, "IngameTouchArea", INGAME_W, INGAME_H, 0f, INGAME_Y, false);
			return root;
		}

		private static GameObject pause()
		{
			GameObject root = layout("PauseLayout");
			blackout(root);
			child(root, "WindowBackgroundImage", 800f, 900f, 0f, 0f);
			child(root, "ContinueButton", 440f, 120f, 0f, 270f);
			child(root, "RetryButton", 440f, 120f, 0f, 110f);
			child(root, "GiveUpButton", 440f, 120f, 0f, -50f);
			child(root, "SoundButton", 440f, 120f, 0f, -210f);
			return root;
		}

		private static GameObject about()
		{
			GameObject root = layout("AboutLayout");
			child(root, "BackgroundImage", W, H, 0f, 0f);
			child(root, "GameGalleryButton", 880f, 220f, 0f, 300f);
			child(root, "ShareButton", 300f, 100f, -170f, 40f);
			child(root, "ReviewButton", 300f, 100f, 170f, 40f);
			child(root, "VersionCopyrightImage", 800f, 80f, 0f, -200f);
			return root;
		}

		private static GameObject howToPlay()
		{
			GameObject root = layout("HowToPlayLayout");
			// Every how-to-play part sits inside a holder with the in-game area's size and place,
			// so child positions are relative to its centre at y 172.
			GameObject inframe = child(root, "InframeGroup", INGAME_W, INGAME_H, 0f, INGAME_Y, false);
			child(inframe, "BackgroundImage", INGAME_W, INGAME_H, 0f, 0f, false);
			GameObject scrollView = child(inframe, "ScrollView", INGAME_W, INGAME_H, 0f, 0f, false);
			Common.PageScrollRect scroll = scrollView.AddComponent<Common.PageScrollRect>();
			GameObject content = child(scrollView, "Content", INGAME_W, INGAME_H, 0f, 0f, false);
			// Each grid cell is exactly one page, INGAME_W by INGAME_H.
			GridLayoutGroup grid = content.AddComponent<GridLayoutGroup>();
			grid.cellSize = new Vector2(INGAME_W, INGAME_H);
			RectTransform contentRect = (RectTransform)content.transform;
			// With anchors and pivot at the left-middle and anchoredPosition zero, the content's
			// left edge is pinned to the scroll view's left edge, so extra width extends to the
			// right.
			contentRect.anchorMin = contentRect.anchorMax = contentRect.pivot = new Vector2(0f, 0.5f);
			contentRect.anchoredPosition = Vector2.zero;
			scroll.content = contentRect;
			scroll.vertical = false;
			// At y -480 in the 1120-high holder, 80 above its bottom edge at -560; the two page
			// dots overlap at the centre.
			child(inframe, "PageBackButton", 100f, 100f, -400f, -480f);
			child(inframe, "PageNextButton", 100f, 100f, 400f, -480f);
			child(inframe, "PagePointOn", 32f, 32f, 0f, -480f);
			child(inframe, "PagePointOff", 32f, 32f, 0f, -480f);
			return root;
		}

		private static GameObject soundSettings()
		{
			GameObject root = layout("SoundSettingsLayout");
			blackout(root);
			child(root, "WindowBackgroundImage", 800f, 700f, 0f, 0f);
			child(root, "BgmOnButton", 200f, 100f, -110f, 120f);
			child(root, "BgmOffButton", 200f, 100f, 110f, 120f);
			child(root, "SeOnButton", 200f, 100f, -110f, -40f);
			child(root, "SeOffButton", 200f, 100f, 110f, -40f);
			child(root, "OkButton", 300f, 100f, 0f, -220f);
			return root;
		}

		private static GameObject facilityIntroduction()
		{
			GameObject root = layout("FacilityIntroductionLayout");
			child(root, "BackgroundImage", 840f, 1000f, 0f, INGAME_Y);
			// The background spans x -420 to 420 and y -328 to 672, so the close button at (360,
			// 612) sits 10 in from its top and right edges.
			child(root, "CloseButton", 100f, 100f, 360f, INGAME_Y + 440f);
			child(root, "OfficialSiteButton", 480f, 120f, 0f, INGAME_Y - 340f);
			return root;
		}
	}
}
