/*
 * A trigger zone that hands itself to any Character_Control inside it while player is unset. In a
 * battle zone with a player set, it awards that player_int one point per second through
 * Game.relay.
 */
using System;
using UnityEngine;

public class Balance_Point : MonoBehaviour
{
	public Rigidbody root_rigidbody;
	private Balance_Point self_script;
	public bool battle_zone;
	private float fixed_time;
	public GameObject player;
	public int player_int;

	public void OnTriggerStay(Collider collid)
	{
		if (!player && collid.GetComponent(typeof(Character_Control)))
			((Character_Control)collid.GetComponent(typeof(Character_Control))).SetBalancePoint(self_script);
	}
	
	void Update()
	{
		if (battle_zone && player && !(fixed_time >= Time.time))
		{
			fixed_time = Time.time + 1;
			Game.relay.GetPoint (1, player_int);
		}
	}

	void Main()
	{
		// self_script is what OnTriggerStay passes on, so it is null until Main has run.
		self_script = (Balance_Point)gameObject.GetComponent(typeof(Balance_Point));
	}
}
