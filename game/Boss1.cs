/*
 * Runs a boss enemy as a state machine driven by the integer `state`, which Update and FixedUpdate
 * both read and advance. Every half second Update handles choosing a target, reaching with a hand,
 * deciding on the suction attack and the timed stun steps. Each physics step FixedUpdate steers
 * the body toward the `direction` transform, carries and throws or slams a grabbed target, runs
 * the suction pull and the spit or jump, and moves the boss along x. LightColor starts a colour
 * fade that Update applies while alive, and Kill shuts everything down and destroys this
 * component.
 */
using UnityEngine;

[System.Serializable]
public class Boss1 : MonoBehaviour {
	
	public Transform direction;
	/// <summary>
	/// Until this time FixedUpdate neither re-aims `direction` at the target nor turns it when
	/// idle, so attack poses keep their tilt.
	/// </summary>
	private float direction_freeze_time;
	public float rot_force = 3;
	/// <summary>
	/// rot_force rescaled for the physics step length and multiplied by rot_scale, which is 1
	/// normally and 3 after the stun.
	/// </summary>
	private float rot_force_current;
	private float rot_scale;
	
	public GameObject glass;
	public GameObject glass_break;
	public Collider button;
	public bool battle;
	public GameObject light_model;
	public Light light_;
	
	public GameObject[] hand;
	public Transform[] hand_ctrl;
	public Animation[] hand_anime;
	public float add_gravity;
	public ParticleSystem aspire_effect;
	public ParticleSystem lightning_effect;
	public Vector2 max_position;

	private int i;
	private int y;
	private int current_hand;
	/// <summary>
	/// 0 reset, 1 search, 2-3 reach, 4-6 throw, 7-8 slam, 9 suction decision, 10-12 suction, 13-15
	/// stun, flail and jump.
	/// </summary>
	public int state;
	private float state_time;
	private bool is_alive = true;
	private Transform current_target;
	
	public GameObject turret;
	/// <summary>
	/// Grows on every failed or declined attack (+1, +3 or +8); above 20 it allows the suction
	/// attack, which resets it to 0.
	/// </summary>
	private int nervousness;
	
	public AudioClip death_sound;
	
	public int team = 1;
	
	private Hit_Receiver hit_receiver_buffer;
	
	/// <summary>
	/// Next time Update's state logic may run; it is pushed 0.5 s ahead on each run.
	/// </summary>
	private float fixed_time;
	
	private int rando_move;
	
	private Vector3 vector3buffer;
	private Vector3 force_up;
	private Vector3 force_right;
	
	private Vector3 slam_push = new Vector3(0,-5,0);
	
	/// <summary>
	/// Earliest time the idle branch at the end of FixedUpdate may turn or re-aim `direction`.
	/// </summary>
	private float boring_time;
	
	/// <summary>
	/// current_color moves from last_color to new_color over one second, counted from
	/// color_transition.
	/// </summary>
	private Color current_color = Color.red;
	private Color last_color = Color.red;
	private Color new_color = Color.red;
	private float color_transition;
	
	public virtual void Start () {

		// Without an assigned reference, a new empty object serves as the steering target.
		if (!direction)
			direction = new GameObject(name + "ref").transform;
		
		// An unset (zero) range becomes -9999..9999; x holds the lowest and y the highest allowed
		// x position.
		if(max_position.magnitude == 0)
			max_position = new Vector2(-9999,9999);
		
	}
	
