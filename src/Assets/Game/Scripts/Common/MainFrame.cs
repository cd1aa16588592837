/*
 * Acts as the scene's root component that builds and owns every shared manager, passing itself to
 * each one so they can reach one another through its getters. Awake sets the frame rates, creates
 * the managers, registers the layout prefabs, then loads the common settings and applies the sound
 * volumes from them. Start asks the state manager for the Logo state, and each Update drives
 * input, sound and state in that order. It also holds URL and text values set from outside, plus
 * the in-game group and touch-area objects that other code attaches and detaches at run time.
 */
using UnityEngine;

namespace Common
{
	public class MainFrame : MonoBehaviour
	{
		public static readonly uint UPDATE_FPS_DEFAULT = 60;
		public static readonly uint FIXED_UPDATE_FPS_DEFAULT = 50;

		public static readonly int GAME_RESOLUTION_WIDTH = 960;
		public static readonly int GAME_RESOLUTION_HEIGHT = 1704;
		/// <summary>
		/// Static readonly fields initialize in textual order, so this must stay below width and
		/// height; moved above them it would read both as 0 and become 0f/0f, which is NaN. With
		/// the current values it is 960 / 1704, about 0.563.
		/// </summary>
		public static readonly float GAME_RESOLUTION_ASPECT_RATIO = (float)GAME_RESOLUTION_WIDTH / (float)GAME_RESOLUTION_HEIGHT;

		public static readonly int INGAME_RESOLUTION_WIDTH = 960;
		public static readonly int INGAME_RESOLUTION_HEIGHT = 1120;

		public static readonly int WALLPAPER_RESOLUTION_WIDTH = 1360;
		public static readonly int WALLPAPER_RESOLUTION_HEIGHT = 2240;

		/// <summary>
		/// Awake reads mainScreen straight away, so it must be assigned in the inspector or Awake
		/// throws before any manager exists.
		/// </summary>
		public Camera mainCamera = null;
		public GameObject mainScreen = null;

		/// <summary>
		/// Each prefab is handed to the layout manager under its matching LayoutId in Awake; an
		/// unassigned one is passed on as null.
		/// </summary>
		public GameObject wallpaperBlindLayoutPrefab = null;
		public GameObject menuHeaderLayoutPrefab = null;
		public GameObject bannerFooterLayoutPrefab = null;
		public GameObject logoLayoutPrefab = null;
		public GameObject titleLayoutPrefab = null;
		public GameObject ingameLayoutPrefab = null;
		public GameObject pauseLayoutPrefab = null;
		public GameObject aboutLayoutPrefab = null;
		public GameObject howToPlayLayoutPrefab = null;
		public GameObject soundSettingsLayoutPrefab = null;
		public GameObject facilityIntroductionLayoutPrefab = null;
		private RectTransform m_MainScreenRectTransform = null;

		/// <summary>
		/// All managers are created in Awake, so their getters return null when called before it.
		/// </summary>
		private TaskManager m_TaskManager = null;
		private SpriteManager m_SpriteManager = null;
		private TextureManager m_TextureManager = null;
		private TextManager m_TextManager = null;
		private FontManager m_FontManager = null;
		private SaveDataManager m_SaveDataManager = null;
		private StateManager m_StateManager = null;
		private LayoutManager m_LayoutManager = null;
		private InputManager m_InputManager = null;
		private SoundManager m_SoundManager = null;
		private ClientManager m_ClientManager = null;
		private AnimDataManager m_AnimDataManager = null;
		private AnimCtrlManager m_AnimCtrlManager = null;
		private MeshManager m_MeshManager = null;
		private ModelManager m_ModelManager = null;
		private RenderTextureManager m_RenderTextureManager = null;
		private RenderBufferManager m_RenderBufferManager = null;

		private GameObject m_IngameGroupGameObject = null;
		private GameObject m_IngameTouchAreaGameObject = null;

		/// <summary>
		/// Both rates start at 0 and get their defaults in Awake; they only mirror what the apply
		/// methods last pushed to Unity.
		/// </summary>
		private uint m_UpdateFps = 0;
		private uint m_FixedUpdateFps = 0;

