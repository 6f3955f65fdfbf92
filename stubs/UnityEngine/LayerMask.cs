// Stand-in for UnityEngine's LayerMask (the engine can't be had here): a 32-bit layer set, interchangeable with int.
namespace UnityEngine
{
	public struct LayerMask
	{
		int _mask;

		public int value { get => _mask; set => _mask = value; }

		public static implicit operator int(LayerMask m) => m._mask;
		public static implicit operator LayerMask(int i) => new LayerMask { _mask = i };
	}
}