	public virtual void Update () {

		if (fixed_time < Time.time) {
			fixed_time = Time.time + 0.5F;
			
			// This is a separate if rather than an else branch, so a reset falls straight into the
			// state 1 search in the same tick. Repeat alternates hands: 0 becomes 1, and 1 becomes
			// 0.
			if (state == 0) {
				
				current_target = null;
				current_hand = (int) Mathf.Repeat (current_hand + 1, 2);
				Hand_pose (0, 0);
				Hand_pose (1, 0);
				aspire_effect.Stop ();
				aspire_effect.audio.Stop ();
				rot_scale = 1;
				LightColor (Color.red);
				lightning_effect.Stop ();
				turret.SendMessage("On", SendMessageOptions.DontRequireReceiver);
				state = 1;
				
			}
			
			if (state == 1) {

				// Starts at 30, so only candidates closer than 30 units can be picked, and each
				// pick shrinks the radius to that candidate's distance.
				float distance_buffer_min = 30;

				// Searches teams 0 to 2 except this boss's own team, keeping the nearest live
				// entry that is in front, has no obstacle on the line and has a non-kinematic
				// rigidbody.
				for (y = 0; y < 3; y++) 
				if (y != team)
				for (i = 0; i < Game.relay.team[y].list.Count; i++)
				if (Game.relay.team[y].list[i]) {
					
					float distance_buffer = Vector3.Distance (transform.position, Game.relay.team[y].list[i].position);
					
					if (distance_buffer < distance_buffer_min)
					if (Vector3.Angle (transform.forward, Game.relay.team[y].list[i].position - transform.position) < 90)
					if (!Physics.Linecast (transform.position, Game.relay.team[y].list[i].position, Masks.ti[(int)Masks.T.obstacle_all]))
					if (!Game.relay.team[y].list[i].rigidbody.isKinematic) {
						
						distance_buffer_min = distance_buffer;
						current_target = Game.relay.team[y].list[i];
						
					}
					
				}
				
				// With no target the state stays 1 and the search repeats on the next tick.
				if (current_target) {
					
					Game.music_boss_time = Time.time + 14;
					
					if (distance_buffer_min == 30)
						state = 0;
					
					else if (Vector3.Distance (current_target.position, ((Ik_v3)hand[current_hand].GetComponent (typeof(Ik_v3))).look_at.position) < (((Ik_v3)hand[current_hand].GetComponent (typeof(Ik_v3))).max_distance * 1.5F)) {
						Hand_pose (current_hand, 1);
						direction_freeze_time = Mathf.Max (Time.time + 1, direction_freeze_time);
						state_time = Time.time + 0.7F;
						state = 2;
					} else {
						nervousness++;
						state = 9;
					}
				}
			} else if (state == 2 && state_time < Time.time)
			if (current_target && Vector3.Distance (current_target.position, ((Ik_v3)hand[current_hand].GetComponent (typeof(Ik_v3))).look_at.position) < (((Ik_v3)hand[current_hand].GetComponent (typeof(Ik_v3))).max_distance * 1.3F)) {
				Debug.DrawLine(transform.position, transform.position + (transform.forward + new Vector3(0,0.4F,0)).normalized * 10, Color.red, 5);
				// The target must lie within 90 degrees of the forward axis tilted up by 0.4; the
				// debug line shows that axis for 5 s.
				if (Vector3.Angle (transform.forward + new Vector3 (0, 0.4F, 0), current_target.position - transform.position) < 90) {
					hand_ctrl [current_hand].transform.position = current_target.position;
					state_time = Time.time + 0.5F;
					state = 3;
				} else 
					state = 0;
			} else {
				hand_anime [current_hand].Play ("close");
				nervousness += 3;
				state = 9;
			}
			
			else if (state == 9)
			if (current_target && nervousness > 20 &&
			    Vector3.Distance (aspire_effect.transform.position + aspire_effect.transform.forward * 15, current_target.position) < 16) {
				nervousness = 0;
				Hand_pose (0, 2);
				Hand_pose (1, 2);
				direction_freeze_time = Time.time + 2.2F;
				// Keeps x, lifts the heading to 0.4 and holds it 2.2 s, so the mouth points up
				// while the hands rise.
				direction.forward = new Vector3 (direction.forward.x, 0.4F, -0.1F).normalized;
				state_time = Time.time + 2;
				state = 10;
			} else {
				nervousness++;
				state = 0;
			} else if (state == 10 && state_time < Time.time) {
				// Suction runs 3 s; FixedUpdate pulls objects in during state 11 and can leave it
				// early for 12 or 13.
				aspire_effect.Play ();
				aspire_effect.audio.Play ();
				LightColor (Color.white);
				state_time = Time.time + 3;
				state = 11;
			} else if (state == 11 && state_time < Time.time) {

				hand_anime [0].Play ("close");
				hand_anime [1].Play ("close");
				state = 0;
			} else if (state == 13) {
				
				Hand_pose (0, 3);
				Hand_pose (1, 3);
				
				if (state_time < Time.time) {
					rot_scale = 3;
					state = 14;
					state_time = Time.time + 0.5F;
				}
				
			}
			
		}
		
		if (is_alive) {
			
			// The lerp factor is seconds since LightColor, clamped at 1; 0.25 s after a change the
			// colour is a quarter of the way.
			current_color = Color.Lerp (last_color, new_color, Time.time - color_transition);
			light_model.renderer.material.SetColor ("_TintColor", current_color);
			light_.color = current_color;
			
		} else {
			
			light_model.renderer.material.SetColor ("_TintColor", Color.black);
			light_.color = Color.black;
			
		}
		
	}
	
