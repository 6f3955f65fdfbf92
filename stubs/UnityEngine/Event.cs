// Stand-in for UnityEngine's Event (the engine can't be had here): only the GUI event's mouse position, read from Input.
namespace UnityEngine
{
	public class Event
	{
		/// <summary>The mouse in GUI space (top-left origin), relative to the current group.</summary>
		public Vector2 mousePosition { get { return GUI.LocalMousePoint(); } }

		public static Event current { get; } = new Event();
	}
}
