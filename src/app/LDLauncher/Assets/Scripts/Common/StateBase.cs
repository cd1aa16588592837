/*
 * Abstract base for each game state that StateManager creates. It stores the owning manager and
 * the state's id, and offers shortcuts to MainFrame and its layout, input and sound managers.
 * Subclasses implement the start, end and per-frame hooks. If the manager has a class type
 * registered for this id, the constructor creates an instance of it as a StateImplementBase and
 * binds it to this state. Subclasses call the notify methods to forward each hook to that object,
 * and the call is skipped when none is registered.
 */
using UnityEngine;



namespace Common {
public abstract class StateBase
{
    // ----------------------------------------------------------------
    // public methods



    public StateBase(StateManager stateManager, StateManager.StateId stateId)
    {
        m_StateManager = stateManager;
        m_StateId      = stateId;

        // 状態実装クラスインスタンス生成.
        System.Type stateImplementClassType = getStateManager().getStateImplementClassType(m_StateId);
        // The registered type needs a parameterless constructor. Because of the as cast, a type
        // that does not derive from StateImplementBase leaves null, and startup then throws a
        // NullReferenceException.
        if (stateImplementClassType != null)
        {
            m_StateImplement = System.Activator.CreateInstance(stateImplementClassType) as StateImplementBase;
            // Binding happens here, before onStateStart, so the implementation can already reach
            // the manager and MainFrame in its own onStateStart.
            m_StateImplement.startup(this);
        }
    }



    public StateManager
    getStateManager()
    {
        return m_StateManager;
    }



    public MainFrame
    getMainFrame()
    {
        return m_StateManager.getMainFrame();
    }



    public LayoutManager
    getLayoutManager()
    {
        return m_StateManager.getMainFrame().getLayoutManager();
    }



    public InputManager
    getInputManager()
    {
        return m_StateManager.getMainFrame().getInputManager();
    }



    public SoundManager
    getSoundManager()
    {
        return m_StateManager.getMainFrame().getSoundManager();
    }



    public StateManager.StateId
    getStateId()
    {
        return m_StateId;
    }



    public StateImplementBase
    getStateImplement()
    {
        return m_StateImplement;
    }



    public abstract void onStateStart(StateManager.StateId prevStateId, System.Object origin);



    public abstract void onStateEnd(StateManager.StateId nextStateId, System.Object origin);



    public abstract void update();



    // ----------------------------------------------------------------
    // protected methods



    protected void
    notifyStateStart(StateManager.StateId prevStateId, System.Object origin)
    {
        if (m_StateImplement != null)
        {
            m_StateImplement.onStateStart(prevStateId, origin);
        }
    }



    protected void
    notifyStateEnd(StateManager.StateId nextStateId, System.Object origin)
    {
        if (m_StateImplement != null)
        {
            m_StateImplement.onStateEnd(nextStateId, origin);
        }
    }



    protected void
    notifyUpdate()
    {
        if (m_StateImplement != null)
        {
            m_StateImplement.update();
        }
    }



    // ----------------------------------------------------------------
    // private members.



    private StateManager              m_StateManager   = null;
    private StateManager.StateId      m_StateId        = StateManager.StateId.None;
    private StateImplementBase        m_StateImplement = null;
}



} // namespace Common.
