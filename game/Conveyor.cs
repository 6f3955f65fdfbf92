/*
 * Hidden mover whose rigidbody velocity is set to speed every physics step, so Inverse and Stop
 * take effect at once.
 */
using UnityEngine;

[System.Serializable]
public class Conveyor : MonoBehaviour {

	public Vector3 speed;

	public virtual void Start () {

		renderer.enabled=false;

	}

	public virtual void FixedUpdate () {

		rigidbody.velocity=speed;

	}

	public virtual void Inverse () {

	speed = -speed;

	}

	public virtual void Stop () {
		
		speed.Set(0,0,0);
		
	}
}
