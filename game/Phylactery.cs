using System;
using UnityEngine;

/// <summary>
/// Speech bubble made by Dialog: it follows its source and shows the line above it, kept on
/// screen, until it is killed or its reading time runs out. "Hide" stops the drawing.
/// </summary>
[Serializable]
public class Phylactery : MonoBehaviour
{
	public GUISkin skin;
	public Vector3 offset = new Vector3(0, 3, 0);	//au dessus de la tete
	public float width = 260;
	private Transform source;
	private string text;
	private bool hidden;

	public virtual void PlayDialog(Transform new_source, string dialog_text)
	{
		source = new_source;
		text = dialog_text;
		transform.position = source.position + offset;
		// The bubble stays 0.07 s per character, as Dialog_zone waits before the next line, plus
		// 1 s, and at least 2 s.
		Destroy(gameObject, Mathf.Max(2f, text.Length * 0.07f + 1f));
	}

	public virtual void Update()
	{
		//suit la source
		if (source)
			transform.position = source.position + offset;
	}

	public virtual void OnGUI()
	{
		if (!hidden && !string.IsNullOrEmpty(text))
		{
			if (skin)
				GUI.skin = skin;
			// Clamped 10% in from each edge, as GUI_Follow does, so a speaker off screen still
			// shows its line at the border.
			Vector3 view_point = Camera.main.WorldToViewportPoint(transform.position);
			float x = Mathf.Clamp(view_point.x, 0.1f, 0.9f) * Screen.width;
			float y = (1 - Mathf.Clamp(view_point.y, 0.1f, 0.9f)) * Screen.height;
			// One line of 20 px per line break and per 40 characters.
			float height = 20 + 20 * (text.Split('\n').Length + text.Length / 40);
			GUI.Box(new Rect(x - width * 0.5f, y - height, width, height), text);
		}
	}

	public virtual void Hide()
	{
		hidden = true;
	}

	public virtual void Kill()
	{
		Destroy(gameObject);
	}
}
