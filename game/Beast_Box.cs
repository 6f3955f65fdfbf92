/*
 * A floating box that pushes against constante_force. It changes its idle animation speed
 * depending on whether it is held up or over ground, and offers itself to any of four players
 * whose grab point nears its rope.
 */
using System;
using UnityEngine;

public class Beast_Box : MonoBehaviour
{
	public Transform ropeposition;
	public Vector3 constante_force;
	public Animation anime_model;
	[HideInInspector]public float start_time;
	private bool is_catch;
	private int i;
	private Beast_Box self_script;
	private Vector3 vector3_buffer;
	private Vector3 grab_offset = new Vector3(0, 2, 0);

	void Start()
	{
		self_script = (Beast_Box)GetComponent(typeof(Beast_Box));
	}
	
	// Physics
	void FixedUpdate ()
	{
		// A future start_time or ground within 6 units counts as supported. The current vertical
		// velocity is subtracted from the push, which damps vertical motion.
		if (start_time > Time.time || Physics.Raycast(transform.position, Vector3.down, 6, Masks.ti[4]))
		{
			vector3_buffer.Set(0, rigidbody.velocity.y, 0);
			rigidbody.AddForce(constante_force - vector3_buffer);
			// is_catch makes the animation change happen once per change of state rather than on
			// every step.
			if (!is_catch)
			{
				is_catch = true;
				anime_model.CrossFade("idle", 0.3f);
				anime_model["idle"].speed = 3;
			}
		}
		else
		{
			rigidbody.AddForce(constante_force * 0.5f);
			if (is_catch)
			{
				is_catch = false;
				anime_model.CrossFade("idle", 0.3f);
				anime_model["idle"].speed = 1;
			}
		}
		// The grab point is 2 units above the player: a player at y 0 with the rope at y 4 is 2
		// away, which is under 2.5, so the grab happens.
		for (i = 0; i < 4; i++)
			if (Game.current_players_cc[i] &&
				!Game.current_players_cc[i].box_grab && 
				Vector3.Distance(Game.current_players_cc[i].transform.position + grab_offset, ropeposition.position) < 2.5f)
				Game.current_players_cc[i].BoxGrab(self_script);
	}

	public void Kill()
	{
		Destroy(gameObject);
	}
}
