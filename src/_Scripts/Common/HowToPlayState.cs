/*
 * Shows the paged how-to-play screen under a menu header with a close button and no footer, with
 * music capped at half volume until exit. Each update sends the header close button to the title
 * state, and otherwise the next and back buttons turn pages on the how-to-play layout. Only one of
 * these is handled per frame, in that order.
 */
using UnityEngine;

namespace Common
{
    /// <summary>
    /// 「遊び方」ステート
    /// </summary>
    public class HowToPlayState : StateBase
    {
        private WallpaperBlindLayout m_WallpaperBlindLayout;
        private MenuHeaderLayout m_MenuHeaderLayout;
        private HowToPlayLayout m_HowToPlayLayout;

        public HowToPlayState(StateManager stateManager) : base(stateManager, StateManager.StateId.HowToPlay)
        {}

        public WallpaperBlindLayout getWallpaperBlindLayout()
        {
            return m_WallpaperBlindLayout;
        }

        public MenuHeaderLayout getMenuHeaderLayout()
        {
            return m_MenuHeaderLayout;
        }

        public HowToPlayLayout getHowToPlayLayout()
        {
            return m_HowToPlayLayout;
        }

        public override void onStateStart(StateManager.StateId prevStateId, object origin)
        {
            Debug.Log(string.Format("Common.HowToPlayState onStateStart! <- [{0}] [{1}]", prevStateId, origin));

            m_WallpaperBlindLayout = getLayoutManager().changeLayout(LayoutManager.LayoutLayer.Mask, LayoutManager.LayoutId.WallpaperBlind) as WallpaperBlindLayout;

            m_MenuHeaderLayout = getLayoutManager().changeLayout(LayoutManager.LayoutLayer.Header, LayoutManager.LayoutId.MenuHeader) as MenuHeaderLayout;
            // This header shows a close button instead of the back button the about screen uses,
            // and update polls that close button.
            m_MenuHeaderLayout.setCloseButtonActive(true);
            m_MenuHeaderLayout.setTitleString("遊び方");

            // Empties the footer layer, so no banner is shown on this screen.
            getLayoutManager().changeLayout(LayoutManager.LayoutLayer.Footer, LayoutManager.LayoutId.None);

            m_HowToPlayLayout = getLayoutManager().changeLayout(LayoutManager.LayoutLayer.Main, LayoutManager.LayoutId.HowToPlay) as HowToPlayLayout;

            getSoundManager().setBGMMaxVolume(0.5f);

            notifyStateStart(prevStateId, origin);
        }

        public override void onStateEnd(StateManager.StateId nextStateId, object origin)
        {
            Debug.Log(string.Format("Common.HowToPlayState onStateEnd! -> [{0}] [{1}]", nextStateId, origin));

            // Restores the music cap lowered on entry, whatever the next state is.
            getSoundManager().setBGMMaxVolume(1.0f);

            notifyStateEnd(nextStateId, origin);
        }

        public override void update()
        {
            if (m_MenuHeaderLayout.getCloseButton().isTap())
            {
                getStateManager().requestStateChange(StateManager.StateId.Title, m_MenuHeaderLayout.getCloseButton());
            }
            else if (m_HowToPlayLayout.getPageNextButton().isActive() && m_HowToPlayLayout.getPageNextButton().isTap())
            {
                if (m_HowToPlayLayout != null)
                {
                    m_HowToPlayLayout.nextHowToPlayPage();
                }
            }
            else if (m_HowToPlayLayout.getPageBackButton().isActive() && m_HowToPlayLayout.getPageBackButton().isTap())
            {
                if (m_HowToPlayLayout != null)
                {
                    m_HowToPlayLayout.backHowToPlayPage();
                }
            }

            notifyUpdate();
        }
    }
}
