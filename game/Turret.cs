/*
 * Turret that searches the team lists for the nearest visible enemy, turns smoothly toward it and
 * attacks. It fires laser bursts when laser is set, or runs an aspire-then-repulse grab when it
 * has only a parent_rigidbody. Update runs the search whenever the find timer expires, and fires
 * only on the other frames. FixedUpdate steers the aim and runs the grab. The grab pulls a hit
 * rigidbody and the parent toward each other until they are within 1 unit, holds the two together
 * for a one-second charge, then throws the object forward. fire_time, aspire_current_time,
 * repulse_current_time and repulse_object carry the state between these phases.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class Turret : MonoBehaviour {
	/// <summary>
	/// Index of the team list this turret never targets; the search scans lists 0 to 2 and skips
	/// this one.
	/// </summary>
	public int team =1;
	/// <summary>
	/// Fraction of the target direction blended into the aim on each physics step: 0 never turns
	/// and 1 snaps at once.
	/// </summary>
	public float percent_rot_speed; 
	private int i; // rep


	private int y;
	private Vector3 vector3buffer;


	public GameObject laser;
	public int fire_number =1; // laser per fire
	public float fire_interval = 0.2f; // time between fire_number instance
	public SendCmd[] fire_SendComand;

	public Rigidbody parent_rigidbody;
	public float parent_fire_force;

	public float rate; // time between two series
	private float fire_time;

	public bool limited_rot; // can't rotate down to  "follow" orientation to turret is not released 
	public bool is_on = true; // no complex activation
	
	public float find_frequency = 0.5f; // to increase performance

	public int find_mask; // line to raycast
	/// <summary>
	/// Search radius. With find_forward the sphere is centred find_distance ahead of the turret, so
	/// it reaches out to twice find_distance.
	/// </summary>
	public float find_distance = 5; // raycast dist (*2 if forward)
	public bool find_forward = true; // look also is visible VS look is near
	public bool reflex; // directly fire on spot

	private Transform target;
	private Vector3 current_target_direction;
	private Vector3 current_direction;
	private Transform start_direction;
	public float speed_anticipation =-1;

	public Transform death_vector;
	public float death_angle;
	public bool death_box;
	/// <summary>
	/// Copied at start from the parent's PhysHit; it stays -1 when there is none, and lasers are
	/// then not told an owner.
	/// </summary>
	private int player_owner = -1; // no related to destroy death_box (that's always good to destroy)

	float fixed_time;

	Vector3 find_direction;
	
	private float closest_distance;
	private float distance;

	//aspire
	public float aspire_time = 4;
	private float aspire_current_time;
	public float aspire_distance = 10;
	public float aspire_force = 5;
	public float aspire_drag_force=5;
	public int aspire_mask;
	//repulse
	public float repulse_force = 20;
	float repulse_current_time;
	Rigidbody repulse_object;

	RaycastHit aspire_hit;

	public ParticleSystem effect_aspire;
	public ParticleSystem effect_charge;
	public ParticleSystem effect_repulse;

	public float phys_rot =0; // esperance

	Vector3 aspire_object_velocity;
	Vector3 aspire_add_velocity;
	Vector3 parent_add_velocity;

    //temporary for get composate
    private Vector3 cur_vector;

	public GameObject deathbox_laser;


	void Start () {
		current_direction = transform.forward; // first must equal forward
		current_target_direction = transform.forward; // first must equal forward
		// A separate object under the same parent remembers the starting pose, so it moves with
		// the parent but not with this turret's turning. It supplies the idle direction, the
		// limited_rot search direction and the LookAt up vector.
		start_direction = new GameObject(name+"_state_direction").transform;
		start_direction.parent = transform.parent;
		start_direction.position = transform.position;
		start_direction.rotation = transform.rotation;

		if (parent_rigidbody) // tir sur le bon joueur
			if (parent_rigidbody.GetComponent(typeof(PhysHit)))
				player_owner = (parent_rigidbody.GetComponent(typeof(PhysHit)) as PhysHit).player_owner;
	}

	void Update () {
		if (is_on) 
		if (fixed_time < Time.time) { // searching enemi
			//on récupère les entité en vue 
			
			fixed_time = Time.time + find_frequency;
			if (! limited_rot)
				find_direction = transform.forward;
			else
				find_direction = start_direction.forward;

			// Inside the death angle the target is dropped without a new search; the next search
			// waits another find_frequency.
			if (death_vector && target && Vector3.Angle(transform.forward, death_vector.forward) < death_angle) {
				target = null;
			} else if (! target || target.tag == "Untagged" // grce au OR deffectué il n'y a pas d'erreur possible
			    || (Vector3.Distance (find_forward ? transform.position+find_direction*find_distance : transform.position, target.transform.position) > find_distance)
			    || (Physics.Linecast(transform.position, target.transform.position, Masks.ti[find_mask]))
			    ) {
				target = null;
				closest_distance = find_distance;
			// Keeps the closest enemy with a clear line. closest_distance starts at find_distance,
			// so anything farther is never chosen.
			for (y=0; y<3; y+=1) {
			if (y!=team) {
			for (i=0; i < Game.relay.team[y].list.Count; i+=1) 
			 if (Game.relay.team[y].list[i])
			{
					if (find_forward)
						distance=Vector3.Distance(Game.relay.team[y].list[i].position, transform.position+find_direction*find_distance);
					else
						distance=Vector3.Distance(Game.relay.team[y].list[i].position, transform.position);
					if (distance < closest_distance)
					if (! Physics.Linecast(transform.position, Game.relay.team[y].list[i].position, Masks.ti[find_mask]))
					{ // no wall
						closest_distance =distance;
						target = Game.relay.team[y].list[i];
						
						// Without reflex, each candidate accepted during the scan pushes the first
						// shot at least one second away.
						if (! reflex) // wait after find
							fire_time = Mathf.Max (fire_time, Time.time+1 );
					}
				}
			 }
			}
		}
		}else if (target && fire_time < Time.time) 
{

			// Firing only happens in frames where the search timer has not expired, and only when
			// there is a target and fire_time has passed.
			if (laser) {
				
				fire_time = Time.time + rate;
				StartCoroutine(Fire());
			}else if (parent_rigidbody) { // aspire puis repulse
				
				// With no laser, nothing is shot here: the aspire window opens for aspire_time,
				// and the next attack waits for that window plus rate.
				fire_time = Time.time + rate + aspire_time;
				
				aspire_current_time = Time.time + aspire_time;
				
			}
			
			Game.SendCMD (fire_SendComand);
	
	} // end is_on
	
	} // update
	

	void FixedUpdate () {
		if (is_on) {
			// While a repulse is charging, retargeting is skipped, so the random direction chosen
			// at the switch is kept.
			if (! (repulse_current_time >= Time.time)) // not while repulse time
			{// summoning system
				if (target) {
					if (speed_anticipation>0 &&  target.rigidbody)
								{
							cur_vector = target.position - transform.position;
							// Leads the target by its velocity scaled with distance. For example,
							// at 10 units with speed_anticipation 0.05, the aim point is half a
							// second of target motion ahead.
							current_target_direction = (target.rigidbody.velocity * (cur_vector.magnitude*speed_anticipation)+ cur_vector).normalized;
					}else
					current_target_direction = (target.position - transform.position).normalized;
				}else
					current_target_direction = start_direction.forward;
			}
			
			// Linear blend that is not normalised. For example, with percent 0.1, (0,0,1) toward
			// (1,0,0) gives (0.1,0,0.9); LookAt only uses its direction.
			current_direction = current_direction * (1-percent_rot_speed) + (current_target_direction * percent_rot_speed);
			
			if (phys_rot>0) // factor
				if (parent_rigidbody)
					current_direction += (parent_rigidbody.GetPointVelocity(transform.position+transform.forward) - parent_rigidbody.velocity) * Time.fixedDeltaTime;
			
			transform.LookAt (transform.position + current_direction, start_direction.up);
			
			
			if (aspire_current_time > Time.time) { // aspire mode
				if (effect_aspire)
				if (! effect_aspire.isPlaying)
					effect_aspire.Play ();
				
				if (Physics.Raycast (transform.position, transform.forward, out aspire_hit, aspire_distance, Masks.ti[aspire_mask])
					 && aspire_hit.rigidbody)
				if (! aspire_hit.rigidbody.isKinematic)
				if (aspire_hit.rigidbody != parent_rigidbody) {
					aspire_object_velocity = aspire_hit.rigidbody.GetPointVelocity (aspire_hit.point);
					// Drives the hit object's velocity toward the parent's velocity plus a pull of
					// aspire_drag_force back along the aim, scaled by aspire_force. For example,
					// with both at rest and both values at 5, that is a change of 25 toward the
					// turret each step.
					aspire_add_velocity = ((parent_rigidbody.velocity+(-transform.forward*aspire_drag_force))-aspire_object_velocity)*aspire_force;
					aspire_hit.rigidbody.AddForceAtPosition (aspire_add_velocity, aspire_hit.point, ForceMode.VelocityChange); // linear
					
					if (aspire_hit.collider.GetComponent(typeof(Hit_Receiver)))
					StartCoroutine(((Hit_Receiver)aspire_hit.collider.GetComponent(typeof(Hit_Receiver))).FrictionOff(0.1f));
					
					
					// The parent is also nudged toward the object's velocity, at a fifth of the
					// same factor.
					parent_add_velocity = (aspire_object_velocity-parent_rigidbody.velocity)*aspire_force;
					parent_rigidbody.AddForce (parent_add_velocity*0.2f, ForceMode.VelocityChange);
					
					// Once the object is within 1 unit, aspiring ends and the one-second charge
					// begins, holding this object for the repulse.
					if (aspire_hit.distance < 1) // distance mini
					{ // switch to repulse
						
						aspire_current_time = 0; // end aspire mode
						repulse_object = aspire_hit.rigidbody;
						
						// Sets the aim sideways by a random amount from -5 to 5 and down by 1, and
						// keeps it while charging.
						current_target_direction.Set ((Random.value-0.5f)*(10), -1, 0);
						
						if (effect_charge)
							effect_charge.Play ();
						
						// The next attack waits for the one-second charge plus rate.
						fire_time = Time.time + 1 + rate;
						repulse_current_time = Time.time + 1; // charging
					}
				}
			}else { // pas ascire
				if (effect_aspire)
				if (effect_aspire.isPlaying)
					effect_aspire.Stop ();
			}
			
			if (repulse_object) {
				
				// When the charge time has passed, the object is thrown forward with repulse_force
				// and the parent recoils with half of it. repulse_object is then cleared, so this
				// runs once.
				if (! (repulse_current_time >= Time.time)) {
					if (effect_repulse)
						effect_repulse.Play ();
					
					if (repulse_object.GetComponent(typeof(Hit_Receiver))) {
                        StartCoroutine(((Hit_Receiver)repulse_object.GetComponent(typeof(Hit_Receiver))).Imbalance(40));
                        StartCoroutine(((Hit_Receiver)repulse_object.GetComponent(typeof(Hit_Receiver))).FrictionOff(1));
					}
					
					// The force is applied at the last aspire hit point, which was stored before
					// the switch.
					repulse_object.AddForceAtPosition (repulse_force * transform.forward, aspire_hit.point, ForceMode.Impulse);
					parent_rigidbody.AddForceAtPosition (repulse_force * -0.5f * transform.forward, transform.position, ForceMode.Impulse);
					repulse_object = null;
				}else if (! (repulse_current_time <= Time.time)) {
					if (repulse_object.GetComponent(typeof(Hit_Receiver))) {
                        StartCoroutine(((Hit_Receiver)repulse_object.GetComponent(typeof(Hit_Receiver))).Imbalance(1));
                        StartCoroutine(((Hit_Receiver)repulse_object.GetComponent(typeof(Hit_Receiver))).FrictionOff(0.1f));
					}
					repulse_object.AddForce ((parent_rigidbody.velocity-repulse_object.velocity) *0.5f, ForceMode.VelocityChange);
					parent_rigidbody.AddForce ((repulse_object.velocity-parent_rigidbody.velocity)*0.5f, ForceMode.VelocityChange); //atraction
				}
			}
			
			
		}
	} //fixedupdate

	
	public IEnumerator Fire () {
		
		// Spawns fire_number shots, each with the owner broadcast and a recoil impulse on the
		// parent. It waits fire_interval after each shot, including the last one.
		for (f=0; f < fire_number; f+=1) {
			if (death_box)
				last_laser = (Instantiate(deathbox_laser, transform.position, transform.rotation) as GameObject);
			else
				last_laser = (Instantiate(laser, transform.position, transform.rotation) as GameObject);

			if (player_owner != -1) // to disable self bot
				last_laser.BroadcastMessage ("SetOwner", player_owner, SendMessageOptions.DontRequireReceiver);
	
			if (parent_rigidbody)
				parent_rigidbody.AddForceAtPosition (transform.forward * (-1) * parent_fire_force, transform.position, ForceMode.Impulse);
			
			if (fire_interval > 0)
				yield return new WaitForSeconds(fire_interval); //multiple fire
		}
	}
	

	private int f;
	private GameObject last_laser;
	

	
	public void Kill () {
		Destroy (gameObject);
	}

	public void On () {
		is_on=true;
	}
	
	public void Off () {
		is_on=false;
	}
	
	void OnDrawGizmosSelected()
	{
		if (find_forward)
			Gizmos.DrawWireSphere (transform.position+transform.forward*find_distance, find_distance);
		else
			Gizmos.DrawWireSphere (transform.position, find_distance);
		
		Game.DrawCMD (fire_SendComand, transform);
	}
}
