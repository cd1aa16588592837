// Stand-in for the Unity engine (UnityEngine): the engine loop and the host-side API the player drives.
//
// Host API (not part of Unity):
//   Engine.reset()                       forget every object, asset, setting and input; call before building a scene
//   Engine.output                        sink for Debug.Log/LogWarning/LogError/LogException and OpenURL lines (default Console.WriteLine)
//   Engine.resourcesRoot                 folder that Resources.Load reads
//   Engine.persistentDataPath, Engine.platform, Engine.setScreenSize(w, h)
//   Engine.createPrefab(name)            a root GameObject that is a template outside the scene (no messages, not found by Find)
//   Engine.setPointer(pressed, x, y)     one finger (also the left mouse button) from the next frame on; screen pixels, origin bottom-left
//   Engine.pressKey(KeyCode)             a key that is down during the next frame
//   Engine.step()                        runs one frame; Engine.frameCount counts them
//   Engine.sendApplicationPause(bool)    OnApplicationPause to every active behaviour
//   Engine.gameObjects, Engine.findAll<T>(), Engine.screenRect(component), Engine.audioVoices()   for reading the screen
// Frame order: input, drag events, Start, Update, coroutines, sound time, grid layout, destroys.
// WWW requests in flight are waited for before a frame runs, so each completes on the frame after it was made.
// Space: world units are canvas units; a root Canvas is placed like any RectTransform (the player puts each
// layout's 960×1704 canvas at the origin and an orthographic camera of size 852 there, so a unit is a pixel).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace UnityEngine
{
	public static class Engine
	{
		internal static readonly List<GameObject> s_GameObjects = new List<GameObject>();
		internal static readonly List<MonoBehaviour> s_Behaviours = new List<MonoBehaviour>();
		internal static readonly List<Coroutine> s_Coroutines = new List<Coroutine>();
		private static readonly List<Object> s_PendingDestroy = new List<Object>();
		private static readonly Dictionary<(Type, string, int), MethodInfo> s_MessageCache = new Dictionary<(Type, string, int), MethodInfo>();

		public static Action<string> output = Console.WriteLine;
		public static string resourcesRoot = "Resources";
		public static string persistentDataPath = ".";
		public static RuntimePlatform platform = RuntimePlatform.LinuxPlayer;
		public static int frameCount { get; private set; }

		public static IReadOnlyList<GameObject> gameObjects
		{
			get { return s_GameObjects; }
		}

		public static void reset()
		{
			s_GameObjects.Clear();
			s_Behaviours.Clear();
			s_Coroutines.Clear();
			s_PendingDestroy.Clear();
			output = Console.WriteLine;
			resourcesRoot = "Resources";
			persistentDataPath = ".";
			platform = RuntimePlatform.LinuxPlayer;
			frameCount = 0;
			Screen.s_Width = 960;
			Screen.s_Height = 1704;
			Application.s_TargetFrameRate = -1;
			QualitySettings.vSyncCount = 1;
			Time.fixedDeltaTime = 0.02f;
			Input.reset();
			EventSystem.reset();
			Resources.reset();
			WWW.reset();
		}

		public static void setScreenSize(int width, int height)
		{
			Screen.s_Width = width;
			Screen.s_Height = height;
		}

		public static GameObject createPrefab(string name)
		{
			GameObject go = new GameObject(name);
			go.m_Prefab = true;
			return go;
		}

		public static void setPointer(bool pressed, float x, float y)
		{
			Input.setPointer(pressed, new Vector2(x, y));
		}

		public static void pressKey(KeyCode key)
		{
			Input.pressKey(key);
		}

		public static void sendApplicationPause(bool pause)
		{
			foreach(MonoBehaviour behaviour in s_Behaviours.ToArray())
			{
				if(isLive(behaviour))
				{
					sendMessage(behaviour, "OnApplicationPause", pause);
				}
			}
		}

		public static void step()
		{
			WWW.waitPending();
			Input.beginFrame();
			EventSystem.process();

			// Only Start and Update are sent by this loop. Unity also sends LateUpdate after
			// Update and FixedUpdate on its fixed time step, and neither is called here.
			MonoBehaviour[] behaviours = s_Behaviours.ToArray();
			foreach(MonoBehaviour behaviour in behaviours)
			{
				if(!behaviour.m_Started && isLive(behaviour) && behaviour.enabled)
				{
					behaviour.m_Started = true;
					sendMessage(behaviour, "Start");
				}
			}
			foreach(MonoBehaviour behaviour in behaviours)
			{
				// a behaviour whose object was destroyed earlier in this frame is not updated again
				if(behaviour.m_Started && isLive(behaviour) && behaviour.enabled && !s_PendingDestroy.Contains(behaviour.m_GameObject))
				{
					sendMessage(behaviour, "Update");
				}
			}
			foreach(Coroutine coroutine in s_Coroutines.ToArray())
			{
				if(!isLive(coroutine.m_Owner))
				{
					coroutine.m_Done = true;
				}
				else if(coroutine.m_WaitingFor == null || coroutine.m_WaitingFor.m_Done)
				{
					coroutine.m_WaitingFor = null;
					stepCoroutine(coroutine);
				}
			}
			s_Coroutines.RemoveAll(c => c.m_Done);

			AudioSource.advanceAll(Time.deltaTime);
			foreach(GridLayoutGroup grid in findAll<GridLayoutGroup>())
			{
				grid.layout();
			}
			destroyPending();

			frameCount++;
		}

		// Active, enabled components of a type, in scene order.
		public static List<T> findAll<T>() where T : Component
		{
			List<T> list = new List<T>();
			foreach(GameObject go in s_GameObjects)
			{
				if(go.m_Destroyed || !go.activeInHierarchy)
				{
					continue;
				}
				foreach(Component component in go.m_Components)
				{
					if(component is T found && !component.m_Destroyed && (!(component is Behaviour b) || b.enabled))
					{
						list.Add(found);
					}
				}
			}
			return list;
		}

		// The rectangle a drawn component covers on screen, in pixels (origin bottom-left), or null.
		public static Rect? screenRect(Component component)
		{
			Camera camera = Camera.main;
			if(camera == null)
			{
				return null;
			}
			Vector3[] corners = new Vector3[4];
			Affine m = component.transform.localToWorld;
			if(component is SpriteRenderer spriteRenderer && spriteRenderer.sprite != null)
			{
				Sprite s = spriteRenderer.sprite;
				float ppu = s.pixelsPerUnit;
				float x0 = -s.pivot.x / ppu, y0 = -s.pivot.y / ppu;
				float x1 = x0 + s.rect.width / ppu, y1 = y0 + s.rect.height / ppu;
				cornersOf(m, x0, y0, x1, y1, corners);
			}
			else if(component is TextMesh text)
			{
				// Glyphs taken as squares of the font size; one row per line.
				int fontSize = text.font != null ? Math.Max(text.font.fontSize, 1) : 13;
				int lineHeight = text.font != null ? Math.Max(text.font.lineHeight, 1) : fontSize;
				float h = text.characterSize * fontSize / 10f;
				string[] lines = (text.text ?? string.Empty).Split('\n');
				float w = 0f;
				foreach(string line in lines)
				{
					w = Math.Max(w, line.Length * h);
				}
				float lineH = text.lineSpacing * text.characterSize / 10f * lineHeight;
				float th = h + lineH * (lines.Length - 1);
				int a = (int)text.anchor;
				float x0 = -w * (a % 3) / 2f;
				float y1 = th * (a / 3) / 2f;
				cornersOf(m, x0, y1 - th, x0 + w, y1, corners);
			}
			else if(component.transform is RectTransform rt)
			{
				rt.GetWorldCorners(corners);
			}
			else
			{
				return null;
			}
			float minX = float.MaxValue, minY = float.MaxValue, maxX = float.MinValue, maxY = float.MinValue;
			foreach(Vector3 corner in corners)
			{
				Vector3 p = camera.WorldToScreenPoint(corner);
				minX = Math.Min(minX, p.x);
				minY = Math.Min(minY, p.y);
				maxX = Math.Max(maxX, p.x);
				maxY = Math.Max(maxY, p.y);
			}
			return Rect.MinMaxRect(minX, minY, maxX, maxY);
		}

		// Each playing sound: the source, its clip, volume and loop flag.
		public static List<(AudioSource source, AudioClip clip, float volume, bool loop)> audioVoices()
		{
			List<(AudioSource, AudioClip, float, bool)> list = new List<(AudioSource, AudioClip, float, bool)>();
			foreach(AudioSource source in findAll<AudioSource>())
			{
				source.listVoices(list);
			}
			return list;
		}

		private static void cornersOf(Affine m, float x0, float y0, float x1, float y1, Vector3[] corners)
		{
			corners[0] = m.point(new Vector3(x0, y0, 0f));
			corners[1] = m.point(new Vector3(x0, y1, 0f));
			corners[2] = m.point(new Vector3(x1, y1, 0f));
			corners[3] = m.point(new Vector3(x1, y0, 0f));
		}

		internal static bool isLive(MonoBehaviour behaviour)
		{
			return !behaviour.m_Destroyed && behaviour.m_GameObject.activeInHierarchy;
		}

		// ---- messages ----

		internal static void sendMessage(MonoBehaviour behaviour, string methodName, params object[] args)
		{
			MethodInfo method = findMessage(behaviour.GetType(), methodName, args.Length);
			if(method == null)
			{
				return;
			}
			try
			{
				// A message method that returns IEnumerator, such as IEnumerator Start(), only
				// creates its iterator here and its body never runs, unlike Unity, which starts it
				// as a coroutine.
				method.Invoke(behaviour, args);
			}
			catch(TargetInvocationException exception)
			{
				Debug.LogException(exception.InnerException ?? exception);
			}
		}

		private static MethodInfo findMessage(Type type, string methodName, int argCount)
		{
			var key = (type, methodName, argCount);
			if(s_MessageCache.TryGetValue(key, out MethodInfo cached))
			{
				return cached;
			}
			MethodInfo found = null;
			for(Type t = type; t != null && t != typeof(MonoBehaviour) && found == null; t = t.BaseType)
			{
				foreach(MethodInfo method in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if(method.Name == methodName && method.GetParameters().Length == argCount)
					{
						found = method;
						break;
					}
				}
			}
			s_MessageCache[key] = found;
			return found;
		}

		internal static void callAwake(MonoBehaviour behaviour)
		{
			if(behaviour.m_Awoken)
			{
				return;
			}
			behaviour.m_Awoken = true;
			sendMessage(behaviour, "Awake");
		}

		// Awake every behaviour in the tree that has become active.
		internal static void awaken(GameObject root)
		{
			if(!root.activeInHierarchy)
			{
				return;
			}
			awakenTree(root.m_Transform);
		}

		private static void awakenTree(Transform t)
		{
			GameObject go = t.m_GameObject;
			if(!go.m_ActiveSelf)
			{
				return;
			}
			foreach(Component component in go.m_Components.ToArray())
			{
				if(component is MonoBehaviour behaviour && !behaviour.m_Destroyed)
				{
					callAwake(behaviour);
				}
			}
			foreach(Transform child in t.m_Children.ToArray())
			{
				awakenTree(child);
			}
		}

		// ---- coroutines ----

		internal static void stepCoroutine(Coroutine coroutine)
		{
			while(coroutine.m_Stack.Count > 0)
			{
				IEnumerator top = coroutine.m_Stack.Peek();
				bool more;
				try
				{
					more = top.MoveNext();
				}
				catch(Exception exception)
				{
					Debug.LogException(exception);
					coroutine.m_Done = true;
					return;
				}
				if(!more)
				{
					coroutine.m_Stack.Pop();
					continue;
				}
				if(top.Current is IEnumerator nested)
				{
					coroutine.m_Stack.Push(nested);
					continue;
				}
				if(top.Current is Coroutine other && !other.m_Done)
				{
					coroutine.m_WaitingFor = other;
				}
				return;
			}
			coroutine.m_Done = true;
		}

		// ---- UI ----

		internal static bool needsRectTransform(Type type)
		{
			return typeof(Canvas).IsAssignableFrom(type) || typeof(UIBehaviour).IsAssignableFrom(type);
		}

		// Give the object a RectTransform in place of its Transform, keeping place and family.
		internal static void replaceTransform(GameObject go)
		{
			Transform old = go.m_Transform;
			RectTransform rt = new RectTransform();
			rt.m_GameObject = go;
			rt.copyFrom(old);
			rt.m_Parent = old.m_Parent;
			if(old.m_Parent != null)
			{
				int index = old.m_Parent.m_Children.IndexOf(old);
				old.m_Parent.m_Children[index] = rt;
			}
			foreach(Transform child in old.m_Children)
			{
				child.m_Parent = rt;
				rt.m_Children.Add(child);
			}
			old.m_Children.Clear();
			old.m_Parent = null;
			old.m_Destroyed = true;
			go.m_Components[go.m_Components.IndexOf(old)] = rt;
			go.m_Transform = rt;
		}

		// ---- instantiate ----

		internal static Object instantiate(Object original, Transform parent)
		{
			if(original == null)
			{
				throw new ArgumentException("The Object you want to instantiate is null.");
			}
			GameObject source = original as GameObject ?? (original as Component)?.m_GameObject;
			if(source == null)
			{
				// Any other Object, such as an asset, comes back as the same instance, whereas
				// Unity's Instantiate returns a new copy.
				return original;
			}
			Dictionary<Object, Object> map = new Dictionary<Object, Object>();
			GameObject copy = cloneTree(source.m_Transform, map);
			copy.name = source.name + "(Clone)";
			foreach(KeyValuePair<Object, Object> pair in map)
			{
				if(pair.Key is Component from && !(from is Transform))
				{
					copyFields(from, (Component)pair.Value, map);
				}
			}
			if(parent != null)
			{
				copy.m_Transform.m_Parent = parent;
				parent.m_Children.Add(copy.m_Transform);
			}
			awaken(copy);
			return map[original];
		}

		private static GameObject cloneTree(Transform from, Dictionary<Object, Object> map)
		{
			GameObject source = from.m_GameObject;
			GameObject go = new GameObject(source.name);
			go.m_ActiveSelf = source.m_ActiveSelf;
			if(from is RectTransform)
			{
				replaceTransform(go);
			}
			go.m_Transform.copyFrom(from);
			map[source] = go;
			map[from] = go.m_Transform;
			foreach(Component component in source.m_Components)
			{
				if(component is Transform || component.m_Destroyed)
				{
					continue;
				}
				Component c = (Component)Activator.CreateInstance(component.GetType(), true);
				c.m_GameObject = go;
				go.m_Components.Add(c);
				if(c is MonoBehaviour behaviour)
				{
					s_Behaviours.Add(behaviour);
				}
				map[component] = c;
			}
			foreach(Transform child in from.m_Children)
			{
				GameObject childCopy = cloneTree(child, map);
				childCopy.m_Transform.m_Parent = go.m_Transform;
				go.m_Transform.m_Children.Add(childCopy.m_Transform);
			}
			return go;
		}

		// Serialised fields (public or [SerializeField], in the class and its bases); references into the tree follow the copy.
		private static void copyFields(object from, object to, Dictionary<Object, Object> map)
		{
			for(Type t = from.GetType(); t != null && t != typeof(Object); t = t.BaseType)
			{
				foreach(FieldInfo field in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if(isSerialized(field))
					{
						field.SetValue(to, copyValue(field.GetValue(from), map));
					}
				}
			}
		}

		internal static bool isSerialized(FieldInfo field)
		{
			return !field.IsStatic && !field.IsInitOnly && !field.IsDefined(typeof(NonSerializedAttribute), false) &&
				(field.IsPublic || field.IsDefined(typeof(SerializeField), false));
		}

		private static object copyValue(object value, Dictionary<Object, Object> map)
		{
			if(value == null)
			{
				return null;
			}
			if(value is Object obj)
			{
				return map.TryGetValue(obj, out Object mapped) ? mapped : obj;
			}
			Type type = value.GetType();
			if(type.IsPrimitive || type.IsEnum || value is string)
			{
				return value;
			}
			if(value is Array array)
			{
				Array copy = (Array)array.Clone();
				for(int i = 0; i < copy.Length; i++)
				{
					copy.SetValue(copyValue(array.GetValue(i), map), i);
				}
				return copy;
			}
			if(value is IList list && type.IsGenericType)
			{
				IList copy = (IList)Activator.CreateInstance(type);
				foreach(object item in list)
				{
					copy.Add(copyValue(item, map));
				}
				return copy;
			}
			if(type.IsDefined(typeof(SerializableAttribute), false) && !type.IsValueType)
			{
				object copy = Activator.CreateInstance(type, true);
				copyFields(value, copy, map);
				return copy;
			}
			// Any other reference value, such as an instance of a class without [Serializable], is
			// written into the copy as null. Unity instead leaves such unserialized fields as the
			// clone's constructor set them.
			return type.IsValueType ? value : null;
		}

		// ---- destroy ----

		internal static void scheduleDestroy(Object obj)
		{
			if(obj != null && !s_PendingDestroy.Contains(obj))
			{
				s_PendingDestroy.Add(obj);
			}
		}

		private static void destroyPending()
		{
			while(s_PendingDestroy.Count > 0)
			{
				Object obj = s_PendingDestroy[0];
				s_PendingDestroy.RemoveAt(0);
				if(obj.m_Destroyed)
				{
					continue;
				}
				if(obj is GameObject go)
				{
					Transform t = go.m_Transform;
					if(t.m_Parent != null)
					{
						t.m_Parent.m_Children.Remove(t);
						t.m_Parent = null;
					}
					destroyTree(t);
				}
				else if(obj is Component component && !(obj is Transform))
				{
					destroyComponent(component);
					component.m_GameObject.m_Components.Remove(component);
				}
				else
				{
					obj.m_Destroyed = true;
				}
			}
			s_GameObjects.RemoveAll(go => go.m_Destroyed);
			s_Behaviours.RemoveAll(b => b.m_Destroyed);
		}

		private static void destroyTree(Transform t)
		{
			foreach(Transform child in t.m_Children.ToArray())
			{
				destroyTree(child);
			}
			foreach(Component component in t.m_GameObject.m_Components)
			{
				destroyComponent(component);
			}
			t.m_GameObject.m_Destroyed = true;
		}

		private static void destroyComponent(Component component)
		{
			if(component is MonoBehaviour behaviour && behaviour.m_Awoken && !behaviour.m_Destroyed)
			{
				sendMessage(behaviour, "OnDestroy");
			}
			component.m_Destroyed = true;
		}
	}
}
