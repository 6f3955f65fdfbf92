/*
 * Invisible checkpoint. When a Character_Control with tod set enters it, that character's position
 * goes to Game.relay.CheckPoint, and Trigger moves the first player back here.
 */
using UnityEngine;

[System.Serializable]
public class CheckPoint : MonoBehaviour {


	public virtual void Start () {

		// masquage du model
		renderer.enabled = false;

	}

	public virtual void OnTriggerEnter ( Collider collid ) {


		if (collid.gameObject.GetComponent(typeof(Character_Control))
				&& ((Character_Control)collid.gameObject.GetComponent(typeof(Character_Control))).tod == true)
				Game.relay.CheckPoint(collid.transform.position);



	}

	public virtual void Trigger () {

		Game.relay.players[0].transform.position = transform.position;

		// Only the camera's x and y follow the checkpoint, so its z depth is kept.
		Vector3 camera_pos = Camera.main.transform.position;
		camera_pos.x = transform.position.x;
		Camera.main.transform.position = camera_pos;

		camera_pos = Camera.main.transform.position;
		camera_pos.y = transform.position.y;
		Camera.main.transform.position = camera_pos;

	}
}