		/// <summary>
		/// These strings stay empty until a setter is called; nothing here checks their form.
		/// </summary>
		private string m_BannerImageUrl = string.Empty;
		private string m_BannerLinkUrl = string.Empty;
		private string m_GooglePlayStoreUrl = string.Empty;
		private string m_AppStoreUrl = string.Empty;
		private string m_ShareText = string.Empty;
		private string m_FacilityOfficialSiteLinkUrl = string.Empty;
		private string m_GameGalleryBannerImageUrl = string.Empty;
		private string m_GameGalleryBannerLinkUrl = string.Empty;

		/// <summary>
		/// Holds the BGM and SE flags; it is null until Awake loads it, so the sound setters and
		/// getters must not run earlier.
		/// </summary>
		private CommonSettingsSaveData m_CommonSettingsSaveData = null;

		public TaskManager getTaskManager()
		{
			return m_TaskManager;
		}
		public SpriteManager getSpriteManager()
		{
			return m_SpriteManager;
		}
		public TextureManager getTextureManager()
		{
			return m_TextureManager;
		}
		public TextManager getTextManager()
		{
			return m_TextManager;
		}
		public FontManager getFontManager()
		{
			return m_FontManager;
		}
		public SaveDataManager getSaveDataManager()
		{
			return m_SaveDataManager;
		}
		public StateManager getStateManager()
		{
			return m_StateManager;
		}
		public LayoutManager getLayoutManager()
		{
			return m_LayoutManager;
		}
		public InputManager getInputManager()
		{
			return m_InputManager;
		}
		public SoundManager getSoundManager()
		{
			return m_SoundManager;
		}
		public ClientManager getClientManager()
		{
			return m_ClientManager;
		}
		public AnimDataManager getAnimDataManager()
		{
			return m_AnimDataManager;
		}
		public AnimCtrlManager getAnimCtrlManager()
		{
			return m_AnimCtrlManager;
		}
		public MeshManager getMeshManager()
		{
			return m_MeshManager;
		}
		public ModelManager getModelManager()
		{
			return m_ModelManager;
		}
		public RenderTextureManager getRenderTextureManager()
		{
			return m_RenderTextureManager;
		}
		public RenderBufferManager getRenderBufferManager()
		{
			return m_RenderBufferManager;
		}
		public GameObject getIngameGroupGameObject()
		{
			return m_IngameGroupGameObject;
		}
		public GameObject getIngameTouchAreaGameObject()
		{
			return m_IngameTouchAreaGameObject;
		}
		/// <summary>
		/// Stores the rate and applies it at once, so getUpdateFps always matches the last
		/// requested target.
		/// </summary>
		public void changeUpdateFps(uint fps)
		{
			m_UpdateFps = fps;
			applyUpdateFps();
		}
		public uint getUpdateFps()
		{
			return m_UpdateFps;
		}
		/// <summary>
		/// Converts the rate to a step time right away, for example 50 gives a fixed step of 0.02
		/// seconds.
		/// </summary>
		public void changeFixedUpdateFps(uint fps)
		{
			m_FixedUpdateFps = fps;
			applyFixedUpdateFps();
		}
		public uint getFixedUpdateFps()
		{
			return m_FixedUpdateFps;
		}
		public void setBannerImageUrl(string url)
		{
			m_BannerImageUrl = url;
		}
		public string getBannerImageUrl()
		{
			return m_BannerImageUrl;
		}
		public void setBannerLinkUrl(string url)
		{
			m_BannerLinkUrl = url;
		}
		public string getBannerLinkUrl()
		{
			return m_BannerLinkUrl;
		}
		public void setGooglePlayStoreUrl(string url)
		{
			m_GooglePlayStoreUrl = url;
		}
		public string getGooglePlayStoreUrl()
		{
			return m_GooglePlayStoreUrl;
		}
		public void setAppStoreUrl(string url)
		{
			m_AppStoreUrl = url;
		}
		public string getAppStoreUrl()
		{
			return m_AppStoreUrl;
		}
		public void setShareText(string text)
		{
			m_ShareText = text;
		}
		public string getShareText()
		{
			return m_ShareText;
		}
		public void setFacilityOfficialSiteLinkUrl(string url)
		{
			m_FacilityOfficialSiteLinkUrl = url;
		}
		public string getFacilityOfficialSiteLinkUrl()
		{
			return m_FacilityOfficialSiteLinkUrl;
		}
		public void setGameGalleryBannerImageUrl(string url)
		{
			m_GameGalleryBannerImageUrl = url;
		}
		public string getGameGalleryBannerImageUrl()
		{
			return m_GameGalleryBannerImageUrl;
		}
		public void setGameGalleryBannerLinkUrl(string url)
		{
			m_GameGalleryBannerLinkUrl = url;
		}
		public string getGameGalleryBannerLinkUrl()
		{
			return m_GameGalleryBannerLinkUrl;
		}
		/// <summary>
		/// Changes only the in-memory flag and the live volume; the choice is written to disk only
		/// when commitCommonSettingsSaveData is called.
		/// </summary>
		public void setBgmEnable(bool enable)
		{
			m_CommonSettingsSaveData.bgmEnable = enable;
			applyBgmMasterVolume();
		}
		public bool getBgmEnable()
		{
			return m_CommonSettingsSaveData.bgmEnable;
		}
		public void setSeEnable(bool enable)
		{
			m_CommonSettingsSaveData.seEnable = enable;
			applySeMasterVolume();
		}
		public bool getSeEnable()
		{
			return m_CommonSettingsSaveData.seEnable;
		}
		/// <summary>
		/// Writes the current settings to their binary file; calling it is left to the caller, such
		/// as after the sound settings change.
		/// </summary>
		public void commitCommonSettingsSaveData()
		{
			m_CommonSettingsSaveData.writeBinaryFile();
		}
		public CommonSettingsSaveData getCommonSettingsSaveData()
		{
			return m_CommonSettingsSaveData;
		}

