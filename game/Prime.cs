/*
 * Once switched on, spawns one leg copy every 0.07 seconds at the first relay player's position
 * and sends each to end_position over 0.7 seconds. After leg_number spawns it clears is_on.
 * current_leg is never reset, so once the count is reached a later On or Trigger only sets is_on,
 * which the next Update clears again.
 */
using System;
using UnityEngine;

[Serializable]
public class Prime : MonoBehaviour
{
	public bool is_on;

	public int leg_number;

	private int current_leg;

	public float fixed_time;

	public GameObject leg_model;

	public Transform end_position;

	public Prime()
	{
		this.leg_number = 10;
	}

	public virtual void Update()
	{
		if (this.is_on && !(this.fixed_time >= Time.time))
		{
			// The throttle runs from Time.time, so with the default of 10 legs a run lasts about
			// 0.7 seconds.
			this.fixed_time = Time.time + 0.07f;
			if (this.current_leg < this.leg_number)
			{
				this.LegTransition();
				this.current_leg += 1;
			}
			else
			{
				this.is_on = false;
			}
		}
	}

	public virtual void LegTransition()
	{
		GameObject leg = (GameObject)UnityEngine.Object.Instantiate(this.leg_model, Game.relay.players[0].transform.position, new Quaternion(0f, 0f, 0f, 0f));
		Move_Transition move_Transition = (Move_Transition)leg.AddComponent(typeof(Move_Transition));
		move_Transition.scale_to_zero = false;
		move_Transition.transition_time = 0.7f;
		// The target is offset by a random point within radius 2, shifted 8 units up.
		move_Transition.Transfere(Game.relay.players[0].transform.position, this.end_position, UnityEngine.Random.insideUnitCircle * 2f + new Vector2(0f, 8f));
	}

	public virtual void Trigger()
	{
		this.On();
	}

	public virtual void On()
	{
		this.is_on = true;
	}
}
