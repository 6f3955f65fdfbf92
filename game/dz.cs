/*
 * Moves the object at a constant local speed in each physics step and also sets the rigidbody's
 * velocity when it is not kinematic. It destroys the object once it has moved past distance from
 * its start or outlived time_max; -1 turns either limit off.
 */
using System;
using UnityEngine;

[Serializable]
public class dz : MonoBehaviour
{
	public Vector3 speed;

	public float distance;

	public float time_max;

	private Vector3 start_position;

	private float time_;

	private Vector3 current_position;

	public dz() {
		speed = new Vector3(0, 0, 10);
		distance = -1;
		time_max = -1;
	}
    public void Start()
    {

		start_position = transform.localPosition;
		current_position = transform.localPosition;
		// A negative time_max makes the time check below skip entirely.
		time_ = Time.time + time_max;
	}
    public void FixedUpdate()
    {
        current_position += speed*Time.fixedDeltaTime;
        transform.localPosition = current_position;

        if (rigidbody && !rigidbody.isKinematic)
             rigidbody.velocity = speed;

		// Checked every physics step; at speed (0,0,10) with distance 20, the object is removed
		// after about 2 s.
		if (distance > 0 && Vector3.Distance(start_position, transform.localPosition) > distance) {
			Destroy(gameObject);
		} else if (time_max > 0 && time_ < Time.time) {
			Destroy(gameObject);
		}
    }

    public void OnDrawGizmosSelected()
    {
        if (distance > 0)
        {
            Gizmos.DrawLine(transform.position, transform.position + speed.normalized*distance);
        }
    }
}
