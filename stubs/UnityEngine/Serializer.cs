// Stand-in for the engine's serializer (the engine can't be had here): the field values that Unity's loader gives a
// new script (Serializer.Defaults), and the copy that Instantiate makes of a hierarchy (Cloner).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	static class Serializer
	{
		const BindingFlags Flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

		internal static IEnumerable<FieldInfo> Fields(Type type, Type stop)
		{
			for (Type t = type; t != null && t != stop && t != typeof(object); t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(Flags)) yield return f;
		}

		internal static bool IsSerialized(FieldInfo f)
		{
			if (f.IsNotSerialized || f.IsInitOnly || f.IsLiteral) return false;
			if (!f.IsPublic && f.GetCustomAttribute<SerializeField>() == null) return false;
			return IsSerializable(f.FieldType);
		}

		static bool IsEngineOrSystem(Type t)
		{
			return t.Assembly == typeof(Object).Assembly || t.Assembly == typeof(object).Assembly || (t.Namespace ?? "").StartsWith("System");
		}

		internal static bool IsDataClass(Type t)
		{
			return t.IsClass && !t.IsAbstract && !t.IsGenericType && t != typeof(string) && t.IsSerializable
				&& !typeof(Object).IsAssignableFrom(t) && !typeof(Delegate).IsAssignableFrom(t) && !IsEngineOrSystem(t);
		}

		static bool IsElement(Type t)
		{
			return t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t) || IsDataClass(t)
				|| (t.IsValueType && !t.IsGenericType);
		}

		static bool IsSerializable(Type t)
		{
			if (t.IsArray) return t.GetArrayRank() == 1 && !t.GetElementType().IsArray && IsElement(t.GetElementType());
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return IsElement(t.GetGenericArguments()[0]);
			return IsElement(t);
		}

		/// <summary>A null string becomes "", a null array or list an empty one, a null data class a new instance.</summary>
		internal static void Defaults(object target, int depth = 0)
		{
			if (depth > 7) return;
			Type stop = target is Component ? typeof(MonoBehaviour) : typeof(object);
			if (target is Component && !(target is MonoBehaviour)) return;
			foreach (FieldInfo f in Fields(target.GetType(), stop).Where(IsSerialized))
			{
				object v = f.GetValue(target);
				Type t = f.FieldType;
				if (v == null)
				{
					if (t == typeof(string)) v = "";
					else if (t.IsArray) v = Array.CreateInstance(t.GetElementType(), 0);
					else if (t.IsGenericType) v = Activator.CreateInstance(t);
					else if (IsDataClass(t)) v = Activator.CreateInstance(t, true);
					else continue;
					f.SetValue(target, v);
				}
				if (v is Array a && IsDataClass(t.GetElementType()))
					for (int i = 0; i < a.Length; i++)
					{
						if (a.GetValue(i) == null) a.SetValue(Activator.CreateInstance(t.GetElementType(), true), i);
						Defaults(a.GetValue(i), depth + 1);
					}
				else if (IsDataClass(t)) Defaults(v, depth + 1);
			}
		}
	}

	static class Cloner
	{
		internal static Object Clone(Object original, Vector3? position, Quaternion? rotation)
		{
			if (!original) throw new ArgumentException("The Object you want to instantiate is null.");
			GameObject source = original as GameObject ?? (original as Component)?.gameObject;
			if (source == null)
			{
				var copy = (Object)Activator.CreateInstance(original.GetType(), true);
				// Every field below Object is copied here, serialized or not, and reference-typed
				// values are shared with the original. Unity's Instantiate of such an object
				// copies only serialized fields, gives the copy its own data-class values, and
				// leaves other fields as a new instance has them.
				foreach (FieldInfo f in Serializer.Fields(original.GetType(), typeof(Object))) f.SetValue(copy, f.GetValue(original));
				copy.name = original.name + "(Clone)";
				return copy;
			}
			var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
			GameObject root = Build(source, map);
			root.name = source.name + "(Clone)";
			foreach (var pair in map.ToList())
				if (pair.Key is Component from && !(from is Transform)) CopyFields(from, (Component)pair.Value, map);
			foreach (var pair in map.ToList())
				if (pair.Key is Component from) ((Component)pair.Value).OnCloned(from);
			root.transform.position = position ?? source.transform.position;
			root.transform.rotation = rotation ?? source.transform.rotation;
			root.transform.localScale = source.transform.localScale;
			foreach (var pair in map.ToList())
				if (pair.Key is GameObject from) ((GameObject)pair.Value).ForceActive(from.activeSelf);
			EngineHost.WakeTree(root);
			return (Object)map[original];
		}

		static GameObject Build(GameObject source, Dictionary<object, object> map)
		{
			var go = new GameObject(source.name);
			go.ForceActive(false);
			go.tag = source.tag;
			go.layer = source.layer;
			map[source] = go;
			map[source.transform] = go.transform;
			foreach (Component c in source.components.Where(c => !c.destroyed && !(c is Transform)))
			{
				var copy = (Component)Activator.CreateInstance(c.GetType(), true);
				copy.Attach(go);
				go.components.Add(copy);
				map[c] = copy;
			}
			foreach (Transform child in source.transform.children.ToList())
			{
				GameObject childCopy = Build(child.gameObject, map);
				childCopy.transform.SetParent(go.transform, false);
				childCopy.transform.localPosition = child.localPosition;
				childCopy.transform.localRotation = child.localRotation;
				childCopy.transform.localScale = child.localScale;
			}
			return go;
		}

		static void CopyFields(Component from, Component to, Dictionary<object, object> map)
		{
			bool engine = from.GetType().Assembly == typeof(Object).Assembly;
			Type stop = engine ? typeof(Component) : typeof(MonoBehaviour);
			if (from is Behaviour b) ((Behaviour)to).SetEnabledSilently(b.enabled);
			foreach (FieldInfo f in Serializer.Fields(from.GetType(), stop))
				if (!f.IsLiteral && (engine || Serializer.IsSerialized(f)))
					f.SetValue(to, Copy(f.GetValue(from), map, 0));
		}

		static object Copy(object v, Dictionary<object, object> map, int depth)
		{
			// Past depth 8 the value itself is returned, so deeper arrays, lists and data-class
			// instances end up shared between original and copy; in Unity's copy they are not
			// shared with the original.
			if (v == null || depth > 8) return v;
			if (v is Object o) return map.TryGetValue(o, out object m) ? m : o;
			Type t = v.GetType();
			if (v is Array a)
			{
				Array n = Array.CreateInstance(t.GetElementType(), a.Length);
				for (int i = 0; i < a.Length; i++) n.SetValue(Copy(a.GetValue(i), map, depth + 1), i);
				return n;
			}
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
			{
				var list = (IList)Activator.CreateInstance(t);
				foreach (object item in (IList)v) list.Add(Copy(item, map, depth + 1));
				return list;
			}
			if (Serializer.IsDataClass(t))
			{
				object n = Activator.CreateInstance(t, true);
				foreach (FieldInfo f in Serializer.Fields(t, typeof(object)))
					if (Serializer.IsSerialized(f)) f.SetValue(n, Copy(f.GetValue(v), map, depth + 1));
				return n;
			}
			return v;
		}
	}
}
