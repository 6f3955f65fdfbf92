/*
 * Serializable entry naming an Animation, a clip name and a fade value.
 */
using System;
using UnityEngine;

[Serializable]
public class PlayAnime
{
	public Animation model;

	public string animation;

	public float fade;
}
