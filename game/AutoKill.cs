using System;
using UnityEngine;

// Destroy a gameObject

public class AutoKill : MonoBehaviour
{
	public float auto_kill_in_seconde = 1;
	
	void Start()
	{
		// Destroys this object after this many seconds.
		Destroy(gameObject, auto_kill_in_seconde);
	}
}
