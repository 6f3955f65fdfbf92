/*
 * Lifts this object along world y by the z-axis spin of rigidbody_trigger and lets it sink by
 * gravity each physics step. Its height stays between the starting height and max_distance above
 * it. rot_2 copies the trigger's rotation every frame.
 */
using UnityEngine;

[System.Serializable]
public class Torque_Door : MonoBehaviour {
	public Rigidbody rigidbody_trigger;
	public Transform rot_2;
	public float torque_scale = 1f;
	public float max_distance = 10f;
	float min_distance;
	public float gravity = 0.1f;

	public virtual void  Start (){
		min_distance = transform.position.y;
	}
	public virtual void  Update (){
		rot_2.rotation = rigidbody_trigger.transform.rotation;
	}
	public virtual void  FixedUpdate (){
		Vector3 position = transform.position;
		position.y = Mathf.Max(min_distance, transform.position.y - gravity);
		transform.position = position;
		position = transform.position;
		// With angular velocity -2, torque_scale 1 and gravity 0.1, the object rises by a net 1.9
		// per step until capped.
		position.y = Mathf.Min(min_distance + max_distance, transform.position.y + Mathf.Abs(rigidbody_trigger.angularVelocity.z * torque_scale));
		transform.position = position;
	}
	public virtual void  Main (){}
}
