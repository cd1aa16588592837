/*
 * Specialises the generic GameObject instance manager for TaskBase objects. Creation checks the
 * requested type first. Lookup, group search and group pause/resume forward to the base manager,
 * and results are cast back to TaskBase.
 */
using System.Collections.Generic;
using UnityEngine;



namespace Common {



public class TaskManager : GameObjectInstanceManager
{

    // ----------------------------------------------------------------
    // public methods



    public TaskManager(MainFrame mainFrame)
        : base(mainFrame)
    {
    }



    public TaskBase
    createTask(System.Type   taskClassType,
               uint          uniqueId,
               uint          groupNumber,
               string        gameObjectName,
               GameObject    parentGameObject,
               Object        prefab          = null,
               System.Object optionParameter = null)
    {
        // A type not derived from TaskBase, or a null type (IsAssignableFrom returns false for
        // null), gets null before any GameObject is made.
        if (typeof(TaskBase).IsAssignableFrom(taskClassType) == false)
        {
            return null;
        }

        TaskBase task = (createGameObjectInstance(taskClassType,
                                                  uniqueId,
                                                  groupNumber,
                                                  gameObjectName,
                                                  parentGameObject,
                                                  prefab,
                                                  optionParameter) as TaskBase);

        return task;
    }



    public void
    deleteTask(TaskBase task)
    {
        deleteInstance(task);
    }



    public TaskBase
    getTask(uint uniqueId)
    {
        // The as cast gives null for an instance that is not a TaskBase.
        return (getInstance(uniqueId) as TaskBase);
    }



    public List<TaskBase>
    findGroupTask(uint groupNumber)
    {
        // The cast throws InvalidCastException if the group holds any instance that is not a
        // TaskBase.
        return findGroupInstance(groupNumber).ConvertAll<TaskBase>(
            delegate(InstanceInterface instance)
            {
                return ((TaskBase)instance);
            });
    }



    public void
    pauseGroupTaskUpdate(uint groupNumber)
    {
        pauseGroupGameObjectInstanceUpdate(groupNumber);
    }



    public void
    resumeGroupTaskUpdate(uint groupNumber)
    {
        resumeGroupGameObjectInstanceUpdate(groupNumber);
    }
}



} // namespace Common.
