/*
 * Spins its rigidbody toward current_force each physics step, capping the angular speed it adds at
 * limit_speed. It can switch between two forces. A separate kinematic sensor body is made in Start
 * and removed in OnDestroy. When a layer 10 or 11 body, or a layer 8 body if can_crush is set,
 * rests against it nearly still, it may call that body's Hit_Receiver.
 */
using System;
using Boo.Lang.Runtime;
using UnityEngine;

[Serializable]
public class Rot_force : MonoBehaviour
{
	public Vector3 force;

	public Vector3 force2;

	private Vector3 current_force;

	public float limit_speed;

	public bool can_crush;

	public bool is_on;

	private Rigidbody pressure_sensor;

	public Rot_force()
	{
		this.is_on = true;
	}

	public virtual void Start()
	{
		// The sensor is a root object named after this one, placed at its position.
		GameObject sensor_object = new GameObject(RuntimeServices.op_Addition(this.name, "_pressure_sensor"));
		sensor_object.transform.position = this.transform.position;
		this.pressure_sensor = (Rigidbody)sensor_object.AddComponent(typeof(Rigidbody));
		this.pressure_sensor.isKinematic = true;
		// Spinning starts with force, not force2.
		this.current_force = this.force;
	}

	public virtual void FixedUpdate()
	{
		if (this.is_on)
		{
			// The added speed is limited by how far the current speed is below limit_speed. With
			// limit 5, current speed 3 and force magnitude 4, it adds 2 along the force direction.
			float addforce = Mathf.Clamp(this.current_force.magnitude, 0f, this.limit_speed - this.rigidbody.angularVelocity.magnitude);
			this.rigidbody.angularVelocity = this.rigidbody.angularVelocity + addforce * this.current_force.normalized;
		}
	}

	public virtual void OnCollisionStay(Collision collisionInfo)
	{
		if ((this.can_crush && collisionInfo.gameObject.layer == 8) || collisionInfo.gameObject.layer == 10 || collisionInfo.gameObject.layer == 11)
		{
			// The crush check runs only when both bodies move slower than 0.5.
			if (!(this.rigidbody.velocity.magnitude >= 0.5f) && !(collisionInfo.rigidbody.velocity.magnitude >= 0.5f))
			{
				// The sensor is made non-kinematic and spun for the check, then made kinematic
				// again before the method returns.
				this.pressure_sensor.isKinematic = false;
				this.pressure_sensor.angularVelocity = this.current_force;
				Vector3 pointVelocity = collisionInfo.rigidbody.GetPointVelocity(collisionInfo.contacts[0].point);
				// A hit needs the other body's velocity at the first contact to be more than 120
				// degrees from that contact's normal.
				if (!(Vector3.Angle(pointVelocity, collisionInfo.contacts[0].normal) <= 120f))
				{
					((Hit_Receiver)collisionInfo.gameObject.GetComponent(typeof(Hit_Receiver))).Hit(true, new Vector3(100f, 100f, 100f), collisionInfo.contacts[0].point, this.gameObject);
				}
				this.pressure_sensor.isKinematic = true;
			}
		}
	}

	public virtual void Trigger()
	{
		if (this.is_on)
		{
			this.Off();
		}
		else
		{
			this.On();
		}
	}

	public virtual void On()
	{
		this.is_on = true;
	}

	public virtual void Off()
	{
		this.is_on = false;
	}

	public virtual void Reverse()
	{
		// Toggles between the two forces; if force and force2 are equal it stays the same.
		if (this.current_force == this.force)
		{
			this.current_force = this.force2;
		}
		else
		{
			this.current_force = this.force;
		}
	}

	public virtual void Force1()
	{
		this.current_force = this.force;
	}

	public virtual void Force2()
	{
		this.current_force = this.force2;
	}

	public virtual void Kill()
	{
		UnityEngine.Object.Destroy(this.gameObject);
	}

	public virtual void OnDestroy()
	{
		// The helper body is not a child, so it goes with this object here.
		if (this.pressure_sensor) UnityEngine.Object.Destroy(this.pressure_sensor.gameObject);
	}
}
