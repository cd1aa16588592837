/*
 * Creates, finds and deletes model GameObjects through the GameObject instance manager, accepting
 * only types derived from ModelBase. It can also pause and resume updates for a whole group of
 * models.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

namespace Common
{
	public class ModelManager : GameObjectInstanceManager
	{
		public ModelManager(MainFrame mainFrame) : base(mainFrame)
		{
		}

		public SimpleModel createSimpleModel(uint uniqueId, uint groupNumber, string gameObjectName, GameObject parentGameObject, UnityEngine.Object prefab = null, object optionParameter = null)
		{
			return createModel(typeof(SimpleModel), uniqueId, groupNumber, gameObjectName, parentGameObject, prefab, optionParameter) as SimpleModel;
		}

		/// <summary>
		/// A type not derived from ModelBase gives null; otherwise the name, parent, prefab and
		/// option value go unchanged to the base manager.
		/// </summary>
		public ModelBase createModel(Type modelClassType, uint uniqueId, uint groupNumber, string gameObjectName, GameObject parentGameObject, UnityEngine.Object prefab = null, object optionParameter = null)
		{
			if(!typeof(ModelBase).IsAssignableFrom(modelClassType))
			{
				return null;
			}

			ModelBase model = createGameObjectInstance(modelClassType,  uniqueId, groupNumber, gameObjectName, parentGameObject, prefab, optionParameter) as ModelBase;
			return model;
		}
		public void deleteModel(ModelBase model)
		{
			deleteInstance(model);
		}
		public void deleteGroupModel(uint groupNumber)
		{
			deleteGroupInstance(groupNumber);
		}
		public SimpleModel getSimpleModel(uint uniqueId)
		{
			// The as cast gives null when the instance under this id is not a SimpleModel.
			return getInstance(uniqueId) as SimpleModel;
		}
		public ModelBase getModel(uint uniqueId)
		{
			return getInstance(uniqueId) as ModelBase;
		}
		public List<ModelBase> findGroupModel(uint groupNumber)
		{
			// The direct cast throws on an instance in the group that is not a ModelBase, where
			// the getters would give null.
			return findGroupInstance(groupNumber).ConvertAll(instance => (ModelBase)instance);
		}
		/// <summary>
		/// Group pause and resume go straight to the base manager with the same group number.
		/// </summary>
		public void pauseGroupModelUpdate(uint groupNumber)
		{
			pauseGroupGameObjectInstanceUpdate(groupNumber);
		}
		public void resumeGroupModelUpdate(uint groupNumber)
		{
			resumeGroupGameObjectInstanceUpdate(groupNumber);
		}
	}
}
