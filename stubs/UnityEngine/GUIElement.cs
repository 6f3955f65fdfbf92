// Stand-in for UnityEngine's GUIElement, GUIText and GUITexture (the engine can't be had here): screen-space components placed by their transform, with HitTest; GUIText records its text each frame.
namespace UnityEngine
{
	/// <summary>Placed in viewport coordinates by transform.position (0..1 across the screen).</summary>
	public class GUIElement : Behaviour
	{
		/// <summary>Screen-pixel rect (bottom-left origin) the element covers.</summary>
		internal virtual Rect ScreenRect() { return new Rect(0, 0, 0, 0); }

		internal Vector2 Anchor()
		{
			Vector3 p = transform.position;
			return new Vector2(p.x * Screen.width, p.y * Screen.height);
		}

		/// <summary>True when the screen point (bottom-left origin) is inside the element.</summary>
		public bool HitTest(Vector3 screenPosition)
		{
			Rect r = ScreenRect();
			return screenPosition.x >= r.x && screenPosition.x < r.x + r.width && screenPosition.y >= r.y && screenPosition.y < r.y + r.height;
		}
	}

	public class GUITexture : GUIElement
	{
		public Color color { get; set; } = new Color(0.5f, 0.5f, 0.5f, 0.5f);
		public Texture texture { get; set; }
		/// <summary>Pixel rect relative to the anchor point.</summary>
		public Rect pixelInset { get; set; }

		internal override Rect ScreenRect()
		{
			Vector2 a = Anchor();
			Rect i = pixelInset;
			return new Rect(a.x + i.x, a.y + i.y, i.width, i.height);
		}
	}

	public class GUIText : GUIElement
	{
		public string text { get; set; } = "";
		public int fontSize { get; set; }
		Material fontMaterial;

		/// <summary>The font's material (a plain text material here) until the game sets one.</summary>
		public Material material
		{
			get { return fontMaterial ?? (fontMaterial = new Material(Shader.Find("GUI/Text Shader"))); }
			set { fontMaterial = value; }
		}
		public Vector2 pixelOffset { get; set; }

		/// <summary>A box below and right of the anchor: half a font size wide per character, one font size high.</summary>
		internal override Rect ScreenRect()
		{
			Vector2 a = Anchor() + pixelOffset;
			float size = fontSize > 0 ? fontSize : 16;
			float w = (text ?? "").Length * size * 0.5f;
			return new Rect(a.x, a.y - size, w, size);
		}

		/// <summary>Records the text once a frame while enabled (GUI space: top-left origin).</summary>
		protected internal override void Tick(float dt)
		{
			if (!enabled || string.IsNullOrWhiteSpace(text)) return;
			Rect r = ScreenRect();
			EngineHost.Draw(text, new Rect(r.x, Screen.height - r.y - r.height, r.width, r.height));
		}
	}
}
