// Not part of Unity: the host side of the engine stand-in. It runs the frame loop and takes the input that the
// example program and the tests feed it; the rest of the engine's bookkeeping (objects, destroys, scene loads) lives here.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public static class EngineHost
	{
		static readonly List<GameObject> objects = new List<GameObject>();
		static readonly List<(Object obj, float at)> doomed = new List<(Object, float)>();
		static readonly Dictionary<string, Object> assets = new Dictionary<string, Object>();
		static string pendingScene;

		/// <summary>Scene names in build order (Application.LoadLevel by index).</summary>
		public static string[] Scenes = new string[0];
		/// <summary>Composes a scene's objects when it is loaded.</summary>
		public static Action<string> Composer;
		/// <summary>Where Debug.Log and the host's lines go.</summary>
		public static Action<string> Output = Console.WriteLine;
		/// <summary>Exceptions thrown by the game's callbacks (logged, as the engine does, and kept for the tests).</summary>
		public static readonly List<Exception> Errors = new List<Exception>();
		/// <summary>GUI texts drawn this frame, and where.</summary>
		public static readonly List<string> Drawn = new List<string>();
		static readonly List<Rect> drawnRects = new List<Rect>();
		static int onGuiFrame = -1;

		public static void Reset()
		{
			foreach (GameObject go in objects.ToList()) { go.destroyed = true; foreach (Component c in go.components) c.destroyed = true; }
			objects.Clear(); doomed.Clear(); assets.Clear(); Errors.Clear(); Drawn.Clear(); drawnRects.Clear();
			pendingScene = null;
			Composer = null;
			Scenes = new string[0];
			Coroutines.Reset();
			Time.Reset();
			Application.Reset();
			PlayerPrefs.Reload();
			Input.Reset();
			Screen.Reset();
			Physics.Reset();
		}

		public static void Register(string resourcePath, Object asset)
		{
			if (asset is GameObject go) MakeAsset(go);
			if (asset != null) assets[resourcePath] = asset;
		}

		internal static Object Asset(string path) { return assets.TryGetValue(path, out Object o) && o ? o : null; }

		/// <summary>Takes a composed object out of the scene: it becomes a prefab template.</summary>
		/// <summary>Compose a template inactive (so nothing wakes), then hand it here: it becomes an active prefab outside the scene.</summary>
		public static GameObject MakeAsset(GameObject go) { go.transform.parent = null; go.isAsset = true; go.ForceActive(true); return go; }

		public static void Key(string name) { Input.SetKey(name, true); keysToRelease.Add(name); }
		public static void Hold(string name, bool down) { Input.SetKey(name, down); }
		public static void Axis(string name, float value) { Input.SetAxisValue(name, value); }
		/// <summary>The fingers on the screen (none after Reset).</summary>
		public static void Touches(params Touch[] touches) { Input.SetTouches(touches); }
		/// <summary>The player the host plays: a desktop player unless set (Reset sets it back).</summary>
		public static RuntimePlatform Platform { get { return Application.platform; } set { Application.runtimePlatform = value; } }
		public static void Click(float x, float y)
		{
			Input.SetMousePosition(new Vector3(x, Screen.height - y, 0));
			Key("mouse 0");
		}
		static readonly List<string> keysToRelease = new List<string>();

		public static void Draw(string text, Rect rect)
		{
			if (onGuiFrame != Time.frameCount) { onGuiFrame = Time.frameCount; Drawn.Clear(); drawnRects.Clear(); }
			if (string.IsNullOrEmpty(text)) return;
			Drawn.Add(text); drawnRects.Add(rect);
		}

		/// <summary>Where a text was drawn this frame (its rect's centre is a point to click).</summary>
		public static Rect RectOf(string text)
		{
			int i = Drawn.FindIndex(t => t == text);
			return i < 0 ? new Rect(-1, -1, 0, 0) : drawnRects[i];
		}

		/// <summary>True once the game has called Application.Quit (until Reset).</summary>
		public static bool IsQuitting { get { return Application.quit; } }

		public static void RunFor(float seconds) { Step(Mathf.CeilToInt(seconds / Time.frameStep)); }

		public static void Step(int frames = 1)
		{
			for (int i = 0; i < frames && !Application.quit; i++) Frame();
		}

		static IEnumerable<Behaviour> Live()
		{
			foreach (GameObject go in SceneObjects().ToList())
				if (go.activeInHierarchy)
					foreach (Behaviour b in go.components.OfType<Behaviour>().ToList())
						if (!b.destroyed && b.enabled && b.awoken) yield return b;
		}

		static void Each(string method, bool needStarted = true)
		{
			foreach (Behaviour b in Live())
				if (b is MonoBehaviour && (b.started || !needStarted) && !b.destroyed && b.enabled && b.gameObject.activeInHierarchy)
					Messages.Call(b, method);
		}

		static void Starts()
		{
			foreach (Behaviour b in Live().Where(b => !b.started).ToList())
			{
				b.started = true;
				if (b is MonoBehaviour) Messages.Call(b, "Start");
			}
		}

		static void Frame()
		{
			Time.BeginFrame();
			Input.BeginFrame();
			foreach (string k in keysToRelease) Input.SetKey(k, false);
			keysToRelease.Clear();
			Starts();
			while (Time.NextFixedStep())
			{
				Each("FixedUpdate");
				Physics.Step(Time.fixedDeltaTime);
				Coroutines.Resume("fixed");
				Time.EndFixedStep();
			}
			Physics.MouseEvents();
			Starts();
			Each("Update");
			Coroutines.Resume("update");
			Coroutines.RunInvokes();
			foreach (GameObject go in SceneObjects().Where(g => g.activeInHierarchy).ToList())
				foreach (Component c in go.components.ToList()) if (!c.destroyed) c.Tick(Time.deltaTime);
			Each("LateUpdate");
			GUI.BeginFrame();
			Draw(null, default);
			// OnGUI runs once a frame here, while Unity calls it several times a frame, at least
			// once for layout and once for repaint.
			Each("OnGUI");
			Coroutines.Resume("end");
			// Objects due by now are destroyed only after OnGUI and the end-of-frame coroutines,
			// so both still see them; Unity destroys them after the update loop and before
			// rendering.
			foreach (var d in doomed.Where(d => d.at <= Time.time).ToList()) { doomed.Remove(d); DestroyNow(d.obj); }
			if (pendingScene != null) LoadNow();
		}

		internal static void Track(GameObject go) { objects.Add(go); }

		internal static IEnumerable<GameObject> SceneObjects() { return objects.Where(g => g.InScene); }

		internal static void Report(Exception e)
		{
			Errors.Add(e);
			Output("Exception: " + e.GetType().Name + ": " + e.Message + " " + e.StackTrace?.Split('\n').FirstOrDefault()?.Trim());
		}

		internal static Type FindType(string name, bool required = true)
		{
			Type t = AppDomain.CurrentDomain.GetAssemblies().Select(a => a.GetType(name, false) ?? a.GetType("UnityEngine." + name, false)).FirstOrDefault(x => x != null);
			if (t == null && required) throw new ArgumentException("No component class named " + name);
			return t;
		}

		internal static Component AddComponent(GameObject go, Type type)
		{
			if (type == typeof(Transform)) return go.transform;
			var c = (Component)Activator.CreateInstance(type, true);
			c.Attach(go);
			Serializer.Defaults(c);
			go.components.Add(c);
			if (go.activeInHierarchy && go.InScene) Wake(c);
			return c;
		}

		/// <summary>Awake, then Main (UnityScript's setup), then OnEnable.</summary>
		internal static void Wake(Component c)
		{
			if (c.awoken || c.destroyed) return;
			c.awoken = true;
			if (!(c is MonoBehaviour b)) return;
			Messages.Call(b, "Awake");
			if (!b.destroyed) Messages.Call(b, "Main");
			if (!b.destroyed && b.enabled && b.gameObject.activeInHierarchy) Messages.Call(b, "OnEnable");
		}

		internal static void WakeTree(GameObject root)
		{
			if (!root.activeInHierarchy || !root.InScene) return;
			foreach (Transform t in root.transform.SelfAndDescendants().ToList())
				if (t.gameObject.activeInHierarchy)
					foreach (Component c in t.gameObject.components.ToList()) Wake(c);
		}

		internal static void ActivityChanged(GameObject go, List<Behaviour> before)
		{
			List<Behaviour> after = go.ActiveBehaviours();
			foreach (Behaviour b in before.Except(after))
			{
				if (b is MonoBehaviour m) { Messages.Call(m, "OnDisable"); Coroutines.StopAll(m); }
			}
			var newly = after.Except(before).ToList();
			foreach (Transform t in go.transform.SelfAndDescendants().ToList())
				if (t.gameObject.activeInHierarchy && t.gameObject.InScene)
					foreach (Component c in t.gameObject.components.ToList())
					{
						if (!c.awoken) Wake(c);
						else if (c is MonoBehaviour m && newly.Contains(m)) Messages.Call(m, "OnEnable");
					}
		}

		internal static void ScheduleDestroy(Object obj, float delay)
		{
			doomed.Add((obj, Time.time + delay));
		}

		internal static void DestroyNow(Object obj)
		{
			if (obj == null) return;
			if (obj is GameObject go)
			{
				foreach (Transform t in go.transform.SelfAndDescendants().Reverse().ToList())
				{
					foreach (Component c in t.gameObject.components.ToList()) Kill(c, false);
					t.gameObject.destroyed = true;
				}
				if (go.transform.parent != null) go.transform.parent.children.Remove(go.transform);
				foreach (Transform t in go.transform.SelfAndDescendants().ToList()) objects.Remove(t.gameObject);
			}
			else if (obj is Transform) Debug.LogError("Can't destroy Transform component of '" + obj.name + "'.");
			else if (obj is Component c) Kill(c, true);
			else obj.destroyed = true;
		}

		static void Kill(Component c, bool remove)
		{
			if (c.destroyed) return;
			if (c is MonoBehaviour m && c.awoken)
			{
				if (m.enabled && m.gameObject.activeInHierarchy && m.gameObject.InScene) Messages.Call(m, "OnDisable");
				Messages.Call(m, "OnDestroy");
				Coroutines.StopAll(m);
				Coroutines.CancelInvoke(m, null);
			}
			c.destroyed = true;
			if (remove) c.gameObject.components.Remove(c);
		}

		internal static void RequestLoad(string scene) { pendingScene = scene; }

		static void LoadNow()
		{
			string scene = pendingScene;
			pendingScene = null;
			foreach (GameObject go in SceneObjects().Where(g => g.transform.parent == null).ToList()) DestroyNow(go);
			doomed.RemoveAll(d => !d.obj);
			Application.SetLoaded(scene, Array.IndexOf(Scenes, scene));
			Output("[scene] " + scene);
			Composer?.Invoke(scene);
		}
	}
}
