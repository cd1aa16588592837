/*
 * Shows filler wallpaper around the fixed-aspect game area. Left and right strips show when the
 * screen is wider than the game aspect, top and bottom strips when it is taller, and none when the
 * aspects nearly match. updateWallpaperVisible runs once in initialize and every frame in Update,
 * but it does work only when the main screen rect has changed. On taller screens it also slides
 * the bottom image, which sits under WallpaperMaskB, to match the margin height.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

namespace Common {
	public class WallpaperBlindLayout : LayoutBase {
		public WallpaperBlindLayout() {
		}

		public GameObject getWallpaperImageLGameObject() {
			return m_WallpaperImageLGameObject;
		}

		public GameObject getWallpaperImageRGameObject() {
			return m_WallpaperImageRGameObject;
		}

		public GameObject getWallpaperImageTGameObject() {
			return m_WallpaperImageTGameObject;
		}

		public GameObject getWallpaperImageBGameObject() {
			return m_WallpaperImageBGameObject;
		}

		public override void initialize() {
			base.initialize();

			{
				m_WallpaperImageLGameObject = this.gameObject.transform.Find("WallpaperImageL").gameObject;
				m_WallpaperImageRGameObject = this.gameObject.transform.Find("WallpaperImageR").gameObject;
				m_WallpaperImageTGameObject = this.gameObject.transform.Find("WallpaperImageT").gameObject;
				// The bottom image is nested under WallpaperMaskB, so a path lookup is needed
				// here. Its RectTransform is cached for repositioning.
				m_WallpaperImageBGameObject = this.gameObject.transform.Find("WallpaperMaskB/WallpaperImageB").gameObject;
				m_WallpaperImageBRectTransform = m_WallpaperImageBGameObject.GetComponent<RectTransform>();

				updateWallpaperVisible();
			}

			notifyInitialize();
		}

		public override void release() {
			notifyRelease();

			base.release();
		}

		private void Update() {
			updateWallpaperVisible();

			notifyUpdate();
		}

		private void updateWallpaperVisible() {
			var deviceRect = getMainFrame().mainScreenRectTransform.rect;
			// The cached rect starts as Rect.zero, so the first call with a non-zero screen rect
			// always computes.
			if (m_WallpaperVisibleUpdatedDeviceRect == deviceRect) {
				return;
			}

			float deviceAspectRate = deviceRect.width / deviceRect.height;
			float aspectRateDiff = Math.Abs(deviceAspectRate - MainFrame.GAME_RESOLUTION_ASPECT_RATIO);
			// Within this tolerance the screen counts as matching the game aspect, and all four
			// strips are hidden.
			if (aspectRateDiff <= WALLPAPER_INVISIBLE_ASPECT_RATIO_DIFFERENCE_BORDER) {
				m_WallpaperImageLGameObject.SetActive(false);
				m_WallpaperImageRGameObject.SetActive(false);
				m_WallpaperImageTGameObject.SetActive(false);
				m_WallpaperImageBGameObject.SetActive(false);
			} else if (deviceAspectRate >= MainFrame.GAME_RESOLUTION_ASPECT_RATIO) {
				m_WallpaperImageLGameObject.SetActive(true);
				m_WallpaperImageRGameObject.SetActive(true);
				m_WallpaperImageTGameObject.SetActive(false);
				m_WallpaperImageBGameObject.SetActive(false);
			} else {
				// Scales the device height into game units. For example, with a game width of
				// 1080, a game height of 1920 and a 1080×2400 screen, the ratio is 1 and
				// areaHeight is (2400−1920)×0.5 = 240. A 300-high bottom image then gets y =
				// floor(300−240) = 60. Both Max calls keep the results non-negative.
				float gameResolutionRatio = MainFrame.GAME_RESOLUTION_WIDTH / deviceRect.width;
				float gameScreenHeight = deviceRect.height * gameResolutionRatio;
				float areaHeight = Math.Max(gameScreenHeight - MainFrame.GAME_RESOLUTION_HEIGHT, 0.0f) * 0.5f;
				float wallpaperPositionY = Math.Max((float)Math.Floor(m_WallpaperImageBRectTransform.rect.height - areaHeight), 0.0f);
				m_WallpaperImageBRectTransform.localPosition = new Vector3(
					m_WallpaperImageBRectTransform.localPosition.x,
					wallpaperPositionY,
					m_WallpaperImageBRectTransform.localPosition.z);

				m_WallpaperImageTGameObject.SetActive(true);
				m_WallpaperImageBGameObject.SetActive(true);
				m_WallpaperImageLGameObject.SetActive(false);
				m_WallpaperImageRGameObject.SetActive(false);
			}

			// The rect is stored only after the branches run, so later frames skip the work until
			// the screen rect changes.
			m_WallpaperVisibleUpdatedDeviceRect = deviceRect;
		}

		private static readonly float WALLPAPER_INVISIBLE_ASPECT_RATIO_DIFFERENCE_BORDER = 0.00390625f;
		private GameObject m_WallpaperImageLGameObject;
		private GameObject m_WallpaperImageRGameObject;
		private GameObject m_WallpaperImageTGameObject;
		private GameObject m_WallpaperImageBGameObject;
		private RectTransform m_WallpaperImageBRectTransform;
		private Rect m_WallpaperVisibleUpdatedDeviceRect = Rect.zero;
	}
}
