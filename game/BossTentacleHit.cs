/*
 * Applies a tentacle strike to whatever enters the trigger. A Hit_Receiver takes damage along the
 * forward axis, and unless the answer is "dodge" the body gets an impulse and an impact. Trigger
 * keeps the collider on for half a second.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class BossTentacleHit: MonoBehaviour 
{
	public float force;

	public float damage;

	string hit_result;


	int i;


	void OnTriggerEnter(Collider hit)
	{
		if (((Hit_Receiver) hit.transform.GetComponent(typeof(Hit_Receiver))))
			hit_result = ((Hit_Receiver) hit.transform.GetComponent(typeof(Hit_Receiver))).Hit(false, damage * transform.forward, hit.transform.position, gameObject);


		if (hit_result != "dodge" && hit.rigidbody)
		{
			hit.rigidbody.AddForceAtPosition(force * transform.forward, hit.transform.position, ForceMode.Impulse);

			Game.relay.Impact(hit.collider.gameObject, damage * (transform.forward * -1), hit.transform.position);
		}
	}

	IEnumerator Trigger()
	{
		collider.enabled = true;
		yield return new WaitForSeconds(.5f);
		collider.enabled = false;
	}
}