	public virtual void FixedUpdate () {
		
		rigidbody.AddForce (0, add_gravity, 0);
		
		// With a 0.01 s physics step the force is half of rot_force, so steering stays the same
		// per second.
		rot_force_current = rot_force * (Time.fixedDeltaTime / 0.02F);
		
		// Opposite forces at points one unit above and below the centre make a torque that turns
		// transform.up toward direction.up with no net push; the right-axis pair below works the
		// same way.
		force_up = (direction.up - transform.up) * (rot_force_current  * rot_scale);
		rigidbody.AddForceAtPosition (force_up, transform.position + transform.up, ForceMode.Acceleration);
		rigidbody.AddForceAtPosition (-force_up, transform.position - transform.up, ForceMode.Acceleration);
		
		force_right = (direction.right - transform.right) * (rot_force_current  * rot_scale);
		rigidbody.AddForceAtPosition (force_right, transform.position + transform.right, ForceMode.Acceleration);
		rigidbody.AddForceAtPosition (-force_right, transform.position - transform.right, ForceMode.Acceleration);

		if (state == 3) {
			
			// Flattens the reach point onto z = 0.
			hand_ctrl[current_hand].transform.position = new Vector3 (hand_ctrl[current_hand].transform.position.x, hand_ctrl[current_hand].transform.position.y , 0);
	
			// Missing for 0.5 s closes the hand, but a catch found in the same step below
			// overrides the state to 4 or 7.
			if (state_time < Time.time) {
				hand_anime [current_hand].Play ("close");
				nervousness += 8;
				state = 9;
			}
			
			if (current_target)
			if (Vector3.Distance (hand [current_hand].transform.position, current_target.position) < 2) {
				
				hand_anime [current_hand].Play ("close");
				// On a catch the hand snaps onto the target and its controller moves up and ahead
				// in local space. Random.Range with ints returns 0 or 1, so throw and slam are
				// equally likely.
				vector3buffer.Set(0,10,10);
				hand_ctrl [current_hand].transform.localPosition = vector3buffer;
				hand [current_hand].transform.position = current_target.position;
				direction_freeze_time = Mathf.Max (Time.time + 1, direction_freeze_time);
				state_time = Time.time + 0.3F;
				rando_move = Random.Range(0,2);
				
				if (rando_move == 0)
					state = 4;
				
				else if (rando_move == 1) {
					state_time = Time.time + 0.5F;
					state = 7;
				}
			}

		}
		
		// While holding, the hand and target velocities are averaged, then the target gets the
		// hand's velocity plus its offset to the hand. A 1-unit gap adds 1 unit/s toward it.
		if (state > 3 && state < 9) {
			
			if (!current_target)
				state = 0;
			
			else {
				hand[current_hand].rigidbody.velocity = (hand[current_hand].rigidbody.velocity + current_target.rigidbody.velocity) * 0.5F;
				current_target.rigidbody.velocity = hand[current_hand].rigidbody.velocity + (hand[current_hand].transform.position - current_target.position);
				
				// The throw and slam pushes are added each step during the 0.2 s before states 6
				// and 8 end.
				if (state == 6) {
					
					hand[current_hand].rigidbody.velocity = hand[current_hand].rigidbody.velocity + (direction.forward + new Vector3(0,-0.5F,0)) * 5;
					current_target.rigidbody.velocity = current_target.rigidbody.velocity + (direction.forward + new Vector3(0,-0.5F,0)) * 5;
					
				}
				
				if (state == 8) {
					
					hand[current_hand].rigidbody.velocity = hand[current_hand].rigidbody.velocity + slam_push;
					current_target.rigidbody.velocity = current_target.rigidbody.velocity + slam_push;
					
				}
			}
		}
		
		// The throw swings the controller back (0,8,-3) for 0.3 s, then forward (0,8,10) while the
		// target is unbalanced, and plays "trow" 0.2 s later.
		if (state == 4 && state_time < Time.time) {

			vector3buffer.Set(0,8,-3);
			hand_ctrl [current_hand].transform.localPosition = vector3buffer;
			state_time = Time.time + 0.3F;
			state = 5;
			
		}
		
		else if (state == 5 && state_time < Time.time) {
			
			vector3buffer.Set(0,8,10);
			hand_ctrl [current_hand].transform.localPosition = vector3buffer;
			hit_receiver_buffer = (Hit_Receiver) current_target.GetComponent (typeof(Hit_Receiver));

			if (hit_receiver_buffer)
				StartCoroutine (hit_receiver_buffer.Imbalance (100));
			
			state_time = Time.time + 0.2F;
			state = 6;
			
		} else if (state == 6 && state_time < Time.time) {
			
			hand_anime [current_hand].Play ("trow");
			state = 0;
			
		} else if (state == 7 && state_time < Time.time) {
			
			// The slam drives the controller below and ahead (0,-4,7), then plays "trow" and goes
			// to the suction decision.
			vector3buffer.Set(0,-4,7);
			hand_ctrl [current_hand].transform.localPosition = vector3buffer;
			hit_receiver_buffer = (Hit_Receiver) current_target.GetComponent (typeof(Hit_Receiver));
			
			if (hit_receiver_buffer)
			StartCoroutine (hit_receiver_buffer.Imbalance (100));
			
			state_time = Time.time + 0.2F;
			state = 8;
			
		} else if (state == 8 && state_time < Time.time) {
			
			hand_anime [current_hand].Play ("trow");
			state = 9;
			
		} else if (state == 11) {

			// Bodies within 10 units of a point 9 units ahead of the mouth are pulled, skipping
			// the boss and its glass. A negative explosion force draws them toward the mouth.
			Collider[] colliders_buffer = Physics.OverlapSphere (aspire_effect.transform.position + aspire_effect.transform.forward * 9, 10, Masks.ti[3]);

			for (i = 0; i < colliders_buffer.Length; i++) if (colliders_buffer[i].rigidbody)
				if (colliders_buffer[i].gameObject != gameObject)
				if (colliders_buffer[i].gameObject != glass) {
					hit_receiver_buffer = (Hit_Receiver) colliders_buffer[i].gameObject.GetComponent (typeof(Hit_Receiver));
					
					if (hit_receiver_buffer)
						StartCoroutine (hit_receiver_buffer.FrictionOff (0.1F));
					
					colliders_buffer[i].rigidbody.AddExplosionForce (-2, aspire_effect.transform.position, 20, 1, ForceMode.Acceleration);

					// Within 1.5 units a Character_Control is caught and held (state 12). Other
					// bodies get a Move_Transition toward the mouth, and those on layers 0, 11 or
					// 12 also stun the boss. The loop goes on, so a later collider can still
					// change the state.
					if (Vector3.Distance (aspire_effect.transform.position, colliders_buffer[i].transform.position) < 1.5F) {
						
						if (colliders_buffer[i].GetComponent (typeof(Character_Control)) as Character_Control) {
							
							current_target = colliders_buffer[i].transform;
							direction_freeze_time = Time.time + 1.2F;
							direction.forward = new Vector3 (direction.forward.x, 0.8F, -0.1F).normalized;
							aspire_effect.Stop ();
							aspire_effect.audio.Stop ();
							LightColor (Color.red);
							state_time = Time.time + 1;
							state = 12;
							
						} else {
							
							if (colliders_buffer[i].gameObject.layer == 0 || colliders_buffer[i].gameObject.layer == 11 || colliders_buffer[i].gameObject.layer == 12) {
								
								aspire_effect.Stop ();
								aspire_effect.audio.Stop ();
								LightColor (Color.black);
								lightning_effect.Play ();
								turret.SendMessage("Off", SendMessageOptions.DontRequireReceiver);
								direction.forward = new Vector3 (direction.forward.x, 0, -0.1F).normalized;
								direction_freeze_time = Time.time + 3;
								state_time = Time.time + 2;
								state = 13;
								
							}
							
							(colliders_buffer[i].gameObject.AddComponent (typeof(Move_Transition)) as Move_Transition).Transfere (colliders_buffer[i].transform.position, aspire_effect.transform, colliders_buffer[i].rigidbody.velocity * 0.3F);

						}
						
					}

				}
			
		} else if (state == 12) {
			
			// For one second, the target's velocity follows the mouth. Then it is launched
			// forward, the boss recoils backward and the camera shakes. A target that is gone ends
			// the hold.
			if (current_target && current_target.rigidbody && state_time < Time.time) {

				rigidbody.AddForce (aspire_effect.transform.forward * -20, ForceMode.Acceleration);
				current_target.rigidbody.AddForce (aspire_effect.transform.forward * 50, ForceMode.Acceleration);
				StartCoroutine (((Hit_Receiver) current_target.GetComponent (typeof(Hit_Receiver))).Imbalance (30));
				StartCoroutine (((Hit_Receiver) current_target.GetComponent (typeof(Hit_Receiver))).FrictionOff (0.7F));
				
				Instantiate (Resources.Load ("Prefabs/Effects/boss1fire"), aspire_effect.transform.position, aspire_effect.transform.rotation);
				Game.relay.camera_shake_force = 400;
				Game.relay.camera_shake_time = Time.time + 0.5F;
				
				state = 0;

			} else if (current_target && current_target.rigidbody)
				current_target.rigidbody.velocity = rigidbody.velocity + (aspire_effect.transform.position - current_target.position) * 5;
			else
				state = 0;

		} else if (state == 14) {
			
			// For 0.5 s a plain downward force is applied, then an acceleration jump of 300 up
			// plus 100 times the facing x, followed by a 6 s wait.
			rigidbody.AddForce (0, -300, 0);
			
			if (state_time < Time.time) {
				
				rigidbody.AddForce (direction.forward.x * 100, 300, 0, ForceMode.Acceleration);
				direction_freeze_time = Time.time + 6;
				state_time = Time.time + 6;
				state = 15;
				
			}
			
		}  else if (state == 15 && state_time < Time.time) {
			
			state = 0;
			
		}
		
		// Only the x offset to the target sets the heading. Outside the x range the boss is nudged
		// back inward; inside it, it pushes forward while 10 to 40 units away and moving slower
		// than 3 along its facing.
		if (current_target) {
			
			if (direction_freeze_time < Time.time)
				direction.forward = new Vector3(current_target.position.x - transform.position.x, 0, -0.1F).normalized;
			
			if (transform.position.x < max_position.x)
					rigidbody.AddForce (0.5F, 0, 0, ForceMode.Acceleration);
			
			else if (transform.position.x > max_position.y)
					rigidbody.AddForce (-0.5F, 0, 0, ForceMode.Acceleration);
			
			else {
				
				float distance_buffer = Vector3.Distance(current_target.position, transform.position);
				
				if (distance_buffer < 40)
				if (distance_buffer > 10)
				if (rigidbody.velocity.x * direction.forward.x < 3)
					rigidbody.AddForce (direction.forward * 7, ForceMode.Acceleration);
				
			}
			
			// After losing the target, idle turning waits 3 s.
			boring_time = Time.time + 3;

		} else if (Game.relay.battle && direction_freeze_time < Time.time && boring_time < Time.time) {
			
			direction.forward = new Vector3(direction.forward.x * -1, 0, -0.1F).normalized;
			boring_time = Time.time + 5;
			
		} else  if (!Game.relay.battle && direction_freeze_time < Time.time && boring_time < Time.time) {
			
			direction.forward = new Vector3(Game.relay.players[0].transform.position.x - transform.position.x, 0, -0.1F).normalized;
			boring_time = Time.time + 3;
			
		}
	}
	
