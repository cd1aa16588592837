/*
 * Shows the logo for a fixed time and then moves on to first-time settings or the title. On entry
 * it empties the mask, header and footer, shows the logo layout and sends GET requests for the
 * banner and game gallery banner images through the texture manager's HTTP client, so those images
 * are requested before the screens that show them. Each update adds the elapsed time, and once it
 * reaches LOGO_DISPLAY_SECOND, firstSettingsCompleted in the common save data picks the next
 * state.
 */
using UnityEngine;

namespace Common
{
    /// <summary>
    /// ロゴを表示しているステート
    /// </summary>
    public class LogoState : StateBase
    {
        /// <summary>
        /// Display time in seconds. At 60 frames per second deltaTime is about 0.0167, so the timer
        /// reaches 1.0 after about 60 frames.
        /// </summary>
        public static readonly float LOGO_DISPLAY_SECOND = 1.0f;

        private LogoLayout m_LogoLayout = null;
        /// <summary>
        /// Seconds accumulated by update from Time.deltaTime.
        /// </summary>
        private float m_LogoDisplayTimer = 0.0f;

        public LogoState(StateManager stateManager) : base(stateManager, StateManager.StateId.Logo)
        {}

        public LogoLayout getLogoLayout()
        {
            return m_LogoLayout;
        }

        public override void onStateStart(StateManager.StateId prevStateId, object origin)
        {
            Debug.Log(string.Format("Common.LogoState onStateStart! <- [{0}] [{1}]", prevStateId, origin));

            getLayoutManager().changeLayout(LayoutManager.LayoutLayer.Mask, LayoutManager.LayoutId.None);
            getLayoutManager().changeLayout(LayoutManager.LayoutLayer.Header, LayoutManager.LayoutId.None);
            getLayoutManager().changeLayout(LayoutManager.LayoutLayer.Footer, LayoutManager.LayoutId.None);
            m_LogoLayout = getLayoutManager().changeLayout(LayoutManager.LayoutLayer.Main, LayoutManager.LayoutId.Logo) as LogoLayout;

            // バナー画像をプリロード
            string bannerUrl = getMainFrame().getBannerImageUrl();
            // An empty URL skips the request; only a non-empty one starts the preload. The same
            // rule applies to the gallery banner below.
            if (bannerUrl.Length > 0)
            {
                getMainFrame().getTextureManager().getHttpClient().sendRequest(HttpCommon.REQUEST_METHOD_GET, bannerUrl);
            }

            // ゲームギャラリー広告バナーをプリロード
            string gameGalleryBannerUrl = getMainFrame().getGameGalleryBannerImageUrl();
            if (gameGalleryBannerUrl.Length > 0)
            {
                getMainFrame().getTextureManager().getHttpClient().sendRequest(HttpCommon.REQUEST_METHOD_GET, gameGalleryBannerUrl);
            }

            notifyStateStart(prevStateId, origin);
        }

        public override void onStateEnd(StateManager.StateId nextStateId, object origin)
        {
            Debug.Log(string.Format("Common.LogoState onStateEnd! -> [{0}] [{1}]", nextStateId, origin));

            notifyStateEnd(nextStateId, origin);
        }

        public override void update()
        {
            // 一定時間が経過したら別ステートへ遷移する
            m_LogoDisplayTimer += Time.deltaTime;
            if (m_LogoDisplayTimer >= LOGO_DISPLAY_SECOND)
            {
                // 初回起動時設定が完了済みかどうかで遷移先を決める
                CommonSettingsSaveData commonSettingsSaveData = getMainFrame().getCommonSettingsSaveData();
                // A false flag sends the player to FirstSettings, whose OK button sets it to true,
                // so later launches go straight to Title.
                if (commonSettingsSaveData.firstSettingsCompleted == false)
                {
                    getStateManager().requestStateChange(StateManager.StateId.FirstSettings, this);
                }
                else
                {
                    getStateManager().requestStateChange(StateManager.StateId.Title, this);
                }
            }

            notifyUpdate();
        }
    }
}
