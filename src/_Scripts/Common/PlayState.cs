/*
 * Runs the in-game screen. On entry it fills the mask, a menu header with the pause button shown
 * and an empty title, the banner footer and the in-game main layout. Each update polls the header
 * pause and back buttons and the footer banner, which lead to Pause, lead to Title or open the
 * banner link, at most one per frame. Unlike the menu screens, it never changes the music cap.
 */
using UnityEngine;

namespace Common
{
    /// <summary>
    /// プレイ中のステート
    /// </summary>
    public class PlayState : StateBase
    {
        private WallpaperBlindLayout m_WallpaperBlindLayout;
        private MenuHeaderLayout m_MenuHeaderLayout;
        private BannerFooterLayout m_BannerFooterLayout;
        private IngameLayout m_IngameLayout;

        public PlayState(StateManager stateManager) : base(stateManager, StateManager.StateId.Play)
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

        public IngameLayout getIngameLayout()
        {
            return m_IngameLayout;
        }

        public override void onStateStart(StateManager.StateId prevStateId, object origin)
        {
            Debug.Log(string.Format("Common.PlayState onStateStart! <- [{0}] [{1}]", prevStateId, origin));

            m_WallpaperBlindLayout = getLayoutManager().changeLayout(LayoutManager.LayoutLayer.Mask, LayoutManager.LayoutId.WallpaperBlind) as WallpaperBlindLayout;

            m_MenuHeaderLayout = getLayoutManager().changeLayout(LayoutManager.LayoutLayer.Header, LayoutManager.LayoutId.MenuHeader) as MenuHeaderLayout;
            m_MenuHeaderLayout.setPauseButtonActive(true);
            // The empty string leaves the header with no title during play.
            m_MenuHeaderLayout.setTitleString(string.Empty);

            m_BannerFooterLayout = getLayoutManager().changeLayout(LayoutManager.LayoutLayer.Footer, LayoutManager.LayoutId.BannerFooter) as BannerFooterLayout;

            m_IngameLayout = getLayoutManager().changeLayout(LayoutManager.LayoutLayer.Main, LayoutManager.LayoutId.Ingame) as IngameLayout;

            notifyStateStart(prevStateId, origin);
        }

        public override void onStateEnd(StateManager.StateId nextStateId, object origin)
        {
            Debug.Log(string.Format("Common.PlayState onStateEnd! -> [{0}] [{1}]", nextStateId, origin));

            // Leaves every layer as it is on exit. The next state's onStateStart decides what to
            // replace; PauseState, for one, replaces only the popup layer.
            notifyStateEnd(nextStateId, origin);
        }

        public override void update()
        {
            if (m_MenuHeaderLayout.getPauseButton().isTap())
            {
                // Pause is checked first, so a pause tap wins over the back button or the banner
                // in the same frame.
                getStateManager().requestStateChange(StateManager.StateId.Pause, m_MenuHeaderLayout.getPauseButton());
            }
            else if (m_MenuHeaderLayout.getBackButton().isTap())
            {
                getStateManager().requestStateChange(StateManager.StateId.Title, m_MenuHeaderLayout.getBackButton());
            }
            else if (m_BannerFooterLayout.getFooterBackgroundImageButton().isTap())
            {
                Application.OpenURL(getStateManager().getMainFrame().getBannerLinkUrl());
            }

            notifyUpdate();
        }
    }
}
