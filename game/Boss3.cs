/*
 * Drives a boss that flies a jetpack body. StartBattle switches it into state 1, and from then on
 * Update picks targets, drops mines, punches and blends animations each frame. Until a player
 * passes right_.x the boss runs ahead of that player along the slope from left_ to right_. After
 * that it settles into battle mode and targets the nearest player. Animes and Punch set
 * anime_freeze_time, which pauses the movement blending in Update. Death runs once, then carries
 * the boss to death_point. Start must run first, since Update relies on the components it caches.
 */
using UnityEngine;
using System.Collections;

public class Boss3:MonoBehaviour{
	public PoulpeIA poulpe_ia;
	PoulpeHit poulpe_hit;
	PhysLookAt phys_lookat;
	poulpe_jetpack jetpack;



	int i;
	public int state=0;
	float state_time;


	public Transform battle_zone;
	/// <summary>
	/// Only the x values set the chase bounds. The y values give the heights the boss follows along
	/// the line between them, and passing right_.x starts the battle.
	/// </summary>
	public Vector2 left_;
	public Vector2 right_;

	public GameObject dialog_pack;

	Transform current_target;
	Vector3 last_target_position;
	float search_time;
	float look_side=-1;

	/// <summary>
	/// Smoothed body velocity that drives the directional blend weights in Update.
	/// </summary>
	public Vector3 inertia;
	public float anime_inertia_scale = 1;

	GameObject mine;
	public Transform mine_spawn;
	float mine_reload;

	public Transform punch_point;
	float punch_reload;

	public Sound_Pack sound_pack_cry;
	AudioClip[] sound_cry;

	public bool battle_mode;
	public GameObject death_trigger;
	public GameObject effects;

	public GameObject death_effect;

	bool in_battle_zone;

	public AudioClip lol;

	public Transform death_point;
	Move_Transition move_trans;

	public GameObject anime_model;
	float anime_freeze_time;

	public string anime_hit;
	public string anime_parry;
	public string anime_active_parry;
	public string anime_wakeup;
	public string anime_reception;
	public string anime_fire;
	public string anime_blunt;
	public string anime_charge;
	public string anime_active_hit;


	/// <summary>
	/// Plays only when cry_force is above 0.3, after a 0.1 s delay. The integer Random.Range
	/// excludes its upper bound, so any clip in the pack can be picked.
	/// </summary>
	public virtual IEnumerator Cry (float cry_force)
	{
		if (sound_cry != null && cry_force > 0.3f) {
			yield return new WaitForSeconds (0.1f);
			audio.PlayOneShot (sound_cry[Random.Range (0, sound_cry.Length)], Game.voice_volume);
		}
	}

	/// <summary>
	/// Turns physics and the collider on and enters state 1. The first mine is held back 4 s.
	/// </summary>
	public virtual void StartBattle(){
		rigidbody.isKinematic = false;
		state = 1;
		mine_reload = Time.time + 4f;
		collider.enabled = true;
		effects.SendMessage ("Trigger", SendMessageOptions.DontRequireReceiver);
	}

	/// <summary>
	/// The dialog_pack prefab reference is replaced by an instance that is parented to the boss.
	/// </summary>
	public virtual void Start(){
		if (dialog_pack) {
			dialog_pack = Instantiate (dialog_pack)as GameObject;
			dialog_pack.transform.parent = transform;
			dialog_pack.transform.position = transform.position;
		}
		
		poulpe_hit = (PoulpeHit)gameObject.GetComponent (typeof(PoulpeHit));

		if (sound_pack_cry)
			sound_cry = sound_pack_cry.audio_pack;
		gameObject.BroadcastMessage ("Initialize", SendMessageOptions.DontRequireReceiver);
		jetpack = (poulpe_jetpack)gameObject.GetComponent (typeof(poulpe_jetpack));
		phys_lookat = (PhysLookAt)gameObject.GetComponent (typeof(PhysLookAt));
		// death_point and battle_zone are unparented so they stay fixed in the world while the
		// boss moves.
		if (death_point) 
			death_point.parent = null;

		battle_zone.parent = null;
		jetpack.start_position = battle_zone.position;
		// An already active battle at startup fires the same effects trigger that StartBattle
		// would.
		if (battle_mode && !rigidbody.isKinematic)
			effects.SendMessage ("Trigger", SendMessageOptions.DontRequireReceiver);
	}




