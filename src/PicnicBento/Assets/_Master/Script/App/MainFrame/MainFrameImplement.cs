/*
 * Wires the application into the shared main frame at startup. Start finds the GameObject named
 * MainFrame and takes its MainFrame component. It then registers which class implements each state
 * ID and each layout ID, gives the sound manager its data paths and the BGM and SE lists, and
 * copies the Global link, banner and share settings into the main frame. All of this happens once,
 * in Start; Update does nothing. The managers receive types here, not instances, so registration
 * must happen before any state or layout with these IDs is used.
 */
using UnityEngine;
using Common;

namespace App
{
  /// <summary>
  /// MainFrame実装クラス
  /// </summary>
  public class MainFrameImplement : MonoBehaviour
  {
    /// <summary>
    /// Set in Start from the GameObject named MainFrame. If no such object exists, Find returns
    /// null and the GetComponent call throws, so that object must exist in the scene before Start
    /// runs.
    /// </summary>
    private MainFrame m_MainFrame = null;

    /// <summary>
    /// 起動時処理
    /// </summary>
    private void Start()
    {
      Debug.Log(string.Format("App.MainFrameImplement Start!"));

      //-----------------------------
      // MainFrameを取得
      //-----------------------------
      m_MainFrame = GameObject.Find("MainFrame").GetComponent<MainFrame>();

      //-----------------------------
      // ステートを登録
      //-----------------------------
      StateManager stateManager = m_MainFrame.getStateManager();
      // Each call maps a StateId to the type that implements it. Only types are passed, so no
      // state object is created here.
      stateManager.setStateImplementClassType(StateManager.StateId.Logo, typeof(LogoStateImplement));
      stateManager.setStateImplementClassType(StateManager.StateId.Title, typeof(TitleStateImplement));
      stateManager.setStateImplementClassType(StateManager.StateId.Play, typeof(PlayStateImplement));
      stateManager.setStateImplementClassType(StateManager.StateId.Pause, typeof(PauseStateImplement));
      stateManager.setStateImplementClassType(StateManager.StateId.About, typeof(AboutStateImplement));
      stateManager.setStateImplementClassType(StateManager.StateId.HowToPlay, typeof(HowToPlayStateImplement));
      stateManager.setStateImplementClassType(StateManager.StateId.Retry, typeof(RetryStateImplement));
      stateManager.setStateImplementClassType(StateManager.StateId.FirstSettings, typeof(FirstSettingsStateImplement));
      stateManager.setStateImplementClassType(StateManager.StateId.SoundSettings, typeof(SoundSettingsStateImplement));
      stateManager.setStateImplementClassType(StateManager.StateId.FacilityIntroduction, typeof(FacilityIntroductionStateImplement));
      stateManager.setStateImplementClassType(StateManager.StateId.RetryConfirmation, typeof(RetryConfirmationStateImplement));
      stateManager.setStateImplementClassType(StateManager.StateId.GiveUpConfirmation, typeof(GiveUpConfirmationStateImplement));

      //-----------------------------
      // レイアウトを登録
      //-----------------------------
      LayoutManager layoutManager = m_MainFrame.getLayoutManager();
      // Layouts are registered the same way, with one implementation type per LayoutId. This
      // includes the Pause, Title, SoundSettings, RetryConfirmation and WallpaperBlind classes
      // defined in this code.
      layoutManager.setLayoutImplementClassType(LayoutManager.LayoutId.WallpaperBlind, typeof(WallpaperBlindLayoutImplement));
      layoutManager.setLayoutImplementClassType(LayoutManager.LayoutId.MenuHeader, typeof(MenuHeaderLayoutImplement));
      layoutManager.setLayoutImplementClassType(LayoutManager.LayoutId.BannerFooter, typeof(BannerFooterLayoutImplement));
      layoutManager.setLayoutImplementClassType(LayoutManager.LayoutId.Logo, typeof(LogoLayoutImplement));
      layoutManager.setLayoutImplementClassType(LayoutManager.LayoutId.Title, typeof(TitleLayoutImplement));
      layoutManager.setLayoutImplementClassType(LayoutManager.LayoutId.Ingame, typeof(IngameLayoutImplement));
      layoutManager.setLayoutImplementClassType(LayoutManager.LayoutId.Pause, typeof(PauseLayoutImplement));
      layoutManager.setLayoutImplementClassType(LayoutManager.LayoutId.About, typeof(AboutLayoutImplement));
      layoutManager.setLayoutImplementClassType(LayoutManager.LayoutId.HowToPlay, typeof(HowToPlayLayoutImplement));
      layoutManager.setLayoutImplementClassType(LayoutManager.LayoutId.SoundSettings, typeof(SoundSettingsLayoutImplement));
      layoutManager.setLayoutImplementClassType(LayoutManager.LayoutId.FacilityIntroduction, typeof(FacilityIntroductionLayoutImplement));
      layoutManager.setLayoutImplementClassType(LayoutManager.LayoutId.RetryConfirmation, typeof(RetryConfirmationLayoutImplement));
      layoutManager.setLayoutImplementClassType(LayoutManager.LayoutId.GiveUpConfirmation, typeof(GiveUpConfirmationLayoutImplement));

      //-----------------------------
      // サウンドマネージャの初期化指示
      //-----------------------------
      SoundManager soundManager = m_MainFrame.getSoundManager();
      soundManager.setSEDataPath("Sound/se_data/");
      soundManager.setBGMDataPath("Sound/bgm_data/");
      // The SE and BGM lists come from SoundSeList and SoundBgmList, whose names and parameters
      // are indexed by their enum values.
      soundManager.setSEList(new SoundSeList());
      soundManager.setBGMList(new SoundBgmList());

      //-----------------------------
      // 共通設定のセットアップ
      //-----------------------------
      m_MainFrame.setBannerImageUrl(Global.BANNER_IMAGE_URL);
      // These setters only copy Global constants into the main frame. The values live in Global,
      // so changing them does not touch this file.
      m_MainFrame.setBannerLinkUrl(Global.BANNER_LINK_URL);
      m_MainFrame.setGooglePlayStoreUrl(Global.GOOGLE_PLAY_STORE_URL);
      m_MainFrame.setAppStoreUrl(Global.APP_STORE_URL);
      m_MainFrame.setShareText(Global.SHARE_TEXT);
      m_MainFrame.setFacilityOfficialSiteLinkUrl(Global.FACILITY_OFFICIAL_SITE_LINK_URL);
      m_MainFrame.setGameGalleryBannerImageUrl(Global.GAME_GALLERY_BANNER_IMAGE_URL);
      m_MainFrame.setGameGalleryBannerLinkUrl(Global.GAME_GALLERY_BANNER_LINK_URL);
    }

    /// <summary>
    /// 毎フレーム毎の処理
    /// </summary>
    private void Update()
    {
    }
  }
}
