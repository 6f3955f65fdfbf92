/*
 * Starts the object sunk to y -0.3; once Trigger is called, y eases toward 0.1 every frame.
 */
using System;
using UnityEngine;

[Serializable]
public class More_player : MonoBehaviour
{
	private bool on;

    public void Start()
    {
        transform.position = new Vector3(transform.position.x, -0.3f, transform.position.z);
    }

    public void Update()
    {
        if (on) {
			// Each frame covers 5*deltaTime of the remaining gap, which is about 8% at 60 fps.
			transform.position = new Vector3(transform.position.x, (transform.position.y*(1-Time.deltaTime*5))+(0.1f*(Time.deltaTime*5)), transform.position.z);
        }
	}

    public void Trigger()
    {
        on = true;
    }
}
