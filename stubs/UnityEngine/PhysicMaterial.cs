// Stand-in for UnityEngine's PhysicMaterial (the engine can't be had here): friction values kept as data (the game reads the "2" ones as tags).
namespace UnityEngine
{
	public class PhysicMaterial : Object
	{
		public float staticFriction2;
		public float dynamicFriction2;
	}
}
