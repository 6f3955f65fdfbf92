/*
 * Grows an object from 0.1 toward its starting x scale at grow_speed units per second on every
 * axis, then snaps it to that size and removes this script. A starting scale of 1 at speed 2 takes
 * about 0.45 s. Only x is read, so the end scale is always uniform.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class Box_creation : MonoBehaviour {

	/*
	 * Dit a ce Script : 
	 * recupère la taille final des dimms final de l'object
	 * réduit son dimm a zero
	 * et a chaque fram l' agrandi jusqu'a la tail final;
	 */
	float final_scale;
	public float grow_speed = 2;
	public bool random_direction;
	public bool interpolation;

	Vector3[] directions;

	IEnumerator Start () {

		final_scale = transform.localScale.x;
		transform.localScale = new Vector3(0.1f, 0.1f, 0.1f);

		directions = new Vector3[6] {new Vector3(0, 1, 0), new Vector3(0, -1, 0), new Vector3(1, 0, 0), new Vector3(-1, 0, 0), new Vector3(0, 0, 1), new Vector3(0, 0, -1)};

		// Faces one of the six axis directions at random.
		if (random_direction)
			transform.forward = directions[Random.Range(0, 6)];

		if (interpolation)
		{
			// Five physics steps pass before rigidbody interpolation is switched on.
			yield return new WaitForFixedUpdate();
			yield return new WaitForFixedUpdate();
			yield return new WaitForFixedUpdate();
			yield return new WaitForFixedUpdate();
			yield return new WaitForFixedUpdate();

			if (rigidbody)
				rigidbody.interpolation = RigidbodyInterpolation.Interpolate;
		}
	}

	void Update () {

		if (transform.localScale.x < final_scale) {

			Vector3 scale = transform.localScale;
			scale.x = scale.x + Time.deltaTime * grow_speed;
			scale.y = scale.y + Time.deltaTime * grow_speed;
			scale.z = scale.z + Time.deltaTime * grow_speed;
			transform.localScale = scale;
		} else {

			transform.localScale = new Vector3(final_scale, final_scale, final_scale);
			Destroy(gameObject.GetComponent(typeof(Box_creation)));
		}
	
	}
}