	/// <summary>
	/// Hand 1 sits at x = +5 and any other index at -5. Each pose reparents the controller to the
	/// boss so the local position is in boss space; an unknown pose does nothing.
	/// </summary>
	public virtual void Hand_pose (int hd, int pose) {
		float side;
		if (hd == 1)
			side = 5;
		else
			side = -5;
		
		if (pose == 0) {
			hand_ctrl [hd].transform.parent = transform;
			hand_ctrl [hd].transform.localPosition = new Vector3 (side, 2, 7);
			hand_anime [hd].CrossFade ("idle", 0.5F);
		} else if (pose == 1) {
			hand_ctrl [hd].transform.parent = transform;
			hand_ctrl [hd].transform.localPosition = new Vector3 (side, 4, 6);
			hand_anime [hd].Play ("open");
		} else if (pose == 2) {
			hand_ctrl [hd].transform.parent = transform;
			hand_ctrl [hd].transform.localPosition = new Vector3 (side, 7, 3);
			hand_anime [hd].Play ("open");
		} else if (pose == 3) {
			hand_ctrl [hd].transform.parent = transform;
			// Flail pose: height is random between 0 and 6, depth between 3 and 9, and the idle or
			// open blend is picked at random.
			hand_ctrl [hd].transform.localPosition = new Vector3 (side, Random.value * 6, 3 + Random.value * 6);
			if (Random.value > 0.5F)
				hand_anime [hd].CrossFade ("idle", 0.5F);
			else
				hand_anime [hd].CrossFade ("open", 0.3F);
		}
	}
	
