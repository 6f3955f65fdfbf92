/*
 * Animates one procedural foot. It decides when the leg should step, finds a landing point under
 * the body with a line cast, and moves its own transform there along a curve raised by
 * step_height. Legs sharing a group step together through the Ground_Step_root stored in
 * ground_step_root, which also holds other groups back. A stage counter cycles 0, 1, 2, 3, and
 * step_timer gives the earliest time the current stage may act. The landing point lives in a
 * separate target object, parented to the body or to the ground.
 */
using System;
using UnityEngine;

[Serializable]
public class Ground_Step : MonoBehaviour
{
	/// <summary>
	/// Legs with the same value step together. A negative value keeps the leg out of
	/// Ground_Step_root.Step.
	/// </summary>
	public int group;

	public Transform root;

	[HideInInspector]
	public Ground_Step_root ground_step_root;

	public float step_time = 0.3f;

	public float step_height = 2;

	public float balance = 30;

	/// <summary>
	/// Zero or less turns off the sideways-distance trigger.
	/// </summary>
	public float max_lateral = -1;

	public Rigidbody rigidbody_root;

	/// <summary>
	/// Scales the body's velocity to push the probe end ahead of the motion: at 4 units/s and 0.5,
	/// the landing point shifts 2 units.
	/// </summary>
	public float balance_velocity = 0.5f;

	[HideInInspector]
	public int stage;

	[HideInInspector]
	public float step_timer;

	/// <summary>
	/// Rest length from this foot to root, measured once in Start; the step triggers compare
	/// against it.
	/// </summary>
	private float leg_height;

	public float leg_height_add;

	private Transform target;

	public Transform foot;

	public float foot_height;

	public Transform vector_;

	public bool arachnid;

	public bool force_step = true;

	private bool can_sound;

	public bool test;

	public AudioClip sound;

	private Vector3 start_position;

	private float transition_time = 0.5f;

	private float transition_start = 0.5f;

	private Vector3 middle_point;

	public virtual void Start()
	{
		leg_height = Vector3.Distance(this.transform.position, root.position);
		CreatTarget();
		start_position = this.transform.position;
	}

	public virtual void CreatTarget()
	{
		target = new GameObject(this.name + " target").transform;
		target.parent = rigidbody_root.transform;
		target.position = this.transform.position;
	}

