// Stand-in for the UnityScript runtime (not available here): UnityScript.Lang.Extensions, the script language's "length" property.
namespace UnityScript.Lang
{
	public static class Extensions
	{
		public static int get_length(System.Array array)
		{
			return array.Length;
		}
	}
}
