// Stand-in for the engine's message dispatch (the engine can't be had here): methods found by name, private ones included.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	static class Messages
	{
		const BindingFlags Flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.FlattenHierarchy;
		static readonly Dictionary<(Type, string), MethodInfo[]> cache = new Dictionary<(Type, string), MethodInfo[]>();

		static MethodInfo[] Methods(Type type, string name)
		{
			if (!cache.TryGetValue((type, name), out MethodInfo[] found))
			{
				var list = new List<MethodInfo>();
				for (Type t = type; t != null && t != typeof(Component); t = t.BaseType)
					list.AddRange(t.GetMethods(Flags | BindingFlags.DeclaredOnly).Where(m => m.Name == name && m.GetParameters().Length <= 1 && !m.IsGenericMethod));
				cache[(type, name)] = found = list.ToArray();
			}
			return found;
		}

		static MethodInfo Pick(Type type, string name, object value, bool hasArg)
		{
			MethodInfo[] methods = Methods(type, name);
			if (hasArg)
			{
				MethodInfo one = methods.FirstOrDefault(m => m.GetParameters().Length == 1 && Takes(m.GetParameters()[0].ParameterType, value));
				if (one != null) return one;
			}
			return methods.FirstOrDefault(m => m.GetParameters().Length == 0);
		}

		static bool Takes(Type p, object value)
		{
			if (value == null) return !p.IsValueType || Nullable.GetUnderlyingType(p) != null;
			return p.IsInstanceOfType(value);
		}

		/// <summary>Calls the named method on one component; an IEnumerator result runs as a coroutine.</summary>
		internal static object Invoke(Component target, string name, object value, bool hasArg, out bool found)
		{
			MethodInfo m = Pick(target.GetType(), name, value, hasArg);
			found = m != null;
			if (m == null) return null;
			try
			{
				return m.Invoke(target, m.GetParameters().Length == 1 ? new[] { value } : null);
			}
			catch (TargetInvocationException e)
			{
				EngineHost.Report(e.InnerException ?? e);
				return null;
			}
		}

		/// <summary>An engine callback (Update, OnEnable ...) or Invoke: runs coroutines from IEnumerator results.</summary>
		internal static bool Call(Component target, string name)
		{
			object result = Invoke(target, name, null, false, out bool found);
			// Any callback whose method returns an IEnumerator, Update included, has it started as
			// a coroutine here; Unity instead rejects an Update or FixedUpdate written as a
			// coroutine.
			if (result is IEnumerator routine && target is MonoBehaviour mb) mb.StartCoroutine(routine);
			return found;
		}

		internal static bool Has(Component target, string name) { return Methods(target.GetType(), name).Length > 0; }

		/// <summary>SendMessage to one object: every script on it that has the method.</summary>
		internal static bool Send(GameObject go, string name, object value, bool hasArg)
		{
			if (!go || !go.activeInHierarchy) return false;
			bool got = false;
			foreach (Component c in go.components.ToList())
			{
				if (c.destroyed || !(c is MonoBehaviour)) continue;
				object result = Invoke(c, name, value, hasArg, out bool found);
				got |= found;
				if (result is IEnumerator routine) ((MonoBehaviour)c).StartCoroutine(routine);
			}
			return got;
		}
	}
}
