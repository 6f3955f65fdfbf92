/*
 * Makes a ball that reports hits through an added Hit_Receiver and turns strong hits into points
 * for the player last recorded as its source.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class BoxBall : MonoBehaviour
{
	Hit_Receiver hits_receiver;

	float balance;

	float friction_freeze_time;

	int last_source_player_damage = -1;

	float last_source_player_damage_timer;


	void Start()
	{
		hits_receiver = gameObject.AddComponent(typeof(Hit_Receiver)) as Hit_Receiver;
		hits_receiver.root_script = GetComponent(typeof(BoxBall)) as BoxBall;
		hits_receiver.boxball = true;
	}


	public void SendHit(UnityScript.Lang.Array hit_ar)
	{
		StartCoroutine("BattleHitPoint", ((Vector3)hit_ar[1]).magnitude);

		((HitReceiverResult)hit_ar[4]).result = "hit";
	}


	void Set_Last_Source(int new_player_source)
	{
		last_source_player_damage = new_player_source;
	}

	void Set_Last_Source_Timer(float source_timer)
	{
		last_source_player_damage_timer = source_timer;
	}

	/// <summary>
	/// Pays only while the source timer is running and the hit exceeds 0.15, and the payout shrinks
	/// as that timer nears its end. For example, hitpoint 100 with 5 s left gives 15 × 0.5 = 7.5,
	/// truncated to 7; the time left is measured after the 0.1 s wait.
	/// </summary>
	IEnumerator BattleHitPoint(float hitpoint)
	{
		if (last_source_player_damage_timer > Time.time && last_source_player_damage != -1 && hitpoint > .15f)
		{
			yield return new WaitForSeconds(.1f);

			int damages_int = (int)((hitpoint * .15f) * ((last_source_player_damage_timer - Time.time) * .1f));
			Game.relay.GetPoint(damages_int, last_source_player_damage);
		}
	}

	void Kill()
	{
		Destroy(gameObject);
	}
}
