// Stand-in for UnityEngine's Input (the engine can't be had here): keys, axes, mouse and touches fed by the host, one state a frame.
using System.Collections.Generic;

namespace UnityEngine
{
	public static class Input
	{
		static readonly HashSet<string> held = new HashSet<string>();
		static readonly HashSet<string> down = new HashSet<string>();
		static readonly HashSet<string> up = new HashSet<string>();
		static readonly List<KeyValuePair<string, bool>> queued = new List<KeyValuePair<string, bool>>();
		static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
		static Vector3 mouse;
		static Touch[] touchList = new Touch[0];

		/// <summary>Applies the queued key changes: one change per key a frame, the rest wait for the next frame.</summary>
		internal static void BeginFrame()
		{
			down.Clear();
			up.Clear();
			var changed = new HashSet<string>();
			var later = new List<KeyValuePair<string, bool>>();
			foreach (var change in queued)
			{
				if (changed.Contains(change.Key)) { later.Add(change); continue; }
				if (change.Value == held.Contains(change.Key)) continue;
				changed.Add(change.Key);
				if (change.Value) { held.Add(change.Key); down.Add(change.Key); }
				else { held.Remove(change.Key); up.Add(change.Key); }
			}
			queued.Clear();
			queued.AddRange(later);
		}

		internal static void Reset()
		{
			held.Clear(); down.Clear(); up.Clear(); queued.Clear(); axes.Clear();
			mouse = Vector3.zero;
			touchList = new Touch[0];
		}

		/// <summary>Queues a key press or release for the next frame (name as GetKey(string) takes it).</summary>
		internal static void SetKey(string name, bool isDown) { if (Norm(name) != "") queued.Add(new KeyValuePair<string, bool>(Norm(name), isDown)); }

		internal static void SetMousePosition(Vector3 screenPosBottomLeftOrigin) { mouse = screenPosBottomLeftOrigin; }

		internal static void SetAxisValue(string name, float v) { axes[name] = v; }

		internal static void SetTouches(Touch[] touches) { touchList = touches ?? new Touch[0]; }

		static string Norm(string name) { return (name ?? "").Trim().ToLowerInvariant(); }

		public static bool GetKey(string name) { return held.Contains(Norm(name)); }
		public static bool GetKeyDown(string name) { return down.Contains(Norm(name)); }
		public static bool GetKeyUp(string name) { return up.Contains(Norm(name)); }
		public static bool GetKey(KeyCode key) { return held.Contains(KeyName(key)); }
		public static bool GetKeyDown(KeyCode key) { return down.Contains(KeyName(key)); }
		public static bool GetKeyUp(KeyCode key) { return up.Contains(KeyName(key)); }

		public static bool GetMouseButtonDown(int button) { return down.Contains("mouse " + button); }

		public static bool anyKey { get { return held.Count > 0; } }
		public static bool anyKeyDown { get { return down.Count > 0; } }

		public static Vector3 mousePosition { get { return mouse; } }

		public static Touch[] touches { get { return (Touch[])touchList.Clone(); } }

		public static string[] GetJoystickNames() { return new string[0]; }

		/// <summary>"Horizontal"/"Vertical" from the arrow keys and a/d, w/s, plus any value set for the axis; other axes from the table, default 0.</summary>
		public static float GetAxisRaw(string axisName)
		{
			float v;
			axes.TryGetValue(axisName, out v);
			if (axisName == "Horizontal") v += Pair("right", "d") - Pair("left", "a");
			else if (axisName == "Vertical") v += Pair("up", "w") - Pair("down", "s");
			return Mathf.Clamp(v, -1f, 1f);
		}

		static float Pair(string a, string b) { return held.Contains(a) || held.Contains(b) ? 1f : 0f; }

		/// <summary>The name GetKey(string) takes for a key code: "a", "1", "[1]", "escape", "left shift", "mouse 0", "joystick 1 button 0"...</summary>
		internal static string KeyName(KeyCode key)
		{
			int k = (int)key;
			if (k >= 33 && k <= 64 || k >= 91 && k <= 122) return ((char)k).ToString();
			if (k >= 256 && k <= 265) return "[" + (k - 256) + "]";
			if (k >= 282 && k <= 296) return "f" + (k - 281);
			if (k >= 323 && k <= 329) return "mouse " + (k - 323);
			if (k >= 330 && k <= 349) return "joystick button " + (k - 330);
			if (k >= 350 && k <= 429) return "joystick " + ((k - 330) / 20) + " button " + ((k - 330) % 20);
			string name;
			return Names.TryGetValue(k, out name) ? name : "";
		}

		static readonly Dictionary<int, string> Names = new Dictionary<int, string>
		{
			{ 8, "backspace" }, { 9, "tab" }, { 12, "clear" }, { 13, "return" }, { 19, "pause" }, { 27, "escape" },
			{ 32, "space" }, { 127, "delete" }, { 266, "[.]" }, { 267, "[/]" }, { 268, "[*]" }, { 269, "[-]" },
			{ 270, "[+]" }, { 271, "enter" }, { 272, "equals" }, { 273, "up" }, { 274, "down" }, { 275, "right" },
			{ 276, "left" }, { 277, "insert" }, { 278, "home" }, { 279, "end" }, { 280, "page up" }, { 281, "page down" },
			{ 300, "numlock" }, { 301, "caps lock" }, { 302, "scroll lock" }, { 303, "right shift" }, { 304, "left shift" },
			{ 305, "right ctrl" }, { 306, "left ctrl" }, { 307, "right alt" }, { 308, "left alt" }, { 309, "right cmd" },
			{ 310, "left cmd" }, { 311, "left super" }, { 312, "right super" }, { 313, "alt gr" }, { 315, "help" },
			{ 316, "print" }, { 317, "sys req" }, { 318, "break" }, { 319, "menu" },
		};
	}

	/// <summary>One finger on the screen; the host's tests set them, none otherwise.</summary>
	public struct Touch
	{
		public int fingerId { get; set; }
		public Vector2 position { get; set; }
	}
}