	public virtual void Update(){
		// Once the boss is dead, every AI and animation step stops.
		if (!poulpe_hit.isalive) return;
		if (state == 1) {
			if (state_time < Time.time){
				//ищем цель для атаки и фокусировки.
				current_target = null;
				// in_battle_zone is only ever set to true, so crossing right_.x switches to battle
				// for good.
				if (Game.relay.players [0].transform.position.x > right_.x) {
					in_battle_zone = true; 
					jetpack.distance = 13f;
				}
				else if (in_battle_zone == false && battle_mode == false) {
					Game.music_boss_time = Time.time + 10f;
					
					// Resist is refilled every frame while the boss is chasing.
					poulpe_hit.resist_point = poulpe_hit.max_resist_point*1;
					
					search_time = Time.time + 1f;
					// The boss's fraction of the way across sets the target height. With
					// left_.x=0, right_.x=100 and boss x=25, h=0.25 and y=Lerp(left_.y, right_.y,
					// 0.25). The target x stays 15 ahead of the player and never goes below
					// left_.x.
					float h = (transform.position.x - left_.x)/(right_.x - left_.x);
					Vector3 target_position = new Vector3(Mathf.Max(left_.x, Game.relay.players [0].transform.position.x+15), Mathf.Lerp(left_.y, right_.y, h), 0);
					// Only targets ahead of the boss are kept, so it never turns back.
					if (target_position.x > transform.position.x)
						last_target_position = target_position;
					jetpack.distance = 2f;
					rigidbody.AddForce (new Vector3 (50f, 0, 0));
					phys_lookat.reference.forward = new Vector3 (1, -0.5f, 0);
				}

				
				// Only players within 50 units horizontally count, and the closest one by |dx|
				// wins.
				float distance = 50f;
				if (in_battle_zone) {
					battle_mode = true;
					for (i=0; i<Game.current_players_cc.Length; i++)
					if (Game.current_players_cc[i])	{
						float d = Mathf.Abs(transform.position.x - Game.current_players_cc[i].transform.position.x);
						if (d < distance ) {
							distance = d;
							current_target = Game.current_players_cc[i].transform;
							
							Game.music_boss_time = Time.time + 10f;
							last_target_position = current_target.position;
							phys_lookat.reference.forward = new Vector3 (last_target_position.x - transform.position.x, 0, -0.2f);
						}
					}
				}
				
								
				

				//MINE

				if (current_target && mine_reload < Time.time || in_battle_zone == false && battle_mode == false && mine_reload + 1f < Time.time){
					// 70% chance of a taunt, and only when the boss has a target and is not
					// already playing audio.
					if (dialog_pack && Random.value < 0.7f && current_target && !audio.isPlaying)
						((Dialog_Pack)dialog_pack.GetComponent (typeof(Dialog_Pack))).PlayList (5);

					mine_reload = Time.time + 3f;
					GameObject new_mine = Instantiate (mine, new Vector3 (mine_spawn.position.x, mine_spawn.position.y, 0f), mine_spawn.rotation)as GameObject;
					// The mine inherits the boss's velocity so it does not lag behind.
					new_mine.rigidbody.velocity = rigidbody.velocity;
				}

				//PUNCH
				if (current_target && punch_reload < Time.time && Vector3.Distance (current_target.position, punch_point.position) < 3f) {
					punch_reload = Time.time + 0.7f;
					Animes ("blunt", Vector3.zero);

					// Freezes the drive blending for 1 s even if no blunt clip is set.
					anime_freeze_time = Time.time + 1f;
					
					StartCoroutine(Punch());

				}
				
				
				//параметры поиска
				poulpe_ia.current_target = current_target;
				if (current_target) poulpe_ia.last_target_position = current_target.position;
			}
		} //END STATE 1

		//ANIMATION
		if (state == 1 && anime_freeze_time < Time.time) {
			anime_model.animation.CrossFade ("drive", 1f);
			
			//addons animations
			inertia = inertia*(1f-Time.deltaTime) + rigidbody.GetRelativePointVelocity (transform.position+transform.forward*10f) * anime_inertia_scale*Time.deltaTime;
			
			//BackLeft Back BackRight
			//Left    Idle    Right
			//FontLeft Font FontRight
			
			anime_model.animation.Blend ("back", Mathf.Max (0, inertia.z * -1f), 0f);
			anime_model.animation.Blend ("forward", Mathf.Max (0, inertia.z), 0f);
			
			anime_model.animation.Blend ("down", Mathf.Max (0, inertia.y), 0f);
			// Weight appears only past 1 unit of downward inertia. Inertia.y=-1.5 gives 0.5, and
			// -0.5 gives 0.
			anime_model.animation.Blend ("up", Mathf.Max (1, inertia.y * -1f) - 1f, 0f);
			
			anime_model.animation.Blend ("left", Mathf.Max (0, inertia.x), 0f);
			anime_model.animation.Blend ("right", Mathf.Max (0, inertia.x * -1f), 0f);
		} // стейт
	} //update

