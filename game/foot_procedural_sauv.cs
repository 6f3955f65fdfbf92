/*
 * Moves one foot of a procedurally walking body in steps. DefineRoot must run before Start. Start
 * measures the leg and creates three helper transforms: a center riding on the root, a prediction
 * ahead of it, and a path target that the foot chases. RootPhys feeds in the body's motion. Update
 * moves the path target through the lift, swing and landing phases, while FixedUpdate eases the
 * foot toward that target. After landing, the foot hands the turn to the root and waits for
 * YourTurn.
 */
using System;
using Boo.Lang.Runtime;
using UnityEngine;

[Serializable]
public class foot_procedural_sauv : MonoBehaviour
{
	private GameObject root_gameobject;

	private Vector3 root_delay;

	private float root_inertia;

	private Vector3 root_direction;

	private float balance_tolerance;

	public bool is_left_foot = true;

	private Transform footL_path;

	private Transform footL_center;

	private Transform footL_prediction;

	private float footL_height_step;

	private float footL_angle;

	private Vector3 footL_path_angle = new Vector3(0, -1, 0);

	private float footL_balance;

	private float footL_leg_length;

	private bool footL_close_to_path;

	private float footL_save_time;

	private float footL_mass = 1;

	private float footL_mass_negatif;

	private float footL_speed = 0.3f;

	private Vector3 footL_velocity;

	private bool can_Walk = true;

	private bool footL_turn = true;

	private bool footL_on_ground = true;

	private bool footL_go_up;

	private bool footL_go_down;

	private bool footL_is_forced;

	/// <summary>
	/// Also tells the root which side this foot is on by sending DefinefootL or DefinefootR with
	/// this object.
	/// </summary>
	public virtual void DefineRoot(GameObject root)
	{
		root_gameobject = root;
		if (is_left_foot)
		{
			root_gameobject.SendMessage("DefinefootL", base.gameObject, SendMessageOptions.DontRequireReceiver);
		}
		else
		{
			root_gameobject.SendMessage("DefinefootR", base.gameObject, SendMessageOptions.DontRequireReceiver);
		}
	}

	/// <summary>
	/// The center sits 20% of the leg length above the foot, so a leg of 2 gives 0.4. Unparenting
	/// the foot lets it stay planted while the body moves, and the one-second guard blocks a step
	/// right after spawn.
	/// </summary>
	public virtual void Start()
	{
		footL_leg_length = Vector3.Distance(base.transform.position, root_gameobject.transform.position);
		footL_center = new GameObject(RuntimeServices.op_Addition(base.name, "_footL_center")).transform;
		footL_center.parent = root_gameobject.transform;
		footL_center.position = base.transform.position + new Vector3(0, footL_leg_length * 0.2f, 0);
		footL_prediction = new GameObject(RuntimeServices.op_Addition(base.name, "_footL_prediction")).transform;
		footL_prediction.position = footL_center.position;
		footL_path = new GameObject(RuntimeServices.op_Addition(base.name, "_footL_path")).transform;
		footL_path.position = footL_center.position;
		base.transform.parent = null;
		footL_save_time = Time.time + 1;
	}

	/// <summary>
	/// inertia is the distance from the given point to the root, and direction is the unit vector
	/// from that point toward the root.
	/// </summary>
	public virtual void RootPhys(Vector3 delay)
	{
		root_delay = delay;
		root_inertia = (root_delay - root_gameobject.transform.position).magnitude;
		root_direction = (root_gameobject.transform.position - root_delay).normalized;
	}

	/// <summary>
	/// Each step keeps (1 - 1/mass) of the old velocity and adds 1/mass of a move toward the target
	/// capped at speed. With mass 16 and speed 0.3, a target 2 away adds 0.3/16 ≈ 0.019 to 15/16 of
	/// the old velocity. Mass 1 drops all carry-over.
	/// </summary>
	public virtual void FixedUpdate()
	{
		footL_mass_negatif = 1 - 1 / footL_mass;
		footL_velocity = footL_velocity * footL_mass_negatif + Mathf.Clamp(footL_speed, 0, (footL_path.position - base.transform.position).magnitude) * (footL_path.position - base.transform.position).normalized / footL_mass;
		base.transform.position = base.transform.position + footL_velocity;
	}

	public virtual void YourTurn()
	{
		footL_turn = true;
	}

