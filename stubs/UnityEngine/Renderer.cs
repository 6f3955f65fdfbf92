// Stand-in for UnityEngine's renderers, Material, Shader, Texture, Mesh and TextMesh (the engine can't be had here): they hold their data; nothing is drawn.
using System.Collections.Generic;

namespace UnityEngine
{
	public class Shader : Object
	{
		/// <summary>
		/// Any name gives a new shader, a fresh one on each call; Unity returns null for a shader
		/// it cannot find.
		/// </summary>
		public static Shader Find(string name) { return new Shader { name = name }; }
	}

	public class Material : Object
	{
		Dictionary<string, Color> colors = new Dictionary<string, Color>();

		public Shader shader;

		public Material(Shader shader) { this.shader = shader; name = shader != null ? shader.name : ""; }

		public Material(Material source)
		{
			shader = source.shader;
			name = source.name;
			colors = new Dictionary<string, Color>(source.colors);
		}

		public Color color { get { return GetColor("_Color"); } set { SetColor("_Color", value); } }

		/// <summary>A property never set reads as white.</summary>
		public Color GetColor(string property)
		{
			Color c;
			return colors.TryGetValue(property, out c) ? c : Color.white;
		}

		public void SetColor(string property, Color value) { colors[property] = value; }
	}

	public class Texture : Object
	{
		public int width { get; protected set; }
		public int height { get; protected set; }
	}

	public class Texture2D : Texture
	{
		public Texture2D(int width, int height) { this.width = width; this.height = height; }

		/// <summary>The blank placeholder Resources.Load makes.</summary>
		Texture2D() : this(1, 1) { }
	}

	public class Mesh : Object { }

	public class MeshFilter : Component
	{
		public Mesh mesh;
	}

	public class Renderer : Component
	{
		Material[] mats;

		public bool enabled = true;

		/// <summary>This renderer's own materials (a clone gets copies); one blank material if none was given.</summary>
		public Material[] materials
		{
			get
			{
				if (mats == null || mats.Length == 0) mats = new[] { new Material(Shader.Find("Diffuse")) };
				// The stored array itself is returned; Unity returns a copy on each call.
				return mats;
			}
			set { mats = value; }
		}

		public Material material
		{
			get { return materials[0]; }
			set { materials[0] = value; }
		}

		/// <summary>
		/// True whenever the renderer is enabled and its object active; Unity's isVisible means
		/// some camera sees it.
		/// </summary>
		public bool isVisible { get { return enabled && gameObject.activeInHierarchy; } }

		protected internal override void OnCloned(Component source)
		{
			if (mats == null) return;
			mats = (Material[])mats.Clone();
			for (int i = 0; i < mats.Length; i++) if (mats[i] != null) mats[i] = new Material(mats[i]);
		}
	}

	public class MeshRenderer : Renderer { }

	public class SpriteRenderer : Renderer
	{
		public Color color = Color.white;
	}

	public class LineRenderer : Renderer
	{
		Vector3[] points = new Vector3[2];
		internal float startWidth = 1f, endWidth = 1f;

		public bool useWorldSpace = true;

		public void SetVertexCount(int count) { System.Array.Resize(ref points, count); }

		public void SetPosition(int index, Vector3 position) { points[index] = position; }

		public void SetWidth(float start, float end) { startWidth = start; endWidth = end; }
	}

	public class TextMesh : Component
	{
		public string text = "";
	}
}
