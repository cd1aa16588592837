/*
 * Base for task objects held by TaskManager. getTaskManager casts the owning instance manager and
 * yields null when another manager type owns the instance.
 */
using UnityEngine;



namespace Common {
public abstract class TaskBase : GameObjectInstance
{

    // ----------------------------------------------------------------
    // public methods



    public TaskManager
    getTaskManager()
    {
        return getInstanceManager() as TaskManager;
    }



    public override void initialize()
    {
        base.initialize();
    }



    public override void release()
    {
        base.release();
    }
}



} // namespace Common.
