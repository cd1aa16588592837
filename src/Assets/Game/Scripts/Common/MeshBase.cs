/*
 * Wraps one Unity Mesh object owned by an instance, which subclasses create and hand in through
 * setMeshObject. Each accessor forwards to that mesh, and when none is set it does nothing or
 * returns a neutral value: 0, null, an empty bounding box or Triangles. release destroys the mesh
 * before the base instance is released.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Common
{
	public abstract class MeshBase : SimpleInstance
	{
		/// <summary>
		/// Owned by this instance: releaseMesh destroys it.
		/// </summary>
		private Mesh m_MeshObject = null;

		protected MeshBase()
		{
		}

		/// <summary>
		/// Safe to call twice: the second call finds null and returns.
		/// </summary>
		public virtual void releaseMesh()
		{
			if(m_MeshObject == null)
			{
				return;
			}

			Object.Destroy(m_MeshObject);
			m_MeshObject = null;
		}


		public virtual int getVertexCount()
		{
			if(m_MeshObject == null)
			{
				return 0;
			}

			return m_MeshObject.vertexCount;
		}
		public virtual void setVertexPositionList(List<Vector3> positionList)
		{
			if(m_MeshObject == null)
			{
				return;
			}

			m_MeshObject.SetVertices(positionList);
			// Bounds are recalculated only after positions change, so getBoundingBox follows new
			// vertex positions; color and UV changes do not touch the bounds.
			m_MeshObject.RecalculateBounds();
		}
		public virtual List<Vector3> getVertexPositionList()
		{
			if(m_MeshObject == null)
			{
				return null;
			}

			// Returns a new list on each call, so edits to it have no effect until it is passed
			// back to setVertexPositionList.
			List<Vector3> positionList = new List<Vector3>();
			m_MeshObject.GetVertices(positionList);
			return positionList;
		}
		public virtual void setVertexColorList(List<Color> colorList)
		{
			if(m_MeshObject == null)
			{
				return;
			}

			m_MeshObject.SetColors(colorList);
		}
		public virtual List<Color> getVertexColorList()
		{
			if(m_MeshObject == null)
			{
				return null;
			}

			List<Color> colorList = new List<Color>();
			m_MeshObject.GetColors(colorList);
			return colorList;
		}
		public virtual void setVertexTextureCoordinateList(List<Vector2> textureCoordinateList)
		{
			if(m_MeshObject == null)
			{
				return;
			}

			// Only UV channel 0 is read and written by this class.
			m_MeshObject.SetUVs(0, textureCoordinateList);
		}
		public virtual List<Vector2> getVertexTextureCoordinateList()
		{
			if(m_MeshObject == null)
			{
				return null;
			}

			List<Vector2> textureCoordinateList = new List<Vector2>();
			m_MeshObject.GetUVs(0, textureCoordinateList);
			return textureCoordinateList;
		}


		public virtual void setSubMeshCount(int subMeshCount)
		{
			if(m_MeshObject == null)
			{
				return;
			}

			m_MeshObject.subMeshCount = subMeshCount;
		}
		public virtual int getSubMeshCount()
		{
			if(m_MeshObject == null)
			{
				return 0;
			}

			return m_MeshObject.subMeshCount;
		}
		/// <summary>
		/// The submesh index must be below the current submesh count, so setSubMeshCount has to be
		/// called first.
		/// </summary>
		public virtual void setSubMeshVertexIndexArray(int subMeshIndex, int[] vertexIndexArray, MeshTopology topology)
		{
			if(m_MeshObject == null)
			{
				return;
			}

			m_MeshObject.SetIndices(vertexIndexArray, topology, subMeshIndex);
		}
		public virtual int[] getSubMeshVertexIndexArray(int subMeshIndex)
		{
			if(m_MeshObject == null)
			{
				return null;
			}

			return m_MeshObject.GetIndices(subMeshIndex);
		}
		public virtual MeshTopology getSubMeshTopology(int subMeshIndex)
		{
			if(m_MeshObject == null)
			{
				return MeshTopology.Triangles;
			}

			return m_MeshObject.GetTopology(subMeshIndex);
		}
		public virtual Bounds getBoundingBox()
		{
			if(m_MeshObject == null)
			{
				// Without a mesh this is a zero-size box at the origin.
				return new Bounds(Vector3.zero, Vector3.zero);
			}

			return m_MeshObject.bounds;
		}


		public MeshManager getMeshManager()
		{
			return getInstanceManager() as MeshManager;
		}
		public Mesh getMeshObject()
		{
			return m_MeshObject;
		}

		public override void initialize()
		{
			base.initialize();
		}

		public override void release()
		{
			releaseMesh();
			base.release();
		}

		/// <summary>
		/// Replaces the reference without destroying the old mesh, so callers must call releaseMesh
		/// first, as SimpleMesh.setupEmptyMesh does.
		/// </summary>
		protected void setMeshObject(Mesh meshObject)
		{
			m_MeshObject = meshObject;
		}
	}
}