	public virtual void Update()
	{
		Vector3 contact = default(Vector3);
		contact = default(Vector3);
		if (arachnid)
		{
			contact = vector_.position;
		}
		else
		{
			contact = root.position;
		}
		if (foot)
		{
			foot.LookAt(foot.position + Vector3.up, rigidbody_root.transform.forward);
		}
		// Recreates the target if its object was destroyed, for example together with ground it
		// was parented to.
		if (!target)
		{
			CreatTarget();
		}
		// End of the downward probe: below vector_ by the leg length plus leg_height_add, shifted
		// by the body's velocity.
		Vector3 probe_end = vector_.position + new Vector3(0, (leg_height + leg_height_add) * -1, 0) + rigidbody_root.velocity * balance_velocity;
		RaycastHit hit = default(RaycastHit);
		// Stage 0 only waits one frame before the step checks start.
		if (stage == 0)
		{
			stage = 1;
		}
		else if (stage == 1)
		{
			// Stage 1 calls a step in three cases. The planted foot is farther from root than the
			// rest length. Or it is too far sideways in vector_'s space. Or, once step_timer has
			// passed, the direction from contact to the foot leans more than balance degrees from
			// vector_'s forward.
			if (Vector3.Distance(target.position, root.position) > leg_height)
			{
				step_timer = 0;
				ground_step_root.Step(group);
				stage = 2;
			}
			else if (!(max_lateral <= 0) && Mathf.Abs(vector_.InverseTransformPoint(target.position).x) > max_lateral)
			{
				step_timer = 0;
				ground_step_root.Step(group);
				stage = 2;
			}
			else if (!(step_timer >= Time.time))
			{
				if (Vector3.Angle(vector_.forward, (target.position - contact).normalized) > balance)
				{
					ground_step_root.Step(group);
					stage = 2;
				}
			}
		}
		else if (stage == 2 && !(step_timer >= Time.time))
		{
			// Only hits closer than the full leg length count. The target is parented to the hit
			// object so it follows moving ground.
			if (Physics.Linecast(contact, probe_end, out hit, Masks.ti[(int)Masks.T.obstacle_all]) && !(hit.distance >= leg_height + leg_height_add))
			{
				target.parent = hit.collider.transform;
				target.position = hit.point + new Vector3(0, foot_height, 0);
				Transition(new Vector3(0, step_height, 0), step_time);
				can_sound = true;
				// Passes the step duration to any component on the body that handles StopLift.
				rigidbody_root.SendMessage("StopLift", step_time, SendMessageOptions.DontRequireReceiver);
				step_timer = Time.time + step_time;
				stage = 3;
				Debug.DrawLine(contact, target.position, Color.green, 1);
			}
			else
			{
				if (force_step)
				{
					target.parent = null;
					target.position = probe_end + new Vector3(0, foot_height, 0);
					Transition(new Vector3(0, step_height, 0), step_time);
					can_sound = true;
					rigidbody_root.SendMessage("StopLift", step_time, SendMessageOptions.DontRequireReceiver);
					step_timer = Time.time + step_time;
					stage = 3;
					Debug.DrawLine(contact, target.position, Color.red, 1);
				}
				else
				{
					// With no hit and force_step off, the foot eases toward the midpoint of root
					// and probe end. The cast is retried 0.2 seconds later while the leg stays in
					// stage 2.
					target.position = (root.position + probe_end) * 0.5f;
					Transition(new Vector3(0, 0, 0), step_time * 2);
					middle_point = target.position;
					step_timer = Time.time + 0.2f;
					Debug.DrawLine(contact, probe_end, Color.red, 0.2f);
				}
			}
		}
		// After landing, half of step_time more must pass before stage 1 can trigger again.
		if (stage == 3)
		{
			if (!(step_timer >= Time.time))
			{
				step_timer = Time.time + step_time * 0.5f;
				stage = 0;
			}
		}
		// accel runs from 0 at the Transition call to 1 after transition_time. The nested Lerp
		// traces a quadratic curve from start through middle_point to the target, and Lerp clamps
		// accel above 1, so the foot then tracks the target. At accel 0.5 the foot is halfway
		// between start and the midpoint of middle_point and target.
		float accel = (Time.time - transition_start) / transition_time;
		this.transform.position = Vector3.Lerp(start_position, Vector3.Lerp(middle_point, target.position, accel), accel);
		// The sound plays once per step, after the curve completes, with its last argument drawn
		// between 0.8 and 1.2.
		if (sound && can_sound && !(accel <= 1))
		{
			can_sound = false;
			((Sound)(UnityEngine.Object.Instantiate(Game.relay.sound_object, this.transform.position, this.transform.rotation) as GameObject).GetComponent(typeof(Sound))).Play(sound, 0.3f, 0.8f + UnityEngine.Random.value * 0.4f);
		}
	}

	/// <summary>
	/// The middle point of the curve sits offset above the current position, which gives the lift of
	/// the step.
	/// </summary>
	public virtual void Transition(Vector3 offset, float tim)
	{
		middle_point = this.transform.position + offset;
		start_position = this.transform.position;
		// Restarts the curve from the current position, so a call in mid-step bends from wherever
		// the foot is now.
		transition_time = tim;
		transition_start = Time.time;
	}

	public virtual void OnDrawGizmosSelected()
	{
		if (vector_ && root)
		{
			// In the editor, draws a line from root to a point one leg length along vector_'s
			// forward.
			Gizmos.DrawLine(root.position, vector_.position + vector_.forward * Vector3.Distance(this.transform.position, root.position));
		}
	}
}
