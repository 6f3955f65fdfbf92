/*
 * Once a one-second delay after start has passed, passes the parent object to GetPoint of any
 * Character_Control touching this trigger. This only happens while the parent has a non-kinematic
 * rigidbody.
 */
using System;
using UnityEngine;

public class Battle_Jambe : MonoBehaviour 
{
	private float timer;

	void Start () 
	{
		timer = Time.time + 1;
		Debug.LogWarning(name + " Battle_jambe");
	}

	void OnTriggerStay (Collider collid) 
	{
		if (!(timer >= Time.time)
			&& transform.parent.rigidbody
			&& !(transform.parent.rigidbody.isKinematic)
			&& (Character_Control)collid.GetComponent(typeof(Character_Control)))
			((Character_Control)collid.GetComponent(typeof(Character_Control))).GetPoint(transform.parent.gameObject);
	}
}
