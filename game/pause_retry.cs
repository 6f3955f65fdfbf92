/*
 * Deactivates its own object at start unless the game is in chrono mode.
 */
using System;
using UnityEngine;

[Serializable]
public class pause_retry : MonoBehaviour
{
	public virtual void Start()
	{
		if (!Game.relay.mode_chrono)
		{
			base.gameObject.SetActive(false);
		}
	}
}
