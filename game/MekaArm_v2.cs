/*
 * Runs a grabbing arm that picks a target, slides its base along x toward it, reaches with an IK
 * handle, grabs the target with a spring joint and throws it, then repeats. Start caches the arm
 * bones and creates two helper transforms: ik_ctrl is where the IK handle is sent, and root_ctrl
 * holds the x the base moves toward. It also detaches and hides every MeshFilter found under the
 * arm, so they serve as pickup points. Each frame Update moves the base, copies ik_ctrl to ik
 * within reach, and then advances a stage machine whose stage and timer carry over between frames.
 * While the trigger zone reports no contact, the listed rigidbodies are made kinematic instead.
 */
using System;
using UnityEngine;

[Serializable]
public class MekaArm_v2 : MonoBehaviour
{
	private Game Game_local;

	private int i;

	public float root_speed;

	private Transform ik_ctrl;

	private Transform ik;

	private Transform root_ctrl;

	private Component[] trashs;

	private int current_number_trash;

	private Transform current_trash;

	private Transform arm_A;

	private Transform arm_C;

	/// <summary>
	/// Straight-line reach from arm_A to arm_C, measured once in the starting pose. It caps the IK
	/// handle and decides whether a target is in reach.
	/// </summary>
	private float max_distance;

	/// <summary>
	/// Cycle step: 0 choose target, 1 recentre base, 2 wait for reach, 3 close on target, 4 after
	/// grab, 5 throw, 6 rest pose. Most steps wait for Time.time to pass timer.
	/// </summary>
	private int stage;

	private float timer;

	private SpringJoint spring_grab;

	private GameObject trash_model;

	private Transform current_target;

	public GameObject anime_model;

	public Rigidbody[] rigidbodys;

	public float root_min;

	/// <summary>
	/// With the default root_min and root_max both 0, the clamp in Update pins the base at x = 0.
	/// </summary>
	public float root_max = 0f;

	public Trigger_Listener trigger_zone = null;

	private bool sleep;

	public MekaArm_v2() {
		root_speed = 7;
	}

