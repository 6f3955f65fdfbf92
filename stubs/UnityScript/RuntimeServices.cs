// Stand-in for the UnityScript runtime (not available here): Boo.Lang.Runtime.RuntimeServices, the helpers converted scripts call.
using System;

namespace Boo.Lang.Runtime
{
	public static class RuntimeServices
	{
		// A negative index counts from the end of the array (-1 is the last element).
		public static int NormalizeArrayIndex(Array array, int index)
		{
			return index < 0 ? index + array.Length : index;
		}

		public static bool UnboxBoolean(object value)
		{
			return Convert.ToBoolean(value);
		}

		// The script language's "+" when one side is a string: concatenation of the texts.
		public static string op_Addition(string left, string right)
		{
			return string.Concat(left, right);
		}

		public static string op_Addition(string left, object right)
		{
			return string.Concat(left, right);
		}

		public static string op_Addition(object left, string right)
		{
			return string.Concat(left, right);
		}
	}
}
