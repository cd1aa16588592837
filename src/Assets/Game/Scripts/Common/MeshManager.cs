/*
 * Creates, finds and deletes mesh instances through the shared instance manager, accepting only
 * types derived from MeshBase.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

namespace Common
{
	public class MeshManager : SimpleInstanceManager
	{
		public MeshManager(MainFrame mainFrame) : base(mainFrame)
		{
		}

		public SimpleMesh createSimpleMesh(uint uniqueId, uint groupNumber, object optionParameter = null)
		{
			return createMesh(typeof(SimpleMesh), uniqueId, groupNumber, optionParameter) as SimpleMesh;
		}
		public MeshBase createMesh(Type meshClassType, uint uniqueId, uint groupNumber, object optionParameter = null)
		{
			// Any type not derived from MeshBase gives null before anything is created.
			if(!typeof(MeshBase).IsAssignableFrom(meshClassType))
			{
				return null;
			}

			MeshBase mesh = createSimpleInstance(meshClassType, uniqueId, groupNumber, optionParameter) as MeshBase;
			return mesh;
		}
		public void deleteMesh(MeshBase mesh)
		{
			deleteInstance(mesh);
		}
		public void deleteGroupMesh(uint groupNumber)
		{
			deleteGroupInstance(groupNumber);
		}
		public SimpleMesh getSimpleMesh(uint uniqueId)
		{
			// The as cast gives null when the instance under this id is not a SimpleMesh.
			return getInstance(uniqueId) as SimpleMesh;
		}
		public MeshBase getMesh(uint uniqueId)
		{
			return getInstance(uniqueId) as MeshBase;
		}
		public List<MeshBase> findGroupMesh(uint groupNumber)
		{
			// This uses a direct cast, unlike the as used by the getters, so an instance in the
			// group that is not a MeshBase throws instead of becoming null.
			return findGroupInstance(groupNumber).ConvertAll(instance => (MeshBase)instance);
		}
	}
}
