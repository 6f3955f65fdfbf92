/*
 * Moves the object in local space at a constant speed. Every 0.1 s it checks whether the object
 * has passed distance or outlived time_max; if so, it sends SendComand through Game.SendCMD and
 * then either restarts from start_position (loop) or destroys itself. A value of -1 turns the
 * matching check off. With a rigidbody, FixedUpdate also sets its velocity.
 */
using System;
using UnityEngine;

[Serializable]
public class Move : MonoBehaviour
{
	public Vector3 speed;

	public float distance;

	public float time_max;

	private Vector3 start_position;

	private float time_;

	private Vector3 current_position;

	public float start_add_position;

	public bool loop;

	public SendCmd[] SendComand;

	private bool is_rigidbody;

	private float fixed_time;

	public Move() {
		speed = new Vector3(0, 0, 10);
		distance = -1;
		time_max = -1;
	}
    public void Start()
    {

		start_position = transform.localPosition;
		// The object starts start_add_position units along the direction of speed, but distance is
		// still measured from the spawn point.
		current_position = transform.localPosition + speed.normalized*start_add_position;
		time_ = Time.time + time_max;

		if (rigidbody) is_rigidbody = true;
	}
    public void Update()
    {
        
		current_position += speed*Time.deltaTime;
		transform.localPosition = current_position;

		// Limits the checks to ten per second.
		if (fixed_time < Time.time) {
			fixed_time = Time.time + 0.1f;
			// Distance takes priority over time; at speed (0,0,10) with distance 20, the command
			// fires after about 2 s.
			if (distance > 0 && Vector3.Distance(start_position, transform.localPosition) > distance) {
				Game.SendCMD(SendComand);
				if (loop) {
					// A distance loop does not reset time_, so a time limit can still fire on the
					// next pass.
					current_position = start_position;
				} else {
					Destroy(gameObject);
				}
			} else if (time_max > 0 && time_ < Time.time) {
				Game.SendCMD(SendComand);
				if (loop) {
					current_position = start_position;
					time_ = Time.time + time_max;
				} else {
					Destroy(gameObject);
				}
			}
		}

    }

    public void FixedUpdate()
    {
        if (is_rigidbody && !rigidbody.isKinematic)
            rigidbody.velocity = speed;

    }

    public void OnDrawGizmosSelected()
    {
        if (distance > 0)
        {
            Gizmos.DrawLine(transform.position, transform.position + speed.normalized*distance);
        }

		Game.DrawCMD(SendComand, transform);
    }
}
