/*
 * Holds a screen rect, GUI texture and touch effect for one button.
 */
using System;
using UnityEngine;

[Serializable]
public class TouchButton 
{
	[HideInInspector]
	public Rect rect;
	public GUITexture guitexture;
	public Touch_Effect touch_effect;
}
