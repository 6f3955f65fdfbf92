/*
 * A bouncy block. A collision whose impact force sum is above 3 triggers a bounce, at most once
 * every 0.05 s and not in the first 0.2 s. The bounce pushes the other body away from the contact,
 * pushes this block the other way if it has a rigidbody, plays a sound and starts a squash
 * animation on reference.
 */
using System;
using UnityEngine;
using System.Collections;

public class Boing_box : MonoBehaviour
{
	public float force = 20;
	public Transform reference;
	private float cooldown;
	private Vector3 start_size;
	private float current_time;
	public AudioClip sound;
	public bool direction_y;
	public float grow_scale = 1.3f;

	public float max_speed;
	private Vector3 vector3buffer;
	private float size;

	void Start()
	{
		start_size = reference.localScale;
		cooldown = Time.time + 0.2f;
	}

	public void OnCollisionEnter(Collision collision)
	{
		if (cooldown <= Time.time)
		{
			if (collision.impactForceSum.magnitude > 3)
			{
				StartCoroutine(GrowUp());
				cooldown = Time.time + 0.05f;
				Vector3 direction;
				// direction points from the block's centre to the first contact; with direction_y
				// the block's up axis is added, tilting the push upward.
				if (!direction_y)
					direction = ((collision.contacts[0].point - transform.position) ).normalized;
				else
					direction = ((collision.contacts[0].point - transform.position) + transform.up).normalized;
				if (rigidbody)
				{
					// With max_speed set, the impulse is the change that clamps the new velocity:
					// for mass 1, velocity 8 plus a push of 20 along it with max_speed 15 gives 7.
					if (max_speed <= 0)
						rigidbody.AddForce(force * (direction * -1),ForceMode.Impulse);
					else
					{
						vector3buffer = force * (direction * -1);
						rigidbody.AddForce(Vector3.ClampMagnitude(rigidbody.velocity + vector3buffer, max_speed) - rigidbody.velocity, ForceMode.Impulse);
					}
				}
				if (collision.gameObject.GetComponent(typeof(Hit_Receiver)))
					StartCoroutine(((Hit_Receiver)collision.gameObject.GetComponent(typeof(Hit_Receiver))).FrictionOff(0.3f));
				if (collision.rigidbody)
					collision.rigidbody.AddForce(force * direction,ForceMode.Impulse);
				
				((Sound)(GameObject.Instantiate(Game.relay.sound_object, transform.position, transform.rotation) as GameObject).GetComponent(typeof(Sound))).Play(sound, 0.5f, 1);
			}
		}
	}
	
	public IEnumerator GrowUp()
	{
		current_time = Time.time + 1;
		while (current_time > Time.time)
		{
			// The lerp factor is the seconds since the start, so size eases from grow_scale plus
			// up to 0.3 to 1 within one second; at 0.5 s with grow_scale 1.3 and no random part,
			// it is 1.15.
			size = Mathf.Lerp (grow_scale + (UnityEngine.Random.value * 0.3f), 1, Time.time - (current_time - 1));
			Vector3 grow_size = reference.localScale;
			grow_size.y = start_size.y * size;
			// With direction_y only the height is scaled; otherwise all three axes are.
			if (!direction_y)
			{
				grow_size.x = start_size.x * size;
				grow_size.z = start_size.z * size;
			}
			reference.localScale = grow_size;
			yield return new WaitForSeconds(0.02f);
		}
		// Restores the exact start size after the last step.
		reference.localScale = start_size;
	}
}
