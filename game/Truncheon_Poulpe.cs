/*
 * Melee strike for an entity driven by PoulpeIA, run as a small stage machine. Stage 1 waits until
 * the current target is within blunt_distance with a clear line, then plays the charge animation.
 * Stage 2 strikes after up to 0.2 seconds: it raycasts from lookat, lets a Hit_Receiver answer,
 * and applies an impact and a push unless the answer is dodge. Stages only advance while the
 * entity is in eye_hunt, alive, not imbalanced and not frozen. Initialize must run before Update,
 * because Update dereferences the two components it caches.
 */
using UnityEngine;

[System.Serializable]
public class Truncheon_Poulpe : MonoBehaviour {
	PoulpeIA root_script; //dependant de ça
	PoulpeHit poulpe_hit;

	int fire_stage;
	float fire_time; // to launch fire
	public int mask = 1;

	public AudioClip sound;

	public float blunt_force = 16; // force appliquée
	public float blunt_damage = 8;
	public GameObject blunt_impact;
	public float blunt_distance = 1.5f; // distance cac
	public float acton_freeze_after_blunt = 0.5f; // stun after fire


	public void Initialize () {
		root_script = GetComponent(typeof(PoulpeIA)) as PoulpeIA;
		poulpe_hit = GetComponent(typeof(PoulpeHit)) as PoulpeHit;
	}

	void Update () 
	{
		// Stage 0 becomes 1 on every frame it is seen, even when the activity conditions below
		// fail, so a strike can begin as soon as they hold.
		if (fire_stage == 0) { // repos
			fire_time=0; // imediat start fire
			fire_stage=1;
		}
		
		if (
			(root_script.state==(int)PoulpeIA.TETA.eye_hunt) //actif
			&& poulpe_hit.isalive
			&& ! poulpe_hit.imbalance
				&& ! (root_script.action_freeze_time>=Time.time) 
				&& ! (root_script.freeze_time>=Time.time)
			) 
			{
			RaycastHit hit;
			if (fire_stage == 1) { // trouver cible

				if (root_script.current_target) {
					// Its own position is flattened to z = 0 and raised 1.6, and the target is
					// raised 1, so the range compares points above both origins rather than the
					// origins themselves.
					if (Vector3.Distance(new Vector3(transform.position.x,transform.position.y,0)+new Vector3(0,1.6f,0),root_script.current_target.position+new Vector3(0,1,0)) < blunt_distance) // si a distance cac
					if (! Physics.Linecast(transform.position, root_script.current_target.position, Masks.ti[((int)Masks.T.obstacle_all)])) 
					{ //si vue sans obstacle
						{
						// Pushes Game.music_combat_time seven seconds ahead on each charge.
						Game.music_combat_time = Time.time + 7;
							fire_stage=2;
							root_script.Animes("charge", Vector3.zero);
							// The strike in stage 2 waits until fire_time, a random delay from 0
							// to 0.2 seconds after the charge starts.
							fire_time = Time.time + Random.value*0.2f; // tempo hesitation
						}

					}
			}

			}
			
			else if (fire_stage == 2) { //changement animation
				if (fire_time < Time.time) // stage imediat
				{
                    
						root_script.Animes("blunt", Vector3.zero); 

                        ((Sound)((GameObject)Instantiate(Game.relay.sound_object,this.transform.position, transform.rotation)).GetComponent(typeof(Sound))).Play(sound, 1, 0.8f + (Random.value ) * 0.4f); 
                    
				
					//exec
			
					if (Physics.Raycast (root_script.lookat.position,root_script.lookat.forward, out hit, blunt_distance, Masks.ti[mask])) { // trouver cible

						string blunt_message = "hit";
                        // Without a Hit_Receiver the message stays "hit", so a plain collider
                        // still gets the impact and full push.
                        if (hit.transform.GetComponent(typeof(Hit_Receiver)))
                            blunt_message = (hit.transform.GetComponent(typeof(Hit_Receiver)) as Hit_Receiver).Hit(false, blunt_damage*root_script.lookat.forward, hit.point ,gameObject);
						
						if (blunt_message != "dodge") {
							if (blunt_impact)
								Instantiate (blunt_impact, hit.point, transform.rotation );
							Game.relay.Impact (hit.collider.gameObject,blunt_damage*root_script.lookat.forward , hit.point);
							
							if (hit.rigidbody) {
								// On an active parry the push is split: half forward onto the
								// target and half back onto this body. Balance loses the full
								// blunt_force and the active_hit animation plays.
								if (blunt_message == "active_parry") {
									hit.rigidbody.AddForceAtPosition (blunt_force * 0.5f * root_script.lookat.forward + new Vector3 (0, 2, 0), hit.point, ForceMode.Impulse);
									rigidbody.AddForceAtPosition (blunt_force * -0.5f * root_script.lookat.forward + new Vector3 (0, 2, 0), hit.point, ForceMode.Impulse);
									
									poulpe_hit.balance -= blunt_force ; // punition
									root_script.Animes("active_hit", Vector3.zero);
									
								} else {
									hit.rigidbody.AddForceAtPosition (blunt_force * root_script.lookat.forward + new Vector3 (0, 2, 0), hit.point, ForceMode.Impulse);
								}
							}
						}
					}

					// The stage returns to 0 whether or not the raycast hit, so the next frame
					// starts looking for a target again.
					fire_stage=0;

					// Max keeps a longer freeze already set elsewhere; for example, a freeze
					// ending at now+2 stays when now+0.5 is computed.
					root_script.action_freeze_time = Mathf.Max (Time.time+acton_freeze_after_blunt, root_script.action_freeze_time); // gel d'action poulpe
				}
			}
			
			
		}

	}

	public void Stop () {
		fire_stage =0;
	}
}
