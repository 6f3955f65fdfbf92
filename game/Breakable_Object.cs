/*
 * Gives an object resistance points that hits and impacts wear down, and breaks it when they run
 * out. Start adds a Hit_Receiver pointing back to this script, fills resistance, and destroys the
 * object at once if its uniq key is already saved. Start also joins the object to a team list.
 * OnCollisionEnter and FireHit route through SendHit, which applies damage and fires the hit
 * triggers. Death, Kill, Trigger and a depleted SendHit all start Break, which fires the break
 * triggers, saves uniq, frees child rigidbodies, spawns break_effect and destroys the object.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class Breakable_Object : MonoBehaviour {

private int i;

public float auto_kill_in_seconde;
public float reappear_in_seconde;
/// <summary>
/// Remaining resistance, set to max_resist_point in Start and never below zero after SendHit.
/// </summary>
private float resist_point;
/// <summary>
/// A value of -1 turns damage off: hits still fire their triggers, but SendHit never breaks the
/// object.
/// </summary>
public float max_resist_point;
//protection against collisions
public float collisions_protection;
/// <summary>
/// Subtracted from each hit's force magnitude, so hits weaker than this deal no damage.
/// </summary>
public float hit_protection;

public bool unbreakable;
public GameObject hit_effect;
public GameObject break_effect;
private GameObject last_effect;

//state
private bool is_alive;
public bool snap_to_z;

// triggers
public GameObject[] hit_trigger;
public GameObject[] break_trigger;
public SendCmd[] hit_SendComand;
public SendCmd[] break_SendComand;

/// <summary>
/// Saved through Game when the object breaks; with break_if_uniq, a later Start finds the key
/// already saved and removes the object so it stays broken.
/// </summary>
public string uniq;
public bool break_if_uniq;

/// <summary>
/// -1 means no team; any other value indexes Game.relay.team, joined at the end of the first frame
/// and left in OnDestroy.
/// </summary>
public int team;
	
public Breakable_Object() {
	max_resist_point = 100;
	is_alive = true;
	break_if_uniq = true;
	team = -1;

	collision_hit_result = new HitReceiverResult();

	firehit_force = new Vector3(0.0f,0.0f,3.0f);
}

public virtual IEnumerator Start() {
	Hit_Receiver hit_receiver = (Hit_Receiver)gameObject.AddComponent(typeof(Hit_Receiver));
	hit_receiver.root_script = (gameObject.GetComponent(typeof(Breakable_Object)) as Breakable_Object);
	

	//auto kill
	if (auto_kill_in_seconde > 0.0f) {
		UnityEngine.Object.Destroy(gameObject,auto_kill_in_seconde);
	}
	resist_point = max_resist_point;

	if (break_if_uniq == true && string.IsNullOrEmpty(uniq) == false && ((GameObject.Find("Ent_Base").GetComponent(typeof(Game)) as Game).TestUniq(uniq) == true)) {
		Destroy(gameObject);
	}



	if (snap_to_z == true) {
		Vector3 snapped = transform.position;
		snapped.z = 0;
		transform.position = snapped;
	}
	//add in team
	if (team != -1) {
		yield return new WaitForEndOfFrame();
		Game.relay.team[team].list.Add(transform);
	}

}

public virtual void OnDestroy() {
	if (team != -1) {
		Game.relay.team[team].list.Remove(transform);
	}
}

public virtual void Unbreakable() {
	unbreakable = true;
}

public virtual void Breakable() {
	unbreakable = false;
}

private bool phys;
private Vector3 force;
private Vector3 point;
private GameObject hitsource;
private HitReceiverResult hResult;

/// <summary>
/// hit_ar holds, in order: physical flag, force, contact point, source object and a result holder.
/// The holder is marked "hit" even when the object is dead or unbreakable.
/// </summary>
public virtual void SendHit(UnityScript.Lang.Array hit_ar) {
	phys = Boo.Lang.Runtime.RuntimeServices.UnboxBoolean(hit_ar[0]);
	force = (Vector3)hit_ar[1];
	point = (Vector3)hit_ar[2];
	hitsource = (GameObject)hit_ar[3];
	hResult = (HitReceiverResult)hit_ar[4];

	if (is_alive == true && unbreakable == false) {



	if (max_resist_point != -1.0f) {
		// Damage is force magnitude minus hit_protection, floored at zero: 100 points hit by force
		// 40 with protection 15 leave 75.
		resist_point = Mathf.Max((resist_point - Mathf.Max(0.0f, ((force).magnitude - hit_protection))), 0.0f);
	}
	i = 0;
	while (i < hit_trigger.Length) {
		if (hit_trigger[i]) {
			hit_trigger[i].SendMessage("Trigger",SendMessageOptions.DontRequireReceiver);
		}
		i++;
	}

	i = 0;
	while (i < hit_SendComand.Length) {
		if (hit_SendComand[i].target) {
			hit_SendComand[i].target.SendMessage(hit_SendComand[i].comand,SendMessageOptions.DontRequireReceiver);
		}
		i++;
	}
	//Destroy
	if (max_resist_point != -1.0f && !(resist_point > 0.0f) && is_alive == true) {
		StartCoroutine_Auto(Break(force));
	}
	}
	hResult.result = "hit";
}

private HitReceiverResult collision_hit_result;

public virtual void OnCollisionEnter(Collision collision) {
	Vector3 collision_force;
	collision_force = collision.relativeVelocity;
	if (collision.gameObject.GetComponent(typeof(Hardness))) {
		collision_force *= (collision.gameObject.GetComponent(typeof(Hardness)) as Hardness).hardness;
	}
	// A rigidbody lighter than mass 1 replaces the Hardness-scaled force with velocity times mass,
	// so light debris hits softly.
	if (collision.rigidbody && collision.rigidbody.mass < 1.0f) {
		collision_force = (collision.relativeVelocity) * collision.rigidbody.mass;
	}
	// Only the excess over 5 plus collisions_protection counts: an impact of 12 with protection 2
	// sends a force of magnitude 5 along the impact direction.
	if (( (collision_force).magnitude) > 5.0f + collisions_protection) {
		Debug.DrawLine(transform.position, transform.position + collision_force,Color.red,5.0f);
		SendHit(new UnityScript.Lang.Array(true, ((collision_force).magnitude - 5.0f - collisions_protection) * (collision_force).normalized, collision.contacts[0].point, collision.gameObject, collision_hit_result));
	}
}

public virtual void Kill() {
	Death("_");
}


/// <summary>
/// "vanish" removes the object with no triggers or effects; any other type breaks it with zero
/// force.
/// </summary>
public virtual void Death(string death_type) {
	if (is_alive == true) {
		if (death_type == "vanish") {
			UnityEngine.Object.Destroy(gameObject);
		} else {
			StartCoroutine_Auto(Break(Vector3.zero));
		}
	}
}

public virtual IEnumerator Break(Vector3 force) {
	// Cleared first so SendHit, Death and Trigger stop acting while the break finishes.
	is_alive = false;

	i = 0;
	while (i < break_trigger.Length) {
		if (break_trigger[i]) {
			break_trigger[i].SendMessage("Trigger",SendMessageOptions.DontRequireReceiver);
		}
		i++;
	}

	i = 0;
	while (i < break_SendComand.Length) {
		if (break_SendComand[i].target) {
			break_SendComand[i].target.SendMessage(break_SendComand[i].comand,SendMessageOptions.DontRequireReceiver);
		}
		i++;
	}
	//save unqiu (look at game.cs)
	if (string.IsNullOrEmpty(uniq) == false) {
		Game.relay.SaveUniq(uniq);
	}
	//delay to get hit events
	yield return new WaitForSeconds(0.01f);

	//Make more physical
	Rigidbody[] attach;
	// Each child rigidbody other than the root's own turns dynamic. If the root is simulated, the
	// child takes its motion; otherwise it takes the break force as velocity.
	attach = transform.GetComponentsInChildren(typeof(Rigidbody)) as Rigidbody[];
	if (attach != null) {
		i = 0;
		while (i < attach.Length) {
			if (attach[i] != gameObject.rigidbody) {
				attach[i].isKinematic = false;
				if (transform.rigidbody && transform.rigidbody.isKinematic == false) {
					attach[i].velocity = transform.rigidbody.velocity;
					attach[i].angularVelocity = transform.rigidbody.angularVelocity;
				} else {
					attach[i].velocity = force;
				}
				
			}
			i++;
		}
	}

	// This also reaches this script's own Trigger, which does nothing now that is_alive is false.
	transform.BroadcastMessage("Trigger",SendMessageOptions.DontRequireReceiver);

	if (break_effect) {
		// The effect receives the PhysHit owner when one exists and the force through Effect, and
		// its rigidbody moves the same way as the freed children.
		last_effect = UnityEngine.Object.Instantiate(break_effect, transform.position, transform.rotation) as GameObject;

		if (transform.GetComponent(typeof(PhysHit))) {
			last_effect.SendMessage("SetOwner",(transform.GetComponent(typeof(PhysHit)) as PhysHit).player_owner,SendMessageOptions.DontRequireReceiver);	
		}
		if (last_effect.GetComponent(typeof(Effect))) {
			(last_effect.GetComponent(typeof(Effect)) as Effect).effect(force);
		}

		if (last_effect.rigidbody) {
			if (transform.rigidbody && transform.rigidbody.isKinematic == false) {
				last_effect.rigidbody.velocity =  transform.rigidbody.velocity;
				last_effect.rigidbody.angularVelocity = transform.rigidbody.angularVelocity;
			} else {
				last_effect.rigidbody.velocity = force;
			}
		}
	}


	UnityEngine.Object.Destroy(gameObject);
}

public virtual void Trigger() {
	if (is_alive == true) {
		StartCoroutine_Auto(Break(Vector3.zero));
	}
}

private Vector3 firehit_force;

/// <summary>
/// Hits the object with a fixed force of 3 along z at its own position, through the same path
/// collisions use.
/// </summary>
public virtual void FireHit() {
	SendHit(new UnityScript.Lang.Array(true, firehit_force, transform.position, gameObject,collision_hit_result));
}

public virtual void Main() {
}

}
