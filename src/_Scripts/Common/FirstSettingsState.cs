/*
 * Runs the first-launch sound setup as a popup. The BGM and sound effect on/off buttons write the
 * setting through the main frame and then refresh the matching pair of buttons. The OK button
 * marks first settings as completed in the common save data, commits it and moves to the title
 * state. The popup layer is filled on entry and emptied on exit.
 */
using UnityEngine;

namespace Common
{
    /// <summary>
    /// 初回起動時の設定ステート
    /// </summary>
    public class FirstSettingsState : StateBase
    {
        private SoundSettingsLayout m_SoundSettingsLayout;

        public FirstSettingsState(StateManager stateManager) : base(stateManager, StateManager.StateId.FirstSettings)
        { }

        public SoundSettingsLayout getSoundSettingsLayout()
        {
            return m_SoundSettingsLayout;
        }

        public override void onStateStart(StateManager.StateId prevStateId, object origin)
        {
            Debug.Log(string.Format("Common.FirstSettingsState onStateStart! <- [{0}] [{1}]", prevStateId, origin));

            m_SoundSettingsLayout = getLayoutManager().changeLayout(LayoutManager.LayoutLayer.Popup, LayoutManager.LayoutId.SoundSettings) as SoundSettingsLayout;

            notifyStateStart(prevStateId, origin);
        }

        public override void onStateEnd(StateManager.StateId nextStateId, object origin)
        {
            Debug.Log(string.Format("Common.FirstSettingsState onStateEnd! -> [{0}] [{1}]", nextStateId, origin));

            // Empties the popup layer that onStateStart filled, so the sound settings popup is
            // taken down when this state is left.
            getLayoutManager().changeLayout(LayoutManager.LayoutLayer.Popup, LayoutManager.LayoutId.None);

            notifyStateEnd(nextStateId, origin);
        }

        public override void update()
        {
            if (m_SoundSettingsLayout.getBgmOnButton().isTap())
            {
                // The value is set first and the layout refreshed after it; each branch refreshes
                // only its own pair, BGM here and sound effects below.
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
                // 「最初の設定」は完了とする
                CommonSettingsSaveData commonSettingsSaveData = getMainFrame().getCommonSettingsSaveData();
                // The flag is set on the save data object and committed before the state change;
                // LogoState reads this same flag to skip this state on later launches.
                commonSettingsSaveData.firstSettingsCompleted = true;
                getMainFrame().commitCommonSettingsSaveData();

                getStateManager().requestStateChange(StateManager.StateId.Title, m_SoundSettingsLayout.getOkButton());
            }

            notifyUpdate();
        }
    }
}
