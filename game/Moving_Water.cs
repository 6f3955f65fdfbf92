/*
 * Bobs the object vertically: every physics step, y becomes the start height plus the curve value
 * times distance. The curve is sampled at a phase that repeats from 0 to 1 at speed cycles per
 * second, so speed 0.5 gives a 2 s cycle.
 */
using System;
using UnityEngine;

[Serializable]
public class Moving_Water : MonoBehaviour
{
	public AnimationCurve movement_curve;

	public float speed;

	public float distance;

	private float start_time;

	private float start_position;

    public void Start()
    {
        start_time = Time.time;
        start_position = transform.position.y;

    }
    public void FixedUpdate()
    {
        var value = start_position + movement_curve.Evaluate(Mathf.Repeat((Time.time - start_time)*speed, 1))*distance;
        transform.position = new Vector3(transform.position.x, value, transform.position.z);
    }
}
