// Stand-in for UnityEngine's MonoBehaviour (the engine can't be had here): scripts, coroutines and Invoke.
using System.Collections;
using System.Linq;

namespace UnityEngine
{
	public class MonoBehaviour : Behaviour
	{
		public Coroutine StartCoroutine(IEnumerator routine) { return Coroutines.Start(this, routine, null); }
		public Coroutine StartCoroutine_Auto(IEnumerator routine) { return StartCoroutine(routine); }
		public Coroutine StartCoroutine(string methodName) { return StartCoroutine(methodName, null, false); }
		public Coroutine StartCoroutine(string methodName, object value) { return StartCoroutine(methodName, value, true); }

		Coroutine StartCoroutine(string methodName, object value, bool hasArg)
		{
			object result = Messages.Invoke(this, methodName, value, hasArg, out bool found);
			return result is IEnumerator routine ? Coroutines.Start(this, routine, methodName) : null;
		}

		public void StopCoroutine(string methodName) { Coroutines.Stop(this, methodName); }
		public void StopCoroutine(IEnumerator routine) { Coroutines.Stop(this, routine); }
		public void StopCoroutine(Coroutine routine) { Coroutines.Stop(this, routine); }
		public void StopAllCoroutines() { Coroutines.Stop(this, (string)null); }

		public void Invoke(string methodName, float time) { Coroutines.Invoke(this, methodName, time); }
		public void CancelInvoke() { Coroutines.CancelInvoke(this, null); }
		public void CancelInvoke(string methodName) { Coroutines.CancelInvoke(this, methodName); }
		public bool IsInvoking() { return Coroutines.IsInvoking(this, null); }
		public bool IsInvoking(string methodName) { return Coroutines.IsInvoking(this, methodName); }

		public static void print(object message) { Debug.Log(message); }
	}
}
