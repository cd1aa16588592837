/*
 * Runs the game's state machine: it owns the current StateBase, one pending change request and a
 * table of optional implementation class types per state id. Each update calls the current state's
 * update and then applies any pending request, so a change asked for during a frame happens at the
 * end of that same call. The old state's onStateEnd runs before the new state is created and
 * started. Unused Resources assets are unloaded after each switch. Only the last request made
 * before processing is applied.
 */
using System.Collections.Generic;
using UnityEngine;



namespace Common {
public class StateManager
{
    // ----------------------------------------------------------------
    // public types.



    public enum StateId : uint
    {
        /// <summary>
        /// None stands for no pending request in checkStateChange and for no previous state in
        /// onStateStart.
        /// </summary>
        None                 =  0,

        Logo                 =  1,
        Title                =  2,
        Play                 =  3,
        Pause                =  4,
        About                =  5,
        HowToPlay            =  6,
        Retry                =  7,
        FirstSettings        =  8,

        SoundSettings        =  9,
        FacilityIntroduction = 10,
        RetryConfirmation    = 11,
        GiveUpConfirmation   = 12,
    };



    // ----------------------------------------------------------------
    // public methods



    public StateManager(MainFrame mainFrame)
    {
        m_MainFrame = mainFrame;
        m_StateImplementClassTypeMap = new Dictionary<StateId, System.Type>();
    }



    public void
    setStateImplementClassType(StateId stateId, System.Type stateImplementClassType)
    {
        // Registering the same id again replaces the earlier type. A state reads this table in its
        // constructor, so the type must be set before that state is created.
        m_StateImplementClassTypeMap[stateId] = stateImplementClassType;
    }



    public System.Type
    getStateImplementClassType(StateId stateId)
    {
        System.Type result = null;
        if (m_StateImplementClassTypeMap.ContainsKey(stateId))
        {
            result = m_StateImplementClassTypeMap[stateId];
        }

        return result;
    }



    public static bool
    isPlayPausingState(StateId stateId)
    {
        if (   (stateId == StateId.Pause)
            || (stateId == StateId.SoundSettings)
            || (stateId == StateId.RetryConfirmation)
            || (stateId == StateId.GiveUpConfirmation)
        )
        {
            return true;
        }

        return false;
    }



    public void update()
    {

        if (m_CurrentState != null)
        {

            m_CurrentState.update();
        }

        checkStateChange();
    }



    public void requestStateChange(StateId stateId, System.Object origin)
    {
        // Overwrites any earlier request not yet handled; requesting None cancels it.
        m_ChangeRequestStateId = stateId;
        m_ChangeRequestOrigin  = origin;
    }



    public MainFrame
    getMainFrame()
    {
        return m_MainFrame;
    }



    public StateBase
    getCurrentState()
    {
        return m_CurrentState;
    }



    // ----------------------------------------------------------------
    // private methods



    private void checkStateChange()
    {
        if (m_ChangeRequestStateId == StateId.None)
        {
            return;
        }

        StateId prevStateId = StateId.None;
        if (m_CurrentState != null)
        {
            // An exception from the end or start hook is logged and swallowed, so the switch still
            // completes and the request is cleared.
            try
            {
                m_CurrentState.onStateEnd(m_ChangeRequestStateId, m_ChangeRequestOrigin);
            }
            catch (System.Exception exception)
            {
                Debug.LogException(exception);
            }

            // Read before m_CurrentState is replaced, so the new state can be told which state it
            // came from.
            prevStateId = m_CurrentState.getStateId();
        }

        // An id that createState does not handle leaves no current state. update then does nothing
        // until another request arrives.
        m_CurrentState = createState(m_ChangeRequestStateId);
        if (m_CurrentState != null)
        {
            try
            {
                m_CurrentState.onStateStart(prevStateId, m_ChangeRequestOrigin);
            }
            catch (System.Exception exception)
            {
                Debug.LogException(exception);
            }
        }

        // 不要なResourceの開放.
        Resources.UnloadUnusedAssets();

        // Cleared last, so any request made inside onStateEnd or onStateStart is dropped.
        m_ChangeRequestStateId = StateId.None;
        m_ChangeRequestOrigin  = null;
    }



    private StateBase createState(StateId stateId)
    {

        StateBase newState = null;

        // Each call builds a new state object; nothing from an earlier instance of the same state
        // carries over.
        switch (stateId)
        {
            case StateId.Logo:                 newState = new LogoState(this);                 break;
            case StateId.Title:                newState = new TitleState(this);                break;
            case StateId.Play:                 newState = new PlayState(this);                 break;
            case StateId.Pause:                newState = new PauseState(this);                break;
            case StateId.About:                newState = new AboutState(this);                break;
            case StateId.HowToPlay:            newState = new HowToPlayState(this);            break;
            case StateId.Retry:                newState = new RetryState(this);                break;
            case StateId.FirstSettings:        newState = new FirstSettingsState(this);        break;

            case StateId.SoundSettings:        newState = new SoundSettingsState(this);        break;
            case StateId.FacilityIntroduction: newState = new FacilityIntroductionState(this); break;
            case StateId.RetryConfirmation:    newState = new RetryConfirmationState(this);    break;
            case StateId.GiveUpConfirmation:   newState = new GiveUpConfirmationState(this);   break;
        };

        return newState;
    }



    // ----------------------------------------------------------------
    // private members.



    private MainFrame                          m_MainFrame                      = null;
    private StateBase                          m_CurrentState                   = null;
    private StateId                            m_ChangeRequestStateId           = StateId.None;
    private System.Object                      m_ChangeRequestOrigin            = null;
    private Dictionary<StateId, System.Type>   m_StateImplementClassTypeMap     = null;
}



} // namespace Common.
