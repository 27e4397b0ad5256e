// Stands in for Unity's rendering types (cameras, renderers, materials, textures, sprites, meshes, GL/GUI/Gizmos): values held, nothing drawn.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum FilterMode { Point = 0, Bilinear = 1, Trilinear = 2 }
	public enum TextureFormat { Alpha8 = 1, ARGB4444 = 2, RGB24 = 3, RGBA32 = 4, ARGB32 = 5, RGB565 = 7, DXT1 = 10, DXT5 = 12, BGRA32 = 14, ETC_RGB4 = 34, ETC2_RGBA8 = 47 }

	public class Shader : Object
	{
		/// <summary>
		/// Always returns a new shader and never null; Unity's Shader.Find returns null for a name
		/// it does not know.
		/// </summary>
		public static Shader Find(string name) { return new Shader { name = name }; }
	}

	public class Material : Object
	{
		readonly Dictionary<string, object> m_Props = new Dictionary<string, object>();
		public Material(Shader shader) { this.shader = shader; }
		public Shader shader { get; set; }
		public Color color { get { return GetColor("_Color"); } set { SetColor("_Color", value); } }
		public Texture mainTexture { get { return GetTexture("_MainTex"); } set { SetTexture("_MainTex", value); } }
		T Get<T>(string n, T fallback) { return m_Props.TryGetValue(n, out var v) && v is T t ? t : fallback; }
		public void SetColor(string name, Color value) { m_Props[name] = value; }
		public Color GetColor(string name) { return Get(name, Color.white); }
		public void SetFloat(string name, float value) { m_Props[name] = value; }
		public void SetVector(string name, Vector4 value) { m_Props[name] = value; }
		public void SetTexture(string name, Texture value) { m_Props[name] = value; }
		public Texture GetTexture(string name) { return Get<Texture>(name, null); }
		public bool SetPass(int pass) { return true; }
	}

	public class Texture : Object
	{
		public virtual int width { get; set; }
		public virtual int height { get; set; }
		public FilterMode filterMode { get; set; } = FilterMode.Bilinear;
		public int anisoLevel { get; set; } = 1;
	}

	public class Texture2D : Texture
	{
		// The smallest valid PNG (one transparent pixel), standing for any encoded image.
		static readonly byte[] s_Png = Convert.FromBase64String("iVBORw0KGgoAAAANSUhEUgAAAAEAAAABCAYAAAAfFcSJAAAADUlEQVR42mNkYPhfDwAChwGA60e6kgAAAABJRU5ErkJggg==");

		public Texture2D(int width, int height) { this.width = width; this.height = height; }
		public Texture2D(int width, int height, TextureFormat textureFormat, bool mipChain) : this(width, height) { }
		public byte[] EncodeToPNG() { return (byte[])s_Png.Clone(); }
		// Reads the size from a PNG header when there is one.
		public bool LoadImage(byte[] data)
		{
			// Any non-empty data counts as a loaded image, and only a PNG header changes the size;
			// Unity decodes PNG or JPG pixels and returns false for data it cannot decode.
			if (data == null || data.Length == 0) return false;
			if (data.Length >= 24 && data[0] == 0x89 && data[1] == 0x50)
			{
				width = (data[16] << 24) | (data[17] << 16) | (data[18] << 8) | data[19];
				height = (data[20] << 24) | (data[21] << 16) | (data[22] << 8) | data[23];
			}
			return true;
		}
		public void Apply() { }
		public void ReadPixels(Rect source, int destX, int destY) { }
	}

	public class RenderTexture : Texture
	{
		public RenderTexture(int width, int height, int depth) { this.width = width; this.height = height; this.depth = depth; }
		public int depth { get; set; }
		public bool useMipMap { get; set; }
		/// <summary>Frees the texture's GPU memory; no GPU here.</summary>
		public void Release() { }
	}

	public sealed class Sprite : Object
	{
		internal Sprite() { }
		public Texture2D texture { get; private set; }
		public Rect rect { get; private set; }
		public Vector2 pivot { get; private set; }
		public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot) { return Create(texture, rect, pivot, 100f); }
		public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit)
		{
			return new Sprite { texture = texture, rect = rect, pivot = pivot, name = texture != null ? texture.name : "" };
		}
	}

	public sealed class Mesh : Object
	{
		public Vector3[] vertices { get; set; } = new Vector3[0];
		public Vector2[] uv { get; set; } = new Vector2[0];
		public int[] triangles { get; set; } = new int[0];
		public void RecalculateNormals() { }
	}

	public sealed class MeshFilter : Component
	{
		public Mesh mesh { get; set; }
	}

	public class Renderer : Component
	{
		[SerializeField] Material[] m_Materials = new Material[0];
		public bool enabled { get; set; } = true;
		public Material material
		{
			// Unity's material getter gives each renderer its own copy of the shared material;
			// here the stored one is returned and edited in place, and a renderer with none gets a
			// new material with no shader.
			get { if (m_Materials.Length == 0) m_Materials = new[] { new Material(null) }; return m_Materials[0]; }
			set { if (m_Materials.Length == 0) m_Materials = new[] { value }; else m_Materials[0] = value; }
		}
		public Material[] materials { get { return m_Materials; } set { m_Materials = value ?? new Material[0]; } }
	}

	public class MeshRenderer : Renderer { }

	public class SkinnedMeshRenderer : Renderer
	{
		public Transform[] bones { get; set; } = new Transform[0];
		public Transform rootBone { get; set; }
		public Mesh sharedMesh { get; set; }
	}

	public class LineRenderer : Renderer
	{
		[SerializeField] Vector3[] m_Positions = new Vector3[2];
		public Color startColor { get; set; } = Color.white;
		public Color endColor { get; set; } = Color.white;
		public void SetPosition(int index, Vector3 position) { m_Positions[index] = position; }
	}

	// A camera that projects with a plain perspective (or orthographic) model around its transform.
	public sealed class Camera : Behaviour
	{
		public static Camera main
		{
			get
			{
				Camera any = null;
				foreach (var o in FindAll(typeof(Camera), false))
				{
					var c = (Camera)o;
					if (c.CompareTag("MainCamera")) return c;
					// Falls back to any active camera; Unity's Camera.main returns null when no
					// enabled camera is tagged MainCamera.
					if (any == null) any = c;
				}
				return any;
			}
		}
		public float fieldOfView { get; set; } = 60f;
		public float farClipPlane { get; set; } = 1000f;
		public int cullingMask { get; set; } = -1;
		public RenderTexture targetTexture { get; set; }
		public int pixelWidth { get { return Screen.width; } }
		public int pixelHeight { get { return Screen.height; } }
		public float aspect { get { return (float)Screen.width / Screen.height; } set { } }

		float HalfHeight(float z) { return z * Mathf.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad); }

		public Vector3 WorldToViewportPoint(Vector3 position)
		{
			var p = transform.InverseTransformPoint(position);
			float h = HalfHeight(p.z), w = h * aspect;
			return h == 0f ? new Vector3(0.5f, 0.5f, p.z) : new Vector3(0.5f + p.x / (2f * w), 0.5f + p.y / (2f * h), p.z);
		}
		public Vector3 ViewportToWorldPoint(Vector3 position)
		{
			float h = HalfHeight(position.z), w = h * aspect;
			return transform.TransformPoint(new Vector3((position.x - 0.5f) * 2f * w, (position.y - 0.5f) * 2f * h, position.z));
		}
		public Vector3 WorldToScreenPoint(Vector3 position)
		{
			var v = WorldToViewportPoint(position);
			return new Vector3(v.x * pixelWidth, v.y * pixelHeight, v.z);
		}
		public Vector3 ScreenToWorldPoint(Vector3 position) { return ViewportToWorldPoint(ScreenToViewportPoint(position)); }
		Vector3 ScreenToViewportPoint(Vector3 position) { return new Vector3(position.x / pixelWidth, position.y / pixelHeight, position.z); }
		public Ray ScreenPointToRay(Vector3 position)
		{
			var far = ScreenToWorldPoint(new Vector3(position.x, position.y, farClipPlane));
			// The ray starts at the camera's position; Unity starts it on the near clip plane.
			return new Ray(transform.position, far - transform.position);
		}
	}

	public static class Gizmos
	{
		public static Color color { get; set; } = Color.white;
		public static void DrawWireSphere(Vector3 center, float radius) { }
	}

	public static class GL
	{
		public const int LINES = 1;
		public static void PushMatrix() { }
		public static void PopMatrix() { }
		public static void MultMatrix(Matrix4x4 m) { }
		public static void Begin(int mode) { }
		public static void End() { }
		public static void Color(Color c) { }
		public static void Vertex3(float x, float y, float z) { }
	}

	public class GUIStyleState
	{
		public Color textColor { get; set; }
	}

	public class GUIStyle
	{
		public GUIStyleState normal { get; set; } = new GUIStyleState();
	}

	public static class GUI
	{
		public static void Label(Rect position, string text, GUIStyle style) { }
		public static bool Button(Rect position, string text, GUIStyle style) { return false; }
	}
}
