using System;
using UnityEngine;

[Serializable]
public class Inertia_V5 : MonoBehaviour
{
	public Transform follow ;
	public float force = 10.0F;
	public float damping = 1.0F;
	public Transform parent;
	public float parent_velocity = 0.7F;
	public Vector3 add_force;
	private Vector3 velocity;
	private Vector3 last_position = new Vector3(0,0,0);
	private Vector3 current_position = new Vector3(0,0,0);
	public float ts = 1.0F;
	public float ft = 0.02F;
	
	public virtual void Start (){
		
		// Sets the global time scale and fixed step for the whole game; ts defaults to 1, the
		// normal speed.
		Time.timeScale = ts;
		Time.fixedDeltaTime = ft;

		last_position = transform.localPosition;
		current_position = transform.localPosition;
	}
	
	public virtual void FixedUpdate()
	{
		// Velocity comes from the last step's displacement, so motion carries over between steps.
		velocity = (current_position - last_position) / Time.fixedDeltaTime;
		last_position = current_position;
		
		velocity += add_force;
		add_force = Vector3.zero;
		
		// Pull is taken in the parent's space, where the result is applied to the local position.
		velocity += ((transform.parent ? transform.parent.InverseTransformPoint(follow.position) : follow.position) - transform.localPosition) * force;
		// A damping above 1 makes the velocity grow each step.
		velocity *= damping;
		if(!!parent && parent.rigidbody)
			velocity += parent.rigidbody.velocity * parent_velocity;

		current_position += velocity * Time.fixedDeltaTime;
		transform.localPosition = current_position;
		
	}
	
	public virtual void Main ()
	{
	}
}
