/*
 * Runs the sound-settings popup state. On start it shows the SoundSettings layout on the Popup
 * layer, and on end it clears that layer. Each update polls the layout's buttons. BGM and SE
 * on/off taps go to MainFrame and refresh the matching layout indicator. OK commits the common
 * settings save data and requests a change back to Pause, passing the OK button as origin. Each
 * hook forwards to the optional state implementation after its own work.
 */
using UnityEngine;



namespace Common {
public class SoundSettingsState : Common.StateBase
{
    // ----------------------------------------------------------------
    // public methods



    public SoundSettingsState(Common.StateManager stateManager)
        : base(stateManager, Common.StateManager.StateId.SoundSettings)
    {
    }



    public SoundSettingsLayout
    getSoundSettingsLayout()
    {
        return m_SoundSettingsLayout;
    }



    public override void
    onStateStart(Common.StateManager.StateId prevStateId, System.Object origin)
    {
        Debug.Log(string.Format("Common.SoundSettingsState onStateStart! <- [{0}] [{1}]", prevStateId, origin));

        // Layout起動.
        m_SoundSettingsLayout = (getLayoutManager().changeLayout(Common.LayoutManager.LayoutLayer.Popup, Common.LayoutManager.LayoutId.SoundSettings) as SoundSettingsLayout);

        notifyStateStart(prevStateId, origin);
    }



    public override void
    onStateEnd(Common.StateManager.StateId nextStateId, System.Object origin)
    {
        Debug.Log(string.Format("Common.SoundSettingsState onStateEnd! -> [{0}] [{1}]", nextStateId, origin));

        // Layout停止.
        getLayoutManager().changeLayout(Common.LayoutManager.LayoutLayer.Popup, Common.LayoutManager.LayoutId.None);

        notifyStateEnd(nextStateId, origin);
    }



    public override void
    update()
    {

        // The buttons are checked in order and at most one tap is handled per frame.
        // m_SoundSettingsLayout is set by onStateStart and is used here without a null check.
        if (m_SoundSettingsLayout.getBgmOnButton().isTap())
        {

            getMainFrame().setBgmEnable(true);
            m_SoundSettingsLayout.refreshBgmOnOff();
        }
        else if (m_SoundSettingsLayout.getBgmOffButton().isTap())
        {

            getMainFrame().setBgmEnable(false);
            m_SoundSettingsLayout.refreshBgmOnOff();
        }
        else if (m_SoundSettingsLayout.getSeOnButton().isTap())
        {

            getMainFrame().setSeEnable(true);
            m_SoundSettingsLayout.refreshSeOnOff();
        }
        else if (m_SoundSettingsLayout.getSeOffButton().isTap())
        {

            getMainFrame().setSeEnable(false);
            m_SoundSettingsLayout.refreshSeOnOff();
        }
        else if (m_SoundSettingsLayout.getOkButton().isTap())
        {

            getMainFrame().commitCommonSettingsSaveData();
            // The switch happens only when StateManager handles the request after this update
            // returns.
            getStateManager().requestStateChange(Common.StateManager.StateId.Pause, m_SoundSettingsLayout.getOkButton());
        }

        notifyUpdate();
    }



    // ----------------------------------------------------------------
    // private members.



    private SoundSettingsLayout m_SoundSettingsLayout     = null;
}



} // namespace Common.
