// Stand-in for UnityEngine's Gizmos (the engine can't be had here): editor drawing, nothing is drawn; color is kept.
namespace UnityEngine
{
	public static class Gizmos
	{
		public static Color color = Color.white;

		public static void DrawLine(Vector3 from, Vector3 to) { }
		public static void DrawWireSphere(Vector3 center, float radius) { }
		public static void DrawWireCube(Vector3 center, Vector3 size) { }
	}
}
