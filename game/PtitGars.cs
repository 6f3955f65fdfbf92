/*
 * Drives a character's additive animations from the velocity of a separate physics body, read from
 * its Inertia_V4 component. Each pass cross-fades to idle, turns that velocity into local space
 * and splits each axis into a pair of opposite blend weights. When a Character_Control is
 * assigned, it also aims the lookat transform in the XY plane from that controller's look values.
 */
using System;
using UnityEngine;

[Serializable]
public class PtitGars : MonoBehaviour
{
	public Transform phys;

	public Transform lookat;

	[HideInInspector]
	public Character_Control tod_ia;

	private Inertia_V4 inertia_v4;

	private Vector3 inertia;

	private float fixed_time;

	public PtitGars()
	{
	}

	public virtual void Start()
	{
		// phys must carry an Inertia_V4, because Update reads its velocity on every pass.
		this.inertia_v4 = (Inertia_V4)this.phys.GetComponent(typeof(Inertia_V4));
	}

	public virtual void Update()
	{
		if (!(this.fixed_time >= Time.time))
		{
			// Limits the work to at most one pass per fixed timestep, even when frames come
			// faster.
			this.fixed_time = Time.time + Time.fixedDeltaTime;
			this.animation.CrossFade("idle", 1f);
			// For example, a local velocity of (0, 0, 10) gives inertia.z = 1, so "back" gets
			// weight 1 and "front" gets 0.
			this.inertia = this.transform.InverseTransformPoint(this.transform.position + this.inertia_v4.velocity) * 0.1f;
			this.animation.Blend("back", Mathf.Max(0f, this.inertia.z), 0f);
			this.animation.Blend("front", Mathf.Max(0f, this.inertia.z * -1), 0f);
			this.animation.Blend("down", Mathf.Max(0f, this.inertia.y), 0f);
			this.animation.Blend("up", Mathf.Max(0f, this.inertia.y * -1), 0f);
			this.animation.Blend("left", Mathf.Max(0f, this.inertia.x), 0f);
			this.animation.Blend("right", Mathf.Max(0f, this.inertia.x * -1), 0f);
			if (this.tod_ia)
			{
				Vector3 look_target = this.transform.forward + new Vector3(this.tod_ia.look_side, -2f, 0f) + this.tod_ia.look_direction;
				// Dropping z keeps the look direction in the 2D plane.
				this.lookat.forward = new Vector3(look_target.x, look_target.y, 0f);
			}
		}
	}

	public virtual void Detach()
	{
		UnityEngine.Object.Destroy(this.gameObject);
	}
}
