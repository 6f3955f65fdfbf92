// Stand-in for UnityEngine's LayerMask (the engine can't be had here): a 32-bit layer set, interchangeable with int.
namespace UnityEngine
{
	public struct LayerMask
	{
		int _mask;

		/// <summary>Layer numbers of the built-in layers (the game sets its own layers by number).</summary>
		static readonly string[] Names = { "Default", "TransparentFX", "Ignore Raycast", null, "Water", "UI" };

		public int value { get => _mask; set => _mask = value; }

		public static implicit operator int(LayerMask m) => m._mask;
		public static implicit operator LayerMask(int i) => new LayerMask { _mask = i };

		/// <summary>Layer number of a layer name, -1 when there is none.</summary>
		public static int NameToLayer(string name) => name == null ? -1 : System.Array.IndexOf(Names, name);

		/// <summary>Name of a layer number, "" when unnamed.</summary>
		public static string LayerToName(int layer) => layer >= 0 && layer < Names.Length ? Names[layer] ?? "" : "";
	}
}
