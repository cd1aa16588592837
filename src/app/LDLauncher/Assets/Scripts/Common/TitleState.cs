/*
 * Title screen state. On start it shows the wallpaper blind on the Mask layer, clears the Header
 * and Footer layers, shows the Title layout on the Main layer and plays the app BGM. Each update
 * polls the title buttons and requests Play, About, HowToPlay or FacilityIntroduction, passing the
 * tapped button as origin. onStateEnd leaves these layouts in place, so the next state's layout
 * changes decide what replaces them.
 */
using UnityEngine;



namespace Common {
public class TitleState : Common.StateBase
{
    // ----------------------------------------------------------------
    // public methods



    public TitleState(Common.StateManager stateManager)
        : base(stateManager, Common.StateManager.StateId.Title)
    {
    }



    public WallpaperBlindLayout
    getWallpaperBlindLayout()
    {
        return m_WallpaperBlindLayout;
    }



    public TitleLayout
    getTitleLayout()
    {
        return m_TitleLayout;
    }



    public override void
    onStateStart(Common.StateManager.StateId prevStateId, System.Object origin)
    {
        Debug.Log(string.Format("Common.TitleState onStateStart! <- [{0}] [{1}]", prevStateId, origin));

        // Layout起動.
        m_WallpaperBlindLayout = (getLayoutManager().changeLayout(Common.LayoutManager.LayoutLayer.Mask,   Common.LayoutManager.LayoutId.WallpaperBlind) as WallpaperBlindLayout);
        getLayoutManager().changeLayout(Common.LayoutManager.LayoutLayer.Header, Common.LayoutManager.LayoutId.None);
        getLayoutManager().changeLayout(Common.LayoutManager.LayoutLayer.Footer, Common.LayoutManager.LayoutId.None);
        // Kept for update, which reads the buttons from it without a null check.
        m_TitleLayout          = (getLayoutManager().changeLayout(Common.LayoutManager.LayoutLayer.Main,   Common.LayoutManager.LayoutId.Title) as TitleLayout);

        getSoundManager().playAppBGM();

        notifyStateStart(prevStateId, origin);
    }



    public override void
    onStateEnd(Common.StateManager.StateId nextStateId, System.Object origin)
    {
        Debug.Log(string.Format("Common.TitleState onStateEnd! -> [{0}] [{1}]", nextStateId, origin));

        // Only the implementation is notified; the layouts stay active.
        notifyStateEnd(nextStateId, origin);
    }



    public override void
    update()
    {

        // The first tapped button in this chain wins, and the rest are not checked that frame.
        if (m_TitleLayout.getStartButton().isTap())
        {

            getStateManager().requestStateChange(Common.StateManager.StateId.Play, m_TitleLayout.getStartButton());
        }
        else if (m_TitleLayout.getAboutButton().isTap())
        {

            getStateManager().requestStateChange(Common.StateManager.StateId.About, m_TitleLayout.getAboutButton());
        }
        else if (m_TitleLayout.getHowToPlayButton().isTap())
        {

            getStateManager().requestStateChange(Common.StateManager.StateId.HowToPlay, m_TitleLayout.getHowToPlayButton());
        }
        else if (m_TitleLayout.getFacilityButton().isTap())
        {

            getStateManager().requestStateChange(Common.StateManager.StateId.FacilityIntroduction, m_TitleLayout.getFacilityButton());
        }

        notifyUpdate();
    }



    // ----------------------------------------------------------------
    // private members.



    private WallpaperBlindLayout m_WallpaperBlindLayout     = null;
    private TitleLayout          m_TitleLayout              = null;
}



} // namespace Common.
