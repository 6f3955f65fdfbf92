/*
 * Runs one agent of a side-view game as a team member that the shared Game object tracks. Start
 * registers the agent in Game's lists and snaps its facing to the x axis, then starts OptiUpdate,
 * which puts far-off agents to sleep. Every frame, Update probes ground contact. Every 0.5 s it
 * scans the other teams for the nearest visible transform and moves the float state between idle
 * and hunt, then chooses an animation. Noise, Warning, Flash and Clear are called from outside and
 * change the same state, target and search timers that Update reads. The scratch vectors and the
 * counter i are fields shared by all methods, so each method sets them just before it uses them.
 */
using System;
using UnityEngine;

[System.Serializable]
public class PoulpeIA : MonoBehaviour
{
	public PoulpeIA()
	{
		// Default values. Serialized Inspector values for public fields are applied after
		// construction and can replace them.
		max_resist_point = 10;
		max_balance = 5;
		wakeup_time = 0.5f;
		parry_resist = 5;
		search_level_add = 1;
		can_walk = true;
		attack_distance = 20;
		look_side = -1;
		conctact_lenght = -0.5f;
		conctact_spacing = 0.2f;
		team = 1;
		spawner_distance = 50;
		vector3up = Vector3.up;
		level = -1;
	}
	/// <summary>
	/// Found by Start on the scene object "Ent_Base". Every later method that touches teams, scores
	/// or uniq records assumes it is set.
	/// </summary>
	private  Game Game_local;
	public  bool vehicle;
	private  int i;
	private  int y;
	/// <summary>
	/// Scratch vectors that many methods reuse to avoid allocations. Each method sets them again
	/// before reading, so a value never stays meaningful between calls.
	/// </summary>
	private  Vector3 vector3buffer;
	private  Vector3 vector3buffer2;
	private  Vector2 vector2buffer;
	private  Vector2 vector2buffer2;
	private  PoulpeHit poulpe_hit;
	public  GameObject dialog_pack;
	private  Dialog_Pack dialog_pack_script;
	private  Component dialog;
	public  Sound_Pack sound_pack_cry;
	public  Sound_Pack sound_pack_dead;
	private  AudioClip[] sound_crys;
	private  AudioClip[] sound_dead;
	public  bool civil;
	/// <summary>
	/// Time before which Update's search glance or chatter block is skipped. Warning pushes it 2 to
	/// 4 s ahead.
	/// </summary>
	private  float fixed_search_time;
	[HideInInspector]
	public  float freeze_time;
	[HideInInspector]
	public  float action_freeze_time;
	private  float direction_freeze_time;
	[HideInInspector]
	public  float flash_time;
	public  Transform eyes_point;
	private  GameObject current_flash_effect;
	private  GameObject flash_effect;
	public  float max_resist_point;
	public  float max_balance;
	public  float wakeup_time;
	public  float collisions_protection;
	public  float parry_resist;
	public  float search_level_add;
	public  Transform lookat;
	private  Vector3 lookat_vector;
	private  Vector3 lookat_defaut;
	public  bool only_blunt_lookat;
	/// <summary>
	/// Set 1 s ahead by the "blunt" animation. With only_blunt_lookat, the look vector may follow a
	/// target only until this time, then Update forces it back to horizontal.
	/// </summary>
	private  float blunt_lookat_time;
	public  bool can_walk;
	public  float attack_distance;
	public  bool bestiole;
	[HideInInspector]
	public  Transform current_target;
	[HideInInspector]
	public  Vector3 last_target_position;
	[HideInInspector]
	public  float search_time;
	[HideInInspector]
	public  float look_side;
	public  GameObject hit_effect;
	public  GameObject parry_effect;
	public  GameObject anime_model;
	[HideInInspector]
	public  float anime_freeze_time;
	public  string anime_ground;
	public  string anime_air;
	public  string anime_ground_imbalance;
	public  string anime_air_imbalance;
	public  string anime_ground_movement;
	public  string anime_falched;
	public  bool anime_flached_in_air;
	[HideInInspector]
	public  bool contact;
	/// <summary>
	/// The ground rays run from 0.2 above the pivot down to this y. With the default -0.5, each ray
	/// is 0.7 long.
	/// </summary>
	public  float conctact_lenght;
	public  float conctact_spacing;
	[HideInInspector]
	public  float stress;
	[HideInInspector]
	public  float fear;
	/// <summary>
	/// -1 plays the sleep animation and stops perception, since Update skips everything below -0.1.
	/// 0 is idle and builds boredom. Values between 0 and 1 are suspicion raised by Noise. 1 is the
	/// hunt. StateFreeze and Fall set 2, which matches none of the hunt tests.
	/// </summary>
	[HideInInspector]
	public  float state;
	// Named values of state; 1 is the hunt, when the eyes look for a foe and the weapons act.
	public enum TETA { eye_hunt = 1 }
	/// <summary>
	/// Grows by 0.5 per perception tick while state is 0. Above 5, that is after about 5.5 s of
	/// idling, there is a 60% chance per tick of idle chatter, which resets it.
	/// </summary>
	[HideInInspector]
	public  float boredom;
	public  string codex_code;
	public  bool freeze_direction;
	public  int team;
	public  string uniq;
	public  ParticleSystem half_resist_effect;
	private  GameObject last_effect;
	public  GameObject break_effect;
	private  Transform camera_transform;
	private  Vector3 camera_position;
	private  Rigidbody self_rigidbody;
	private  float current_distance;
	[HideInInspector]
	public  bool sleep;
	private  float fixed_time;
	/// <summary>
	/// Distance of the nearest visible foe found this tick. It starts at 30, so 30 means none was
	/// found.
	/// </summary>
	private  float closer_player;
	private  GameObject[] poulpe_list;
	private  float player_distance;
	public  bool boss3;
	private  float walk_time;
	private  RaycastHit walk_hit;
	private  float noise_distance;
	public  string anime_hit;
	public  string anime_parry;
	public  string anime_active_parry;
	public  string anime_wakeup;
	public  string anime_reception;
	public  string anime_fire;
	public  string anime_blunt;
	public  string anime_charge;
	public  string anime_active_hit;
	public  string anime_sleep;
	public  string anime_sleep_alternate;
	private  GameObject[] poulpes;
	private  GameObject[] spawners;
	private  float spawner_distance;
	private  GameObject spawner_closer;
	private  float sp_distance;
	private  Vector3 vector3up;
	/// <summary>
	/// Stays -1 unless SetLevel is called. DeleteByLevel compares it with Game.search_level.
	/// </summary>
	private  int level;
	public  Scale_Destroy scale_destroy;
	public  bool is_captain;
	public virtual void Start()
	{
		// The agent registers in both lists before the boss3 test, so a boss3 agent is listed too.
		// OnDestroy removes the entries in both cases.
		Game_local = ((Game)GameObject.Find("Ent_Base").GetComponent(typeof(Game)));
		Game_local.poulpe_list.Add(this);
		Game_local.team[team].list.Add(transform);
		camera_transform = Camera.main.transform;
		if (! boss3)
		{
			// An agent whose uniq is already recorded is destroyed. Unity destroys objects at the
			// end of the frame, so the rest of Start still runs this frame.
			if (! string.IsNullOrEmpty(uniq) && Game_local.TestUniq(uniq))
			{
				UnityEngine.Object.Destroy(gameObject);
			}
			dialog = ((Dialog)(gameObject.AddComponent(typeof(Dialog))));
			if (dialog_pack)
			{
				dialog_pack = ((GameObject)(UnityEngine.Object.Instantiate(dialog_pack)));
				dialog_pack.transform.parent = transform;
				dialog_pack.transform.position = transform.position;
				dialog_pack_script = ((Dialog_Pack)dialog_pack.GetComponent(typeof(Dialog_Pack)));
			}
			if (sound_pack_cry)
			{
				sound_crys = sound_pack_cry.audio_pack;
			}
			if (sound_pack_dead)
			{
				sound_dead = sound_pack_dead.audio_pack;
			}
			// Facing is snapped to the pure x axis. For example, a forward of (0.3, 0, 0.95)
			// becomes (1, 0, 0) with look_side 1, and a forward with x of 0 faces -x.
			if (transform.forward.x == 0 && ! freeze_direction)
			{
				vector3buffer.Set(- 1f, 0, 0);
				transform.forward = vector3buffer;
				look_side = -1;
			}
			else
			{
				if (! freeze_direction)
				{
					vector3buffer.Set(transform.forward.x, 0, 0);
					transform.forward = vector3buffer.normalized;
					look_side = transform.forward.x;
				}
			}
			if (Game_local.battle)
			{
				state = (int)TETA.eye_hunt;
			}
			lookat_defaut = lookat.localEulerAngles;
			lookat_vector.Set(look_side, 0, 0);
			// PoulpeHit holds isalive, imbalance and balance, which Update, Death and Walk read.
			// It is only created here, so a boss3 agent has none.
			poulpe_hit = ((PoulpeHit)(gameObject.AddComponent("PoulpeHit")));
			poulpe_hit.poulpe_ia = this;
			if (Game_local.battle && Game.battle_mode == BattleMode.survival)
			{
				Camera_Focus_2 camera_focus;
				camera_focus = ((Camera_Focus_2)(gameObject.AddComponent(typeof(Camera_Focus_2))));
				camera_focus.set_position = true;
			}
			// Sent after the dialog, hit and camera components exist, so receivers on this object
			// and its children can use them.
			gameObject.BroadcastMessage("Initialize", SendMessageOptions.DontRequireReceiver);
			StartCoroutine_Auto(OptiUpdate());
		}
	}
	/// <summary>
	/// Undoes Start's registration so the team scans stop seeing this transform.
	/// </summary>
	public virtual void OnDestroy()
	{
		Game_local.poulpe_list.Remove(this);
		Game_local.team[team].list.Remove(transform);
	}
	/// <summary>
	/// "_" matches neither "vanish" nor "explose&amp;&amp;&amp;", so the agent leaves a corpse.
	/// </summary>
	public virtual void Kill()
	{
		StartCoroutine_Auto(Death("_"));
	}
	public virtual void HalfResist()
	{
		if (half_resist_effect)
		{
			half_resist_effect.Play();
		}
	}
	/// <summary>
	/// boss3 is tested first because poulpe_hit does not exist for it. Setting isalive to false at
	/// once makes later calls do nothing.
	/// </summary>
	public virtual System.Collections.IEnumerator Death( string death_type)
	{
		if (! boss3 && poulpe_hit.isalive)
		{
			poulpe_hit.isalive = false;
			UnityEngine.Object.Destroy(((Camera_Focus_2)gameObject.GetComponent(typeof(Camera_Focus_2))));
			if (is_captain)
			{
				UnityEngine.Object.Instantiate(Resources.Load("Prefabs/Effects/captain_death_reply"), transform.position, transform.rotation);
			}
			if (current_flash_effect)
			{
				UnityEngine.Object.Destroy(current_flash_effect);
			}
			if (! string.IsNullOrEmpty(codex_code))
			{
				Game_local.SaveUniq("#_" + codex_code);
			}
			if (Game_local.battle && Game.battle_mode == BattleMode.survival)
			{
				if (poulpe_hit.last_source_player_damage != - 1)
				{
					// Adding 0.5 and casting rounds to the nearest integer. For example,
					// search_level_add 1.6 gives (int)2.1 = 2 points. A value of -1 means no
					// player dealt the damage.
					Game_local.GetPoint((int)((search_level_add + 0.5f)), poulpe_hit.last_source_player_damage);
					Game_local.Score();
				}
			}
			if (! string.IsNullOrEmpty(uniq))
			{
				Game_local.SaveUniq(uniq);
			}
			vector2buffer.Set(camera_transform.position.x, camera_transform.position.y);
			vector2buffer2.Set(transform.position.x, transform.position.y);
			if (death_type == "vanish")
			{
				UnityEngine.Object.Destroy(gameObject);
			}
			else
			{
				// Compares only x and y, so camera depth does not count. Deaths within 60 units
				// raise the search level.
				if (Vector2.Distance(vector2buffer, vector2buffer2) < 60)
				{
					StartCoroutine_Auto(Game_local.SearchLevel(search_level_add));
					if (vehicle)
					{
						BroadcastMessage("Trigger", SendMessageOptions.DontRequireReceiver);
						if (break_effect)
						{
							UnityEngine.Object.Instantiate(break_effect, transform.position, transform.rotation);
						}
						UnityEngine.Object.Destroy(gameObject);
					}
				}
			}
			// Any type other than "explose&&&", including "vanish", also runs the corpse branch
			// below before the deferred Destroy removes the object.
			if (death_type == "explose&&&")
			{
				last_effect = ((GameObject)(UnityEngine.Object.Instantiate(hit_effect, transform.position, new Quaternion(0, 0, 0, 0))));
				last_effect.BroadcastMessage("PlayForce", 50, SendMessageOptions.DontRequireReceiver);
				UnityEngine.Object.Destroy(gameObject);
			}
			else
			{
				lookat.localEulerAngles = lookat_defaut;
				// Moves the corpse to layer 14 and clears its tag, then shrinks it out over 6 s.
				// The dead cry waits 0.1 s.
				gameObject.layer = 14;
				gameObject.tag = "Untagged";
				scale_destroy = ((Scale_Destroy)(gameObject.AddComponent(typeof(Scale_Destroy))));
				scale_destroy.ScaleDestroy(6f);
				yield return new WaitForSeconds(0.1f);
				if (sound_dead != null)
				{
					audio.Stop();
					audio.PlayOneShot(sound_dead[UnityEngine.Random.Range(0, sound_dead.Length)], Game.voice_volume);
				}
			}
		}
	}
	/// <summary>
	/// Runs every 0.5 s until the object is gone. It compares squared distances: 2500 is 50 squared
	/// and 2000 is about 44.7 squared. The gap between the two keeps an agent near the edge from
	/// toggling every tick.
	/// </summary>
	public virtual System.Collections.IEnumerator OptiUpdate()
	{
		while (true)
		{
			camera_position.Set(camera_transform.position.x, camera_transform.position.y, 0);
			current_distance = (transform.position - camera_position).sqrMagnitude;
			if (! sleep && current_distance > 2500f)
			{
				sleep = true;
				// Uses self_rigidbody, which only Main sets.
				self_rigidbody.isKinematic = true;
				collider.enabled = false;
			}
			else
			{
				if (sleep && current_distance < 2000f)
				{
					sleep = false;
					self_rigidbody.isKinematic = false;
					collider.enabled = true;
					// A tiny upward force, so the reawakened body starts simulating again.
					rigidbody.AddForce(0, 0.001f, 0);
				}
			}
			yield return new WaitForSeconds(0.5f);
		}
		
	}
	public virtual void Update()
	{
		if (! sleep && ! boss3)
		{
			if (! vehicle)
			{
				// Two vertical rays, at +spacing and -spacing on x, test ground contact. The
				// second ray is cast only when the first misses.
				vector3buffer.Set(conctact_spacing, 0.2f, 0);
				vector3buffer2.Set(conctact_spacing, conctact_lenght, 0);
				contact = Physics.Linecast(transform.position + vector3buffer, transform.position + vector3buffer2, Masks.ti[0]);
				if (! contact)
				{
					vector3buffer.Set(conctact_spacing * - 1f, 0.2f, 0);
					vector3buffer2.Set(conctact_spacing * - 1f, conctact_lenght, 0);
					contact = Physics.Linecast(transform.position + vector3buffer, transform.position + vector3buffer2, Masks.ti[0]);
				}
			}
			if (! (state <= - 0.1f))
			{
				if (poulpe_hit.isalive && ! poulpe_hit.imbalance)
				{
					// The perception block runs at most once every 0.5 s. Every timer in it, such
					// as the boredom increments or the state decay, counts in these ticks.
					if (! (fixed_time >= Time.time))
					{
						fixed_time = Time.time + 0.5f;
						if (state == 0 && poulpe_hit.isalive)
						{
							boredom += 0.5f;
							if (dialog_pack)
							{
								if (UnityEngine.Random.value < 0.6f && boredom > 5)
								{
									dialog_pack_script.PlayList(0);
									boredom = 0;
								}
							}
						}
						else
						{
							boredom = 0;
						}
						if (flash_time > Time.time)
						{
							if (dialog_pack)
							{
								dialog_pack_script.PlayList(4);
							}
							if (eyes_point && ! current_flash_effect)
							{
								// flash_effect is loaded only in Main, so Main must have run
								// before an agent is flashed.
								current_flash_effect = ((GameObject)(UnityEngine.Object.Instantiate(flash_effect, eyes_point.position, eyes_point.rotation)));
								current_flash_effect.transform.parent = eyes_point;
							}
						}
						else
						{
							if (current_flash_effect)
							{
								UnityEngine.Object.Destroy(current_flash_effect);
							}
							if (current_target)
							{
								if (is_captain)
								{
									Game.music_boss_time = Time.time + 7;
								}
								last_target_position = current_target.position;
							}
							closer_player = 30f;
							// Scans teams 0 to 2, except the agent's own team. The nearest
							// transform in view within 30 units wins. Vehicles see all around,
							// while other agents need the foe within 70 degrees of lookat.forward.
							for (y = 0; y < 3; y++)
							{
								if (y != team)
								{
									for (i = 0; i < Game_local.team[y].list.Count; i++)
									{
										if (Game_local.team[y].list[i])
										{
											vector3buffer.Set(transform.position.x, transform.position.y, 0);
											// The agent's z is set to 0 before measuring, but the
											// target's full position is used.
											player_distance = Vector3.Distance(vector3buffer, Game_local.team[y].list[i].position);
											vector3buffer.Set(0, 0.5f, 0);
											if (vehicle)
											{
												if (player_distance < closer_player)
												{
													if (! Physics.Linecast(lookat.position + vector3buffer, Game_local.team[y].list[i].position, Masks.ti[(int)Masks.T.obstacle_all]))
													{
														closer_player = player_distance;
														current_target = Game_local.team[y].list[i];
													}
												}
											}
											else
											{
												if (player_distance < closer_player)
												{
													if (! (Vector3.Angle(lookat.forward, Game_local.team[y].list[i].position - transform.position) >= 70))
													{
														// The line of sight starts 0.5 above the lookat
														// point and is blocked by anything on the obstacle_all mask.
														if (! Physics.Linecast(lookat.position + vector3buffer, Game_local.team[y].list[i].position, Masks.ti[(int)Masks.T.obstacle_all]))
														{
															closer_player = player_distance;
															current_target = Game_local.team[y].list[i];
														}
													}
												}
											}
										}
									}
								}
							}
							// No foe seen while a target was held: the target is dropped and a
							// search of 4 to 10 s starts around last_target_position.
							if (closer_player == 30 && current_target)
							{
								current_target = null;
								search_time = Time.time + 4 + (UnityEngine.Random.value * 6);
							}
							if (state < (int)TETA.eye_hunt && current_target)
							{
								state = (int)TETA.eye_hunt;
								BroadcastMessage("ShutUp", SendMessageOptions.DontRequireReceiver);
								if (dialog_pack)
								{
									dialog_pack_script.wait = 0;
									dialog_pack_script.ForcePlayList(2);
									StartCoroutine_Auto(GiveWarning());
								}
							}
							// Hops toward a hunted target beyond attack_distance. A civil agent
							// hops whenever it has a target or is searching, and Update's facing
							// code turns it away first.
							if (closer_player > attack_distance && state == (int)TETA.eye_hunt && current_target || civil && current_target || civil && search_time > Time.time)
							{
								StartCoroutine_Auto(Walk());
							}
							if (! current_target && state == (int)TETA.eye_hunt && ! (fixed_search_time >= Time.time))
							{
								fixed_search_time = Time.time + 0.5f + UnityEngine.Random.value;
								if (search_time < Time.time || civil)
								{
									// Search is over or the agent is civil: it glances at random,
									// x in [-2, 2] and y in [-0.5, 0.5], then normalizes.
									vector3buffer.Set((UnityEngine.Random.value * 4f) - 2f, UnityEngine.Random.value - 0.5f, 0);
									LookAt(vector3buffer.normalized);
									if (dialog_pack)
									{
										if (UnityEngine.Random.value < 0.8f)
										{
											dialog_pack_script.PlayList(3);
										}
									}
								}
								else
								{
									// Still searching: it looks at last_target_position offset by
									// up to 2 on each axis, and hops that way.
									vector3buffer.Set((UnityEngine.Random.value * 4f) - 2f, (UnityEngine.Random.value * 4f) - 2f, 0);
									LookAt((last_target_position + vector3buffer - transform.position).normalized);
									StartCoroutine_Auto(Walk());
								}
							}
							else
							{
								if (current_target && ! (fixed_search_time >= Time.time))
								{
									if (dialog_pack)
									{
										fixed_search_time = Time.time + 2 + (UnityEngine.Random.value * 2);
										if (dialog_pack)
										{
											if (UnityEngine.Random.value < 0.1f)
											{
												dialog_pack_script.PlayList(5);
												StartCoroutine_Auto(GiveWarning());
											}
											else
											{
												dialog_pack_script.ForcePlayList(2);
											}
										}
										StartCoroutine_Auto(GiveWarning());
									}
								}
							}
							// Fifteen seconds after search_time, with no target, state falls by
							// 0.02 per tick. From 1 to 0 takes 50 ticks, or 25 s.
							if (state != 0 && ! current_target && ! (search_time + 15 >= Time.time))
							{
								state = Mathf.Max(0, state - 0.02f);
							}
						}
					}
				}
			}
			if (! vehicle && poulpe_hit.isalive && ! poulpe_hit.imbalance)
			{
				// Facing tracks the target only at normal time scale.
				if (Time.timeScale == 1 && current_target)
				{
					if (! (direction_freeze_time >= Time.time))
					{
						// A civil agent that is not searching faces away from the target and looks
						// straight ahead.
						if (civil && ! (search_time >= Time.time))
						{
							vector3buffer.Set(transform.position.x - current_target.position.x, 0, 0);
							transform.forward = vector3buffer.normalized;
							look_side = transform.forward.x;
							vector3buffer.Set(look_side, 0, 0);
							LookAt(vector3buffer);
						}
						else
						{
							Debug.DrawLine(lookat.position, current_target.position, Color.red);
							if (! freeze_direction)
							{
								vector3buffer.Set(current_target.position.x - transform.position.x, 0, 0);
								transform.forward = vector3buffer.normalized;
								look_side = transform.forward.x;
							}
							else
							{
								// With freeze_direction the body keeps its rotation, but look_side
								// still takes the side the target is on.
								vector3buffer.Set(current_target.position.x - transform.position.x, 0, 0);
								look_side = vector3buffer.normalized.x;
							}
							lookat_vector = (current_target.position - lookat.position).normalized;
						}
					}
				}
				if (only_blunt_lookat)
				{
					if (! (blunt_lookat_time >= Time.time))
					{
						lookat_vector.Set(look_side, 0, 0);
					}
				}
				// Eases the look direction toward lookat_vector with weight deltaTime*3 per frame.
				// At 60 fps that is 0.05, so most of a turn happens within about a second.
				lookat.forward = (lookat.forward * (1 - (Time.deltaTime * 3))) + ((lookat_vector) * (Time.deltaTime * 3));
			}
			else
			{
				vector3buffer.Set(look_side, 0, 0);
				LookAt(vector3buffer);
			}
			// The automatic animation is chosen only when no forced animation from Animes is still
			// running. For a dead non-vehicle it is always chosen.
			if (! vehicle && ! (anime_freeze_time >= Time.time) || ! vehicle && ! poulpe_hit.isalive)
			{
				if (state == - 1 && ! rigidbody.isKinematic)
				{
					rigidbody.velocity = Vector3.zero;
					anime_model.animation.Play(anime_sleep);
				}
				if (! poulpe_hit.imbalance && poulpe_hit.isalive)
				{
					if (contact)
					{
						if (! String.IsNullOrEmpty(anime_falched) && ! (flash_time <= Time.time))
						{
							anime_model.animation.CrossFade(anime_falched, 0.3f);
						}
						else
						{
							anime_model.animation.CrossFade(anime_ground, 0.3f);
						}
					}
					else
					{
						if (anime_flached_in_air)
						{
							if (! String.IsNullOrEmpty(anime_falched) && ! (flash_time <= Time.time))
							{
								anime_model.animation.CrossFade(anime_falched, 0.3f);
							}
							else
							{
								anime_model.animation.CrossFade(anime_air, 0.3f);
							}
						}
						else
						{
							anime_model.animation.CrossFade(anime_air, 0.3f);
						}
					}
				}
				else
				{
					if (contact)
					{
						// Off balance on the ground: the movement animation plays above speed 2,
						// otherwise the imbalance pose.
						if (rigidbody.velocity.magnitude > 2)
						{
							anime_model.animation.CrossFade(anime_ground_movement, 0.3f);
						}
						else
						{
							anime_model.animation.CrossFade(anime_ground_imbalance, 0.3f);
						}
					}
					else
					{
						anime_model.animation.CrossFade(anime_air_imbalance, 0.3f);
					}
				}
			}
		}
	}
	public virtual System.Collections.IEnumerator Walk()
	{
		vector3buffer.Set(0, 0.5f, 0);
		vector3buffer2.Set(look_side * 1.5f, - 1.5f, 0);
		if (can_walk && ! (walk_time >= Time.time) && ! (action_freeze_time >= Time.time) && ! poulpe_hit.imbalance && Physics.Linecast(lookat.position + vector3buffer, lookat.position + vector3buffer2, out walk_hit, Masks.ti[1]) && ! (walk_hit.distance <= 1.3f))
		{
			walk_time = Time.time + 0.7f;
			yield return new WaitForEndOfFrame();
			// In 90% of hops the agent plays the parry animation as a step. In the rest, balance
			// is set to -5 as a stumble.
			if (! (UnityEngine.Random.value <= 0.1f))
			{
				rigidbody.AddForce(look_side * 2.0f, 2.0f, 0, ForceMode.Impulse);
				Animes("parry", Vector3.zero);
			}
			else
			{
				rigidbody.AddForce(look_side * 2.0f, 2.0f, 0, ForceMode.Impulse);
				poulpe_hit.balance = - 5f;
			}
		}
	}
	/// <summary>
	/// Cries of force 0.3 or less are ignored. A random clip plays after 0.1 s.
	/// </summary>
	public virtual System.Collections.IEnumerator Cry( float cry_force)
	{
		if (sound_crys != null && ! (cry_force <= 0.3f))
		{
			yield return new WaitForSeconds(0.1f);
			audio.PlayOneShot(sound_crys[UnityEngine.Random.Range(0, sound_crys.Length)], Game.voice_volume);
		}
	}
	public virtual void Noise( Noise_class noise)
	{
		// Noise is heard only by an agent that is alive, has no target and has no active search. A
		// noise with suspect 666 is always heard by a live agent. Range is 25 times the volume.
		if (! boss3 && poulpe_hit.isalive && ! current_target && search_time < Time.time || ! boss3 && poulpe_hit.isalive && noise.suspect == 666)
		{
			noise_distance = Vector3.Distance(transform.position, noise.from);
			// A 666 noise in range has a 50% chance of raising the alarm at once. Otherwise it
			// falls to the branch below, where adding 666 clamps state to 1.
			if (noise.suspect == 666 && ! (noise_distance >= 25 * noise.volume) && ! (UnityEngine.Random.value >= 0.5f))
			{
				if (dialog_pack)
				{
					if (! audio.isPlaying)
					{
						dialog_pack_script.ForcePlayList(6);
					}
				}
				last_target_position = noise.from;
				StartCoroutine_Auto(GiveWarning());
				LookAt((noise.from - transform.position).normalized);
			}
			else
			{
				if (state < (int)TETA.eye_hunt)
				{
					if (! (noise_distance >= 25 * noise.volume))
					{
						// For example, state 0.4 plus suspect 0.7 gives 1, which is the hunt.
						// Because the suspect is above 0.5, a search of volume*5 seconds also
						// starts at the noise source.
						state = Mathf.Min(state + noise.suspect, 1);
						LookAt((noise.from - transform.position).normalized);
						if (state == (int)TETA.eye_hunt && noise.suspect > 0.5f || fear > 0.5f)
						{
							last_target_position = noise.from;
							search_time = Time.time + (noise.volume * 5);
						}
						if (dialog_pack)
						{
							if (state < 0.7f)
							{
								if (UnityEngine.Random.value < 0.7f)
								{
									dialog_pack_script.PlayList(1);
								}
							}
						}
					}
				}
			}
		}
	}
	public virtual void Aggressive()
	{
		state = (int)TETA.eye_hunt;
	}
	public virtual void Clear()
	{
		// Caps state at 0.9, just under the hunt. The next sighting in Update then runs the full
		// alarm with its dialog and warning again.
		state = Mathf.Min(state, 0.9f);
		vector3buffer.Set(look_side, 0, 0);
		LookAt(vector3buffer);
		current_target = null;
	}
	public virtual void StateFreeze()
	{
		state = 2;
	}
	/// <summary>
	/// Waits a random 0 to 1 s, then plays the fall clip. It removes this component and destroys
	/// the object after 5 s.
	/// </summary>
	public virtual System.Collections.IEnumerator Fall()
	{
		yield return new WaitForSeconds(UnityEngine.Random.value);
		if (! string.IsNullOrEmpty(uniq))
		{
			Game_local.SaveUniq(uniq);
		}
		lookat.localEulerAngles = lookat_defaut;
		anime_freeze_time = Time.time + 6;
		anime_model.animation.Stop();
		anime_model.animation.Play("fall_ridiculous");
		state = 2;
		// Destroy is deferred to the end of the frame, so the tag and layer changes below still
		// run.
		UnityEngine.Object.Destroy(this);
		gameObject.tag = "Untagged";
		gameObject.layer = 14;
		UnityEngine.Object.Destroy(gameObject, 5f);
	}
	public virtual void Vanish()
	{
		UnityEngine.Object.Destroy(gameObject);
	}
	/// <summary>
	/// 0.01 is added to x so a purely vertical direction still gives a nonzero vector. For example,
	/// (0, 1, 0) becomes (0.01, 0, 0) and the agent faces +x. Vehicles keep their rotation but
	/// refresh look_side.
	/// </summary>
	public virtual void LookAt( Vector3 direction)
	{
		if (! freeze_direction)
		{
			if (! vehicle)
			{
				vector3buffer.Set(direction.x + 0.01f, 0, 0);
				transform.forward = vector3buffer.normalized;
			}
			look_side = transform.forward.x;
		}
		lookat_vector = direction;
	}
	/// <summary>
	/// Forces a named clip. Each name also sets anime_freeze_time, during which Update leaves the
	/// animation alone. Unknown names and empty clip names play nothing, except "active_hit", which
	/// sets its 0.1 s freeze anyway.
	/// </summary>
	public virtual void Animes( string anime_name, Vector3 effect_force)
	{
		if (! vehicle)
		{
			if (anime_name == "active_parry")
			{
				if (! String.IsNullOrEmpty(anime_active_parry))
				{
					anime_freeze_time = Time.time + 0.3f;
					anime_model.animation.Stop();
					anime_model.animation.Play(anime_active_parry);
				}
			}
			else
			{
				if (anime_name == "parry")
				{
					if (! String.IsNullOrEmpty(anime_parry))
					{
						anime_freeze_time = Time.time + 0.3f;
						anime_model.animation.Stop();
						anime_model.animation.Play(anime_parry);
					}
				}
				else
				{
					if (anime_name == "hit")
					{
						if (! String.IsNullOrEmpty(anime_hit))
						{
							anime_freeze_time = Time.time + 0.3f;
							anime_model.animation.Stop();
							anime_model.animation.Play(anime_hit);
						}
					}
					else
					{
						if (anime_name == "reception")
						{
							if (! String.IsNullOrEmpty(anime_reception))
							{
								anime_freeze_time = Time.time + 0.3f;
								anime_model.animation.Stop();
								anime_model.animation.Play(anime_reception);
							}
						}
						else
						{
							if (anime_name == "wakeup")
							{
								if (! String.IsNullOrEmpty(anime_wakeup))
								{
									anime_freeze_time = Time.time + 0.3f;
									anime_model.animation.Stop();
									anime_model.animation.CrossFade(anime_wakeup, 0.3f);
								}
							}
							else
							{
								if (anime_name == "fire")
								{
									if (! String.IsNullOrEmpty(anime_fire))
									{
										anime_freeze_time = Time.time + 1;
										anime_model.animation.Stop();
										anime_model.animation.Play(anime_fire);
									}
								}
								else
								{
									if (anime_name == "charge")
									{
										if (! String.IsNullOrEmpty(anime_charge))
										{
											anime_freeze_time = Time.time + 1;
											anime_model.animation.Stop();
											anime_model.animation.Play(anime_charge);
										}
									}
									else
									{
										if (anime_name == "blunt")
										{
											if (! String.IsNullOrEmpty(anime_blunt))
											{
												// "blunt" freezes for the clip's own length and
												// opens the 1 s window for only_blunt_lookat.
												anime_freeze_time = Time.time + anime_model.animation[anime_blunt].length;
												anime_model.animation.Stop();
												anime_model.animation.Play(anime_blunt);
												blunt_lookat_time = Time.time + 1;
											}
										}
										else
										{
											if (anime_name == "active_hit")
											{
												anime_freeze_time = Time.time + 0.1f;
												if (! String.IsNullOrEmpty(anime_active_hit))
												{
													anime_model.animation.Stop();
													anime_model.animation.Play(anime_active_hit);
												}
											}
										}
									}
								}
							}
						}
					}
				}
			}
		}
	}
	/// <summary>
	/// Alerts every teammate within 25 units, the agent's own transform included, with
	/// last_target_position. One second later, if still alive, it warns the nearest spawner closer
	/// than 50.
	/// </summary>
	public virtual System.Collections.IEnumerator GiveWarning()
	{
		for (i = 0; i < Game_local.team[team].list.Count; i++)
		{
			if (! (Vector3.Distance(transform.position, Game_local.team[team].list[i].position) >= 25))
			{
				Game_local.team[team].list[i].SendMessage("Warning", last_target_position, SendMessageOptions.DontRequireReceiver);
			}
		}
		yield return new WaitForSeconds(1f);
		if (this.poulpe_hit.isalive)
		{
			spawners = Game.spawners;
			spawner_distance = 50;
			spawner_closer = null;
			for (i = 0; i < spawners.Length; i++)
			{
				if (spawners[i])
				{
					sp_distance = Vector3.Distance(spawners[i].transform.position, this.transform.position);
					if (! (sp_distance >= spawner_distance))
					{
						spawner_distance = sp_distance;
						spawner_closer = spawners[i];
					}
				}
			}
			if (spawner_closer)
			{
				spawner_closer.SendMessage("Warning", SendMessageOptions.DontRequireReceiver);
			}
		}
	}
	/// <summary>
	/// Raises state to the hunt. Without a target, it searches 4 to 10 s around the given position.
	/// The glance gate is always pushed 2 to 4 s ahead.
	/// </summary>
	public virtual void Warning( Vector3 new_position)
	{
		if (state < (int)TETA.eye_hunt)
		{
			state = (int)TETA.eye_hunt;
		}
		if (! current_target)
		{
			last_target_position = new_position;
			search_time = Time.time + 4 + (UnityEngine.Random.value * 6);
			LookAt((last_target_position - transform.position).normalized);
		}
		fixed_search_time = Time.time + 2 + (UnityEngine.Random.value * 2);
	}
	/// <summary>
	/// Blinds the agent for 6 s. It drops the target while keeping state at the hunt, and
	/// broadcasts "Stop" to the object's components.
	/// </summary>
	public virtual void Flash()
	{
		if (dialog_pack)
		{
			dialog_pack_script.ForcePlayList(4);
		}
		Animes("parry", vector3up);
		state = (int)TETA.eye_hunt;
		current_target = null;
		flash_time = Time.time + 6;
		BroadcastMessage("Stop", SendMessageOptions.DontRequireReceiver);
	}
	public virtual void SetLevel( int lvl)
	{
		level = lvl;
	}
	/// <summary>
	/// Removes the agent when level is at least Game.search_level. With the default level of -1,
	/// that happens only when Game.search_level is -1 or lower.
	/// </summary>
	public virtual void DeleteByLevel()
	{
		if (! (level < Game.search_level))
		{
			scale_destroy = ((Scale_Destroy)(gameObject.AddComponent("Scale_Destroy")));
			scale_destroy.ScaleDestroy(2f);
		}
	}
	/// <summary>
	/// Editor lines for the two contact rays and a forward-down line from 0.5 above the look point.
	/// </summary>
	public virtual void OnDrawGizmosSelected()
	{
		Gizmos.DrawLine(transform.position + new Vector3(conctact_spacing, 0.2f, 0), transform.position + new Vector3(conctact_spacing, conctact_lenght, 0));
		Gizmos.DrawLine(transform.position + new Vector3(conctact_spacing * - 1, 0.2f, 0), transform.position + new Vector3(conctact_spacing * - 1, conctact_lenght, 0));
		if (lookat)
		{
			Gizmos.DrawLine(lookat.position + new Vector3(0, 0.5f, 0), lookat.position + new Vector3(look_side * 2, - 2, 0));
		}
	}
	/// <summary>
	/// Scales both the amount Death adds to the search level and the survival points it awards.
	/// </summary>
	public virtual void ScaleSearchAdd( float scale_search)
	{
		search_level_add *= scale_search;
	}
	/// <summary>
	/// Freezes animation and actions for 99 s, plays the leave clip facing +x and removes the agent
	/// after 1.5 s.
	/// </summary>
	public virtual System.Collections.IEnumerator CaptainEscape()
	{
		anime_freeze_time = Time.time + 99;
		action_freeze_time = Time.time + 99;
		freeze_time = Time.time + 99;
		anime_model.animation.Stop();
		anime_model.animation.Play("cutscene_leak");
		transform.forward = new Vector3(1, 0, 0);
		yield return new WaitForSeconds(1.5f);
		UnityEngine.Object.Destroy(gameObject);
	}
	/// <summary>
	/// Loads the flash prefab and caches the rigidbody. OptiUpdate and Update's flash branch depend
	/// on both.
	/// </summary>
	public virtual void Main()
	{
		flash_effect = ((GameObject)(Resources.Load("Prefabs/Effects/Flashed_Eyes")));
		self_rigidbody = ((Rigidbody)gameObject.GetComponent(typeof(Rigidbody)));
	}
}
