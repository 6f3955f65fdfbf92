// Stand-in for UnityEngine's Resources (the engine can't be had here): what the host registered under a path, else a
// blank placeholder of the asked type.
using System;

namespace UnityEngine
{
	public static class Resources
	{
		public static Object Load(string path) { return Load(path, typeof(Object)); }

		public static Object Load(string path, Type systemTypeInstance)
		{
			Object found = EngineHost.Asset(path);
			if (found != null && systemTypeInstance.IsInstanceOfType(found)) return found;
			// Untyped: the game keeps its prefabs under "Prefabs/" and loads only voice clips from elsewhere.
			Type type = systemTypeInstance != typeof(Object) ? systemTypeInstance : path.StartsWith("Prefabs/") ? typeof(GameObject) : typeof(AudioClip);
			string name = path.Substring(path.LastIndexOf('/') + 1);
			Object blank;
			if (type == typeof(GameObject))
			{
				var go = new GameObject(name);
				go.SetActive(false);
				blank = EngineHost.MakeAsset(go);
			}
			else
			{
				blank = (Object)Activator.CreateInstance(type, true);
				blank.name = name;
			}
			EngineHost.Register(path, blank);
			return blank;
		}

		public static T Load<T>(string path) where T : Object { return (T)Load(path, typeof(T)); }

		public static void UnloadAsset(Object assetToUnload) { }

		public static AsyncOperation UnloadUnusedAssets() { return new AsyncOperation(); }
	}

	public class AsyncOperation : YieldInstruction { }
}