	/// <summary>
	/// Each call spawns a new particle instance as a child, placed and tilted at the glass.
	/// </summary>
	public virtual void GlassBreak () {
		
		GameObject instance = (GameObject) Object.Instantiate (glass_break);
		instance.transform.parent = transform;
		instance.transform.localPosition = new Vector3 (0, 1.6F, -0.6F);
		instance.transform.localEulerAngles = new Vector3 (-130, 0, 0);
		instance.particleSystem.Play ();
		
	}
	
	public virtual void Kill () {
		
		// is_alive makes repeat calls do nothing.
		if (is_alive) {
			
			is_alive = false;
			
			if (Game.relay.SaveUniq ("boss1"))
				Game.relay.GotLeg (5);
			
			Game.music_boss_time = 0;
			((Sound) ((GameObject) Instantiate (Game.relay.sound_object, transform.position, transform.rotation)).GetComponent (typeof(Sound))).Play (death_sound, 1, 1);
			
			hand_anime [0].Play ("open");
			hand_anime [1].Play ("open");
			aspire_effect.Stop ();
			aspire_effect.audio.Stop ();
			LightColor (Color.black);
			// Blackened here directly because destroying this component below stops Update from
			// fading the light.
			light_model.renderer.material.SetColor ("_TintColor", Color.black);
			light_.color = Color.black;
			lightning_effect.Play ();
			turret.SendMessage("Off", SendMessageOptions.DontRequireReceiver);
			StartCoroutine (Game.relay.SearchLevel (5));
			
			// Sends IsPhys to this object and all its children, then removes the fly_resource
			// component and this one.
			gameObject.BroadcastMessage ("IsPhys", SendMessageOptions.DontRequireReceiver);
			
			Destroy (gameObject.GetComponent (typeof(fly_resource)));
			Destroy (gameObject.GetComponent (typeof(Boss1)));
			
		}
		
	}
	
