/*
 * Grows a model over duration seconds with random jitter. Each physics step it pulls rigidbodies
 * within 30 units toward itself, and is pulled toward them in turn. After duration it sends Kill
 * to its own game object.
 */
using System;
using UnityEngine;

public class AspiBox : MonoBehaviour
{
	public float duration = 5;
	public Transform model;
	public float scale = 1.2f;
	public float shake = 0.2f;
	private float start_scale;
	
	private float start_time;
	
	public Collider[] aspire_objects;
	private int i;
	
	void Start ()
	{
	}
	
	void Update ()
	{
		float _scale;
		// The lerp factor is elapsed time over duration: with duration 5, two seconds in gives
		// 0.4, so the scale is 40% of the way from start_scale to start_scale times 1.2 plus up to
		// 0.2 of random shake.
		_scale = Mathf.Lerp(start_scale, start_scale * scale + UnityEngine.Random.value * shake, (Time.time - start_time) / duration);
		model.transform.localScale = new Vector3(_scale, _scale, _scale);
		if (!(Time.time - start_time <= duration))
			gameObject.SendMessage("Kill", SendMessageOptions.DontRequireReceiver);
	}
	
	void FixedUpdate()
	{
		aspire_objects = Physics.OverlapSphere(transform.position, 30, Masks.ti[3]);
		for (i = 0; i < aspire_objects.Length; i++)
		{
			if (aspire_objects[i].rigidbody && aspire_objects[i].gameObject != gameObject)
			{
				// Objects with a Hit_Receiver have FrictionOff(0.1) started on every physics step
				// they spend in range.
				if (aspire_objects[i].gameObject.GetComponent(typeof(Hit_Receiver)))
					StartCoroutine(((Hit_Receiver)aspire_objects[i].gameObject.GetComponent(typeof(Hit_Receiver))).FrictionOff(0.1f));
				// A negative explosion force pulls toward the centre. Its size is elapsed time
				// over duration, so 2.5 s into 5 s gives an impulse of 0.5; this box gets the
				// matching pull toward each body.
				aspire_objects[i].rigidbody.AddExplosionForce(((Time.time - start_time) / duration) * - 1, transform.position, 30,1,ForceMode.Impulse);
				rigidbody.AddExplosionForce(((Time.time - start_time) / duration) * - 1, aspire_objects[i].transform.position, 30,1,ForceMode.Impulse);
		
			}
		}
	}
	
	void Main()
	{
		// The scale growth and the pull strength both measure from the values recorded here.
		start_scale = model.transform.localScale.x;
		start_time = Time.time;
	}
}
