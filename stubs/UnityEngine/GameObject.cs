// Stand-in for UnityEngine's GameObject (the engine can't be had here): components, activity, tags, messages, Find.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public sealed class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		internal bool isAsset;
		bool selfActive = true;
		Transform tr;

		public GameObject() : this("New Game Object") { }

		public GameObject(string name, params Type[] components)
		{
			this.name = name;
			tr = new Transform();
			tr.Attach(this);
			this.components.Add(tr);
			EngineHost.Track(this);
			foreach (Type t in components) AddComponent(t);
		}

		public Transform transform { get { return tr; } }
		public GameObject gameObject { get { return this; } }
		/// <summary>
		/// Any string is kept as the tag here, and CompareTag, FindWithTag and
		/// FindGameObjectsWithTag simply find no match for a tag that was never defined, unlike
		/// Unity, which reports an error for a tag missing from its tag list.
		/// </summary>
		public string tag = "Untagged";
		/// <summary>
		/// Any int is kept as the layer in this stub, while Unity reports an error when a layer
		/// outside 0 to 31 is set.
		/// </summary>
		public int layer;

		public bool activeSelf { get { return selfActive; } }
		public bool activeInHierarchy { get { return selfActive && (tr.parent == null || tr.parent.gameObject.activeInHierarchy); } }
		public bool active { get { return activeInHierarchy; } set { SetActive(value); } }
		internal bool InScene { get { return !destroyed && !tr.root.gameObject.isAsset; } }

		public void SetActive(bool value)
		{
			if (selfActive == value) return;
			List<Behaviour> before = ActiveBehaviours();
			selfActive = value;
			EngineHost.ActivityChanged(this, before);
		}

		internal List<Behaviour> ActiveBehaviours()
		{
			var list = new List<Behaviour>();
			if (activeInHierarchy && InScene)
				foreach (Transform t in tr.SelfAndDescendants())
					list.AddRange(t.gameObject.components.OfType<Behaviour>().Where(b => b.enabled));
			return list;
		}

		internal void ForceActive(bool value) { selfActive = value; }

		public bool CompareTag(string t) { return tag == t; }

		public Component AddComponent(Type type) { return EngineHost.AddComponent(this, type); }
		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
		public Component AddComponent(string className) { return AddComponent(EngineHost.FindType(className)); }

		public Component GetComponent(Type type) { return components.FirstOrDefault(c => !c.destroyed && type.IsInstanceOfType(c)); }
		public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }
		public Component GetComponent(string type) { Type t = EngineHost.FindType(type, false); return t == null ? null : GetComponent(t); }

		public Component[] GetComponents(Type type) { return Typed(type, components.Where(c => !c.destroyed && type.IsInstanceOfType(c))); }
		public T[] GetComponents<T>() { return (T[])(object)GetComponents(typeof(T)); }

		public Component GetComponentInChildren(Type type) { return GetComponentsInChildren(type).FirstOrDefault(); }
		public T GetComponentInChildren<T>() { return (T)(object)GetComponentInChildren(typeof(T)); }

		public Component[] GetComponentsInChildren(Type type, bool includeInactive = false)
		{
			var all = tr.SelfAndDescendants().Where(t => includeInactive || t.gameObject.activeInHierarchy)
				.SelectMany(t => t.gameObject.components).Where(c => !c.destroyed && type.IsInstanceOfType(c));
			return Typed(type, all);
		}
		public T[] GetComponentsInChildren<T>(bool includeInactive = false) { return (T[])(object)GetComponentsInChildren(typeof(T), includeInactive); }

		static Component[] Typed(Type type, IEnumerable<Component> items)
		{
			Component[] list = items.ToArray();
			if (!typeof(Component).IsAssignableFrom(type)) return list;
			Array typed = Array.CreateInstance(type, list.Length);
			Array.Copy(list, typed, list.Length);
			return (Component[])typed;
		}

		public void SendMessage(string methodName) { SendMessage(methodName, null, SendMessageOptions.RequireReceiver, false); }
		public void SendMessage(string methodName, object value) { SendMessage(methodName, value, SendMessageOptions.RequireReceiver, true); }
		public void SendMessage(string methodName, SendMessageOptions options) { SendMessage(methodName, null, options, false); }
		public void SendMessage(string methodName, object value, SendMessageOptions options) { SendMessage(methodName, value, options, true); }
		void SendMessage(string methodName, object value, SendMessageOptions options, bool hasArg)
		{
			bool got = Messages.Send(this, methodName, value, hasArg);
			if (!got && options == SendMessageOptions.RequireReceiver && activeInHierarchy)
				Debug.LogError("SendMessage " + methodName + " has no receiver!");
		}

		public void BroadcastMessage(string methodName) { Broadcast(methodName, null, SendMessageOptions.RequireReceiver, false); }
		public void BroadcastMessage(string methodName, object value) { Broadcast(methodName, value, SendMessageOptions.RequireReceiver, true); }
		public void BroadcastMessage(string methodName, SendMessageOptions options) { Broadcast(methodName, null, options, false); }
		public void BroadcastMessage(string methodName, object value, SendMessageOptions options) { Broadcast(methodName, value, options, true); }
		void Broadcast(string methodName, object value, SendMessageOptions options, bool hasArg)
		{
			bool got = false;
			foreach (Transform t in tr.SelfAndDescendants().ToList())
				got |= Messages.Send(t.gameObject, methodName, value, hasArg);
			if (!got && options == SendMessageOptions.RequireReceiver && activeInHierarchy)
				Debug.LogError("BroadcastMessage " + methodName + " has no receiver!");
		}

		public void SendMessageUpwards(string methodName) { Upwards(methodName, null, SendMessageOptions.RequireReceiver, false); }
		public void SendMessageUpwards(string methodName, object value) { Upwards(methodName, value, SendMessageOptions.RequireReceiver, true); }
		public void SendMessageUpwards(string methodName, SendMessageOptions options) { Upwards(methodName, null, options, false); }
		public void SendMessageUpwards(string methodName, object value, SendMessageOptions options) { Upwards(methodName, value, options, true); }
		void Upwards(string methodName, object value, SendMessageOptions options, bool hasArg)
		{
			bool got = false;
			for (Transform t = tr; t != null; t = t.parent)
				got |= Messages.Send(t.gameObject, methodName, value, hasArg);
			if (!got && options == SendMessageOptions.RequireReceiver && activeInHierarchy)
				Debug.LogError("SendMessageUpwards " + methodName + " has no receiver!");
		}

		public static GameObject Find(string name)
		{
			if (name.Contains("/"))
			{
				string[] parts = name.Trim('/').Split('/');
				foreach (GameObject root in EngineHost.SceneObjects().Where(g => g.transform.parent == null && g.name == parts[0] && g.activeInHierarchy))
				{
					Transform found = root.transform.Find(string.Join("/", parts.Skip(1)));
					if (parts.Length == 1) return root;
					if (found && found.gameObject.activeInHierarchy) return found.gameObject;
				}
				return null;
			}
			return EngineHost.SceneObjects().FirstOrDefault(g => g.name == name && g.activeInHierarchy);
		}

		public static GameObject FindWithTag(string tag) { return FindGameObjectsWithTag(tag).FirstOrDefault(); }
		public static GameObject[] FindGameObjectsWithTag(string tag)
		{
			return EngineHost.SceneObjects().Where(g => g.tag == tag && g.activeInHierarchy).ToArray();
		}

		public Rigidbody rigidbody { get { return GetComponent<Rigidbody>(); } }
		public Collider collider { get { return GetComponent<Collider>(); } }
		public AudioSource audio { get { return GetComponent<AudioSource>(); } }
		public Animation animation { get { return GetComponent<Animation>(); } }
		public Renderer renderer { get { return GetComponent<Renderer>(); } }
		public Light light { get { return GetComponent<Light>(); } }
		public GUIText guiText { get { return GetComponent<GUIText>(); } }
		public GUITexture guiTexture { get { return GetComponent<GUITexture>(); } }
		public ParticleSystem particleSystem { get { return GetComponent<ParticleSystem>(); } }
		public ParticleEmitter particleEmitter { get { return GetComponent<ParticleEmitter>(); } }
		public Camera camera { get { return GetComponent<Camera>(); } }
	}
}
