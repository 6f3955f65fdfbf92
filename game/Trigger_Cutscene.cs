/*
 * Trigger writes cutscene camera settings into the Game component on "Ent_Base". These are a
 * freeze end time, optional position and look-at targets, focus and zoom values, and the camera's
 * current forward vector. Off ends the cutscene by setting the freeze time to -1 and clearing both
 * targets.
 */
using UnityEngine;

[System.Serializable]
public class Trigger_Cutscene : MonoBehaviour {
	Game game_local;
	public float duration= 2f;
	public Transform target_position;
	public float focus_scale = 5;
	public Transform target_lookat;
	public bool target_position_is_TOD;
	public bool target_lookat_is_TOD;
	public float zoom_force = 1;

	public virtual void  Start (){
		game_local = (Game)GameObject.Find("Ent_Base").GetComponent(typeof(Game));
	}
	public virtual void  Trigger (){
		game_local.camera_cutscene_freeze_time =  Time.time + duration;
		// TOD flags take the first player over any set transform; with neither, the target is
		// cleared.
		if (target_position_is_TOD){
			game_local.camera_cutscene_position = game_local.players[0].transform;
		}
		else if(target_position){
			game_local.camera_cutscene_position = target_position;
		}
		else{
			game_local.camera_cutscene_position = null;
		}
		game_local.camera_cutscene_z_scale = focus_scale;
		if (target_lookat_is_TOD){
			game_local.camera_cutscene_lookat = game_local.players[0].transform;
		}
		else if (target_lookat){
			game_local.camera_cutscene_lookat = target_lookat;
		}
		else{
			game_local.camera_cutscene_lookat = null;
		}
		game_local.camera_cutscene_zoom_force = zoom_force;
		game_local.camera_cutscene_start_lookat = Camera.main.transform.forward;
	}
	public virtual void  Off (){
		game_local.camera_cutscene_freeze_time = -1;
		game_local.camera_cutscene_position = null;
		game_local.camera_cutscene_lookat = null;
	}
	public virtual void  On (){
		this.Trigger();
	}
	public virtual void  Main (){}
}
