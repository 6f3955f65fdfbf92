/*
 * Every 0.1 s while on, sends this object's position to Game as the camera position and a focus
 * target. velocity_prediction makes the target lead along a smoothed velocity. focus_scale sends
 * two corner points instead of one. Camera_Focus adds this component and toggles it, and
 * OnDrawGizmos draws the same target.
 */
using UnityEngine;

[System.Serializable]
public class Camera_Focus_2 : MonoBehaviour {

public bool set_focus;
public float focus_border;
public float focus_scale;
	
public bool set_position;
public float position_scale;
public float velocity_prediction;
private Vector3 current_velocity;

private float fixed_time;	

public bool is_on;

public Camera_Focus_2() {
	set_focus = true;
	focus_border = 0.8f;
	is_on = true;
}
	
public virtual void Start() {
	fixed_time = Time.time + 0.1f;
}
	
public virtual void Update() {
	if (is_on == true && !(fixed_time >= Time.time)) {
		fixed_time = Time.time + 0.1f;
		Vector3 target;
		target = transform.position;
		if (velocity_prediction > 0.0f) {
			Vector3 new_velocity;
			// The lead uses speed squared along the direction of motion, so doubling speed
			// quadruples it; this needs a Rigidbody on the object.
			new_velocity = ((rigidbody.velocity).magnitude * (rigidbody.velocity).magnitude * (rigidbody.velocity).normalized);
			// Each tick keeps 90% of the old lead and adds 10% of the new one. Speed 4 with
			// prediction 0.5 settles the lead at 8 units.
			current_velocity = (current_velocity * 0.9f) + (new_velocity * velocity_prediction * 0.1f);
			target += current_velocity;
		}

		if (set_position == true) {
			// A positive position_scale places the camera relative to tod outside battle. Camera
			// placement always uses the raw position, never the predicted target.
			if (position_scale > 0.0f && Game.relay.battle == false) {
				Game.relay.CameraPositionComparedToTod(transform.position,position_scale);
			} else {
				Game.relay.CameraPosition(transform.position);
			}
		}

		if (set_focus == true) {

			// These are two opposite corners of a square of side twice focus_scale around the
			// target.
			if (focus_scale > 0.0f) {
				Game.relay.CameraFocus(target.x + focus_scale,target.y + focus_scale,focus_border);
				Game.relay.CameraFocus(target.x - focus_scale,target.y - focus_scale,focus_border);
			} else {
				Game.relay.CameraFocus(target.x,target.y,focus_border);	
			}
		}
	}
}

public virtual void Trigger() {
	On();
}

public virtual void On() {
	is_on = true;
}

public virtual void Off() {
	is_on = false;
}
	
public virtual void OnDrawGizmos() {


	if (set_focus == true) {
		Vector3 target;
		target = transform.position;
		// Outside play mode the stored lead is ignored, so the gizmo sits on the object.
		if (Application.isPlaying) {
		if (velocity_prediction > 0.0f) {
			target += current_velocity;
		}
		}
	
		if (focus_scale > 0.0f) {
			Gizmos.DrawLine(target + new Vector3(0.0f - focus_scale,focus_scale,0.0f),target + new Vector3(focus_scale,focus_scale,0.0f));
			Gizmos.DrawLine(target + new Vector3(focus_scale,focus_scale,0.0f),target + new Vector3(focus_scale,0.0f - focus_scale,0.0f));
			Gizmos.DrawLine(target + new Vector3(focus_scale,0.0f - focus_scale,0.0f),target + new Vector3(0.0f - focus_scale,0.0f - focus_scale,0.0f));
			Gizmos.DrawLine(target + new Vector3(0.0f - focus_scale,0.0f - focus_scale,0.0f),target + new Vector3(0.0f - focus_scale,focus_scale,0.0f));
		} else {
			Gizmos.DrawWireCube(target,new Vector3(2.0f,2.0f,2.0f));
		}
	}
}
	
public virtual void Main() {
}

}
