/*
 * Builds a two-joint limb at Start: look_at sits at the grandparent's position and aims at this
 * object, joint0 hangs under it, joint1 sits at the parent's position under joint0, and pole's
 * forward holds this object's up. The original grandparent and parent are moved under joint0 and
 * joint1, and this object is detached to ik_parent or look_at's parent so it can move on its own
 * as the target. Each Update aims look_at at this object and bends both joints by an amount taken
 * from curve, which grows as the target gets closer to joint0 relative to max_distance.
 */
using System;
using UnityEngine;

[Serializable]
public class Ik_v3 : MonoBehaviour
{
	public float joint0_rotation = 90.0F;
	public float joint1_rotation = -180.0F;
	public AnimationCurve curve;
	public Transform ik_parent;
	
	private Transform joint0;
	private Transform joint1;
	public Transform look_at;
	private Vector3 joint0_defaut;
	private Vector3 joint1_defaut;
	
	private Transform pole;
	public float max_distance;
	
	public virtual void Start()
	{
		
		look_at = new GameObject(name + " look_at").transform;
		look_at.position = transform.parent.parent.position;
		look_at.parent = transform.parent.parent.parent;
		
		look_at.LookAt(transform.position, transform.up);
		//-----------------------------
		
		joint0 = new GameObject(name + " joint0").transform;
		joint0.position = look_at.position;
		joint0.parent = look_at;
		
		joint0.LookAt(joint0.position + transform.forward,transform.up);
		// Local y is the axis Update drives, so the rest pose keeps only x and z and starts y at
		// zero.
		joint0.localEulerAngles = new Vector3(joint0.localEulerAngles.x,0.0F,joint0.localEulerAngles.z);
		joint0_defaut = joint0.localEulerAngles;

		//-----------------------------
		
		joint1 = new GameObject(name + " joint1").transform;
		joint1.position = transform.parent.position;
		joint1.parent = joint0;
		
		joint1.LookAt(joint1.position + transform.forward, transform.up);
		joint1.localEulerAngles = new Vector3(joint1.localEulerAngles.x,0.0F,joint1.localEulerAngles.z);
		
		joint1_defaut = joint1.localEulerAngles;

		//-----------------------------
		pole = new GameObject(name + " pole").transform;
		pole.position = look_at.position;
		pole.parent = look_at.parent;
		pole.forward = transform.up;
		

		// Both references are taken before this object's parent changes below, after which
		// transform.parent no longer points into the original chain.
		Transform start_transform = transform.parent.parent;
		Transform end_transform = transform.parent;
		
		// The target-to-joint0 distance at setup is the fully stretched reference that Update
		// divides by.
		max_distance = Vector3.Distance(transform.position,joint0.position);
		
		//-----------------------------
		if(!!ik_parent) 
			transform.parent = ik_parent;
		else
			transform.parent = look_at.parent;
		
		//-----------------------------

		end_transform.parent = joint1;
		start_transform.parent = joint0;
	}
	
	public virtual void Update()
	{
		// A target at max_distance or beyond gives 0 and one sitting on joint0 gives 1; with a
		// linear curve at half distance, joint0 gets 45 and joint1 gets -90 with the default
		// rotations.
		float evaluated_time = Mathf.Clamp(1.0F - Vector3.Distance(transform.position,joint0.position) / max_distance,0.0F,1.0F);
		evaluated_time = curve.Evaluate(evaluated_time);

		// Using pole.forward as the up hint keeps the bending plane fixed to pole's frame as the
		// target moves.
		look_at.LookAt(transform.position,pole.forward);
		
		joint0.localEulerAngles = new Vector3(joint0_defaut.x,joint0_rotation * evaluated_time,joint0_defaut.z);
		joint1.localEulerAngles = new Vector3(joint1_defaut.x,joint1_rotation * evaluated_time,joint1_defaut.z);
	}
	
	public virtual void OnDrawGizmosSelected()
	{
		// Draws the preview only while joint0 is unset, so before Start has run, using the
		// still-original hierarchy.
		if(!joint0)
		{
			Gizmos.DrawLine(transform.position, transform.position + transform.up * 3.0F);
			Gizmos.DrawLine(transform.parent.position, transform.parent.position + transform.up * 3.0F);
			Gizmos.DrawLine(transform.parent.parent.position, transform.parent.parent.position + transform.up * 3.0F);
			Gizmos.DrawWireSphere(transform.parent.parent.position + transform.up * 3.0F, 0.1F);

			Gizmos.DrawLine(transform.position, transform.parent.position);
			Gizmos.DrawLine(transform.parent.position, transform.parent.parent.position);
		}
	}
	
	public virtual void Main ()
	{
	}
}
