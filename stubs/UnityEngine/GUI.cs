// Stand-in for UnityEngine's GUI (the engine can't be had here): nothing is drawn; texts are recorded through EngineHost.Draw and left clicks answer the controls.
using System.Collections.Generic;

namespace UnityEngine
{
	public static class GUI
	{
		struct Area { public Vector2 origin; public Rect clip; }

		static readonly Stack<Area> areas = new Stack<Area>();
		static Area area = Whole();
		static GUISkin current, blank;
		static bool clickUsed;

		/// <summary>Called by the host before the frame's OnGUI calls.</summary>
		internal static void BeginFrame()
		{
			areas.Clear();
			area = Whole();
			current = null;
			clickUsed = false;
		}

		static Area Whole() { return new Area { origin = Vector2.zero, clip = new Rect(0, 0, Screen.width, Screen.height) }; }

		public static GUISkin skin
		{
			get { return current ?? (blank ?? (blank = new GUISkin { name = "GameSkin" })); }
			set { current = value; }
		}

		public static void Label(Rect position, string text) { Show(text, position); }
		public static void Label(Rect position, string text, GUIStyle style) { Show(text, position); }
		public static void Box(Rect position, string text) { Show(text, position); }
		public static void Box(Rect position, string text, GUIStyle style) { Show(text, position); }
		public static void DrawTexture(Rect position, Texture image) { }

		public static bool Button(Rect position, string text) { Show(text, position); return Clicked(position); }
		public static bool Button(Rect position, string text, GUIStyle style) { return Button(position, text); }

		/// <summary>Cells laid out xCount a row over the rect; returns the clicked cell, else selected.</summary>
		public static int SelectionGrid(Rect position, int selected, string[] texts, int xCount)
		{
			if (texts == null || texts.Length == 0) return selected;
			xCount = Mathf.Max(1, xCount);
			int rows = (texts.Length + xCount - 1) / xCount;
			float w = position.width / xCount, h = position.height / rows;
			for (int i = 0; i < texts.Length; i++)
			{
				var cell = new Rect(position.x + i % xCount * w, position.y + i / xCount * h, w, h);
				Show(texts[i], cell);
				if (Clicked(cell)) selected = i;
			}
			return selected;
		}

		/// <summary>While mouse 0 is held over the rect, the value under it (leftValue at the left edge); else value, kept within the range.</summary>
		public static float HorizontalSlider(Rect position, float value, float leftValue, float rightValue)
		{
			if (!Input.GetKey("mouse 0") || !Under(Abs(position)) || position.width <= 0)
				return Mathf.Clamp(value, Mathf.Min(leftValue, rightValue), Mathf.Max(leftValue, rightValue));
			float t = (MousePoint().x - area.origin.x - position.x) / position.width;
			return leftValue + Mathf.Clamp01(t) * (rightValue - leftValue);
		}

		public static void BeginGroup(Rect position)
		{
			Rect abs = Abs(position);
			Push(new Vector2(abs.x, abs.y), abs);
		}

		public static void EndGroup() { Pop(); }

		/// <summary>Content placed at viewRect's corner shows at position's corner, moved back by the scroll.</summary>
		public static Vector2 BeginScrollView(Rect position, Vector2 scrollPosition, Rect viewRect)
		{
			Rect abs = Abs(position);
			Push(new Vector2(abs.x - scrollPosition.x - viewRect.x, abs.y - scrollPosition.y - viewRect.y), abs);
			return scrollPosition;
		}

		public static void EndScrollView() { Pop(); }

		static void Push(Vector2 origin, Rect clip)
		{
			areas.Push(area);
			area = new Area { origin = origin, clip = Intersect(area.clip, clip) };
		}

		static void Pop() { if (areas.Count > 0) area = areas.Pop(); }

		static Rect Intersect(Rect a, Rect b)
		{
			float x = Mathf.Max(a.x, b.x), y = Mathf.Max(a.y, b.y);
			float r = Mathf.Min(a.x + a.width, b.x + b.width), bottom = Mathf.Min(a.y + a.height, b.y + b.height);
			return new Rect(x, y, Mathf.Max(0, r - x), Mathf.Max(0, bottom - y));
		}

		static Rect Abs(Rect r) { return new Rect(r.x + area.origin.x, r.y + area.origin.y, r.width, r.height); }

		static void Show(string text, Rect position)
		{
			if (!string.IsNullOrWhiteSpace(text)) EngineHost.Draw(text, Abs(position));
		}

		/// <summary>The mouse in GUI space: top-left origin, whole screen.</summary>
		internal static Vector2 MousePoint() { Vector3 m = Input.mousePosition; return new Vector2(m.x, Screen.height - m.y); }

		/// <summary>The mouse relative to the current group or scroll view.</summary>
		internal static Vector2 LocalMousePoint() { return MousePoint() - area.origin; }

		static bool Inside(Rect r, Vector2 p) { return p.x >= r.x && p.x < r.x + r.width && p.y >= r.y && p.y < r.y + r.height; }

		static bool Under(Rect abs) { Vector2 p = MousePoint(); return Inside(abs, p) && Inside(area.clip, p); }

		/// <summary>A left click this frame inside the rect and the visible area; the first control hit takes it.</summary>
		static bool Clicked(Rect position)
		{
			if (clickUsed || !Input.GetMouseButtonDown(0) || !Under(Abs(position))) return false;
			clickUsed = true;
			return true;
		}
	}
}
