// Stands in for the Unity engine's API: cameras, renderers, materials, shaders, textures, meshes,
// sprites and fonts. They keep the values they are given and draw nothing; a camera's
// screen <-> world conversions are computed for real from its transform, projection and Screen size.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum CameraClearFlags { Skybox = 1, Color = 2, SolidColor = 2, Depth = 3, Nothing = 4 }
	public enum TexGenMode { None, SphereMap, Object, EyeLinear, CubeReflect, CubeNormal }
	public enum RenderTextureFormat { ARGB32 = 0, Depth = 1, ARGBHalf = 2, RGB565 = 4, ARGB4444 = 5, ARGB1555 = 6, Default = 7 }
	public enum FontStyle { Normal, Bold, Italic, BoldAndItalic }
	public enum TextureWrapMode { Repeat, Clamp }

	public sealed class Camera : Behaviour
	{
		float m_FieldOfView = 60f;
		float m_OrthographicSize = 5f;
		bool m_Orthographic;
		float m_Near = 0.3f;
		float m_Far = 1000f;
		float m_Depth;
		int m_CullingMask = -1;
		CameraClearFlags m_ClearFlags = CameraClearFlags.Skybox;
		Rect m_Rect = new Rect(0f, 0f, 1f, 1f);

		public float fieldOfView { get { return m_FieldOfView; } set { m_FieldOfView = value; } }
		public float orthographicSize { get { return m_OrthographicSize; } set { m_OrthographicSize = value; } }
		/// The engine's older name for orthographic.
		public bool isOrthoGraphic { get { return m_Orthographic; } set { m_Orthographic = value; } }
		public float nearClipPlane { get { return m_Near; } set { m_Near = value; } }
		public float farClipPlane { get { return m_Far; } set { m_Far = value; } }
		public float depth { get { return m_Depth; } set { m_Depth = value; } }
		public int cullingMask { get { return m_CullingMask; } set { m_CullingMask = value; } }
		public CameraClearFlags clearFlags { get { return m_ClearFlags; } set { m_ClearFlags = value; } }
		public Rect rect { get { return m_Rect; } set { m_Rect = value; } }
		internal Rect pixelRect { get { return new Rect(m_Rect.x * Screen.width, m_Rect.y * Screen.height, m_Rect.width * Screen.width, m_Rect.height * Screen.height); } }
		internal float aspect { get { Rect r = pixelRect; return r.height > 0f ? r.width / r.height : 1f; } }


		Vector3 ViewportToCamera(Vector3 v)
		{
			float z = v.z;
			float halfH = m_Orthographic ? m_OrthographicSize : (float)Math.Tan(m_FieldOfView * 0.5f * Mathf.Deg2Rad) * z;
			float halfW = halfH * aspect;
			return new Vector3((v.x * 2f - 1f) * halfW, (v.y * 2f - 1f) * halfH, z);
		}

		Vector3 CameraToViewport(Vector3 c)
		{
			float z = c.z;
			float halfH = m_Orthographic ? m_OrthographicSize : (float)Math.Tan(m_FieldOfView * 0.5f * Mathf.Deg2Rad) * z;
			float halfW = halfH * aspect;
			if (halfH == 0f || halfW == 0f) return new Vector3(0f, 0f, z);
			return new Vector3((c.x / halfW + 1f) * 0.5f, (c.y / halfH + 1f) * 0.5f, z);
		}

		Vector3 CameraToWorld(Vector3 c) { return transform.position + transform.rotation * c; }
		Vector3 WorldToCamera(Vector3 w) { return Quaternion.Inverse(transform.rotation) * (w - transform.position); }

		internal Vector3 ViewportToWorldPoint(Vector3 position) { return CameraToWorld(ViewportToCamera(position)); }
		public Vector3 WorldToViewportPoint(Vector3 position) { return CameraToViewport(WorldToCamera(position)); }
		public Vector3 ScreenToViewportPoint(Vector3 position)
		{
			Rect r = pixelRect;
			return new Vector3(r.width != 0f ? (position.x - r.x) / r.width : 0f, r.height != 0f ? (position.y - r.y) / r.height : 0f, position.z);
		}
		internal Vector3 ViewportToScreenPoint(Vector3 position)
		{
			Rect r = pixelRect;
			return new Vector3(r.x + position.x * r.width, r.y + position.y * r.height, position.z);
		}
		public Vector3 ScreenToWorldPoint(Vector3 position) { return ViewportToWorldPoint(ScreenToViewportPoint(position)); }
		public Vector3 WorldToScreenPoint(Vector3 position) { return ViewportToScreenPoint(WorldToViewportPoint(position)); }
		internal Ray ViewportPointToRay(Vector3 position)
		{
			if (m_Orthographic)
				return new Ray(ViewportToWorldPoint(new Vector3(position.x, position.y, m_Near)), transform.rotation * Vector3.forward);
			Vector3 p = ViewportToWorldPoint(new Vector3(position.x, position.y, m_Near));
			// Here the ray starts at the camera's position, whereas Unity's perspective
			// ScreenPointToRay starts it on the near clip plane; both lie on the same line.
			return new Ray(transform.position, p - transform.position);
		}
		public Ray ScreenPointToRay(Vector3 position) { return ViewportPointToRay(ScreenToViewportPoint(position)); }
	}

	public class Renderer : Component
	{
		Material[] m_Materials = new Material[0];
		bool m_Enabled = true;

		public bool enabled { get { return m_Enabled; } set { m_Enabled = value; } }
		public Material material
		{
			// Unlike Unity, reading material gives the shared Material itself rather than a copy
			// made for this renderer, so changing it changes every renderer that uses it.
			get { return m_Materials.Length > 0 ? m_Materials[0] : null; }
			set { if (m_Materials.Length == 0) m_Materials = new Material[1]; m_Materials[0] = value; }
		}
		/// <summary>
		/// Only the array is copied, not the Material objects in it, so materials and
		/// sharedMaterials give the same objects; Unity's materials getter copies each material for
		/// this renderer instead.
		/// </summary>
		public Material[] materials { get { return (Material[])m_Materials.Clone(); } set { m_Materials = value != null ? (Material[])value.Clone() : new Material[0]; } }
		public Material[] sharedMaterials { get { return materials; } set { materials = value; } }
	}

	public class MeshRenderer : Renderer { }

	public class SkinnedMeshRenderer : Renderer
	{
		Mesh m_SharedMesh;
		Transform[] m_Bones = new Transform[0];
		public Mesh sharedMesh { get { return m_SharedMesh; } set { m_SharedMesh = value; } }
		public Transform[] bones { get { return m_Bones; } set { m_Bones = value ?? new Transform[0]; } }
	}

	public class LineRenderer : Renderer
	{
		Vector3[] m_Positions = new Vector3[0];
		Color m_StartColor = Color.white, m_EndColor = Color.white;
		float m_StartWidth = 1f, m_EndWidth = 1f;
		public void SetVertexCount(int count) { Array.Resize(ref m_Positions, Math.Max(0, count)); }
		public void SetPosition(int index, Vector3 position) { m_Positions[index] = position; }
		public void SetColors(Color start, Color end) { m_StartColor = start; m_EndColor = end; }
		public void SetWidth(float start, float end) { m_StartWidth = start; m_EndWidth = end; }
	}

	public sealed class MeshFilter : Component
	{
		Mesh m_Mesh;
		/// <summary>
		/// Here mesh and sharedMesh are one field, whereas Unity's mesh getter duplicates a shared
		/// mesh on first access so that edits stay on this filter.
		/// </summary>
		public Mesh mesh { get { return m_Mesh; } set { m_Mesh = value; } }
		public Mesh sharedMesh { get { return m_Mesh; } set { m_Mesh = value; } }
	}

	public struct BoneWeight
	{
		public int boneIndex0 { get; set; }
		public int boneIndex1 { get; set; }
		public int boneIndex2 { get; set; }
		public int boneIndex3 { get; set; }
		public float weight0 { get; set; }
		public float weight1 { get; set; }
		public float weight2 { get; set; }
		public float weight3 { get; set; }
	}

	public sealed class Mesh : Object
	{
		Vector3[] m_Vertices = new Vector3[0];
		Vector3[] m_Normals = new Vector3[0];
		int[] m_Triangles = new int[0];
		Vector2[] m_Uv = new Vector2[0];
		Color[] m_Colors = new Color[0];
		BoneWeight[] m_BoneWeights = new BoneWeight[0];
		Matrix4x4[] m_Bindposes = new Matrix4x4[0];

		public Vector3[] vertices { get { return (Vector3[])m_Vertices.Clone(); } set { m_Vertices = (Vector3[])value.Clone(); } }
		public Vector3[] normals { get { return (Vector3[])m_Normals.Clone(); } set { m_Normals = (Vector3[])value.Clone(); } }
		public void MarkDynamic() { }
		public int[] triangles { get { return (int[])m_Triangles.Clone(); } set { m_Triangles = (int[])value.Clone(); } }
		public Vector2[] uv { get { return (Vector2[])m_Uv.Clone(); } set { m_Uv = (Vector2[])value.Clone(); } }
		public Color[] colors { get { return (Color[])m_Colors.Clone(); } set { m_Colors = (Color[])value.Clone(); } }
		public BoneWeight[] boneWeights { get { return (BoneWeight[])m_BoneWeights.Clone(); } set { m_BoneWeights = (BoneWeight[])value.Clone(); } }
		public Matrix4x4[] bindposes { get { return (Matrix4x4[])m_Bindposes.Clone(); } set { m_Bindposes = (Matrix4x4[])value.Clone(); } }
		public void RecalculateBounds() { }
		/// <summary>
		/// In this stub the normals are left as they were, whereas Unity recomputes them from the
		/// triangles and vertices.
		/// </summary>
		public void RecalculateNormals() { }
		/// <summary>
		/// This stub keeps the normals and bone weights, whereas Unity's Clear removes all vertex
		/// data and indices.
		/// </summary>
		public void Clear() { m_Vertices = new Vector3[0]; m_Triangles = new int[0]; m_Uv = new Vector2[0]; m_Colors = new Color[0]; }
	}

	public class Material : Object
	{
		Shader m_Shader;
		Dictionary<string, object> m_Properties = new Dictionary<string, object>();
		int m_RenderQueue = -1;
		List<string> m_Keywords = new List<string>();

		public Material(Shader shader) { m_Shader = shader; name = shader != null ? shader.name : ""; }
		public Material(Material source) { CopyPropertiesFromMaterial(source); m_Shader = source.m_Shader; name = source.name; }

		public Shader shader { get { return m_Shader; } set { m_Shader = value; } }
		/// <summary>
		/// An unset queue reads 2000 whatever the shader, whereas Unity falls back to the queue
		/// that the shader defines.
		/// </summary>
		public int renderQueue { get { return m_RenderQueue >= 0 ? m_RenderQueue : 2000; } set { m_RenderQueue = value; } }
		public Color color { get { return GetColor("_Color"); } set { SetColor("_Color", value); } }
		public Texture mainTexture { get { return GetTexture("_MainTex"); } set { SetTexture("_MainTex", value); } }
		public Vector2 mainTextureOffset { get { return Get("_MainTex_Offset", Vector2.zero); } set { m_Properties["_MainTex_Offset"] = value; } }
		public Vector2 mainTextureScale { get { return Get("_MainTex_Scale", Vector2.one); } set { m_Properties["_MainTex_Scale"] = value; } }

		T Get<T>(string name, T fallback) { object v; return m_Properties.TryGetValue(name, out v) && v is T ? (T)v : fallback; }

		/// A shader's properties are not known here: a property exists once something set it, and the
		/// usual colour and texture slots always exist.
		public bool HasProperty(string propertyName)
		{
			return m_Properties.ContainsKey(propertyName) || propertyName == "_Color" || propertyName == "_MainTex" || propertyName == "_TintColor";
		}
		public void SetColor(string propertyName, Color color) { m_Properties[propertyName] = color; }
		public Color GetColor(string propertyName) { return Get(propertyName, Color.white); }
		public void SetTexture(string propertyName, Texture texture) { m_Properties[propertyName] = texture; }
		public Texture GetTexture(string propertyName) { return Get<Texture>(propertyName, null); }
		public void SetVector(string propertyName, Vector4 vector) { m_Properties[propertyName] = vector; }
		public void SetVector(int nameID, Vector4 vector) { SetVector(Shader.NameOfID(nameID), vector); }
		public void SetFloat(string propertyName, float value) { m_Properties[propertyName] = value; }
		public float GetFloat(string propertyName) { return Get(propertyName, 0f); }
		public void SetInt(string propertyName, int value) { m_Properties[propertyName] = (float)value; }
		public int GetInt(string propertyName) { return (int)GetFloat(propertyName); }
		public void CopyPropertiesFromMaterial(Material mat) { m_Properties = new Dictionary<string, object>(mat.m_Properties); m_RenderQueue = mat.m_RenderQueue; m_Keywords = new List<string>(mat.m_Keywords); }
		public string[] shaderKeywords { get { return m_Keywords.ToArray(); } set { m_Keywords = new List<string>(value ?? new string[0]); } }
		public void EnableKeyword(string keyword) { if (!m_Keywords.Contains(keyword)) m_Keywords.Add(keyword); }
	}

	public sealed class Shader : Object
	{
		static Dictionary<string, int> s_PropertyIds = new Dictionary<string, int>();
		static Dictionary<string, object> s_Globals = new Dictionary<string, object>();
		static HashSet<string> s_Keywords = new HashSet<string>();
		static int s_GlobalMaximumLOD = int.MaxValue;

		/// <summary>
		/// Find calls this constructor once per call, so two finds of the same name give objects
		/// that are not ==, unlike Unity, which returns the same loaded shader.
		/// </summary>
		Shader(string name) { this.name = name; }

		/// Every shader name is found (nothing draws); a blank name finds none.
		public static Shader Find(string name) { return string.IsNullOrEmpty(name) ? null : new Shader(name); }
		public static int PropertyToID(string name)
		{
			int id;
			if (!s_PropertyIds.TryGetValue(name, out id)) { id = s_PropertyIds.Count + 1; s_PropertyIds[name] = id; }
			return id;
		}
		internal static string NameOfID(int id)
		{
			foreach (KeyValuePair<string, int> p in s_PropertyIds)
				if (p.Value == id) return p.Key;
			return "#" + id;
		}
		public static int globalMaximumLOD { get { return s_GlobalMaximumLOD; } set { s_GlobalMaximumLOD = value; } }
		public static void WarmupAllShaders() { }
		public static void EnableKeyword(string keyword) { s_Keywords.Add(keyword); }
		public static void DisableKeyword(string keyword) { s_Keywords.Remove(keyword); }
		public static void SetGlobalColor(string propertyName, Color color) { s_Globals[propertyName] = color; }
		public static void SetGlobalColor(int nameID, Color color) { s_Globals[NameOfID(nameID)] = color; }
		public static void SetGlobalFloat(string propertyName, float value) { s_Globals[propertyName] = value; }
		public static void SetGlobalFloat(int nameID, float value) { s_Globals[NameOfID(nameID)] = value; }
		public static void SetGlobalInt(string propertyName, int value) { s_Globals[propertyName] = value; }
		public static void SetGlobalInt(int nameID, int value) { s_Globals[NameOfID(nameID)] = value; }
		public static void SetGlobalMatrix(string propertyName, Matrix4x4 mat) { s_Globals[propertyName] = mat; }
		public static void SetGlobalMatrix(int nameID, Matrix4x4 mat) { s_Globals[NameOfID(nameID)] = mat; }
		public static void SetGlobalTexture(string propertyName, Texture tex) { s_Globals[propertyName] = tex; }
		public static void SetGlobalTexture(int nameID, Texture tex) { s_Globals[NameOfID(nameID)] = tex; }
		public static void SetGlobalVector(string propertyName, Vector4 vec) { s_Globals[propertyName] = vec; }
		public static void SetGlobalVector(int nameID, Vector4 vec) { s_Globals[NameOfID(nameID)] = vec; }
		public static void SetGlobalBuffer(string propertyName, ComputeBuffer buffer) { s_Globals[propertyName] = buffer; }
		public static void SetGlobalTexGenMode(string propertyName, TexGenMode mode) { s_Globals[propertyName + "#texgen"] = mode; }
		public static void SetGlobalTextureMatrixName(string propertyName, string matrixName) { s_Globals[propertyName + "#matrix"] = matrixName; }
	}

	public class Texture : Object
	{
		internal int m_Width;
		internal int m_Height;
		TextureWrapMode m_WrapMode = TextureWrapMode.Repeat;
		public virtual int width { get { return m_Width; } set { m_Width = value; } }
		public virtual int height { get { return m_Height; } set { m_Height = value; } }
		public TextureWrapMode wrapMode { get { return m_WrapMode; } set { m_WrapMode = value; } }
	}

	/// A blank placeholder picture of the given size.
	public sealed class Texture2D : Texture
	{
		public Texture2D(int width, int height) { m_Width = width; m_Height = height; }
	}

	public sealed class RenderTexture : Texture
	{
		/// <summary>
		/// The depth argument is not kept in this stub, unlike Unity, whose RenderTexture reports
		/// it through its depth property.
		/// </summary>
		public RenderTexture(int width, int height, int depth) { m_Width = width; m_Height = height; }
		public void Release() { }
	}

	public sealed class Sprite : Object { }

	public sealed class Font : Object { }

	public sealed class GUISkin : ScriptableObject { }

	public class GUI { }

	public sealed class ComputeBuffer : IDisposable
	{
		public void Dispose() { }
	}

	public sealed class ParticleSystem : Component
	{
		bool m_Playing;
		float m_PlaybackSpeed = 1f;
		public bool isPlaying { get { return m_Playing; } }
		public float playbackSpeed { get { return m_PlaybackSpeed; } set { m_PlaybackSpeed = value; } }
		public void Play() { m_Playing = true; }
		public void Stop() { m_Playing = false; }
		public void Pause() { m_Playing = false; }
		public void Clear() { }
	}
}
