/*
 * Adds a Camera_Focus_2 to itself and switches it on while this zone is on and the first player is
 * within distance of the offset point. Meanwhile it writes the tod focus scale into Game. Checks
 * run every 0.1 s when on and every 0.5 s when off. Trigger or On activates the zone and restarts
 * the duration timer; Off or the timer deactivates it. The zone destroys itself at Start in a
 * battle game.
 */
using UnityEngine;

[System.Serializable]
public class Camera_Focus : MonoBehaviour {

private Game Game_local;
private float fixedtime;
private bool is_enable;
public bool is_on;
public float distance;
public Vector3 position;
public float camera_movement;
public HitFocus focus_type;

public float duration;
private float timer;
public float tod_zoom_scale;
public float camera_zoom_force;

public Camera_Focus() {
	// The negative start time makes the first Update check run immediately.
	fixedtime = -5.0f;
	is_on = true;
	distance = 20.0f;
	tod_zoom_scale = 1.0f;
	camera_zoom_force = 1.0f;
}

public virtual void KillFocus() {
	UnityEngine.Object.Destroy(gameObject);
}

private Camera_Focus_2 camera_focus_2;

public virtual void Start() {
	Game_local = (GameObject.Find("Ent_Base").GetComponent(typeof(Game)) as Game);
	if (Game_local.battle == true) {
		Destroy(gameObject);
	}

	renderer.enabled = false;
	camera_focus_2 = (gameObject.AddComponent(typeof(Camera_Focus_2)) as Camera_Focus_2);
	camera_focus_2.is_on = false;
	// A nonzero camera_movement also lets the added component move the camera, except for
	// only_tod.
	if (camera_movement != 0.0f && focus_type != HitFocus.only_tod) {
		camera_focus_2.set_position = true;
		camera_focus_2.position_scale = camera_movement;
	}

	if (is_on == true && duration > 0.0f) {
		timer = Time.time + duration;
	}
}

public virtual void Update() {
	if (fixedtime < Time.time) {

		if (is_on == true) {
			fixedtime = Time.time + 0.1f;
		} else {
			fixedtime = Time.time + 0.5f;
		}

		if (is_on == true && Vector3.Distance(Game_local.players[0].transform.position, transform.position + position) < distance) {
			if (camera_focus_2.is_on == false) {
				camera_focus_2.is_on = true;
			}
			// Writes tod_zoom_scale times 15 on each check, so 1 gives 15.
			Game_local.tod_focus_scale = tod_zoom_scale * 15.0f;
			if (focus_type == HitFocus.only_this_focus) {
				// only_this_focus freezes the tod focus until 0.6 s from now, renewed on each 0.1
				// s check while the player stays inside.
				Game_local.freeze_tod_focus = Time.time + 0.6f;
			}

		} else {
			if (camera_focus_2.is_on == true) {
				camera_focus_2.is_on = false;
			}
		}
	}
	
	// Duration runs from Start or the last On. When it passes, the zone switches off and the next
	// check disables the added camera component.
	if (is_on == true && duration > 0.0f) {
		if (timer < Time.time) {
			is_on = false;
		}
	}


}

public virtual void OnDrawGizmosSelected() {
	Gizmos.DrawWireSphere(transform.position + position, distance);		
}

public virtual void Trigger() {
	On();
}

public virtual void On() {
	is_on = true;
	if (duration > 0.0f) {
		timer = Time.time + duration;
	}
}

public virtual void Off() {
	is_on = false;
}

public virtual void Main() {
}

}
