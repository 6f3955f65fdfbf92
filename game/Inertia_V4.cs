/*
 * Makes the object trail a hidden anchor like a damped spring. Start creates the anchor with the
 * object's pose under its old parent and moves the object under parent. Update runs the step at
 * most once per fixed-step interval of Time.time, pulling velocity toward the anchor, clamping
 * distance to limit and copying the anchor's rotation.
 */
using System;
using UnityEngine;

[Serializable]
public class Inertia_V4 : MonoBehaviour
{
	
	public float mass = 5.0F;
	public float speed = 2.0F;
	public float limit = 2.0F; 
	public Transform parent;
	public Rigidbody world_velocity;
	public float world_velocity_scale = 0.1F;
	private Transform Parent;
	[HideInInspector]
	public Vector3 velocity;
	
	private float fixed_time;
	public virtual void Start()
	{
		Parent =	new GameObject(name + "_parent").transform;
		Parent.position = transform.position;
		Parent.rotation = transform.rotation;
		
		Parent.parent = transform.parent;
		transform.parent = parent;
	}
	public virtual void Update()
	{
		if(fixed_time < Time.time)
		{
			fixed_time = Time.time + Time.fixedDeltaTime;
			// Once the anchor is destroyed, the component removes itself.
			if(!Parent)
				Destroy(gameObject.GetComponent(typeof(Inertia_V4)));
			else
			{
				// With speed 2, mass 5, offset (1,0,0), zero velocity and a 0.02 step, velocity
				// gains (0.04,0,0).
				velocity += ((Parent.position - transform.position) * speed - velocity * mass) * Time.fixedDeltaTime;
				if(world_velocity)
					velocity -= world_velocity.velocity * (world_velocity_scale * Time.fixedDeltaTime);
				transform.position += velocity * Time.fixedDeltaTime;
				
				if(Vector3.Distance(Parent.position, transform.position) > limit)
					transform.position = limit * ( transform.position - Parent.position).normalized + Parent.position;
				
				transform.rotation = Parent.transform.rotation;
			}
		}
	}
	
	public virtual void AddForce(Vector3 force)
	{
		// The force is added straight to velocity, with no scaling by mass or step.
		velocity += force;
	}
	
	public virtual void Main ()
	{
	}
}