	public virtual void LightColor (Color newcolor) {
		
		// Starting from the current colour, even mid-fade, avoids a jump in colour.
		last_color = current_color;
		new_color = newcolor;
		color_transition = Time.time;
		
	}
	
	/// <summary>
	/// Draws the suction pull sphere, the attack trigger sphere, the 30-unit search radius, the
	/// 1.5-unit capture radius and the two x limits.
	/// </summary>
	public virtual void OnDrawGizmosSelected () {
		
		Gizmos.DrawWireSphere (aspire_effect.transform.position + aspire_effect.transform.forward * 9, 10);
		Gizmos.DrawWireSphere (aspire_effect.transform.position + aspire_effect.transform.forward * 15, 16);
		Gizmos.DrawWireSphere(transform.position, 30);
		
		Gizmos.DrawWireSphere(aspire_effect.transform.position, 1.5F);
		
		Gizmos.DrawLine(new Vector3(max_position.x, 300, 0), new Vector3(max_position.x, -300, 0));
		Gizmos.DrawLine(new Vector3(max_position.y, 300, 0), new Vector3(max_position.y, -300, 0));
		
	}
	
	public virtual void Main () {		
		
		// Outside battle, the button and the glass do not collide.
		if (!battle)
			Physics.IgnoreCollision (button, glass.collider, true);

	}	
}