	/// <summary>
	/// The distance check is repeated after the windup, so a target that has moved away takes no
	/// hit.
	/// </summary>
	public virtual IEnumerator Punch(){
		yield return new WaitForSeconds (0.3f);
		if (current_target && Vector3.Distance (current_target.position, punch_point.position) < 3f) {
			// Sideways push falls in [-3,3) with an upward 1. The impulse below is ten times that.
			Vector3 hit_force = new Vector3((Random.value-0.5f)*6f, 1, 0);
			string hit_result = ((Hit_Receiver)current_target.GetComponent (typeof(Hit_Receiver))).Hit (false, hit_force, punch_point.position, gameObject);
			if (hit_result != "dodge") {
				current_target.rigidbody.AddForceAtPosition (hit_force * 10f, current_target.position, ForceMode.Impulse);
				if (hit_result == "active_parry") {
					Animes ("hit", hit_force);
				}
			}
			
		}
	}

	public virtual void Kill(){
		Destroy(gameObject);
	}

	public virtual void HalfResist(){
	}

	/// <summary>
	/// The isalive guard makes the death sequence run only once.
	/// </summary>
	public virtual void Death(string death_type){
		if (poulpe_hit.isalive) {
			poulpe_hit.isalive = false;

			if (lol)
				audio.PlayOneShot (lol);
			
			// The leg reward is given only when SaveUniq returns true.
			if (Game.relay.SaveUniq ("boss3"))
				Game.relay.GotLeg (5);
			
						


			// Zero ends the boss music timer that Update keeps pushing 10 s ahead.
			Game.music_boss_time = 0f;
						
			// Faces the exit before the physics turns kinematic, and Move_Transition then carries
			// the boss there over 3 s. Without an exit the boss stays where it died.
			if (death_point) transform.forward = death_point.position - transform.position;
			move_trans = (Move_Transition)gameObject.AddComponent (typeof(Move_Transition));
			move_trans.scale_to_zero = false;
			move_trans.trigger_end = true;
			move_trans.transition_time = 3f;

			rigidbody.isKinematic = true;
									
			if (death_point) move_trans.Transfere (gameObject.transform.position, death_point, new Vector3 (0, 60f, 0));
						
			anime_model.animation.CrossFade ("panic", 0.5f);

			if (death_trigger)
				death_trigger.SendMessage ("Trigger", SendMessageOptions.DontRequireReceiver);
			
			
			//TRIGGER
			death_effect.SendMessage ("Trigger", SendMessageOptions.DontRequireReceiver);
		} //isalive
	} //Death



