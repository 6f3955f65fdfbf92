using System;
using UnityEngine;

/// <summary>
/// Hit receiver of a poulpe, added by PoulpeIA (or put on a boss beside its PoulpeIA). It takes
/// what Hit_Receiver sends to the root, keeps balance and resist points from PoulpeIA's settings,
/// and sends Cry, HalfResist and Death to the scripts of its object (PoulpeIA, Boss3).
/// </summary>
[Serializable]
public class PoulpeHit : MonoBehaviour
{
	[HideInInspector]
	public PoulpeIA poulpe_ia;
	private Boss3 boss3;
	[HideInInspector]
	public bool isalive = true;
	[HideInInspector]
	public bool imbalance;
	[HideInInspector]
	public float balance;
	[HideInInspector]
	public float resist_point;
	[HideInInspector]
	public float max_resist_point;
	[HideInInspector]
	public int last_source_player_damage = -1;
	private float max_balance;
	private float imbalance_time;
	private bool half_resist;
	//-----Hit------
	private bool phys;
	private Vector3 force;
	private Vector3 point;
	private GameObject hitsource;
	private HitReceiverResult hResult;
	private GameObject last_effect;
	private HitReceiverResult collision_hit_result = new HitReceiverResult();
	private Vector3 collision_force;

	public virtual void Start()
	{
		if (!poulpe_ia)
			poulpe_ia = (PoulpeIA)gameObject.GetComponent(typeof(PoulpeIA));
		boss3 = (Boss3)gameObject.GetComponent(typeof(Boss3));
		max_resist_point = poulpe_ia.max_resist_point;
		max_balance = poulpe_ia.max_balance;
		resist_point = max_resist_point;
		balance = max_balance;
	}

	public virtual void Update()
	{
		if (isalive)
		{
			// Below zero the poulpe falls off balance, longer the deeper it went: 0.1 s per point,
			// at most 2 s ahead.
			if (balance < 0)
			{
				imbalance_time = Mathf.Min(Mathf.Max(Time.time - balance * 0.1f, imbalance_time), Time.time + 2);
				imbalance = true;
				balance = 0;
			}
			if (imbalance && !(imbalance_time >= Time.time))
			{
				//reveil : equilibre retrouve, actions gelees pendant wakeup_time
				imbalance = false;
				balance = max_balance;
				Animes("wakeup", Vector3.zero);
				poulpe_ia.action_freeze_time = Mathf.Max(Time.time + poulpe_ia.wakeup_time, poulpe_ia.action_freeze_time);
			}
			else if (!imbalance)
				balance = Mathf.Min(max_balance, balance + Time.deltaTime);
		}
	}

	// A boss plays its reactions on its own model (Boss3.Animes), a poulpe on PoulpeIA's.
	void Animes(string anime_name, Vector3 effect_force)
	{
		if (boss3)
			boss3.Animes(anime_name, effect_force);
		else
			poulpe_ia.Animes(anime_name, effect_force);
	}

