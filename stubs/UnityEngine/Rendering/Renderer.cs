// Stand-in for UnityEngine's renderers, meshes, materials, shaders, textures, lights, projector and skybox: they keep their state; nothing is drawn.
using System.Collections.Generic;

namespace UnityEngine
{
	public class Renderer : Component
	{
		Material[] m_materials = new Material[0];

		public bool enabled { get; set; } = true;
		public bool castShadows { get; set; } = true;
		public bool receiveShadows { get; set; } = true;
		public bool useLightProbes { get; set; }

		public Material sharedMaterial
		{
			get { return m_materials.Length > 0 ? m_materials[0] : null; }
			set { if (m_materials.Length == 0) m_materials = new Material[1]; m_materials[0] = value; }
		}
		public Material[] sharedMaterials { get { return (Material[])m_materials.Clone(); } set { m_materials = (Material[])value.Clone(); } }
		// As in Unity, reading material(s) replaces each shared material by this renderer's own copy, named "<name> (Instance)".
		public Material material { get { Instance(0); return sharedMaterial; } set { sharedMaterial = value; } }
		public Material[] materials
		{
			get { for (int i = 0; i < m_materials.Length; i++) Instance(i); return sharedMaterials; }
			set { sharedMaterials = value; }
		}

		void Instance(int i)
		{
			Material m = i < m_materials.Length ? m_materials[i] : null;
			if (m == null || m.m_owner == this) return;
			m_materials[i] = new Material(m) { name = m.name + " (Instance)", m_owner = this };
		}

		internal virtual Mesh boundsMesh { get { MeshFilter f = GetComponent<MeshFilter>(); return f != null ? f.sharedMesh : null; } }

		// The mesh's bounds in world space, or a point at the transform when there is no mesh.
		public Bounds bounds
		{
			get
			{
				Mesh mesh = boundsMesh;
				if (mesh == null) return new Bounds(transform.position, Vector3.zero);
				Matrix4x4 m = transform.localToWorldMatrix;
				Vector3 e = mesh.bounds.extents;
				Vector3 size = new Vector3(
					Mathf.Abs(m.m00) * e.x + Mathf.Abs(m.m01) * e.y + Mathf.Abs(m.m02) * e.z,
					Mathf.Abs(m.m10) * e.x + Mathf.Abs(m.m11) * e.y + Mathf.Abs(m.m12) * e.z,
					Mathf.Abs(m.m20) * e.x + Mathf.Abs(m.m21) * e.y + Mathf.Abs(m.m22) * e.z);
				return new Bounds(m.MultiplyPoint3x4(mesh.bounds.center), size * 2f);
			}
		}
	}

	public class MeshRenderer : Renderer { }
	public class ParticleSystemRenderer : Renderer { }

	public class SkinnedMeshRenderer : Renderer
	{
		public Mesh sharedMesh { get; set; }
		internal override Mesh boundsMesh { get { return sharedMesh; } }
	}

	public sealed class MeshFilter : Component
	{
		public Mesh sharedMesh { get; set; }
		// As in Unity, reading mesh gives this filter its own copy of the shared mesh, named "<name> Instance".
		public Mesh mesh
		{
			get
			{
				if (sharedMesh != null && sharedMesh.m_owner != this) sharedMesh = new Mesh(sharedMesh) { name = sharedMesh.name + " Instance", m_owner = this };
				return sharedMesh;
			}
			set { sharedMesh = value; }
		}
	}

	public sealed class Mesh : Object
	{
		Vector3[] m_vertices = new Vector3[0];
		Vector2[] m_uv = new Vector2[0];
		Color[] m_colors = new Color[0];
		int[] m_triangles = new int[0];
		internal Component m_owner;

		public Mesh() { }
		internal Mesh(Mesh source)
		{
			m_vertices = source.m_vertices;
			m_uv = source.m_uv;
			m_colors = source.m_colors;
			m_triangles = source.m_triangles;
			bounds = source.bounds;
		}

