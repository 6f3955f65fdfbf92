// Stand-in for UnityEngine's GUISkin and GUIStyle (the engine can't be had here): named styles held as data, nothing is drawn with them.
using System;

namespace UnityEngine
{
	/// <summary>A set of named styles; the game's menus pick theirs from customStyles or by name.</summary>
	public class GUISkin : Object
	{
		public GUIStyle[] customStyles = new GUIStyle[0];

		/// <summary>The custom style of that name (case ignored), else a blank style named so.</summary>
		public GUIStyle GetStyle(string styleName)
		{
			foreach (GUIStyle style in customStyles ?? new GUIStyle[0])
				if (style != null && string.Equals(style.name, styleName, StringComparison.OrdinalIgnoreCase))
					return style;
			return new GUIStyle { name = styleName };
		}
	}

	[Serializable]
	public class GUIStyle
	{
		public string name { get; set; } = "";
	}
}
