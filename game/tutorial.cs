/*
 * Any collider entering this trigger resets the static progress state in Game and loads end_map.
 */
using System;
using UnityEngine;

[Serializable]
public class tutorial : MonoBehaviour
{
	/// <summary>
	/// Static and not serialized, so it is set from code rather than the inspector.
	/// </summary>
	[NonSerialized]
	public static string end_map;

	private int i;

	public virtual void OnTriggerEnter(Collider collid)
	{
		ResetTODState();
		Nav_Menu.relay.LoadMap(end_map);
	}

	/// <summary>
	/// Clears eight search_levels entries and every boxs entry, and refills robox_box with four -1
	/// values.
	/// </summary>
	public virtual void ResetTODState()
	{
		Game.cadeaux = 0;
		Game.search_level = 0;
		for (i = 0; i < 8; i++)
		{
			Game.search_levels[i] = 0;
		}
		for (i = 0; i < Game.boxs.Length; i++)
		{
			Game.boxs[i] = 0;
		}
		Game.level_in_progress = 0;
		Game.tod_reply_number = 0;
		Game.level_last = -1;
		Game.DisableCheat();
		Game.robox_box = new int[4] { -1, -1, -1, -1 };
		Game.leg_transition_number = 0;
		Game.announcement = new System.Collections.Generic.List<string>();
	}
}