	public virtual void Update()
	{
		// Above 90 degrees, the foot has crossed to the far side of the target compared with the
		// direction saved at lift.
		footL_angle = Vector3.Angle(footL_path_angle, (base.transform.position - footL_path.position).normalized);
		footL_balance = Vector3.Distance(new Vector3(footL_prediction.position.x, 0, footL_prediction.position.z), new Vector3(base.transform.position.x, 0, base.transform.position.z));
		if (Vector3.Distance(base.transform.position, footL_path.position) >= 0.1f)
		{
			footL_close_to_path = false;
		}
		else
		{
			footL_close_to_path = true;
		}
		// With a leg of 2 and an inertia of 0.1, the prediction leads the center by 0.15, the
		// tolerance is 0.2 + 0.2 = 0.4 and the step height is 0.6.
		footL_prediction.position = footL_center.position + root_inertia * 1.5f * root_direction;
		balance_tolerance = footL_leg_length * 0.1f + root_inertia * 2;
		footL_height_step = footL_leg_length * 0.3f;
		Debug.DrawLine(footL_prediction.position, footL_center.position);
		Debug.DrawLine(root_gameobject.transform.position, footL_center.position);
		if (footL_path.parent != null)
		{
			Debug.DrawLine(footL_path.position, footL_path.parent.position, Color.blue);
		}
		Debug.DrawLine(base.transform.position, footL_path.position, Color.magenta);
		Debug.DrawLine(footL_path.position + new Vector3(0, -0.2f, 0), footL_path.position + new Vector3(0, 0.2f, 0));
		Debug.DrawLine(footL_path.position + new Vector3(-0.2f, 0, 0), footL_path.position + new Vector3(0.2f, 0, 0));
		Debug.DrawLine(footL_path.position + new Vector3(0, 0, -0.2f), footL_path.position + new Vector3(0, 0, 0.2f));
		if (!can_Walk)
		{
			return;
		}
		// Lifting needs a planted foot and an expired guard. On its own turn the foot lifts with
		// speed 0.3 and mass 16. Off turn, an exceeded balance forces a lift with speed 0.14 and
		// mass 51. Parenting to the root carries the foot and target along with the body.
		if (footL_on_ground && !(footL_save_time >= Time.time))
		{
			if (footL_turn && !(footL_balance <= balance_tolerance))
			{
				footL_on_ground = false;
				DefineFootLPhys(15, 15);
				footL_path.parent = root_gameobject.transform;
				base.transform.parent = root_gameobject.transform;
				footL_path.position = footL_center.position + new Vector3(0, footL_height_step, 0);
				DefineFootLAnglePath();
				footL_save_time = Time.time + 0.1f;
				footL_close_to_path = false;
				footL_go_up = true;
				print("go up");
			}
			else if (!(footL_turn || footL_balance <= balance_tolerance))
			{
				footL_on_ground = false;
				DefineFootLPhys(7, 50);
				footL_path.parent = root_gameobject.transform;
				base.transform.parent = root_gameobject.transform;
				footL_path.position = footL_center.position + new Vector3(0, footL_height_step, 0);
				footL_close_to_path = false;
				footL_is_forced = true;
				footL_go_up = true;
				print("in air");
			}
		}
		// The swing starts only on this foot's turn, so a forced lift hovers at step height until
		// YourTurn. The target then moves to the prediction with speed 0.14 and mass 6.
		if (footL_go_up && !(footL_save_time >= Time.time) && footL_turn && (footL_angle > 90 || footL_close_to_path || footL_is_forced))
		{
			footL_go_up = false;
			footL_is_forced = false;
			DefineFootLPhys(7, 5);
			footL_path.position = footL_prediction.position;
			footL_save_time = Time.time + 0.1f;
			footL_close_to_path = false;
			footL_go_down = true;
			print("go down");
		}
		if (!(footL_go_down && !(footL_save_time >= Time.time)) || !(base.transform.position.y < footL_center.position.y || footL_close_to_path))
		{
			return;
		}
		footL_go_down = false;
		// Speed 0 and mass 1 zero the velocity on the next FixedUpdate, and unparenting plants
		// both the foot and the target in world space.
		DefineFootLPhys(0, 0);
		footL_path.parent = null;
		base.transform.parent = null;
		footL_save_time = Time.time + 0.1f;
		footL_on_ground = true;
		footL_turn = false;
		root_gameobject.SendMessage("SwitchFootTurn", is_left_foot, SendMessageOptions.DontRequireReceiver);
		print("on ground");
	}

	public virtual void DefineFootLAnglePath()
	{
		// When the foot and target coincide, the normalized vector is zero, so straight down is
		// used, as at start.
		footL_path_angle = (base.transform.position - footL_path.position).normalized;
		if (footL_path_angle == new Vector3(0, 0, 0))
		{
			footL_path_angle = new Vector3(0, -1, 0);
		}
	}

	/// <summary>
	/// -1 leaves a value unchanged. Speed 15 becomes 0.3 per fixed step, and a mass of 0 becomes 1,
	/// which keeps the divisions in FixedUpdate finite for non-negative input.
	/// </summary>
	public virtual void DefineFootLPhys(float speed, float mass)
	{
		if (speed != -1)
		{
			footL_speed = speed / 50;
		}
		if (mass != -1)
		{
			footL_mass = mass + 1;
		}
	}
}
