using System;
using UnityEngine;

[Serializable]
public class GuiConfig : MonoBehaviour
{
	public GUIStyle customButton;

	public virtual void OnGUI()
	{
		// Level buttons only print a message; the four corner boxes mark the screen edges.
		GUI.Box(new Rect((float)10, (float)10, (float)100, (float)90), "Loader Menu", customButton);
		if (GUI.Button(new Rect((float)20, (float)40, (float)80, (float)20), "Level 1", customButton))
		{
			print((object)"level1");
		}
		if (GUI.Button(new Rect((float)20, (float)70, (float)80, (float)20), "Level 2", customButton))
		{
			print((object)"level2");
		}
		GUI.Box(new Rect((float)0, (float)0, (float)100, (float)50), "Top-left");
		GUI.Box(new Rect((float)((float)Screen.width - 100), (float)0, (float)100, (float)50), "Top-right");
		GUI.Box(new Rect((float)0, (float)(-50 + Screen.height), (float)100, (float)50), "Bottom-left");
		GUI.Box(new Rect((float)((float)Screen.width - 100), (float)(-50 + Screen.height), (float)100, (float)50), "Bottom-right");
	}
}
