/*
 * Marks one level entry on the atlas map. It compares Game.level_in_progress with scene_number to
 * switch object groups on or off and to send one of three command lists. It moves the first player
 * here when this entry follows the last level played, or in the listed special cases.
 */
using System;
using UnityEngine;
using System.Collections;

public class Atlas_spawner : MonoBehaviour
{
	public int scene_number;
	public GameObject disable_group;
	public GameObject enable_group;
	public SendCmd[] SendComand;
	
	public GameObject enable_group_current_level;
	public SendCmd[] SendComand_current_level;
	
	public SendCmd[] SendComand_not_enough;
	public Vector3 start_force;
	
	void Start ()
	{
		if (renderer)
			renderer.enabled = false;
		// Levels reached or passed swap the groups and send SendComand; levels not yet reached
		// only send SendComand_not_enough.
		if (Game.level_in_progress >= scene_number)
		{
			if (disable_group)
				disable_group.SetActive(false);
			if (enable_group)
				enable_group.SetActive(true);
			Game.SendCMD(SendComand);
		}
		else
			Game.SendCMD(SendComand_not_enough);
		if (Game.level_in_progress == scene_number)
		{
			if (enable_group_current_level)
				enable_group_current_level.SetActive(true);
			Game.SendCMD(SendComand_current_level);
			// On the current level, the player also spawns here when the last level is -1 or 8,
			// unless the spawn below already does.
			if ((Game.level_last == -1 || Game.level_last == 8) && Game.level_last + 1 != scene_number)
				StartCoroutine(Spawn());
		}
		// For example, with level_last 2 the entry whose scene_number is 3 spawns the player.
		if (Game.level_last + 1 == scene_number)
			StartCoroutine(Spawn());
	}

	public IEnumerator Spawn()
	{
		// The move happens at the end of the frame rather than inside Start.
		yield return new WaitForEndOfFrame();
		Game.relay.players[0].transform.position = transform.position;
		// Only the camera's x and y follow the spawn point; its z depth is kept.
		Vector3 camera_position = Camera.main.transform.position;
		camera_position.x = transform.position.x;
		camera_position.y = transform.position.y;
		Camera.main.transform.position = camera_position;
		// The launch impulse is three times start_force, while the gizmo line draws start_force
		// unscaled.
		Game.relay.players[0].rigidbody.AddForce(start_force * 3,ForceMode.Impulse);
	}

	public void OnDrawGizmosSelected()
	{
		Game.DrawCMD(SendComand, transform);
		Game.DrawCMD(SendComand_current_level, transform);
		Game.DrawCMD(SendComand_not_enough, transform);
		Gizmos.DrawLine(transform.position, transform.position + start_force);
	}
}
