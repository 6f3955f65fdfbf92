using System;
using UnityEngine;

/// <summary>
/// Turns the rigidbody, by forces, so that it faces the way reference faces, its spin damped so that
/// it settles there. Without a reference one is made at Start, facing the way the body faces.
/// </summary>
[Serializable]
public class PhysLookAt : MonoBehaviour
{
	public Transform reference;
	public float rot_force = 3;
	private Vector3 force_forward;
	private Vector3 force_up;

	public virtual void Start()
	{
		if (!reference)
		{
			reference = new GameObject(name + "ref").transform;
			reference.rotation = transform.rotation;
		}
	}

	public virtual void FixedUpdate()
	{
		if (!rigidbody.isKinematic)
		{
			// Equal and opposite forces at +forward and -forward (and at +up and -up) turn the
			// body toward the reference without pushing it.
			force_forward = (reference.forward - transform.forward) * rot_force;
			rigidbody.AddForceAtPosition(force_forward, transform.position + transform.forward, ForceMode.Acceleration);
			rigidbody.AddForceAtPosition(-force_forward, transform.position - transform.forward, ForceMode.Acceleration);
			force_up = (reference.up - transform.up) * rot_force;
			rigidbody.AddForceAtPosition(force_up, transform.position + transform.up, ForceMode.Acceleration);
			rigidbody.AddForceAtPosition(-force_up, transform.position - transform.up, ForceMode.Acceleration);
			rigidbody.AddTorque(rigidbody.angularVelocity * -rot_force, ForceMode.Acceleration);
		}
	}
}
