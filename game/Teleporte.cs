/*
 * Teleports non-kinematic rigidbodies that stay in this trigger to destination and launches them
 * with projection_force. In battle mode the launch happens at once. Otherwise, layer-8 objects
 * wait out a travel time as kinematic bodies, and when the first player enters, the other
 * Player-tagged objects are destroyed and respawned at the destination one by one. A Teleporte at
 * the destination is frozen briefly so it does not send the object straight back. tube_effect is
 * assigned only in Main.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class Teleporte : MonoBehaviour {
	public Transform destination;
	public float travel_time = 0.5f;
	public Vector3 projection_force;
	public bool once;
	public bool is_on = true;
	bool canTrigger = true;
	Game Game_local;
	int i;
	float freeze_teleporte;
	GameObject tube_effect;
	
	public virtual void Start () {
		renderer.enabled = false ;
		Game_local = (Game)GameObject.Find("Ent_Base").GetComponent(typeof(Game));
		if (!is_on){
			collider.enabled = false;
		}
	}
	public virtual void  OnTriggerStay ( Collider collid){
		// freeze_teleporte starts at 0, so this is open from the start until another teleporter
		// freezes it.
		if (is_on && freeze_teleporte < Time.time)
			if (canTrigger && collid.rigidbody != null && ! collid.rigidbody.isKinematic && collid.GetComponent(typeof(Box_creation)) == null){
			if (once){
				is_on = false;
				collider.enabled = false;
			}
			// Pour les robox
			if (!Game_local.battle) {
				if (collid.gameObject.layer == 8){
					(collid.GetComponent(typeof(Character_Control)) as Character_Control).balance = -1;
					StartCoroutine(TravelTime(collid.rigidbody));
					if (collid.gameObject == Game_local.players[0]){
						Trigger_Activator.Freeze();
						GameObject[] other_robox = GameObject.FindGameObjectsWithTag("Player");
						for (i = 0; i < other_robox.Length; i++){
							if (other_robox[i] != Game_local.players[0]){
								Destroy(other_robox[i]);
								// Each replacement waits its array index plus up to one random
								// second, so index 2 appears after 2 to 3 seconds.
								StartCoroutine(RoboxTravel(i));
							}
						}
					}
				}
			}
			// Pour la destination, si c'est un teleporte -> delay
			if (destination.GetComponent(typeof(Teleporte)) as Teleporte){
				(destination.GetComponent(typeof(Teleporte)) as Teleporte).freeze_teleporte = Time.time + 0.5f;
				// Outside battle the freeze also covers the travel: with travel_time 0.9 the
				// destination stays closed for 2.4 seconds.
				if (!Game_local.battle) (destination.GetComponent(typeof(Teleporte)) as Teleporte).freeze_teleporte += (travel_time+1);
			}
			collid.transform.position = destination.position;
			if (Game_local.battle) {
				// Keeps incoming speed along the force direction: force (10,0,0) and speed 5 give
				// (15,0,0).
				collid.rigidbody.velocity = projection_force + projection_force.normalized * collid.rigidbody.velocity.magnitude;
			}
			else if (!collid.rigidbody.isKinematic) {
				collid.rigidbody.velocity = projection_force;
				Instantiate(tube_effect, destination.position, destination.rotation);
			}
		}
	}
	public virtual void  OnDrawGizmosSelected (){
		if (destination){
			Gizmos.DrawLine(transform.position, destination.position);
			Debug.DrawLine(destination.position, destination.position+projection_force, Color.red);
		}
	}
	public virtual IEnumerator TravelTime( Rigidbody rigid ){
		rigid.isKinematic = true;
		// 0.009 s per unit of distance, so 100 units give 0.9 s; this overwrites the public
		// travel_time field.
		travel_time = Vector3.Distance(transform.position, destination.position)*0.009f;
		yield return new WaitForSeconds(travel_time);
		rigid.isKinematic = false;
		rigid.velocity = projection_force;
		GameObject last_effect = (GameObject)Instantiate(tube_effect, destination.position, destination.rotation);
		last_effect.transform.forward = projection_force.normalized;
	}
	public virtual IEnumerator RoboxTravel( float number ){
		yield return new WaitForSeconds(number + Random.value);
		GameObject last_robox = (GameObject)Instantiate(Resources.Load("Prefabs/Physics/Robox_wait_player"));
		last_robox.transform.position = destination.position;
		last_robox.rigidbody.velocity = projection_force + new Vector3(Random.value * 0.5f * 10, Random.value * 0.5f * 10, 0);
	}
	public virtual void  On (){
		is_on = true;
		collider.enabled = true;
	}
	public virtual void  Off (){
		is_on = false;
		collider.enabled = false;
	}
	public virtual void  Trigger (){
		this.On();
	}
	public virtual void  Main (){
		tube_effect = (GameObject)Resources.Load("Prefabs/Effects/Tube_effect");
	}
}
