/*
 * Draws a test IMGUI panel every frame. Its two level buttons only print a message, and four
 * 100x50 boxes are pinned to the screen corners.
 */
using System;
using UnityEngine;

[Serializable]
public class GuiConfig : MonoBehaviour
{
	public GUIStyle customButton;

	public virtual void OnGUI()
	{
		GUI.Box(new Rect(10, 10, 100, 90), "Loader Menu", customButton);
		if (GUI.Button(new Rect(20, 40, 80, 20), "Level 1", customButton))
		{
			print("level1");
		}
		if (GUI.Button(new Rect(20, 70, 80, 20), "Level 2", customButton))
		{
			print("level2");
		}
		GUI.Box(new Rect(0, 0, 100, 50), "Top-left");
		GUI.Box(new Rect(Screen.width - 100, 0, 100, 50), "Top-right");
		// Adding -50 to Screen.height puts the box's bottom edge on the bottom of the screen.
		GUI.Box(new Rect(0, -50 + Screen.height, 100, 50), "Bottom-left");
		GUI.Box(new Rect(Screen.width - 100, -50 + Screen.height, 100, 50), "Bottom-right");
	}
}
