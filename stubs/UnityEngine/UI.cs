// Stand-in for the Unity engine (UnityEngine.UI, UnityEngine.EventSystems): UI components and the drag events of a scroll view.
using UnityEngine.UI;

namespace UnityEngine.EventSystems
{
	public class UIBehaviour : MonoBehaviour
	{
		protected virtual void Awake()
		{
		}

		protected virtual void Start()
		{
		}
	}

	public abstract class AbstractEventData
	{
	}

	public class BaseEventData : AbstractEventData
	{
	}

	public class PointerEventData : BaseEventData
	{
		// This frame's pointer movement, in screen pixels.
		public Vector2 delta { get; set; }
		/// <summary>
		/// Internal here, where Unity's PointerEventData.position is public.
		/// </summary>
		internal Vector2 position { get; set; }
	}

	// A press that starts over a ScrollRect and moves past the drag threshold drags it:
	// OnBeginDrag, then OnDrag on each frame the pointer moves, OnEndDrag on release.
	internal static class EventSystem
	{
		private const float DRAG_THRESHOLD = 10f;

		private static ScrollRect s_Target;
		private static bool s_Dragging;
		private static Vector2 s_PressPosition;

		internal static void reset()
		{
			s_Target = null;
			s_Dragging = false;
		}

		internal static void process()
		{
			Vector2 position = Input.position;
			if(Input.pressed && !Input.wasPressed)
			{
				s_Target = findScrollRect(position);
				s_Dragging = false;
				s_PressPosition = position;
			}
			if(s_Target == null || !Engine.isLive(s_Target) || !s_Target.enabled)
			{
				s_Target = null;
				return;
			}
			PointerEventData data = new PointerEventData { delta = Input.frameDelta, position = position };
			if(Input.pressed)
			{
				if(!s_Dragging && (position - s_PressPosition).magnitude >= DRAG_THRESHOLD)
				{
					s_Dragging = true;
					call(() => s_Target.OnBeginDrag(data));
				}
				if(s_Dragging && data.delta != Vector2.zero)
				{
					call(() => s_Target.OnDrag(data));
				}
			}
			else
			{
				if(s_Dragging)
				{
					call(() => s_Target.OnEndDrag(data));
				}
				s_Target = null;
				s_Dragging = false;
			}
		}

		private static void call(System.Action action)
		{
			try
			{
				action();
			}
			catch(System.Exception exception)
			{
				Debug.LogException(exception);
			}
		}

		private static ScrollRect findScrollRect(Vector2 position)
		{
			ScrollRect found = null;
			foreach(ScrollRect scrollRect in Engine.findAll<ScrollRect>())
			{
				Rect? r = Engine.screenRect(scrollRect);
				if(r.HasValue && r.Value.xMin <= position.x && position.x <= r.Value.xMax && r.Value.yMin <= position.y && position.y <= r.Value.yMax)
				{
					found = scrollRect;
				}
			}
			return found;
		}
	}
}

namespace UnityEngine.UI
{
	using UnityEngine.EventSystems;

	public abstract class Graphic : UIBehaviour
	{
		[SerializeField]
		private Color m_Color = Color.white;
		[SerializeField]
		private bool m_RaycastTarget = true;

		public Color color { get { return m_Color; } set { m_Color = value; } }
		public bool raycastTarget { get { return m_RaycastTarget; } set { m_RaycastTarget = value; } }
	}

	public abstract class MaskableGraphic : Graphic
	{
	}

	public class Image : MaskableGraphic
	{
		public enum Type
		{
			/// <summary>
			/// Simple is the only type in this stub; Unity also has Sliced, Tiled and Filled.
			/// </summary>
			Simple = 0,
		}

		[SerializeField]
		private Sprite m_Sprite;
		[SerializeField]
		private Type m_Type;

		public Sprite sprite { get { return m_Sprite; } set { m_Sprite = value; } }
		public Type type { get { return m_Type; } set { m_Type = value; } }
	}

	public class RawImage : MaskableGraphic
	{
		[SerializeField]
		private Texture m_Texture;

		public Texture texture { get { return m_Texture; } set { m_Texture = value; } }
	}

	// Dragging moves the content with the pointer (along the enabled axes); no inertia or elasticity.
	public class ScrollRect : UIBehaviour
	{
		[SerializeField]
		private RectTransform m_Content;
		[SerializeField]
		private bool m_Horizontal = true;
		[SerializeField]
		private bool m_Vertical = true;

		private Vector2 m_ContentStart;
		private Vector2 m_PointerStart;

		public RectTransform content { get { return m_Content; } set { m_Content = value; } }
		public bool horizontal { get { return m_Horizontal; } set { m_Horizontal = value; } }
		public bool vertical { get { return m_Vertical; } set { m_Vertical = value; } }

		public virtual void OnBeginDrag(PointerEventData eventData)
		{
			// Unlike Unity, no check is made of the pointer button or of whether the component is
			// active.
			if(m_Content == null)
			{
				return;
			}
			m_ContentStart = m_Content.anchoredPosition;
			m_PointerStart = pointerLocal(eventData.position);
		}

		public virtual void OnDrag(PointerEventData eventData)
		{
			if(m_Content == null)
			{
				return;
			}
			Vector2 offset = pointerLocal(eventData.position) - m_PointerStart;
			Vector2 p = m_ContentStart + offset;
			Vector2 current = m_Content.anchoredPosition;
			m_Content.anchoredPosition = new Vector2(m_Horizontal ? p.x : current.x, m_Vertical ? p.y : current.y);
		}

		public virtual void OnEndDrag(PointerEventData eventData)
		{
		}

		/// <summary>
		/// Empty here, since with no inertia there is no velocity; Unity's StopMovement zeroes the
		/// scroll velocity.
		/// </summary>
		public void StopMovement()
		{
		}

		// The pointer in the content's parent space.
		private Vector2 pointerLocal(Vector2 screen)
		{
			Camera camera = Camera.main;
			Transform space = m_Content.parent;
			if(camera == null || space == null)
			{
				return screen;
			}
			return space.localToWorld.inverse.point(camera.screenToWorld(screen));
		}
	}

	public abstract class LayoutGroup : UIBehaviour
	{
	}

	// Lays its active children out in cells, left to right then top to bottom, from the top-left corner, once a frame.
	public class GridLayoutGroup : LayoutGroup
	{
		[SerializeField]
		private Vector2 m_CellSize = new Vector2(100f, 100f);
		[SerializeField]
		private Vector2 m_Spacing = Vector2.zero;

		public Vector2 cellSize { get { return m_CellSize; } set { m_CellSize = value; } }
		public Vector2 spacing { get { return m_Spacing; } set { m_Spacing = value; } }

		internal void layout()
		{
			RectTransform rt = (RectTransform)transform;
			Rect r = rt.rect;
			float stepX = m_CellSize.x + m_Spacing.x;
			float stepY = m_CellSize.y + m_Spacing.y;
			int columns = stepX > 0f ? System.Math.Max(1, (int)((r.width + m_Spacing.x + 0.001f) / stepX)) : 1;
			int index = 0;
			foreach(Transform child in rt.m_Children)
			{
				if(!child.gameObject.activeSelf || !(child is RectTransform c))
				{
					continue;
				}
				float left = r.xMin + (index % columns) * stepX;
				float top = r.yMax - (index / columns) * stepY;
				c.sizeDelta = m_CellSize;
				c.localPosition = new Vector3(left + c.pivot.x * m_CellSize.x, top - (1f - c.pivot.y) * m_CellSize.y, c.localPosition.z);
				index++;
			}
		}
	}
}
