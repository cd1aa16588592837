/*
 * Shows the facility introduction as a main layout over the wallpaper mask and clears the header
 * and footer so nothing else sits around it. Music is capped at half volume while the screen is
 * open and restored to full on exit. Each update sends the close button to the title state and
 * opens the official site link for the other button, and the close button takes precedence.
 */
using UnityEngine;

namespace Common
{
    /// <summary>
    /// 施設紹介ステート
    /// </summary>
    public class FacilityIntroductionState : StateBase
    {
        private WallpaperBlindLayout m_WallpaperBlindLayout;
        private FacilityIntroductionLayout m_FacilityIntroductionLayout;

        public FacilityIntroductionState(StateManager stateManager) : base(stateManager, StateManager.StateId.FacilityIntroduction)
        { }

        public WallpaperBlindLayout getWallpaperBlindLayout()
        {
            return m_WallpaperBlindLayout;
        }

        public FacilityIntroductionLayout getFacilityIntroductionLayout()
        {
            return m_FacilityIntroductionLayout;
        }

        public override void onStateStart(StateManager.StateId prevStateId, object origin)
        {
            Debug.Log(string.Format("Common.FacilityIntroductionState onStateStart! <- [{0}] [{1}]", prevStateId, origin));

            m_WallpaperBlindLayout = getLayoutManager().changeLayout(LayoutManager.LayoutLayer.Mask, LayoutManager.LayoutId.WallpaperBlind) as WallpaperBlindLayout;

            // LayoutId.None empties the header and footer layers, so no menu header or banner from
            // the previous screen stays visible; for that reason this state keeps no header or
            // footer reference.
            getLayoutManager().changeLayout(LayoutManager.LayoutLayer.Header, LayoutManager.LayoutId.None);

            getLayoutManager().changeLayout(LayoutManager.LayoutLayer.Footer, LayoutManager.LayoutId.None);

            m_FacilityIntroductionLayout = getLayoutManager().changeLayout(LayoutManager.LayoutLayer.Main, LayoutManager.LayoutId.FacilityIntroduction) as FacilityIntroductionLayout;

            getSoundManager().setBGMMaxVolume(0.5f);

            notifyStateStart(prevStateId, origin);
        }

        public override void onStateEnd(StateManager.StateId nextStateId, object origin)
        {
            Debug.Log(string.Format("Common.FacilityIntroductionState onStateEnd! -> [{0}] [{1}]", nextStateId, origin));

            getSoundManager().setBGMMaxVolume(1.0f);

            notifyStateEnd(nextStateId, origin);
        }

        public override void update()
        {
            // This layout's close button is the only way out of this screen, because there is no
            // header with a back button here.
            if (m_FacilityIntroductionLayout.getCloseButton().isTap())
            {
                getStateManager().requestStateChange(StateManager.StateId.Title, m_FacilityIntroductionLayout.getCloseButton());
            }
            else if (m_FacilityIntroductionLayout.getOfficialSiteButton().isTap())
            {
                Application.OpenURL(getStateManager().getMainFrame().getFacilityOfficialSiteLinkUrl());
            }

            notifyUpdate();
        }
    }
}