    public void Start()
    {
        Game_local = (Game)GameObject.Find("Ent_Base").GetComponent(typeof(Game));
        trash_model = Game_local.battle
			? (GameObject) Resources.Load("Prefabs/Physics/ordure_battle")
            : (GameObject) Resources.Load("Prefabs/Physics/ordure");

		ik = transform.FindChild("Ik").transform;
		arm_A = transform.FindChild("arm_A").transform;
		arm_C = arm_A
			.FindChild("arm_B")
			.transform.FindChild("arm_C")
            .transform;

		// Parented to the arm so the resting IK target travels with the base.
		ik_ctrl = new GameObject(gameObject.name + "_ik_ctrl").transform;
		ik_ctrl.position = transform.position + new Vector3(0.0f, -5f, 0.0f);
		ik_ctrl.parent = transform;

		root_ctrl = new GameObject(gameObject.name + "_root_ctrl").transform;
		// Left unparented, so the base's x goal stays fixed in the world while the base moves.
		root_ctrl.transform.position = transform.position;

		trashs = transform.GetComponentsInChildren(typeof(MeshFilter));
        for (i = 0; i < trashs.Length; i++)
        {
			// Detached so moving the arm does not carry them, and hidden so they act only as
			// positions.
			trashs[i].transform.parent = null;
			trashs[i].renderer.enabled = false;
		}

		max_distance = Vector3.Distance(arm_A.position, arm_C.position);
	}
    public void Update()
    {
        // An unassigned trigger_zone makes the arm active all the time.
        if (!trigger_zone || trigger_zone.contact)
        {

			if (sleep) {
				sleep = false;
				for (i = 0; i < rigidbodys.Length; i++)
                    rigidbodys[i].isKinematic = false;
			}

			var position = transform.position;
			// The x step is clamped to root_speed*deltaTime; with speed 7 at 60 fps the base moves
			// at most about 0.117 per frame.
			position.x = transform.position.x +
			                       Mathf.Clamp(
				                       root_ctrl.position.x - transform.position.x,
				                       Time.deltaTime*-root_speed,
				                       Time.deltaTime*root_speed
				);
			transform.position = position;
			position = transform.position;
			// After stepping, the base is kept inside [root_min, root_max].
			position.x = Mathf.Clamp(transform.position.x, root_min, root_max);
			transform.position = position;
			ik.position = ik_ctrl.position;

			// A handle beyond reach is pulled back along the same direction; with reach 4 and a
			// handle 6 away, it ends 4 from arm_A.
			if (Vector3.Distance(ik.position, arm_A.position) > max_distance) {
				ik.position = arm_A.position +
				               (ik.position - arm_A.position).normalized*
				               max_distance;
            }


			if (stage == 0 && timer < Time.time) {
				stage = 1;
				// Advances the pickup index and wraps it; with three points, index 2 becomes 0.
				current_number_trash = (int)Mathf.Repeat(current_number_trash+1, trashs.Length);
				((SpringJoint)ik.GetComponent(typeof(SpringJoint))).spring = 3;
				if (spring_grab)
				{
					Destroy(spring_grab);
				}

				// Finds the nearest object tagged Player. If none exist, current_target keeps its
				// previous value.
				var minDistance = 9999999f;
				GameObject[] players = GameObject.FindGameObjectsWithTag("Player");
				for (i = 0; i < players.Length; i++)
				{
					var tmpDistance = Vector3.Distance(transform.position, players[i].transform.position);
					if (minDistance > tmpDistance)
					{
						minDistance = tmpDistance;
						current_target = players[i].transform;
					}
				}

				// A nearby player (within 1.5 times reach) is preferred unless it is already
				// current_trash, so a grabbed player is not chosen twice in a row.
				if (current_target && current_trash != current_target && Vector3.Distance(current_target.position, arm_A.position) < max_distance*1.5f) {
					current_trash = current_target;
				} else {
					current_trash = trashs[current_number_trash].transform;
				}

				root_ctrl.position = new Vector3(current_trash.position.x, root_ctrl.position.y, root_ctrl.position.z);

				ik_ctrl.position = transform.position + new Vector3(max_distance*0.3f, max_distance*-0.7f, 0.0f);
				ik_ctrl.parent = transform;

				timer = Time.time + 1;
			}

			if (stage == 1 && timer < Time.time) {
				stage = 2;

				// Samples the target's x again, because a player may have moved during the
				// wind-up.
				root_ctrl.position = new Vector3(current_trash.position.x, root_ctrl.position.y, root_ctrl.position.z);

				// Allows 1 s plus 0.2 s per unit of x gap; a 10-unit gap gives 3 s before giving
				// up in stage 2.
				timer = Time.time + 1 +
				        Mathf.Abs(current_trash.position.x - transform.position.x)*0.2f;
			}


			if (stage == 2) {
				// The null check catches a destroyed target; if it never comes into reach before
				// timer, the cycle restarts at stage 0.
				if (current_trash && Vector3.Distance(current_trash.position, arm_A.position) < max_distance) {
					stage = 3;
					// Parenting ik_ctrl to the target makes the handle follow it as it moves.
					ik_ctrl.parent = current_trash;
					ik_ctrl.position = current_trash.position;

					root_ctrl.position = new Vector3(current_trash.position.x, root_ctrl.position.y, root_ctrl.position.z);

					timer = Time.time + 2;
				} else if (timer < Time.time) {
					stage = 0;
				}
			}

			if (stage == 3) {
				if (Vector3.Distance(current_trash.position, arm_C.position) < 1) {
					stage = 4;

					anime_model.animation.CrossFade("take", 0.2f);
					
					// A target with no rigidbody, such as a hidden pickup point, is replaced by a
					// new trash prefab spawned at arm_C.
					if (!current_trash.rigidbody)
                    	current_trash = ((GameObject) Instantiate(trash_model, arm_C.position, arm_C.rotation)).transform;

					if (current_trash.rigidbody) {
						// A stiff spring with zero slack ties the object to the body that carries
						// arm_C.
						spring_grab = (SpringJoint)current_trash.gameObject.AddComponent(typeof(SpringJoint));
						spring_grab.connectedBody = arm_C.parent.rigidbody;
						spring_grab.spring = 500;
						spring_grab.maxDistance = 0;
						spring_grab.minDistance = 0;
					}

					ik_ctrl.position = transform.position + new Vector3(max_distance*0.4f, max_distance*-0.9f, 0.0f);
					((SpringJoint)ik.GetComponent(typeof(SpringJoint))).spring = 4;
					ik_ctrl.parent = transform;

					timer = Time.time + 0.5f;
				} else if (timer < Time.time) {
					stage = 0;
				}
			}

			if (stage == 4 && timer < Time.time) {
				stage = 5;

				anime_model.animation.Play("trow");
				anime_model.animation.PlayQueued("idle");

				// A grabbed character gets balance set to -1 at the moment of the throw.
				if (current_trash && ((Character_Control)current_trash.GetComponent(typeof(Character_Control))))
					((Character_Control)current_trash.GetComponent(typeof(Character_Control))).balance = -1;

				ik_ctrl.position = transform.position + new Vector3(max_distance*-0.8f, max_distance*-0.7f, 0.0f);
				((SpringJoint)ik.GetComponent(typeof(SpringJoint))).spring = 8;

				timer = Time.time + 0.3f;
			}

			if (stage == 5 && timer < Time.time) {
				// Removing the joint releases the object at the end of the throw swing.
				if (spring_grab) Destroy(spring_grab);

				((SpringJoint)ik.GetComponent(typeof(SpringJoint))).spring = 3;
				timer = Time.time + 1;
				stage = 6;
			}

			if (stage == 6 && timer < Time.time) {
				// This is a local position, because ik_ctrl was parented back to the arm in stage
				// 3.
				ik_ctrl.localPosition = new Vector3(-0.6f, -3.8f, 0.0f);
				((SpringJoint)ik.GetComponent(typeof(SpringJoint))).spring = 2;
				timer = Time.time + 2;
				stage = 0;
			}

			Debug.DrawLine(ik.position, arm_C.position);
        }
		else {
			// The sleep flag switches rigidbodies only on entering or leaving the zone, not every
			// frame.
			if (!sleep) {
				sleep = true;
				for (i = 0; i < rigidbodys.Length; i++)
                    rigidbodys[i].isKinematic = true;
			}
		}
    }

	/// <summary>
	/// Reports every incoming hit as "hit" through the HitReceiverResult in slot 4; nothing else
	/// happens here.
	/// </summary>
	public void SendHit(
		UnityScript.Lang.Array hit_ar
		) {
		((HitReceiverResult)hit_ar[4]).result = "hit";
	}

}
