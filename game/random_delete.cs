/*
 * Destroys its object at start when a random value falls below chance.
 */
using System;
using UnityEngine;

[Serializable]
public class random_delete : MonoBehaviour
{
	public float chance = 0.5f;

	public virtual void Start()
	{
		if (!(UnityEngine.Random.value >= chance))
		{
			Destroy(base.gameObject);
		}
	}
}
