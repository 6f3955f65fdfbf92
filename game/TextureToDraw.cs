/*
 * Serializable pair of a Texture2D and a Rect, kept together as one entry.
 */
using System;
using UnityEngine;

[Serializable]
public class TextureToDraw
{
	public Texture2D tex;

	public Rect position;
}