		public RectTransform mainScreenRectTransform
		{
			get
			{
				return m_MainScreenRectTransform;
			}
		}

		/// <summary>
		/// A null argument is ignored, and a new object replaces any one already attached without a
		/// check.
		/// </summary>
		public void attachIngameGroup(GameObject gameObject)
		{
			if(gameObject == null)
			{
				return;
			}

			m_IngameGroupGameObject = gameObject;
		}

		/// <summary>
		/// Clears the slot only when the caller passes the object that is attached now, so a late
		/// detach from an older owner cannot remove a newer attachment.
		/// </summary>
		public void detachIngameGroup(GameObject gameObject)
		{
			if(gameObject == null || m_IngameGroupGameObject != gameObject)
			{
				return;
			}

			m_IngameGroupGameObject = null;
		}

		public void attachIngameTouchArea(GameObject gameObject)
		{
			if(gameObject == null)
			{
				return;
			}

			m_IngameTouchAreaGameObject = gameObject;
		}

		public void detachIngameTouchArea(GameObject gameObject)
		{
			if(gameObject == null || m_IngameTouchAreaGameObject != gameObject)
			{
				return;
			}

			m_IngameTouchAreaGameObject = null;
		}

		/// <summary>
		/// The order matters: the save data manager must exist before the settings are created, and
		/// the sound manager before the volumes are applied.
		/// </summary>
		private void Awake()
		{
			m_MainScreenRectTransform = mainScreen.GetComponent<RectTransform>();

			m_UpdateFps = UPDATE_FPS_DEFAULT;
			applyUpdateFps();

			m_FixedUpdateFps = FIXED_UPDATE_FPS_DEFAULT;
			applyFixedUpdateFps();

			// Each manager is given this frame so it can reach the others through the getters.
			m_TaskManager = new TaskManager(this);
			m_SpriteManager = new SpriteManager(this);
			m_TextureManager = new TextureManager(this);
			m_TextManager = new TextManager(this);
			m_FontManager = new FontManager(this);
			m_SaveDataManager = new SaveDataManager(this);
			m_StateManager = new StateManager(this);
			m_LayoutManager = new LayoutManager(this);
			// Prefabs are registered right after the layout manager is created and before Start
			// requests the first state.
			m_LayoutManager.setLayoutPrefab(LayoutManager.LayoutId.WallpaperBlind, wallpaperBlindLayoutPrefab);
			m_LayoutManager.setLayoutPrefab(LayoutManager.LayoutId.MenuHeader, menuHeaderLayoutPrefab);
			m_LayoutManager.setLayoutPrefab(LayoutManager.LayoutId.BannerFooter, bannerFooterLayoutPrefab);
			m_LayoutManager.setLayoutPrefab(LayoutManager.LayoutId.Logo, logoLayoutPrefab);
			m_LayoutManager.setLayoutPrefab(LayoutManager.LayoutId.Title, titleLayoutPrefab);
			m_LayoutManager.setLayoutPrefab(LayoutManager.LayoutId.Ingame, ingameLayoutPrefab);
			m_LayoutManager.setLayoutPrefab(LayoutManager.LayoutId.Pause, pauseLayoutPrefab);
			m_LayoutManager.setLayoutPrefab(LayoutManager.LayoutId.About, aboutLayoutPrefab);
			m_LayoutManager.setLayoutPrefab(LayoutManager.LayoutId.HowToPlay, howToPlayLayoutPrefab);
			m_LayoutManager.setLayoutPrefab(LayoutManager.LayoutId.SoundSettings, soundSettingsLayoutPrefab);
			m_LayoutManager.setLayoutPrefab(LayoutManager.LayoutId.FacilityIntroduction, facilityIntroductionLayoutPrefab);
			m_InputManager = new InputManager(this);
			m_SoundManager = new SoundManager(this);
			m_ClientManager = new ClientManager(this);
			m_AnimDataManager = new AnimDataManager(this);
			m_AnimCtrlManager = new AnimCtrlManager(this);
			m_MeshManager = new MeshManager(this);
			m_ModelManager = new ModelManager(this);
			m_RenderTextureManager = new RenderTextureManager(this);
			m_RenderBufferManager = new RenderBufferManager(this);

			// The settings object is created through the save data manager and then filled from
			// its binary file.
			m_CommonSettingsSaveData = m_SaveDataManager.createSaveData(typeof(CommonSettingsSaveData), 0, 0, null) as CommonSettingsSaveData;
			m_CommonSettingsSaveData.readBinaryFile();
			// Applying after the read makes the saved BGM and SE choices take effect at startup.
			applyBgmMasterVolume();
			applySeMasterVolume();

			// Sets the status bar to draw translucent over the app's content.
			ApplicationChrome.statusBarState = ApplicationChrome.States.TranslucentOverContent;
		}

