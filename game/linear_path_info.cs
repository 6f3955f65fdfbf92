/*
 * Per-waypoint settings for linear_path: segment duration, curve offset, commands, animations and
 * a pause flag. Its commands and animations are drawn when the waypoint is selected.
 */
using System;
using UnityEngine;

[Serializable]
public class linear_path_info : MonoBehaviour
{
	public float travel_time = 1;

	public Vector3 velocity;

	public SendCmd[] SendComand;

	public PlayAnime[] PlayAnimation;

	public bool pause;

	public virtual void OnDrawGizmosSelected()
	{
		Game.DrawCMD(SendComand, base.transform);
		Game.DrawAnm(PlayAnimation, base.transform);
	}
}
