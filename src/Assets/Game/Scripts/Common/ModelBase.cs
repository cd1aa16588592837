/*
 * Gives an instance's GameObject a MeshFilter and wraps its Transform, so a MeshBase can be shown
 * and moved. Subclasses add visibility and display priority.
 */
using UnityEngine;

namespace Common
{
	public abstract class ModelBase : GameObjectInstance
	{
		private MeshFilter m_MeshFilter = null;
		private Transform m_Transform = null;
		private MeshBase m_Mesh = null;

		protected ModelBase()
		{
		}

		/// <summary>
		/// Passing null clears the filter's mesh as well as the reference.
		/// </summary>
		public virtual void setMesh(MeshBase mesh)
		{
			m_Mesh = mesh;

			Mesh meshObject = m_Mesh != null ? m_Mesh.getMeshObject() : null;
			m_MeshFilter.mesh = meshObject;
		}
		public virtual MeshBase getMesh()
		{
			return m_Mesh;
		}

		/// <summary>
		/// Every setter uses the cached Transform, so initialize must have run first or it throws
		/// on null.
		/// </summary>
		public virtual void setPosition(Vector3 position)
		{
			m_Transform.localPosition = position;
		}
		public virtual Vector3 getPosition()
		{
			return m_Transform.localPosition;
		}
		public virtual void setScale(Vector3 scale)
		{
			m_Transform.localScale = scale;
		}
		public virtual Vector3 getScale()
		{
			return m_Transform.localScale;
		}
		public virtual void setRotation(Vector3 rotation)
		{
			// Each angle is reduced with C# %, which keeps the sign: 450 becomes 90 and -370
			// becomes -10. Unity then reports angles in the 0 to 360 range, so -10 reads back from
			// getRotation as 350.
			m_Transform.localEulerAngles = new Vector3(rotation.x % 360.0f, rotation.y % 360.0f, rotation.z % 360.0f);
		}
		public virtual Vector3 getRotation()
		{
			return m_Transform.localEulerAngles;
		}
		public virtual void setDirectionZ(Vector3 directionZ)
		{
			// Unlike the other setters, forward works in world space, so a rotated parent changes
			// the result.
			m_Transform.forward = directionZ;
		}
		public virtual Vector3 getDirectionZ()
		{
			return m_Transform.forward;
		}
		public virtual void setQuaternion(Quaternion quaternion)
		{
			m_Transform.localRotation = quaternion;
		}
		public virtual Quaternion getQuaternion()
		{
			return m_Transform.localRotation;
		}

		public ModelManager getModelManager()
		{
			return getInstanceManager() as ModelManager;
		}

		public MeshFilter getMeshFilter()
		{
			return m_MeshFilter;
		}

		public Transform getTransform()
		{
			return m_Transform;
		}

		public override void initialize()
		{
			base.initialize();

			// The MeshFilter is added here, so setMesh only works after initialize; the transform
			// is then reset to the origin, no rotation and unit scale.
			m_MeshFilter = gameObject.AddComponent<MeshFilter>();
			m_Transform = this.gameObject.transform;
			m_Transform.localPosition = Vector3.zero;
			m_Transform.localRotation = Quaternion.identity;
			m_Transform.localScale = Vector3.one;
		}

		public override void release()
		{
			base.release();
		}

		public abstract void setVisible(bool visible);
		public abstract bool getVisible();
		public abstract void setLayoutDisplayPriority(ushort priority);
		public abstract ushort getLayoutDisplayPriority();
	}
}
