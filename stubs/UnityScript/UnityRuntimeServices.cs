// Stand-in for the UnityScript runtime (not available here): UnityScript.Lang.UnityRuntimeServices.
using System.Collections;

namespace UnityScript.Lang
{
	public static class UnityRuntimeServices
	{
		// What a coroutine that yields nothing returns: an enumerator that is already done.
		public static IEnumerator EmptyEnumerator
		{
			get { return new object[0].GetEnumerator(); }
		}
	}
}