		private void Start()
		{
			Debug.Log("Common.MainFrame Start!");

			// The first state is requested here rather than in Awake so that every object's Awake
			// has run first.
			m_StateManager.requestStateChange(StateManager.StateId.Logo, this);
		}

		private void Update()
		{
			// Input is updated before the state manager, so state logic sees this frame's input.
			m_InputManager.update();
			m_SoundManager.update();
			m_StateManager.update();
		}

		private void FixedUpdate()
		{

		}

		/// <summary>
		/// Unity calls this with true when the app goes to the background and false when it
		/// returns; sound is paused or resumed to match.
		/// </summary>
		private void OnApplicationPause(bool pauseStatus)
		{
			Debug.Log("アプリケーションポーズ[" + pauseStatus + "]");

			if(pauseStatus)
			{
				m_SoundManager.pause();
			}
			else
			{
				m_SoundManager.resume();
			}
		}

		private void applyUpdateFps()
		{
			// Unity ignores targetFrameRate while vSync is on, so vSync is turned off first.
			QualitySettings.vSyncCount = 0;
			Application.targetFrameRate = (int)m_UpdateFps;
		}

		private void applyFixedUpdateFps()
		{
			// A rate of 0 gives 1/0, which in float is positive infinity.
			Time.fixedDeltaTime = 1.0f / (float)m_FixedUpdateFps;
		}

		private void applyBgmMasterVolume()
		{
			// The flag maps to full volume (1) or silence (0); no level in between is used.
			m_SoundManager.setBGMMasterVolume(m_CommonSettingsSaveData.bgmEnable ?  1.0f : 0.0f);
		}

		private void applySeMasterVolume()
		{
			m_SoundManager.setSEMasterVolume(m_CommonSettingsSaveData.seEnable ?  1.0f : 0.0f);
		}
	}
}
