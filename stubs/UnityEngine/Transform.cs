// Stand-in for the Unity engine (UnityEngine): Transform and RectTransform hierarchy maths.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Transform : Component
	{
		internal Transform m_Parent;
		internal readonly List<Transform> m_Children = new List<Transform>();
		internal Vector3 m_LocalPosition = Vector3.zero;
		internal Vector3 m_LocalEuler = Vector3.zero;
		internal Vector3 m_LocalScale = Vector3.one;

		internal Transform()
		{
		}

		/// <summary>
		/// Read-only in this stub, whereas Unity's parent setter reparents like SetParent(parent,
		/// true); here reparenting must go through SetParent, and Unity's one-argument SetParent
		/// overload is absent too.
		/// </summary>
		public Transform parent
		{
			get { return m_Parent; }
		}

		public int childCount
		{
			get { return m_Children.Count; }
		}

		public Transform GetChild(int index)
		{
			return m_Children[index];
		}

		public Vector3 localPosition
		{
			get { return m_LocalPosition; }
			set { m_LocalPosition = value; }
		}

		// Read back normalised to [0, 360), as Unity does.
		public Vector3 localEulerAngles
		{
			get { return new Vector3(wrap(m_LocalEuler.x), wrap(m_LocalEuler.y), wrap(m_LocalEuler.z)); }
			set { m_LocalEuler = value; }
		}

		public Quaternion localRotation
		{
			get { return Quaternion.Euler(m_LocalEuler); }
			set { m_LocalEuler = value.eulerAngles; }
		}

		public Vector3 localScale
		{
			get { return m_LocalScale; }
			set { m_LocalScale = value; }
		}

		public Vector3 position
		{
			get { return localToWorld.t; }
			set { m_LocalPosition = m_Parent != null ? m_Parent.localToWorld.inverse.point(value) : value; }
		}

		public Vector3 forward
		{
			get { return worldRotation * new Vector3(0f, 0f, 1f); }
			set
			{
				Vector3 d = value.normalized;
				if(d.magnitude == 0f)
				{
					return;
				}
				// Look along d with no roll, relative to the parent's rotation about z.
				Vector3 world = new Vector3(-(float)(Math.Asin(d.y) * 180.0 / Math.PI), (float)(Math.Atan2(d.x, d.z) * 180.0 / Math.PI), 0f);
				m_LocalEuler = world - (m_Parent != null ? m_Parent.worldEuler : Vector3.zero);
			}
		}

		public void SetParent(Transform newParent, bool worldPositionStays)
		{
			if(newParent == this || m_GameObject.m_Destroyed)
			{
				return;
			}
			Vector3 world = position;
			Vector3 worldEuler = this.worldEuler;
			Vector3 scale = lossyScale;
			if(m_Parent != null)
			{
				m_Parent.m_Children.Remove(this);
			}
			m_Parent = newParent;
			if(newParent != null)
			{
				newParent.m_Children.Add(this);
			}
			if(worldPositionStays)
			{
				position = world;
				Vector3 parentEuler = newParent != null ? newParent.worldEuler : Vector3.zero;
				Vector3 parentScale = newParent != null ? newParent.lossyScale : Vector3.one;
				m_LocalEuler = worldEuler - parentEuler;
				m_LocalScale = new Vector3(div(scale.x, parentScale.x), div(scale.y, parentScale.y), div(scale.z, parentScale.z));
			}
			Engine.awaken(m_GameObject);
		}

		// A direct child by name, or a path "a/b/c"; inactive children are found too.
		public Transform Find(string path)
		{
			Transform current = this;
			foreach(string part in path.Split('/'))
			{
				Transform next = null;
				foreach(Transform child in current.m_Children)
				{
					if(child.name == part && !child.m_GameObject.m_Destroyed)
					{
						next = child;
						break;
					}
				}
				if(next == null)
				{
					return null;
				}
				current = next;
			}
			return current;
		}

		internal Affine localMatrix
		{
			get { return Affine.TRS(m_LocalPosition, Quaternion.Euler(m_LocalEuler), m_LocalScale); }
		}

		internal Affine localToWorld
		{
			get { return m_Parent != null ? m_Parent.localToWorld * localMatrix : localMatrix; }
		}

		internal Quaternion worldRotation
		{
			get { return m_Parent != null ? m_Parent.worldRotation * localRotation : localRotation; }
		}

		internal Vector3 worldEuler
		{
			get { return m_Parent != null ? m_Parent.worldEuler + m_LocalEuler : m_LocalEuler; }
		}

		internal Vector3 lossyScale
		{
			get
			{
				Vector3 p = m_Parent != null ? m_Parent.lossyScale : Vector3.one;
				return new Vector3(p.x * m_LocalScale.x, p.y * m_LocalScale.y, p.z * m_LocalScale.z);
			}
		}

		internal virtual void copyFrom(Transform other)
		{
			m_LocalPosition = other.m_LocalPosition;
			m_LocalEuler = other.m_LocalEuler;
			m_LocalScale = other.m_LocalScale;
		}

		private static float wrap(float degrees)
		{
			float d = degrees % 360f;
			return d < 0f ? d + 360f : d;
		}

		private static float div(float a, float b)
		{
			return b != 0f ? a / b : a;
		}
	}

	// Local position is kept as the truth; anchoredPosition is read and written through it.
	public sealed class RectTransform : Transform
	{
		internal Vector2 m_AnchorMin = new Vector2(0.5f, 0.5f);
		internal Vector2 m_AnchorMax = new Vector2(0.5f, 0.5f);
		internal Vector2 m_SizeDelta = new Vector2(100f, 100f);
		internal Vector2 m_Pivot = new Vector2(0.5f, 0.5f);

		internal RectTransform()
		{
		}

		public Vector2 anchorMin
		{
			get { return m_AnchorMin; }
			set { m_AnchorMin = value; }
		}

		public Vector2 anchorMax
		{
			get { return m_AnchorMax; }
			set { m_AnchorMax = value; }
		}

		public Vector2 sizeDelta
		{
			get { return m_SizeDelta; }
			set { m_SizeDelta = value; }
		}

		public Vector2 pivot
		{
			get { return m_Pivot; }
			set { m_Pivot = value; }
		}

		public Vector2 anchoredPosition
		{
			get { return (Vector2)m_LocalPosition - anchorReference; }
			set
			{
				Vector2 p = value + anchorReference;
				m_LocalPosition = new Vector3(p.x, p.y, m_LocalPosition.z);
			}
		}

		// The rectangle in local space around the pivot.
		public Rect rect
		{
			get
			{
				Vector2 size = this.size;
				return new Rect(-m_Pivot.x * size.x, -m_Pivot.y * size.y, size.x, size.y);
			}
		}

		// Bottom-left, top-left, top-right, bottom-right, in world space.
		public void GetWorldCorners(Vector3[] fourCornersArray)
		{
			// A null array, or one shorter than four, throws here, where Unity logs an error and
			// returns without writing.
			Rect r = rect;
			Affine m = localToWorld;
			fourCornersArray[0] = m.point(new Vector3(r.xMin, r.yMin, 0f));
			fourCornersArray[1] = m.point(new Vector3(r.xMin, r.yMax, 0f));
			fourCornersArray[2] = m.point(new Vector3(r.xMax, r.yMax, 0f));
			fourCornersArray[3] = m.point(new Vector3(r.xMax, r.yMin, 0f));
		}

		private Vector2 parentSize
		{
			get { return m_Parent is RectTransform p ? p.size : Vector2.zero; }
		}

		private Vector2 size
		{
			get
			{
				Vector2 ps = parentSize;
				return new Vector2(m_SizeDelta.x + (m_AnchorMax.x - m_AnchorMin.x) * ps.x, m_SizeDelta.y + (m_AnchorMax.y - m_AnchorMin.y) * ps.y);
			}
		}

		// Where anchoredPosition (0, 0) lies in the parent's space.
		private Vector2 anchorReference
		{
			get
			{
				if(!(m_Parent is RectTransform p))
				{
					return Vector2.zero;
				}
				Rect pr = p.rect;
				float ax = m_AnchorMin.x + (m_AnchorMax.x - m_AnchorMin.x) * m_Pivot.x;
				float ay = m_AnchorMin.y + (m_AnchorMax.y - m_AnchorMin.y) * m_Pivot.y;
				return new Vector2(pr.x + ax * pr.width, pr.y + ay * pr.height);
			}
		}

		internal override void copyFrom(Transform other)
		{
			base.copyFrom(other);
			if(other is RectTransform r)
			{
				m_AnchorMin = r.m_AnchorMin;
				m_AnchorMax = r.m_AnchorMax;
				m_SizeDelta = r.m_SizeDelta;
				m_Pivot = r.m_Pivot;
			}
		}
	}
}