		public Bounds bounds { get; set; }
		public Vector3[] vertices { get { return (Vector3[])m_vertices.Clone(); } set { m_vertices = (Vector3[])value.Clone(); } }
		public Vector2[] uv { get { return (Vector2[])m_uv.Clone(); } set { m_uv = (Vector2[])value.Clone(); } }
		public Color[] colors { get { return (Color[])m_colors.Clone(); } set { m_colors = (Color[])value.Clone(); } }
		public int[] triangles { get { return (int[])m_triangles.Clone(); } set { m_triangles = (int[])value.Clone(); RecalculateBounds(); } }

		// A hint for the GPU upload; nothing to keep here.
		public void MarkDynamic() { }

		public void RecalculateBounds()
		{
			if (m_vertices.Length == 0) { bounds = new Bounds(); return; }
			Vector3 min = m_vertices[0], max = min;
			foreach (Vector3 v in m_vertices) { min = Vector3.Min(min, v); max = Vector3.Max(max, v); }
			bounds = new Bounds((min + max) * 0.5f, max - min);
		}
	}

	public class Material : Object
	{
		Dictionary<string, object> m_props = new Dictionary<string, object>();
		internal Renderer m_owner;

		public Material(Shader shader) { this.shader = shader; }
		public Material(Material source)
		{
			name = source.name;
			shader = source.shader;
			m_props = new Dictionary<string, object>(source.m_props);
		}

		public Shader shader { get; set; }
		public Color color { get { return GetColor("_Color"); } set { SetColor("_Color", value); } }
		public Texture mainTexture { get { return GetTexture("_MainTex"); } set { SetTexture("_MainTex", value); } }

		T Get<T>(string name, T unset) { object v; return m_props.TryGetValue(name, out v) ? (T)v : unset; }
		public void SetColor(string propertyName, Color color) { m_props[propertyName] = color; }
		public Color GetColor(string propertyName) { return Get(propertyName, Color.white); }
		public void SetFloat(string propertyName, float value) { m_props[propertyName] = value; }
		public void SetTexture(string propertyName, Texture texture) { m_props[propertyName] = texture; }
		public Texture GetTexture(string propertyName) { return Get<Texture>(propertyName, null); }
	}

	public sealed class Shader : Object
	{
		static readonly Dictionary<string, Shader> s_shaders = new Dictionary<string, Shader>();
		Shader() { }
		public static Shader Find(string name)
		{
			Shader s;
			if (!s_shaders.TryGetValue(name, out s)) s_shaders[name] = s = new Shader { name = name };
			return s;
		}
	}

	public class Texture : Object
	{
		public virtual int width { get; set; }
		public virtual int height { get; set; }
	}

	public sealed class Texture2D : Texture
	{
		Color[] m_pixels;
		public Texture2D(int width, int height)
		{
			this.width = width;
			this.height = height;
			m_pixels = new Color[width * height];
		}
		int Index(int x, int y) { return ((y % height + height) % height) * width + (x % width + width) % width; }
		public void SetPixel(int x, int y, Color color) { m_pixels[Index(x, y)] = color; }
	}

	public sealed class RenderTexture : Texture { }

	// `new MovieTexture()` is no engine object and equals null, as in Unity; WWW.movie makes a real one.
	public sealed class MovieTexture : Texture
	{
		public MovieTexture() { m_destroyed = true; }
		internal MovieTexture(string name) { this.name = name; audioClip = AudioClip.Create(name, 0, 2, 44100, false, true); }
		public AudioClip audioClip { get; private set; }
		public bool isReadyToPlay { get { return !m_destroyed; } }
		public bool isPlaying { get; private set; }
		public bool loop { get; set; }
		public void Play() { isPlaying = true; }
		public void Stop() { isPlaying = false; }
	}

	// Nothing is drawn here, so image effects have nothing to copy.
	public static class Graphics
	{
		public static void Blit(Texture source, RenderTexture dest, Material mat) { }
	}

	public sealed class Light : Behaviour
	{
		public float intensity { get; set; } = 1f;
	}

	public sealed class Projector : Behaviour
	{
		public float farClipPlane { get; set; } = 100f;
	}

	public sealed class Skybox : Behaviour
	{
	}
}
