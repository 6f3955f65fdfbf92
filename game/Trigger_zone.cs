/*
 * Fires when something enters: it broadcasts Trigger to the Trigger object and its children, sends
 * SendComandToCollid to the entering collider and runs SendComand. With Once set it fires only on
 * the first entry. A non-empty uniq is saved to Game when the zone fires, and at start the zone
 * destroys itself if Game already reports that uniq.
 */
using UnityEngine;

[System.Serializable]
public class Trigger_zone : MonoBehaviour {

	public GameObject Trigger;
	public SendCmd [] SendComand;
	public string SendComandToCollid;
	public bool Once;

	private bool canTrigger = true;

	public string uniq;

	void Start () {
		if (renderer)
			renderer.enabled = false;
		// Game is looked up on the object named Ent_Base here, while saving goes through
		// Game.relay.
		if (! (string.IsNullOrEmpty(uniq))  && ((Game)GameObject.Find ("Ent_Base").GetComponent(typeof(Game))).TestUniq (uniq) == true)
			Destroy (gameObject);
		// A zone with neither a target object nor a command array has nothing to do and removes
		// itself.
		if (! Trigger && SendComand == null)
			Destroy (gameObject);
	}

	void OnTriggerEnter(Collider collid) {
		if (canTrigger) {
			if (Once)
				canTrigger = false;
			if (! (string.IsNullOrEmpty(uniq)))
				Game.relay.SaveUniq(uniq);
		
			if (Trigger)
				Trigger.BroadcastMessage ("Trigger", SendMessageOptions.DontRequireReceiver);
			if (! (string.IsNullOrEmpty(SendComandToCollid)))
				collid.SendMessage(SendComandToCollid, SendMessageOptions.DontRequireReceiver);
			Game.SendCMD (SendComand);
		}
	}


	void OnDrawGizmosSelected()
	{
		if (Trigger)
			Gizmos.DrawLine (transform.position, Trigger.transform.position);
		Game.DrawCMD (SendComand, transform);
	}
	
	public void Kill () {
		Destroy (gameObject);
	}

}
