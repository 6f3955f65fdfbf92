using System;
using UnityEngine;

/// <summary>
/// Ressort de vol : holds the body at the height it started at, pulling its vertical speed toward
/// that height and damping it. Removing the component lets the body fall.
/// </summary>
[Serializable]
public class fly_resource : MonoBehaviour
{
	public float antigrav_force = 0.5f;
	public float damping = 0.1f;
	private float height;

	public virtual void Start()
	{
		height = transform.position.y;
	}

	public virtual void FixedUpdate()
	{
		if (!rigidbody.isKinematic)
		{
			// 1 unit under the height gives +antigrav_force of vertical speed each step.
			Vector3 velocity = rigidbody.velocity;
			velocity.y = velocity.y * (1 - damping) + (height - transform.position.y) * antigrav_force;
			rigidbody.velocity = velocity;
		}
	}
}
