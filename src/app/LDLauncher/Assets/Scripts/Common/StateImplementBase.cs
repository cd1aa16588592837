/*
 * Optional per-state extension object that StateBase creates from a registered type and binds
 * through startup. Its accessors go through the bound state, so they work only after startup. The
 * three abstract hooks are called by the state's notify methods.
 */
using UnityEngine;



namespace Common {
public abstract class StateImplementBase
{
    // ----------------------------------------------------------------
    // public methods



    public MainFrame
    getMainFrame()
    {
        return m_State.getMainFrame();
    }



    public StateManager
    getStateManager()
    {
        return m_State.getStateManager();
    }



    public StateBase
    getState()
    {
        return m_State;
    }



    public void
    startup(StateBase state)
    {
        m_State = state;
    }



    public abstract void onStateStart(StateManager.StateId prevStateId, System.Object origin);



    public abstract void onStateEnd(StateManager.StateId nextStateId, System.Object origin);



    public abstract void update();

    
    
    // ----------------------------------------------------------------
    // private members.



    private StateBase m_State = null;
}



} // namespace Common.