	/// <summary>
	/// Each known name plays its clip and freezes the drive blending: 0.3 s for parry, hit,
	/// reception and wakeup, 1 s for fire, charge and blunt, and 0.1 s for active_hit. Unknown
	/// names and empty clip names do nothing, except active_hit, which still sets its freeze.
	/// </summary>
	public virtual void Animes(string anime_name, Vector3 effect_force){
		if (poulpe_hit.isalive) {
			//INSTANT TRIGGERS
			if (anime_name == "active_parry" && !string.IsNullOrEmpty(anime_active_parry)) {
				anime_freeze_time = Time.time + 0.3f;
				anime_model.animation.Stop ();
				anime_model.animation.Play (anime_active_parry);
			} else if (anime_name == "parry" && !string.IsNullOrEmpty(anime_parry)) {
				anime_freeze_time = Time.time + 0.3f;
				anime_model.animation.Stop ();
				anime_model.animation.Play (anime_parry);
			} else if (anime_name == "hit" && !string.IsNullOrEmpty(anime_hit) && anime_freeze_time < Time.time) {
				anime_freeze_time = Time.time + 0.3f;
				anime_model.animation.Stop ();
				anime_model.animation.Play (anime_hit);
			} else if (anime_name == "reception" && !string.IsNullOrEmpty(anime_reception)) {
				anime_freeze_time = Time.time + 0.3f;
				anime_model.animation.Stop ();
				anime_model.animation.Play (anime_reception);
			} else if (anime_name == "wakeup" && !string.IsNullOrEmpty(anime_wakeup)) {
				anime_freeze_time = Time.time + 0.3f;
				anime_model.animation.Stop ();
				anime_model.animation.CrossFade (anime_wakeup, 0.3f);
			} else if (anime_name == "fire" && !string.IsNullOrEmpty(anime_fire)) {
				anime_freeze_time = Time.time + 1f;
				anime_model.animation.Stop ();
				anime_model.animation.Play (anime_fire);
			} else if (anime_name == "charge" && !string.IsNullOrEmpty(anime_charge)) {
				anime_freeze_time = Time.time + 1f;
				anime_model.animation.Stop ();
				anime_model.animation.Play (anime_charge);
			} else if (anime_name == "blunt" && !string.IsNullOrEmpty(anime_blunt)) {
				anime_freeze_time = Time.time + 1f;
				anime_model.animation.Stop ();
				anime_model.animation.Play (anime_blunt);
			} else if (anime_name == "active_hit") {
				anime_freeze_time = Time.time + 0.1f;		
				if (!string.IsNullOrEmpty(anime_active_hit)) {
					anime_model.animation.Stop ();
					anime_model.animation.Play (anime_active_hit);
				}
			}
		} //isalive
	} //Animes





	/// <summary>
	/// Draws the battle zone radius, vertical lines at both x bounds, and the slope the boss
	/// follows while chasing.
	/// </summary>
	public virtual void OnDrawGizmosSelected ()
	{
		if (battle_zone)
			Gizmos.DrawWireSphere (battle_zone.position, battle_zone.localScale.x);
		Gizmos.DrawLine (new Vector3 (left_.x, 999f, 0), new Vector3 (left_.x, -999f, 0));
		Gizmos.DrawLine (new Vector3 (right_.x, 999f, 0), new Vector3 (right_.x, -999f, 0));
		Gizmos.DrawLine (new Vector3 (left_.x, left_.y, 0), new Vector3 (right_.x, right_.y, 0));
	}

	public virtual void Main(){
		// Loads the mine prefab that Update instantiates.
		mine = Resources.Load("Prefabs/Physics/Mine")as GameObject;
	}
}
