/*
 * Freezes the object on its first collision with anything that has no rigidbody, putting it back
 * at its spawn position, and removes itself after one end-of-frame wait.
 */
using System;
using UnityEngine;
using System.Collections;

[Serializable]
public class Imbed : MonoBehaviour
{
	private Vector3 start_position;
	public virtual IEnumerator Start()
	{
		start_position = transform.position;
		yield return new WaitForEndOfFrame();
		Destroy(gameObject.GetComponent(typeof(Imbed)));
	}

	public virtual void OnCollisionEnter(Collision collisionInfo)
	{
		if(!collisionInfo.rigidbody)
		{
			gameObject.rigidbody.isKinematic = true;
			transform.position = start_position;
			
			Destroy(gameObject.GetComponent(typeof(Imbed)));
		}
	}
	
	public virtual void Main ()
	{
	}
}
