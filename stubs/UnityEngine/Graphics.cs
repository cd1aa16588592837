// Stand-in for the Unity engine (UnityEngine): textures, sprites, fonts, materials, meshes, renderers, camera, canvas, text.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	/// <summary>
	/// Unlike Unity, nothing here is uploaded to a GPU or drawn: sizes, rects, material colours and
	/// mesh data are only kept in fields and lists, and loaded assets carry an extra resourcePath.
	/// </summary>
	public class Texture : Object
	{
		internal int m_Width;
		internal int m_Height;

		// Stand-in extra: the resource path or URL this texture came from (null if made in code).
		public string resourcePath { get; internal set; }

		public virtual int width
		{
			get { return m_Width; }
		}

		public virtual int height
		{
			get { return m_Height; }
		}
	}

	public sealed class Texture2D : Texture
	{
		/// <summary>
		/// This constructor is internal here, while Unity's Texture2D(width, height) constructor is
		/// public, so code outside the engine cannot create textures directly.
		/// </summary>
		internal Texture2D(int width, int height)
		{
			m_Width = width;
			m_Height = height;
		}
	}

	public enum RenderTextureFormat
	{
		ARGB32 = 0,
	}

	public class RenderTexture : Texture
	{
		public RenderTexture(int width, int height, int depth, RenderTextureFormat format)
		{
			m_Width = width;
			m_Height = height;
			this.depth = depth;
			this.format = format;
		}

		public int depth { get; private set; }
		public RenderTextureFormat format { get; private set; }
	}

	public enum SpriteMeshType
	{
		FullRect = 0,
		Tight = 1,
	}

	public sealed class Sprite : Object
	{
		private Texture2D m_Texture;
		private Rect m_Rect;
		private Vector2 m_Pivot;
		private float m_PixelsPerUnit;
		private Vector4 m_Border;

		// Stand-in extras: the resource path the sprite was loaded from (or its texture's) and its index there.
		public string resourcePath { get; internal set; }
		public int resourceIndex { get; internal set; }

		public Texture2D texture { get { return m_Texture; } }
		public Rect rect { get { return m_Rect; } }
		// In pixels from the rect's bottom-left corner.
		public Vector2 pivot { get { return m_Pivot; } }
		public float pixelsPerUnit { get { return m_PixelsPerUnit; } }
		public Vector4 border { get { return m_Border; } }

		public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot)
		{
			return Create(texture, rect, pivot, 100f, 0, SpriteMeshType.Tight, new Vector4(0f, 0f, 0f, 0f));
		}

		/// <summary>
		/// This stub ignores extrude and meshType and builds no sprite mesh, unlike Unity, which
		/// uses them to generate the sprite's geometry.
		/// </summary>
		public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit, uint extrude, SpriteMeshType meshType, Vector4 border)
		{
			if(texture == null)
			{
				return null;
			}
			Sprite sprite = new Sprite();
			sprite.name = string.Empty;
			sprite.m_Texture = texture;
			sprite.m_Rect = rect;
			sprite.m_Pivot = new Vector2(pivot.x * rect.width, pivot.y * rect.height);
			sprite.m_PixelsPerUnit = pixelsPerUnit;
			sprite.m_Border = border;
			sprite.resourcePath = texture.resourcePath;
			return sprite;
		}
	}

	public sealed class Font : Object
	{
		public Material material { get; set; }
		public int fontSize { get; internal set; }
		public int lineHeight { get; internal set; }

		/// <summary>
		/// No OS font is loaded: only the first name is kept, and lineHeight is set to the
		/// requested size, whereas Unity takes it from the font's metrics.
		/// </summary>
		public static Font CreateDynamicFontFromOSFont(string[] fontNames, int size)
		{
			Font font = new Font();
			font.name = fontNames != null && fontNames.Length > 0 ? fontNames[0] : "Arial";
			font.fontSize = size;
			font.lineHeight = size;
			font.material = new Material((Shader)null);
			return font;
		}
	}

	public sealed class TextAsset : Object
	{
		public string text { get; internal set; }
	}

	public sealed class Shader : Object
	{
		private static readonly Dictionary<string, int> s_PropertyIds = new Dictionary<string, int>();

		/// <summary>
		/// This always returns a new Shader, even for an unknown name, where Unity returns null.
		/// </summary>
		public static Shader Find(string name)
		{
			Shader shader = new Shader();
			shader.name = name;
			return shader;
		}

		public static int PropertyToID(string name)
		{
			lock(s_PropertyIds)
			{
				if(!s_PropertyIds.TryGetValue(name, out int id))
				{
					id = s_PropertyIds.Count + 1;
					s_PropertyIds[name] = id;
				}
				return id;
			}
		}
	}

	public class Material : Object
	{
		private readonly Dictionary<int, Color> m_Colors = new Dictionary<int, Color>();

		public Material(Shader shader)
		{
			this.shader = shader;
			mainTextureScale = Vector2.one;
		}

		internal Shader shader { get; set; }
		public Texture mainTexture { get; set; }
		public Vector2 mainTextureOffset { get; set; }
		public Vector2 mainTextureScale { get; set; }

		public void SetColor(int nameID, Color color)
		{
			m_Colors[nameID] = color;
		}

		public Color GetColor(int nameID)
		{
			return m_Colors.TryGetValue(nameID, out Color color) ? color : new Color(0f, 0f, 0f, 0f);
		}
	}

	public enum MeshTopology
	{
		Triangles = 0,
	}

	public sealed class Mesh : Object
	{
		private readonly List<Vector3> m_Vertices = new List<Vector3>();
		private readonly List<Color> m_Colors = new List<Color>();
		private readonly Dictionary<int, List<Vector2>> m_UVs = new Dictionary<int, List<Vector2>>();
		private readonly List<int[]> m_Indices = new List<int[]>();
		private readonly List<MeshTopology> m_Topologies = new List<MeshTopology>();

		public int vertexCount { get { return m_Vertices.Count; } }
		public Bounds bounds { get; private set; }

		public int subMeshCount
		{
			get { return Math.Max(m_Indices.Count, 1); }
			set
			{
				while(m_Indices.Count < value)
				{
					m_Indices.Add(new int[0]);
					m_Topologies.Add(MeshTopology.Triangles);
				}
				if(m_Indices.Count > value)
				{
					m_Indices.RemoveRange(value, m_Indices.Count - value);
					m_Topologies.RemoveRange(value, m_Topologies.Count - value);
				}
			}
		}

		public void SetVertices(List<Vector3> inVertices)
		{
			m_Vertices.Clear();
			m_Vertices.AddRange(inVertices);
		}

		public void GetVertices(List<Vector3> vertices)
		{
			vertices.Clear();
			vertices.AddRange(m_Vertices);
		}

		public void SetColors(List<Color> inColors)
		{
			m_Colors.Clear();
			m_Colors.AddRange(inColors);
		}

		public void GetColors(List<Color> colors)
		{
			colors.Clear();
			colors.AddRange(m_Colors);
		}

		public void SetUVs(int channel, List<Vector2> uvs)
		{
			m_UVs[channel] = new List<Vector2>(uvs);
		}

		public void GetUVs(int channel, List<Vector2> uvs)
		{
			uvs.Clear();
			if(m_UVs.TryGetValue(channel, out List<Vector2> stored))
			{
				uvs.AddRange(stored);
			}
		}

		public void SetIndices(int[] indices, MeshTopology topology, int submesh)
		{
			// The submesh list grows to fit the index here, where Unity rejects a submesh index
			// that is not below subMeshCount.
			if(submesh >= subMeshCount || m_Indices.Count == 0)
			{
				subMeshCount = submesh + 1;
			}
			m_Indices[submesh] = (int[])indices.Clone();
			m_Topologies[submesh] = topology;
		}

		public int[] GetIndices(int submesh)
		{
			return submesh < m_Indices.Count ? (int[])m_Indices[submesh].Clone() : new int[0];
		}

		public MeshTopology GetTopology(int submesh)
		{
			return submesh < m_Topologies.Count ? m_Topologies[submesh] : MeshTopology.Triangles;
		}

		public void RecalculateBounds()
		{
			if(m_Vertices.Count == 0)
			{
				bounds = new Bounds(Vector3.zero, Vector3.zero);
				return;
			}
			Vector3 min = m_Vertices[0], max = m_Vertices[0];
			foreach(Vector3 v in m_Vertices)
			{
				min = new Vector3(Math.Min(min.x, v.x), Math.Min(min.y, v.y), Math.Min(min.z, v.z));
				max = new Vector3(Math.Max(max.x, v.x), Math.Max(max.y, v.y), Math.Max(max.z, v.z));
			}
			bounds = new Bounds((min + max) * 0.5f, max - min);
		}
	}

	public class Renderer : Component
	{
		[SerializeField]
		private bool m_Enabled = true;
		[SerializeField]
		private Material[] m_Materials = new Material[0];
		[SerializeField]
		private int m_SortingOrder;

		public bool enabled
		{
			get { return m_Enabled; }
			set { m_Enabled = value; }
		}

		public Material material
		{
			// This returns the shared material itself, unlike Unity, whose renderer.material
			// getter makes and assigns a per-renderer copy.
			get { return m_Materials.Length > 0 ? m_Materials[0] : null; }
			set { m_Materials = new Material[] { value }; }
		}

		public Material[] materials
		{
			get { return (Material[])m_Materials.Clone(); }
			set { m_Materials = value != null ? (Material[])value.Clone() : new Material[0]; }
		}

		public int sortingOrder
		{
			get { return m_SortingOrder; }
			set { m_SortingOrder = value; }
		}
	}

	public sealed class MeshRenderer : Renderer
	{
	}

	public sealed class SpriteRenderer : Renderer
	{
		[SerializeField]
		private Sprite m_Sprite;
		[SerializeField]
		private Color m_Color = Color.white;
		[SerializeField]
		private bool m_FlipX;
		[SerializeField]
		private bool m_FlipY;

		public Sprite sprite { get { return m_Sprite; } set { m_Sprite = value; } }
		public Color color { get { return m_Color; } set { m_Color = value; } }
		public bool flipX { get { return m_FlipX; } set { m_FlipX = value; } }
		public bool flipY { get { return m_FlipY; } set { m_FlipY = value; } }
	}

	public sealed class MeshFilter : Component
	{
		[SerializeField]
		private Mesh m_Mesh;

		public Mesh mesh { get { return m_Mesh; } set { m_Mesh = value; } }
	}

	public enum CameraClearFlags
	{
		Skybox = 1,
		SolidColor = 2,
	}

	// Orthographic: the view is orthographicSize world units from centre to top edge.
	public sealed class Camera : Behaviour
	{
		public CameraClearFlags clearFlags = CameraClearFlags.Skybox;
		public Color backgroundColor = new Color(0.19f, 0.3f, 0.47f, 0f);
		public bool orthographic = true;
		public float orthographicSize = 5f;
		public float nearClipPlane = 0.3f;
		public float farClipPlane = 1000f;
		public bool allowHDR;
		public float depth;
		public RenderTexture targetTexture;

		// The first enabled, active camera that draws to the screen.
		public static Camera main
		{
			get
			{
				// No tag is checked here: the first camera without a target texture wins, while
				// Unity requires the MainCamera tag.
				foreach(Camera camera in Engine.findAll<Camera>())
				{
					if(camera.targetTexture == null)
					{
						return camera;
					}
				}
				return null;
			}
		}

		private float pixelWidth
		{
			get { return targetTexture != null ? targetTexture.width : Screen.width; }
		}

		private float pixelHeight
		{
			get { return targetTexture != null ? targetTexture.height : Screen.height; }
		}

		/// <summary>
		/// The orthographic flag is ignored, so a perspective camera still projects
		/// orthographically in this stub.
		/// </summary>
		public Vector3 WorldToScreenPoint(Vector3 position)
		{
			Vector3 v = transform.localToWorld.inverse.point(position);
			float halfH = orthographicSize;
			float halfW = orthographicSize * pixelWidth / pixelHeight;
			return new Vector3((v.x / halfW + 1f) * 0.5f * pixelWidth, (v.y / halfH + 1f) * 0.5f * pixelHeight, v.z);
		}

		public Vector3 ScreenToViewportPoint(Vector3 position)
		{
			return new Vector3(position.x / pixelWidth, position.y / pixelHeight, position.z);
		}

		// Stand-in helper: a screen point on the plane through the camera (inverse of WorldToScreenPoint).
		internal Vector3 screenToWorld(Vector2 screen)
		{
			float halfH = orthographicSize;
			float halfW = orthographicSize * pixelWidth / pixelHeight;
			Vector3 v = new Vector3((screen.x / pixelWidth * 2f - 1f) * halfW, (screen.y / pixelHeight * 2f - 1f) * halfH, 0f);
			return transform.localToWorld.point(v);
		}
	}

	// A root canvas is placed like any RectTransform: canvas units are world units (see the player).
	public sealed class Canvas : Behaviour
	{
		public bool overrideSorting;
		public Camera worldCamera;

		[SerializeField]
		private int m_SortingOrder;

		public int sortingOrder
		{
			get { return m_SortingOrder; }
			set { m_SortingOrder = value; }
		}
	}

	public enum TextAnchor
	{
		UpperLeft = 0,
		UpperCenter = 1,
		UpperRight = 2,
		MiddleLeft = 3,
		MiddleCenter = 4,
		MiddleRight = 5,
		LowerLeft = 6,
		LowerCenter = 7,
		LowerRight = 8,
	}

	public enum TextAlignment
	{
		Left = 0,
		Center = 1,
		Right = 2,
	}

	public sealed class TextMesh : Component
	{
		public string text = string.Empty;
		public Font font;
		public float characterSize = 1f;
		public float lineSpacing = 1f;
		public TextAnchor anchor = TextAnchor.UpperLeft;
		public TextAlignment alignment = TextAlignment.Left;
		public Color color = Color.white;
	}
}
