/*
 * Serializable record of a text, a Rect, a code string and customStyles_number.
 */
using System;
using UnityEngine;

[Serializable]
public class Label
{
	public string text;

	public Rect position;

	public string code;

	public int customStyles_number;
}
