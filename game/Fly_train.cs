/*
 * Hover train with two springs. On each physics step, while it is fairly upright, two downward
 * rays, one on each side of the body, push it up in proportion to how far inside antigrav_distance
 * the ground is. The push is damped by the point's vertical velocity. It then keeps accelerating
 * along x until its speed reaches speed. StopLift weakens the lift for a while.
 */
using UnityEngine;

[System.Serializable]
public class Fly_train : MonoBehaviour {
	
	public float spacing=1;
	public float acceleration=10;
	public float speed=5;
	public float antigrav_force=50;
	public float antigrav_distance=3;
	public float antigrav_damping=2;
	public bool start_max_speed=true;
	public bool z_spacing;
	private int i;
	private RaycastHit hit_right;
	private RaycastHit hit_left;
	private Vector3 vector3buffer;
	private Vector3 current_position;
	private float force;
	private float current_spacing;
	private Vector3 vector3down=Vector3.down;
	private float no_lift_time;
	public float no_lift_scale=0.7f;
	
	
	
	public void Start () {
		if(start_max_speed)
			rigidbody.velocity=new Vector3(acceleration,0,0).normalized*speed;
	}
	
	public void FixedUpdate () {
		// Lift and acceleration only apply while the up axis still has a y part above 0.2.
		if(transform.up.y>0.2f) {
		current_spacing=spacing;
		for(i=0;i<2;i++){
			// Flipping the sign each pass samples -spacing first and +spacing second.
			current_spacing*=-1;
			if(z_spacing)
				current_position=transform.position+transform.forward*current_spacing;
			else
				current_position=transform.position+transform.right*current_spacing;
			//par raycast
			if (Physics.Raycast(current_position, vector3down,out hit_right, antigrav_distance,Masks.ti[4])) {
				// Example: ground at 1 with antigrav_distance 3 and force 50 gives 100, minus
				// twice the point's upward speed.
				force=(antigrav_distance-hit_right.distance)*antigrav_force-(rigidbody.GetPointVelocity(current_position).y*antigrav_damping);
				force*=Time.fixedDeltaTime/0.02f;
				// Until no_lift_time passes, lift is scaled by no_lift_scale, 0.7 by default.
				if(!(no_lift_time>=Time.time)) {
					vector3buffer.Set(0,force,0);
					rigidbody.AddForceAtPosition(vector3buffer,current_position);
				}
				else {
					vector3buffer.Set(0,force*no_lift_scale,0);
					rigidbody.AddForceAtPosition(vector3buffer,current_position);
				}
				if(hit_right.rigidbody){
					// Whatever rigidbody is underneath receives the opposite force at the hit
					// point.
					vector3buffer.Set(0,-force,0);
					hit_right.rigidbody.AddForceAtPosition(vector3buffer,hit_right.point);
				}
			}
		}
		if(rigidbody.velocity.magnitude<speed)
			rigidbody.AddForce(acceleration*(Time.fixedDeltaTime/0.02f),0,0);
		}
	}
	
	//pour le gameplay
	public void StopLift(float stop_time) {
		// Repeated calls replace the end time; they do not add to it.
		no_lift_time=Time.time+stop_time;
	}
	public void Kill () {
		Destroy(gameObject);
	}
	
	//visualisation de l'antigravité
	public void OnDrawGizmosSelected () {
	Gizmos.DrawLine(transform.position+new Vector3(spacing,0,0),transform.position+new Vector3(spacing,antigrav_distance*-1,0));
	Gizmos.DrawLine(transform.position+new Vector3(spacing*-1,0,0),transform.position+new Vector3(spacing*-1,antigrav_distance*-1,0));
	}	
}
