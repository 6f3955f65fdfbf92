/*
 * Drives a creature's ranged and melee attacks through a small stage machine that Update advances
 * each frame. Initialize caches the PoulpeIA and PoulpeHit components on the same object, and
 * Update reads both, so Initialize runs first. Stage 1 polls the current target and chooses a
 * blunt strike or a laser volley by distance and reload timer. Stage 2 starts the Fire coroutine,
 * and stage 3 raycasts a melee hit. Each finished attack pushes PoulpeIA.action_freeze_time
 * forward, which keeps Update's outer check false until that time passes.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class Gun_Poulpe : MonoBehaviour {
	
		private PoulpeIA root_script;
		private PoulpeHit poulpe_hit;
		private int i;
	
		private int fire_stage; // 0 = none // 1 = charge // 2 = fire // 3 = blunt
		private float fire_time;
		private float reload_time;
	
		public GameObject laser;
		public GameObject attack_trigger;
		public float attack_trigger_frequency = 4;
		private float attack_trigger_timer;
		public int fire_number = 1;
		public float fire_interval = 0.2f;
		public float parent_fire_force = 3;
	
		public float reload_time_ = 2;
	
		public float blunt_force = 16;
		public float blunt_damage = 8;
		public GameObject blunt_impact;
		public float blunt_distance = 1.5f;
	
		
        public virtual void Initialize() {
      	
		 root_script = (PoulpeIA)gameObject.GetComponent(typeof(PoulpeIA));
			poulpe_hit = (PoulpeHit)gameObject.GetComponent(typeof(PoulpeHit));
			// The first shot waits reload_time_ plus 0 to 1 second of random jitter, which with
			// the default 2 is 2 to 3 seconds.
			reload_time = Time.time + reload_time_ + Random.value;
	
		}
	
      public virtual void  Update () {
	
			if (fire_stage == 0)
			{
				// Zeroing fire_time lets stage 1 test the target on the very next pass instead of
				// waiting.
				fire_time = 0;
				fire_stage = 1;
			}
			
			// Nothing advances while the creature is not hunting, dead, off balance or under
			// either freeze timer, so a pending stage waits rather than being dropped.
			if (root_script.state == (int)PoulpeIA.TETA.eye_hunt && poulpe_hit.isalive &&  poulpe_hit.imbalance == false 
				&& root_script.action_freeze_time < Time.time && root_script.freeze_time < Time.time)
			{
				if (attack_trigger && attack_trigger_timer < Time.time)
				{
					// attack_trigger gets the message at most once per attack_trigger_frequency
					// seconds (4 by default) while hunting.
					attack_trigger_timer = Time.time + attack_trigger_frequency;
					attack_trigger.SendMessage("Trigger", SendMessageOptions.DontRequireReceiver);
				}
			
				if (fire_stage == 1)
				{
					if (root_script.current_target && fire_time < Time.time)
					{
						// Range runs from the creature's position, with z dropped and raised by
						// 1.6, to the target raised by 1. The target must be within 25 units and
						// the obstacle linecast must be clear.
						float distance = Vector3.Distance(new Vector3(this.transform.position.x, this.transform.position.y, 0) + new Vector3(0, 1.6f, 0), root_script.current_target.position + new Vector3(0, 1, 0));
						if (distance < 25 && !Physics.Linecast(this.transform.position, root_script.current_target.position, Masks.ti[(int)Masks.T.obstacle_all]))
						{
							Game.music_combat_time = Time.time + 7;
							// Example with blunt_distance 1.5: at 1.2 the melee wind-up starts
							// with a 0 to 0.5 s delay; at 10 with the reload elapsed a shot is
							// queued 0.5 s out; at 10 while still reloading the check repeats in
							// 0.3 s.
							if (distance < blunt_distance)
							{
								fire_stage = 3;
								root_script.Animes("charge", Vector3.zero);
								fire_time = Time.time + Random.value * 0.5f ;
							}
							else if (reload_time < Time.time)
							{
								fire_stage = 2;
								fire_time = Time.time + 0.5f; 
							}
							else
							{
								fire_time = Time.time + 0.3f;
							}
						}
						else
						{
							// When the target is out of range or blocked, it is polled again only
							// after a second.
							fire_time = Time.time + 1;
						}
					}
				}
				else if (fire_stage == 2 && fire_time < Time.time)
				{
					StartCoroutine(Fire());
						fire_stage = 0;
						// The reload restarts when the volley begins, not when its last shot
						// leaves.
						reload_time = Time.time + reload_time_ + Random.value;
				}
				else if (fire_stage == 3 && fire_time < Time.time)
				{
					root_script.Animes("blunt", Vector3.zero);
					RaycastHit ray = new RaycastHit();

					// The melee ray starts at the lookat transform and reaches only blunt_distance
					// along its facing.
					if (Physics.Raycast(root_script.lookat.position, root_script.lookat.forward, out ray, blunt_distance, Masks.ti[1]))
					{
						string result = "hit";
						
						// A Hit_Receiver's string result decides the outcome; without one the hit
						// counts as a plain "hit".
						if ((ray.transform).GetComponent(typeof(Hit_Receiver)))
								result = ((Hit_Receiver)(ray.transform).GetComponent(typeof(Hit_Receiver))).Hit(false, blunt_damage * root_script.lookat.forward, ray.point, this.gameObject);

						// A "dodge" skips the impact effect, the relay notice and all forces.
						if (result != "dodge")
						{
							if (blunt_impact)
								Instantiate(blunt_impact, ray.point, this.transform.rotation);

							Game.relay.Impact(ray.collider.gameObject, blunt_damage * root_script.lookat.forward, ray.point);
							
							if (ray.rigidbody)
								if (result == "active_parry")
								{
									ray.rigidbody.AddForceAtPosition(blunt_force * 0.5f * root_script.lookat.forward + new Vector3(0, 2, 0), ray.point, ForceMode.Impulse);
									rigidbody.AddForceAtPosition(blunt_force * -0.5f * root_script.lookat.forward + new Vector3(0, 2, 0), ray.point, ForceMode.Impulse);
									poulpe_hit.balance -= blunt_force;
									root_script.Animes("active_hit", Vector3.zero);
								}
								else
								{							
									ray.rigidbody.AddForceAtPosition(blunt_force * root_script.lookat.forward + new Vector3(0, 2, 0), ray.point, ForceMode.Impulse);
								}	
						}
					}
					fire_stage = 0;
					// Mathf.Max keeps any longer freeze that is already set.
					root_script.action_freeze_time = Mathf.Max(Time.time + 1, root_script.action_freeze_time);
				}
			}	
	}
	
	 public virtual IEnumerator  Fire () {
			
			// The loop counter is the class field i, not a local.
			for( i = 0;  i < fire_number;  i++) {
				GameObject last_laser = (GameObject) Instantiate(laser, root_script.lookat.position, root_script.lookat.rotation);
		
				// A shot whose forward z is under 0.3 has that component removed, which flattens
				// its direction onto the XY plane.
				if (last_laser.transform.forward.z < 0.3f)
					last_laser.transform.forward = new Vector3(last_laser.transform.forward.x, last_laser.transform.forward.y, 0);
						
				// Recoil is applied opposite the facing, and only to a non-kinematic body.
				if (rigidbody && !rigidbody.isKinematic)
					rigidbody.AddForce(parent_fire_force * (root_script.lookat.forward * -1), ForceMode.Impulse);
						
				root_script.Animes("fire", Vector3.zero);
				// Each shot renews the one-second freeze, so Update stays paused through the whole
				// volley.
				root_script.action_freeze_time = Mathf.Max(Time.time + 1, root_script.action_freeze_time);

				
				// With fire_interval 0, every shot of the volley spawns in the same frame.
				if (fire_interval > 0)
					yield return new WaitForSeconds(fire_interval);
			}
		}
	
	
	
	   /// <summary>
	   /// This resets to stage 0, which Update turns straight into a fresh stage 1 with no delay.
	   /// </summary>
	   public virtual void  Stop () {
		fire_stage = 0;
	}
	

	
	
    public virtual void Main() {}
}
