/*
 * Drives the about screen. On entry it fills the mask, header, footer and main layout layers and
 * caps background music at half volume, and on exit it puts the cap back to full. Each update
 * polls the header back button, the share, review and game gallery buttons and the footer banner,
 * and acts on the first one it finds tapped. The layout fields are captured in onStateStart, so
 * update and the getters depend on it having run first.
 */
using UnityEngine;

namespace Common
{
    /// <summary>
    /// 「このアプリケーションについて」ステート
    /// </summary>
    public class AboutState : StateBase
    {
        /// <summary>
        /// Holds the layout returned by changeLayout on entry, and is null until onStateStart runs.
        /// </summary>
        private WallpaperBlindLayout m_WallpaperBlindLayout;
        private MenuHeaderLayout m_MenuHeaderLayout;
        private BannerFooterLayout m_BannerFooterLayout;
        private AboutLayout m_AboutLayout;

        public AboutState(StateManager stateManager) : base(stateManager, StateManager.StateId.About)
        {}

        public WallpaperBlindLayout getWallpaperBlindLayout()
        {
            return m_WallpaperBlindLayout;
        }

        public MenuHeaderLayout getMenuHeaderLayout()
        {
            return m_MenuHeaderLayout;
        }

        public BannerFooterLayout getBannerFooterLayout()
        {
            return m_BannerFooterLayout;
        }

        public AboutLayout getAboutLayout()
        {
            return m_AboutLayout;
        }

        public override void onStateStart(StateManager.StateId prevStateId, object origin)
        {
            Debug.Log(string.Format("Common.AboutState onStateStart! <- [{0}] [{1}]", prevStateId, origin));

            // The as casts give null if the layout manager returns another type for an id, so each
            // id must map to its matching layout class; the header is used on the next line and
            // would throw otherwise.
            m_WallpaperBlindLayout = getLayoutManager().changeLayout(LayoutManager.LayoutLayer.Mask, LayoutManager.LayoutId.WallpaperBlind) as WallpaperBlindLayout;

            m_MenuHeaderLayout = getLayoutManager().changeLayout(LayoutManager.LayoutLayer.Header, LayoutManager.LayoutId.MenuHeader) as MenuHeaderLayout;
            m_MenuHeaderLayout.setBackButtonActive(true);
            m_MenuHeaderLayout.setTitleString("このアプリについて");

            m_BannerFooterLayout = getLayoutManager().changeLayout(LayoutManager.LayoutLayer.Footer, LayoutManager.LayoutId.BannerFooter) as BannerFooterLayout;

            m_AboutLayout = getLayoutManager().changeLayout(LayoutManager.LayoutLayer.Main, LayoutManager.LayoutId.About) as AboutLayout;

            // Halves the background music ceiling while this screen is open; onStateEnd sets it
            // back to 1.0 whatever the next state is.
            getSoundManager().setBGMMaxVolume(0.5f);

            // Called after every layer is assigned, so the getters already return this entry's
            // layouts.
            notifyStateStart(prevStateId, origin);
        }

        public override void onStateEnd(StateManager.StateId nextStateId, object origin)
        {
            Debug.Log(string.Format("Common.AboutState onStateEnd! -> [{0}] [{1}]", nextStateId, origin));

            getSoundManager().setBGMMaxVolume(1.0f);

            notifyStateEnd(nextStateId, origin);
        }

        public override void update()
        {
            // The else-if chain handles at most one button per frame; when two report a tap
            // together, the one earlier in the chain wins.
            if (m_MenuHeaderLayout.getBackButton().isTap())
            {
                getStateManager().requestStateChange(StateManager.StateId.Title, m_MenuHeaderLayout.getBackButton());
            }
            else if (m_AboutLayout.getShareButton().isTap())
            {
                string text = string.Empty;
                // The share body has two lines: "iPhone:" and the App Store URL, a newline, then
                // "Android:" and the Google Play URL.
                text += "iPhone:" + getStateManager().getMainFrame().getAppStoreUrl() + "\n";
                text += "Android:" + getStateManager().getMainFrame().getGooglePlayStoreUrl();

                ShareUtility.share(getStateManager().getMainFrame().getShareText(), text, null);
            }
            else if (m_AboutLayout.getReviewButton().isTap())
            {
                // Only the iPhone player platform opens the App Store page; every other platform,
                // the editor included, opens the Google Play page.
                Application.OpenURL(Application.platform == RuntimePlatform.IPhonePlayer ? getStateManager().getMainFrame().getAppStoreUrl() : getStateManager().getMainFrame().getGooglePlayStoreUrl());
            }
            else if (m_AboutLayout.getGameGalleryButton().isTap())
            {
                Application.OpenURL(getStateManager().getMainFrame().getGameGalleryBannerLinkUrl());
            }
            else if (m_BannerFooterLayout.getFooterBackgroundImageButton().isTap())
            {
                Application.OpenURL(getStateManager().getMainFrame().getBannerLinkUrl());
            }

            notifyUpdate();
        }
    }
}
