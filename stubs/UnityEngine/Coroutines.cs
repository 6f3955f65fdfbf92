// Stand-in for the engine's coroutine and Invoke scheduler (the engine can't be had here), with the yield instructions.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class YieldInstruction { }

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal readonly float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public sealed class WaitForFixedUpdate : YieldInstruction { }

	public sealed class WaitForEndOfFrame : YieldInstruction { }

	public sealed class Coroutine : YieldInstruction
	{
		internal MonoBehaviour owner;
		internal string methodName;
		internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
		internal IEnumerator first;
		internal bool done;
		internal int yieldFrame;
		internal object waitFor;   // null: next frame; float: Time.time; WaitForFixedUpdate; WaitForEndOfFrame; Coroutine
	}

	static class Coroutines
	{
		static readonly List<Coroutine> running = new List<Coroutine>();

		class Invocation { public MonoBehaviour owner; public string method; public float at; }
		static readonly List<Invocation> invokes = new List<Invocation>();

		internal static void Reset() { running.Clear(); invokes.Clear(); }

		internal static Coroutine Start(MonoBehaviour owner, IEnumerator routine, string methodName)
		{
			var co = new Coroutine { owner = owner, methodName = methodName, first = routine };
			co.stack.Push(routine);
			running.Add(co);
			Advance(co);
			return co;
		}

		/// <summary>Runs the coroutine until it yields something to wait for, or ends.</summary>
		static void Advance(Coroutine co)
		{
			while (!co.done)
			{
				// A coroutine started on an inactive object ends here with no message, whereas
				// Unity logs an error and does not start it.
				if (!co.owner || !co.owner.gameObject.activeInHierarchy) { Finish(co); return; }
				IEnumerator top = co.stack.Peek();
				bool more;
				try { more = top.MoveNext(); }
				catch (Exception e) { EngineHost.Report(e); Finish(co); return; } // the engine logs it; that coroutine ends
				if (!more)
				{
					co.stack.Pop();
					if (co.stack.Count == 0) { Finish(co); return; }
					continue;
				}
				object y = top.Current;
				if (y is IEnumerator nested) { co.stack.Push(nested); continue; }
				// Any other yielded value, such as a WWW or an AsyncOperation, waits only for the
				// next frame here, whereas Unity waits until such an operation finishes.
				if (y is WaitForSeconds w) co.waitFor = Time.time + w.seconds;
				else if (y is Coroutine || y is WaitForFixedUpdate || y is WaitForEndOfFrame) co.waitFor = y;
				else co.waitFor = null;
				co.yieldFrame = Time.frameCount;
				return;
			}
		}

		static void Finish(Coroutine co) { co.done = true; running.Remove(co); }

		static bool Ready(Coroutine co, string phase)
		{
			switch (co.waitFor)
			{
				case WaitForFixedUpdate _: return phase == "fixed";
				case WaitForEndOfFrame _: return phase == "end";
				case Coroutine other: return phase == "update" && other.done;
				case float t: return phase == "update" && Time.time >= t && Time.frameCount > co.yieldFrame;
				default: return phase == "update" && Time.frameCount > co.yieldFrame;
			}
		}

		/// <summary>Resumes the coroutines whose wait is over in this phase ("fixed", "update" or "end").</summary>
		internal static void Resume(string phase)
		{
			foreach (Coroutine co in running.ToList())
				if (!co.done && Ready(co, phase)) Advance(co);
		}

		internal static void Stop(MonoBehaviour owner, string methodName)
		{
			foreach (Coroutine co in running.Where(c => c.owner == (object)owner && (methodName == null || c.methodName == methodName)).ToList()) Finish(co);
		}

		internal static void Stop(MonoBehaviour owner, IEnumerator routine)
		{
			foreach (Coroutine co in running.Where(c => c.owner == (object)owner && c.first == routine).ToList()) Finish(co);
		}

		internal static void Stop(MonoBehaviour owner, Coroutine routine) { if (routine != null) Finish(routine); }

		internal static void StopAll(MonoBehaviour owner) { Stop(owner, (string)null); }

		internal static void Invoke(MonoBehaviour owner, string method, float time)
		{
			invokes.Add(new Invocation { owner = owner, method = method, at = Time.time + time });
		}

		internal static void CancelInvoke(MonoBehaviour owner, string method)
		{
			invokes.RemoveAll(i => i.owner == (object)owner && (method == null || i.method == method));
		}

		internal static bool IsInvoking(MonoBehaviour owner, string method)
		{
			return invokes.Any(i => i.owner == (object)owner && (method == null || i.method == method));
		}

		internal static void RunInvokes()
		{
			foreach (Invocation i in invokes.ToList())
			{
				if (!invokes.Contains(i) || Time.time < i.at) continue;
				invokes.Remove(i);
				if (i.owner && i.owner.isActiveAndEnabled) Messages.Call(i.owner, i.method);
			}
		}
	}
}
