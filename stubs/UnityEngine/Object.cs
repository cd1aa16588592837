// Stand-in for the Unity engine (UnityEngine): Object, GameObject, Component, Behaviour, MonoBehaviour.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	/// <summary>
	/// Unlike Unity's native-backed objects, these are plain instances registered in Engine's
	/// lists; Destroy only schedules removal, and a destroyed object is just flagged through
	/// m_Destroyed, which ==, GetComponent and Find check.
	/// </summary>
	[AttributeUsage(AttributeTargets.Field)]
	public sealed class SerializeField : Attribute
	{
	}

	public class Object
	{
		private string m_Name = string.Empty;
		internal bool m_Destroyed;

		public virtual string name
		{
			get { return m_Name; }
			set { m_Name = value; }
		}

		public static void Destroy(Object obj)
		{
			Engine.scheduleDestroy(obj);
		}

		public static Object Instantiate(Object original)
		{
			return Engine.instantiate(original, null);
		}

		public static T Instantiate<T>(T original, Transform parent) where T : Object
		{
			return (T)Engine.instantiate(original, parent);
		}

		// A destroyed object compares equal to null, as in Unity.
		public static bool operator ==(Object a, Object b)
		{
			bool aNull = (object)a == null || a.m_Destroyed;
			bool bNull = (object)b == null || b.m_Destroyed;
			if(aNull || bNull)
			{
				return aNull && bNull;
			}
			return ReferenceEquals(a, b);
		}

		public static bool operator !=(Object a, Object b)
		{
			return !(a == b);
		}

		public override bool Equals(object other)
		{
			return ReferenceEquals(this, other);
		}

		public override int GetHashCode()
		{
			return System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(this);
		}

		public override string ToString()
		{
			return name + " (" + GetType().FullName + ")";
		}
	}

	public sealed class GameObject : Object
	{
		internal Transform m_Transform;
		internal readonly List<Component> m_Components = new List<Component>();
		internal bool m_ActiveSelf = true;
		internal bool m_Prefab;

		public GameObject() : this("New Game Object")
		{
		}

		public GameObject(string name)
		{
			this.name = name;
			m_Transform = new Transform();
			m_Transform.m_GameObject = this;
			m_Components.Add(m_Transform);
			Engine.s_GameObjects.Add(this);
		}

		public Transform transform
		{
			get { return m_Transform; }
		}

		public bool activeSelf
		{
			get { return m_ActiveSelf; }
		}

		public bool activeInHierarchy
		{
			get
			{
				for(Transform t = m_Transform; t != null; t = t.m_Parent)
				{
					GameObject go = t.m_GameObject;
					if(!go.m_ActiveSelf || go.m_Prefab || go.m_Destroyed)
					{
						return false;
					}
				}
				return true;
			}
		}

		public void SetActive(bool value)
		{
			if(m_ActiveSelf == value)
			{
				return;
			}
			m_ActiveSelf = value;
			Engine.awaken(this);
		}

		public T AddComponent<T>() where T : Component
		{
			return (T)AddComponent(typeof(T));
		}

		public Component AddComponent(Type componentType)
		{
			if(typeof(Transform).IsAssignableFrom(componentType))
			{
				if(componentType == typeof(RectTransform) && !(m_Transform is RectTransform))
				{
					Engine.replaceTransform(this);
				}
				return componentType.IsInstanceOfType(m_Transform) ? m_Transform : null;
			}
			if(Engine.needsRectTransform(componentType) && !(m_Transform is RectTransform))
			{
				Engine.replaceTransform(this);
			}
			Component component = (Component)Activator.CreateInstance(componentType, true);
			component.m_GameObject = this;
			m_Components.Add(component);
			if(component is TextMesh && GetComponent<MeshRenderer>() == null)
			{
				AddComponent(typeof(MeshRenderer));
			}
			if(component is MonoBehaviour behaviour)
			{
				Engine.s_Behaviours.Add(behaviour);
				if(activeInHierarchy)
				{
					Engine.callAwake(behaviour);
				}
			}
			return component;
		}

		public T GetComponent<T>()
		{
			foreach(Component component in m_Components)
			{
				if(component is T found && !component.m_Destroyed)
				{
					return found;
				}
			}
			return default(T);
		}

		public T[] GetComponentsInChildren<T>()
		{
			List<T> list = new List<T>();
			collect(m_Transform, list);
			return list.ToArray();
		}

		private static void collect<T>(Transform t, List<T> list)
		{
			if(!t.m_GameObject.m_ActiveSelf)
			{
				return;
			}
			foreach(Component component in t.m_GameObject.m_Components)
			{
				if(component is T found && !component.m_Destroyed)
				{
					list.Add(found);
				}
			}
			foreach(Transform child in t.m_Children)
			{
				collect(child, list);
			}
		}

		// The first active object of that name (or path "a/b").
		public static GameObject Find(string name)
		{
			string[] parts = name.Trim('/').Split('/');
			foreach(GameObject go in Engine.s_GameObjects)
			{
				if(go.m_Destroyed || go.name != parts[0] || !go.activeInHierarchy)
				{
					continue;
				}
				if(name.StartsWith("/") && go.m_Transform.m_Parent != null)
				{
					continue;
				}
				Transform t = parts.Length > 1 ? go.m_Transform.Find(string.Join("/", parts, 1, parts.Length - 1)) : go.m_Transform;
				if(t != null && t.m_GameObject.activeInHierarchy)
				{
					return t.m_GameObject;
				}
			}
			return null;
		}
	}

	public class Component : Object
	{
		internal GameObject m_GameObject;

		public GameObject gameObject
		{
			get { return m_GameObject; }
		}

		public Transform transform
		{
			get { return m_GameObject.m_Transform; }
		}

		public override string name
		{
			get { return m_GameObject.name; }
			set { m_GameObject.name = value; }
		}

		public T GetComponent<T>()
		{
			return m_GameObject.GetComponent<T>();
		}

		/// <summary>
		/// Inactive parents are searched too, while Unity by default only returns components on
		/// active GameObjects.
		/// </summary>
		public T GetComponentInParent<T>()
		{
			for(Transform t = transform; t != null; t = t.m_Parent)
			{
				T found = t.m_GameObject.GetComponent<T>();
				if(found != null)
				{
					return found;
				}
			}
			return default(T);
		}
	}

	public class Behaviour : Component
	{
		[SerializeField]
		private bool m_Enabled = true;

		public bool enabled
		{
			get { return m_Enabled; }
			set { m_Enabled = value; }
		}
	}

	public class Coroutine
	{
		internal readonly Stack<IEnumerator> m_Stack = new Stack<IEnumerator>();
		internal MonoBehaviour m_Owner;
		internal Coroutine m_WaitingFor;
		internal bool m_Done;
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool m_Awoken;
		internal bool m_Started;

		public Coroutine StartCoroutine(IEnumerator routine)
		{
			Coroutine coroutine = new Coroutine();
			coroutine.m_Owner = this;
			coroutine.m_Stack.Push(routine);
			Engine.stepCoroutine(coroutine);
			if(!coroutine.m_Done)
			{
				Engine.s_Coroutines.Add(coroutine);
			}
			return coroutine;
		}
	}
}