	//---------------------- Hit receive ----------------//
	public virtual void SendHit(UnityScript.Lang.Array hit_ar)
	{
		phys = (bool)hit_ar[0];
		force = (Vector3)hit_ar[1];
		point = (Vector3)hit_ar[2];
		hitsource = (GameObject)hit_ar[3];
		hResult = (HitReceiverResult)hit_ar[4];
		hResult.result = "hit";
		if (!isalive)
			return;
		// An alert poulpe (not a boss) on its feet, free to act and not flashed, parries a blow
		// from the front; the force beyond parry_resist still costs balance, and a guard broken
		// that way lets the blow through as a plain hit, without damage.
		if (!phys && !imbalance && !poulpe_ia.boss3 && poulpe_ia.state == (int)PoulpeIA.TETA.eye_hunt && !(poulpe_ia.flash_time >= Time.time) && !(poulpe_ia.action_freeze_time >= Time.time) && !(Vector3.Angle(new Vector3(poulpe_ia.look_side, 0, 0), force) <= 110))
		{
			balance -= Mathf.Max(0, force.magnitude - poulpe_ia.parry_resist);
			if (poulpe_ia.parry_effect)
			{
				last_effect = (GameObject)Instantiate(poulpe_ia.parry_effect, point, new Quaternion(0, 0, 0, 0));
				last_effect.BroadcastMessage("PlayForce", force.magnitude, SendMessageOptions.DontRequireReceiver);
				last_effect.transform.forward = force.normalized * -1f;
			}
			if (balance >= 0)
			{
				Animes("active_parry", force);
				hResult.result = "active_parry";
			}
			else
				Animes("parry", force);
			return;
		}
		//coup encaisse : plein degat a terre, un tiers debout
		if (imbalance)
			Hurt(force.magnitude);
		else
			Hurt(force.magnitude * 0.3f);
		balance -= force.magnitude;
		poulpe_ia.freeze_time = Mathf.Max(Time.time + force.magnitude * 0.03f, poulpe_ia.freeze_time);
		Animes("hit", force);
		if (poulpe_ia.hit_effect)
		{
			last_effect = (GameObject)Instantiate(poulpe_ia.hit_effect, point, new Quaternion(0, 0, 0, 0));
			last_effect.BroadcastMessage("PlayForce", force.magnitude, SendMessageOptions.DontRequireReceiver);
			last_effect.transform.forward = force.normalized;
		}
		// A blow (not a fall or a thrown object) alerts it toward the striker.
		if (isalive && !phys && hitsource && !poulpe_ia.boss3)
			poulpe_ia.Warning(hitsource.transform.position);
	}

	/// <summary>
	/// Game.god_poulpe makes poulpes take no damage. Death is sent once resist points reach zero;
	/// the receivers clear isalive themselves.
	/// </summary>
	public virtual void Hurt(float damages)
	{
		if (!Game.god_poulpe && isalive)
		{
			resist_point -= damages;
			gameObject.SendMessage("Cry", damages, SendMessageOptions.DontRequireReceiver);
			if (!half_resist && resist_point < max_resist_point * 0.5f)
			{
				half_resist = true;
				gameObject.SendMessage("HalfResist", SendMessageOptions.DontRequireReceiver);
			}
			if (resist_point <= 0)
				gameObject.SendMessage("Death", "_", SendMessageOptions.DontRequireReceiver);
		}
	}

	// Hit_Receiver.Imbalance sends this name (as KeepUpRight receives it).
	public virtual void ImbalanceHit(float imbalance_force)
	{
		balance -= imbalance_force;
	}

	public virtual void Set_Last_Source(int new_player_source)
	{
		last_source_player_damage = new_player_source;
	}

	public virtual void Set_Last_Source_Timer(float source_timer)
	{
	}

	public virtual void Set_Friction_Freeze_Fime(float new_friction_freeze_time)
	{
		poulpe_ia.freeze_time = Mathf.Max(Time.time + new_friction_freeze_time, poulpe_ia.freeze_time);
	}

	// -------------------------physics collider---------------//
	public virtual void OnCollisionEnter(Collision collision)
	{
		collision_force = collision.relativeVelocity;
		// Against static or heavy bodies only the part along the contact normal counts.
		if (!collision.rigidbody || collision.rigidbody.mass >= 2.1f)
			collision_force = Vector3.Scale(collision.contacts[0].normal, collision_force);
		if (collision.gameObject.GetComponent(typeof(Hardness)))
			collision_force = collision_force * ((Hardness)collision.gameObject.GetComponent(typeof(Hardness))).hardness;
		if (collision.rigidbody && !(collision.rigidbody.mass >= 1))
			collision_force = collision.relativeVelocity * collision.rigidbody.mass;
		if (isalive && !imbalance && collision.relativeVelocity.y > 4)
			Animes("reception", Vector3.zero);
		// Shocks up to 5 + collisions_protection do nothing.
		if (!(collision_force.magnitude <= 5 + poulpe_ia.collisions_protection))
			SendHit(new UnityScript.Lang.Array(true, (collision_force.magnitude - 5 - poulpe_ia.collisions_protection) * collision_force.normalized, collision.contacts[0].point, collision.gameObject, collision_hit_result));
	}
}
