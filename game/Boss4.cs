/*
 * Drives the AI fighter in input slot 4 by writing to the Input_Relay arrays instead of moving it
 * directly, while FixedUpdate pulls its rigidbody toward a "grabber_N" anchor. Update runs a state
 * machine every 0.2 s while the character is alive and balanced: 0 clears inputs, 1 picks a target
 * and an action, 2 waits, and 3 refills boxes by absorbing; 4 and 5 cover the pauses between
 * lives. Each death moves on to the next grabber and revives the fighter there. When no grabber is
 * left, EndGame plays the ending.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class Boss4 : MonoBehaviour
{
	private int i;

	private Character_Control root_script;

	private Vector3 vector3buffer;

	private Transform grabber;

	/// <summary>
	/// Starts at 5 so the fighter stays passive until the 22 s delay set in Start runs out; the
	/// switch to 4 happens in Update's else branch.
	/// </summary>
	int state = 5;

	float state_time;

	float fixed_time;

	Transform current_target;

	bool selected_box;
	int box_left;

	GameObject[] matters;
	float floatbuffer;

	/// <summary>
	/// Index of the grabber being followed. Start uses grabber_1, and each death and each revival
	/// add one, so after the first revival the fighter follows grabber_3.
	/// </summary>
	int current_grabber = 1;

	bool can_fly;

	[HideInInspector]
	public Vector3 punch_direction;

	private Vector3 box_menu_target_direction;
	[HideInInspector]
	public Vector3 box_menu_direction;

	GameObject controler;

	bool game_end;

	IEnumerator Start()
	{
		state_time = Time.time + 22;

		root_script = gameObject.GetComponent(typeof(Character_Control)) as Character_Control;

		gameObject.BroadcastMessage("Detach", SendMessageOptions.DontRequireReceiver);

		controler = GameObject.Find("boss3");

		Game.relay.DisableRobox();

		grabber = GameObject.Find("grabber_1").transform;

		gameObject.layer = 13;
		rigidbody.isKinematic = false;



		// Indexed by box number so MatTransition(n) spawns the prefab for box n; only slots 0 to
		// 5, 7 and 8 are filled.
		matters = new GameObject[20];
		matters[0] = Resources.Load("Prefabs/Physics/roche_moyenne_A") as GameObject;
		matters[1] = Resources.Load("Prefabs/Physics/boing_resource") as GameObject;
		matters[2] = Resources.Load("Prefabs/Physics/lumi_resource") as GameObject;
		matters[3] = Resources.Load("Prefabs/Physics/glue_ressource") as GameObject;
		matters[4] = Resources.Load("Prefabs/Physics/boum ressource") as GameObject;
		matters[5] = Resources.Load("Prefabs/Physics/ressource mc fly") as GameObject;
		matters[7] = Resources.Load("Prefabs/Physics/death_ressource") as GameObject;
		matters[8] = Resources.Load("Prefabs/Physics/Jute_Box") as GameObject;

		
		// The flight force in FixedUpdate stays off for the first three seconds.
		yield return new WaitForSeconds(3);

		can_fly = true;


		root_script.berserker_effect.Play();

		
		Game.boxs[8] = 0;
	}


	/// <summary>
	/// Presses attack four times, each press held 0.1 s and released 0.1 s, about 0.7 s in all,
	/// which fits inside the 0.8 s wait Update sets after starting it.
	/// </summary>
	IEnumerator Combo()
	{
		Input_Relay.attack[4] = 2;
		yield return new WaitForSeconds(.1f);
		Input_Relay.attack[4] = 0;
		yield return new WaitForSeconds(.1f);
		Input_Relay.attack[4] = 2;
		yield return new WaitForSeconds(.1f);
		Input_Relay.attack[4] = 0;
		yield return new WaitForSeconds(.1f);
		Input_Relay.attack[4] = 2;
		yield return new WaitForSeconds(.1f);
		Input_Relay.attack[4] = 0;
		yield return new WaitForSeconds(.1f);
		Input_Relay.attack[4] = 2;
		yield return new WaitForSeconds(.1f);
		Input_Relay.attack[4] = 0;
	}


	void next_box()
	{
		if (Random.value > .5f)
			Gui_BoxMenu.relay.next = true;
		else
			Gui_BoxMenu.relay.prev = true;
	}

	void Update()
	{
		// Decisions run at most every 0.2 s and only while alive and balanced; other frames fall
		// through to the death and revival handling below.
		if (root_script.is_alive && !root_script.imbalance && fixed_time < Time.time)
		{
			fixed_time = Time.time + .2f;


			// Steers toward the target by feeding the x part of the unit direction in as
			// horizontal input, a value from -1 to 1.
			if (current_target)
				Input_Relay.horizontal[4] = (current_target.position - transform.position).normalized.x;



			if (state == 0)
			{
				Input_Relay.attack[4] = 0;
				Input_Relay.box[4] = false;
				Input_Relay.aspire[4] = false;
				Input_Relay.parry[4] = 0;

				state = 1;
			}


			if (state == 1 && state_time < Time.time)
			{
				float distance;

				i = 0;
				float shortest_dist = 30;

				// Picks the closest team 0 member within 30 units that has a clear line from one
				// unit above the fighter; the fighter's own z is flattened to 0 for the distance.
				for (i = 0; i < Game.relay.team[0].list.Count; i++)
				{
					if (Game.relay.team[0].list[i] && Game.relay.team[0].list[i] != transform)
					{
						distance = Vector3.Distance(new Vector3(transform.position.x, transform.position.y, 0), Game.relay.team[0].list[i].transform.position);

						if (distance < shortest_dist)
						{
							if (!Physics.Linecast(transform.position + new Vector3(0, 1, 0), Game.relay.team[0].list[i].transform.position, Masks.ti[(int)Masks.T.obstacle_all]))
							{
								shortest_dist = distance;

								current_target = Game.relay.team[0].list[i].transform;
							}
						}
					}
				}

				// If no candidate beat the 30-unit starting value, the target is cleared, even one
				// kept from an earlier pass.
				if (shortest_dist == 30)
					current_target = null;
				
				if (current_target)
				{
					Game.music_boss_time = Time.time + 15;

					box_left = 0;

					// Counts the boxes left, skipping indices 6 and 9; a total under 1 makes the
					// fighter absorb instead of throwing.
					for (i = 0; i < Game.boxs.Length; i++)
					{
						if (i != 6 && i != 9)
							box_left += Game.boxs[i];
					}




					// At close range a random draw decides: above 0.7 a single attack (30%), 0.4
					// to 0.7 the combo (30%), otherwise a parry (40%).
					if (shortest_dist < 6)
					{
						floatbuffer = Random.value;

						if (floatbuffer > .7f)
						{
							Input_Relay.box_menu[4] = false;
							Input_Relay.attack[4] = 2;

							state_time = Time.time + .2f + Random.value;
							state = 2;
						}
						else
						{
							if (floatbuffer > .4f)
							{
								Input_Relay.box_menu[4] = false;
								StartCoroutine("Combo");

								state_time = Time.time + .8f;
								state = 2;
							}
							else
							{
								Input_Relay.box_menu[4] = false;
								Input_Relay.parry[4] = 2;

								state_time = Time.time + .5f + Random.value;
								state = 2;
							}
						}
					}
					else
					{
						if (box_left < 1)
						{
							state_time = Time.time + 1 + Random.value;

							Input_Relay.aspire[4] = true;
							state = 3;
						}
						else
						{
							// Using a box takes two passes: the first steps the box menu one way
							// at random and returns to state 0, and the next throws the selected
							// box; landing on box 9 forces another menu step.
							if (!selected_box || Game.box_current[0] == 9)
							{
								selected_box = true;

								next_box();

								state_time = Time.time + .5f + Random.value;
								state = 0;
							}
							else
							{
								Input_Relay.box_menu[4] = false;
								Input_Relay.box[4] = true;
								selected_box = false;

								state_time = Time.time + .5f + Random.value;
								state = 2;
							}
						}
					}
				}
				else
				{
					Input_Relay.box_menu[4] = false;

					// With no target, the fighter throws box 6 up and to the left. If no
					// "Robox_wait_player(Clone)" object exists, it restocks one box 6.
					if (Game.boxs[6] > 0)
					{
						Input_Relay.horizontal[4] = -.05f;
						punch_direction = new Vector3(-1f, .5f, 0).normalized;


						Game.box_current[0] = 6;
						Input_Relay.box_menu[4] = false;
						Input_Relay.box[4] = true;
						selected_box = false;

						state_time = Time.time + .3f;
						state = 2;
					}


					if (!GameObject.Find("Robox_wait_player(Clone)"))
					{
						Game.boxs[6] = 1;

						print(Game.boxs[6]);

						root_script.BoxIconUpdate();
					}
				}
			}


			// State 2 is a cooldown; when it ends, a random 0.5 to 1.5 s delay is set before the
			// next decision.
			if (state == 2 && state_time < Time.time)
			{
				state_time = Time.time + .5f + Random.value;
				state = 0;
			}


			int random_box_apparition;

			if (state == 3)
			{
				// Integer Random.Range excludes the upper bound, giving 0 to 8. Boxes 6 and 8 are
				// skipped, and any other draw adds one box and flies its prefab in, repeating
				// every 0.2 s until the absorb time runs out.
				random_box_apparition = Random.Range(0, 9);
				
				switch (random_box_apparition)
				{
					case 6:
					case 8:
					case 9:
						break;

					default:
						Game.boxs[random_box_apparition]++;
						MatTransition(random_box_apparition);
						break;
				}
				
				root_script.BoxIconUpdate();
				
				if (state_time < Time.time)
				{
					state_time = Time.time + .5f + Random.value;
					state = 0;
				}
			}
		}
		else
		{
			// On death the next grabber becomes the goal and the fighter has 10 s to reach it;
			// with none left, game_end keeps EndGame from starting twice.
			if (!root_script.is_alive && state != 4)
			{
				current_grabber++;

				if (GameObject.Find("grabber_" + current_grabber))
				{
					grabber = GameObject.Find("grabber_" + current_grabber).transform;
					state = 4;

					state_time = Time.time + 10;
				}else
				{
					if (!game_end)
						StartCoroutine("EndGame");
				}
			}else
			{
				// Revival fires within 7 units of the grabber or once the 10 s pass. It notifies
				// boss3, moves on to the following grabber, and restores 55% of resist points with
				// full concentration and balance.
				if (state == 4 && Vector3.Distance(transform.position, grabber.position) < 7 || state == 4 && state_time < Time.time)
				{
					current_grabber++;

					controler.SendMessage("Continue");

					if (GameObject.Find("grabber_" + current_grabber))
						grabber = GameObject.Find("grabber_" + current_grabber).transform;
					else
						Debug.LogError("Y manque un grabber !!!");

					root_script.resist_point = 0;
					root_script.Repair(root_script.max_resist_point * .55f);
					root_script.concentration = root_script.max_concentration;
					root_script.balance = root_script.max_balance;
					root_script.is_alive = true;

					Input_Relay.attack[4] = 0;
					Input_Relay.box[4] = false;
					Input_Relay.aspire[4] = true;
					Input_Relay.parry[4] = 0;

					// Flies box prefabs 3, 2, 1 and 0 into the fighter as a visual refill.
					MatTransition(3);
					MatTransition(2);
					MatTransition(1);
					MatTransition(0);

					state_time = Time.time + 2;
					state = 2;
				}else
				{
					if (state == 5 && state_time < Time.time)
					{
						state = 4;
					}
				}
			}
		}
	}

	/// <summary>
	/// Spawns the prefab for box mat 20 units away in a random direction, then lets Move_Transition
	/// carry it to this transform over 0.7 s with an offset of (0, 5, 0).
	/// </summary>
	public void MatTransition(int mat)
	{
		GameObject mat_transition_launcher = Instantiate(matters[mat], transform.position + Random.insideUnitSphere.normalized * 20, new Quaternion(0, 0, 0, 0)) as GameObject;

		Move_Transition move_transition = mat_transition_launcher.AddComponent(typeof(Move_Transition)) as Move_Transition;

		move_transition.scale_to_zero = false;
		move_transition.transition_time = .7f;
		move_transition.Transfere(mat_transition_launcher.transform.position, transform, new Vector3(0, 5, 0));
	}


	/// <summary>
	/// Ragdolls the fighter and freezes the cutscene camera. After one frame it moves the body to
	/// (1000, 1000, 1000) and stops the boss music, then loads the "generique" level 27.5 s later.
	/// </summary>
	IEnumerator EndGame()
	{
		root_script.TodRagdoll();

		controler.SendMessage("Continue");

		Game.relay.camera_cutscene_freeze_time = Time.time + 500;

		Game.relay.camera_cutscene_position = null;
		Game.relay.camera_cutscene_z_scale = .1f;
		Game.relay.camera_cutscene_lookat = null;

		game_end = true;


		yield return new WaitForEndOfFrame();

		root_script.transform.position = new Vector3(1000, 1000, 1000);

		Game.music_boss_time = 0;


		yield return new WaitForSeconds(27.5f);

		Nav_Menu.relay.LoadLevel("generique");
	}
	
	void FixedUpdate()
	{
		if (can_fly)
		{
			// Smooths the punch direction by taking 10% of the new aim each step. The aim is the
			// target's position 0.2 s ahead plus a lift of 20% of the distance, so a target 10
			// units away is aimed 2 units higher.
			if (current_target)
				punch_direction = punch_direction * .9f + (current_target.position + current_target.rigidbody.velocity * .2f + new Vector3(0, Vector3.Distance(current_target.position, transform.position) * .2f, 0) - transform.position).normalized * .1f;


			box_menu_direction = box_menu_direction * .9f + box_menu_target_direction * .1f;


			// Acts as a spring toward the grabber with gain 15, capped at 100, plus damping of 5
			// times the velocity: 4 units away gives 60, and 10 units gives 150, clipped to 100.
			vector3buffer = (grabber.position - transform.position) * 15;

			rigidbody.AddForce(rigidbody.velocity * -5 + Mathf.Min(100, vector3buffer.magnitude) * vector3buffer.normalized);
		}
	}
}
