/*
 * Logs an error named after the class when it starts; Update does nothing, and the two fields are
 * only initialised.
 */
using System;
using UnityEngine;

[Serializable]
public class Reappear : MonoBehaviour
{
	public float reappear_time;

	public GameObject reappear_object;

	public Reappear()
	{
		this.reappear_time = -1f;
	}

	public virtual void Start()
	{
		Debug.LogError("Reappear");
	}

	public virtual void Update()
	{
	}
}
