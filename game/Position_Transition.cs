/*
 * Slides the object linearly from start_position to end_position over time seconds, then removes
 * this component once progress exceeds 1.
 */
using UnityEngine;
using System;
using UnityScript.Lang;

[Serializable]
public class Position_Transition : MonoBehaviour
{
	public virtual void Main()
	{
	}

	public UnityEngine.Vector3 start_position;
	public UnityEngine.Vector3 end_position;
	public float time;
	private float start_time;
	private float transition;
	public Position_Transition()
	{
		time = 1f;
	}

	public virtual void Start()
	{
		start_time = UnityEngine.Time.time;
	}

	public virtual void Update()
	{
		if (UnityEngine.Time.timeScale != 0)
		{
			transition = (UnityEngine.Time.time - start_time) / time;
		}
		else
		{
			// Time.time stops while timeScale is zero, so progress instead advances a fixed
			// 0.03/time per frame.
			transition += 0.03f / time;
		}
		this.transform.position = UnityEngine.Vector3.Lerp(start_position, end_position, transition);
		// Lerp clamps progress to 1, so the last frame lands exactly on end_position.
		if (!(transition <= 1))
		{
			UnityEngine.Object.Destroy((Position_Transition) this.GetComponent(typeof(Position_Transition)));
		}
	}
}
