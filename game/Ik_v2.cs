/*
 * Moves a limb end toward a followed transform with a damped spring and bends the elbow by how
 * close the end gets to the shoulder. Start builds helper transforms, takes the grandparent as the
 * shoulder and reparents this transform under parent_, so positions here are in parent_'s local
 * space. FixedUpdate integrates the spring, and Update blends the last two physics positions and
 * poses the joint. AddTarget, PointTo and AddPole override the goal or pole for 0.2 s. SetPosition
 * teleports without velocity, and On and Off toggle both updates.
 */
using UnityEngine;

[System.Serializable]
	public class Ik_v2 : MonoBehaviour {
	
	private Transform joint0;
	
	private Transform look_at;
	
	[HideInInspector]
	public Transform shoulder;
	public int joint0_rotation = 180;
	
	private Transform pole;
	private Vector3 current_pole;
	private Vector3 add_pole;
	private float add_pole_time;
	
	[HideInInspector]
	public float add_contraint_time;
	[HideInInspector]
	public float add_contraint = 1;
	private Vector3 joint0_start_rot;
	private float max_distance;
	
	private bool is_on = true;
	public Transform follow;
	public float force = 10;
	public float damping = 1;
	public float distance_compensation;
	
	public Transform parent_;
	public float parent_velocity = 0.7f;
	public float parent_max_velocity = 5;
	public Transform reference;
	
	public Vector3 add_force;
	[HideInInspector]
	public float follow_disable_time;
	
	private Vector3 target;
	private float target_time;
	
	private Vector3 velocity;
	
	private Vector3 last_position;
	private Vector3 current_position;
	private float inerpolation_time;

    public virtual void Start() {
	
	
	joint0 = new GameObject(base.gameObject.name + " joint0").transform;
	look_at = new GameObject(base.gameObject.name + " look_at").transform;
	pole = new GameObject(base.gameObject.name + " pole").transform;
	
	shoulder = transform.parent.parent;
	
	
	pole.position = shoulder.position;
	pole.parent = shoulder.parent;
	pole.forward = transform.forward;

	look_at.position = transform.position;
	look_at.parent = transform;
	look_at.LookAt(shoulder.position, pole.forward);

	joint0.position = transform.position;
	joint0.parent = look_at;
	joint0.forward = transform.up;
	joint0.localEulerAngles = new Vector3(joint0.localEulerAngles.x, joint0.localEulerAngles.y, 0);
	
	joint0_start_rot = joint0.localEulerAngles;
	
	// distance_compensation lengthens the allowed reach beyond the starting shoulder distance.
	max_distance = Vector3.Distance(transform.position, shoulder.position) + distance_compensation;
	

	transform.parent = parent_;
	
	velocity = Vector3.zero;
	
	reference.parent = joint0;
	
    }
	
	
    public virtual void FixedUpdate(){
	if (is_on)
	{
		// Velocity is recovered from the last two positions, so momentum carries over without
		// being kept between steps.
		velocity = (current_position - last_position) / Time.fixedDeltaTime;
		last_position = current_position;
		// add_force is a one-step kick that is cleared after use.
		velocity += add_force;
		add_force = Vector3.zero;
		// The else pairs with the inner if, so while follow_disable_time is ahead neither the
		// follow nor the target pulls.
		if (follow_disable_time < Time.time)
		if (target_time < Time.time)
			velocity += (follow.position - transform.position) * force;
		else
			velocity += (target - transform.position) * force;
		velocity *= damping;
		
		// Parent motion is added only when no override target is active. It is capped at
		// parent_max_velocity and scaled by parent_velocity.
		if (parent_ && parent_.rigidbody && target_time < Time.time)
			velocity += (Mathf.Min(parent_.rigidbody.velocity.magnitude, parent_max_velocity)) * parent_velocity * parent_.rigidbody.velocity.normalized;
		
		current_position += velocity * Time.fixedDeltaTime;
		
		inerpolation_time = Time.time;
		
		
		Vector3 current_local_position = parent_.TransformPoint(current_position) - shoulder.position;
		// While add_contraint_time is ahead, add_contraint replaces max_distance as the reach from
		// the shoulder.
		if (add_contraint_time < Time.time)
		{
			if (current_local_position.magnitude > max_distance)
				current_position -= (current_local_position.magnitude - max_distance) * current_local_position.normalized;
		}
		else
		{
			if (current_local_position.magnitude > add_contraint)
				current_position -= (current_local_position.magnitude - add_contraint) * current_local_position.normalized;
		}
		
		
		if (add_pole_time < Time.time)
			current_pole = pole.forward;
		else
			current_pole = add_pole;

	}
    }
	
	public virtual void  AddPole ( float new_pole_x ,  float new_pole_y ,  float new_pole_z  ) {
		add_pole.Set(new_pole_x, new_pole_y, new_pole_z);
		add_pole.Normalize();
		add_pole_time = Time.time + 0.2f;
	}
	
		public virtual void  AddTarget ( float new_target_x ,  float new_target_y ,  float new_target_z  ) {
		target.Set(new_target_x, new_target_y, new_target_z);
		target_time = Time.time + 0.2f;
	}
	
	public virtual void  AddTarget ( Vector3 new_target  ) {
		target = new_target;
		target_time = Time.time + 0.2f;
	}

	public virtual void  PointTo ( Vector3 point_direction  ) {
		// The goal lies at 70% of reach from the shoulder, opposite point_direction; with
		// max_distance 1 that is 0.7 units back along it.
		target = shoulder.position + point_direction * (max_distance * -0.7f);
		target_time = Time.time + 0.2f;
	}
	
	private Vector3 vector3buffer;
    public virtual void  SetPosition ( float pos_x ,  float pos_y ,  float pos_z  ) {
        vector3buffer.Set(pos_x, pos_y, pos_z);
		SetPosition(vector3buffer);
    }
	
    public virtual void  SetPosition ( Vector3 pos  ) {
		// Setting both positions equal makes the next step's recovered velocity zero, so the jump
		// adds no momentum.
		current_position = parent_.InverseTransformPoint(pos);
		last_position = current_position;
    }
	
    public virtual void  Update () {
	if (is_on)
	{
	
	// The bend fraction is 0 at full reach and 1 at the shoulder. With joint0_rotation 180 and the
	// hand at half reach, joint0 turns 90°.
	float distance = Mathf.Clamp(1 - Vector3.Distance(transform.position, shoulder.position) / max_distance, 0, 1);
	
	look_at.LookAt(shoulder.position, current_pole);
	joint0.localEulerAngles = new Vector3(joint0_start_rot.x, joint0_start_rot.y, joint0_rotation * distance);
	
	// The share of a fixed step that has passed since the last physics update blends the previous
	// position into the current one.
	transform.localPosition = Vector3.Lerp(last_position, current_position, (Time.time - inerpolation_time) / Time.fixedDeltaTime);
	
	Debug.DrawLine(shoulder.position, current_position);
	Debug.DrawLine(shoulder.position, shoulder.position + current_pole, Color.blue);
	}
    }
	
	public virtual void On()
	{
		is_on = true;
		// This restarts the limb at parent_'s origin with no motion.
		current_position = Vector3.zero;
		last_position = current_position;
		velocity = Vector3.zero;
	}
	
	public virtual void Off()
	{
		is_on = false;
	}
	
	public virtual void  OnDrawGizmosSelected () {
		
	}

	public virtual void Main() {}
}
