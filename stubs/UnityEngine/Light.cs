// Stand-in for UnityEngine's Light (the engine can't be had here): it keeps its settings; nothing is lit.
namespace UnityEngine
{
	public class Light : Behaviour
	{
		public float intensity = 1f;
		public Color color = Color.white;
		public float range = 10f;
	}
}
