/*
 * Trigger that ends a level. When a collider with a Character_Control whose tod flag is set enters
 * it, it raises Game.level_in_progress to at least progress, adds one to the saved
 * game_progression counter, and tells the camera's Nav_Menu to stop the chrono.
 */
using UnityEngine;

[System.Serializable]
public class End : MonoBehaviour {
	
	public int progress=1;
	
	public void Start () {
		renderer.enabled=false;
	}
	
	public void OnTriggerEnter ( Collider collid ) {
		if(collid.gameObject.GetComponent(typeof(Character_Control))){
			if(((Character_Control)(collid.gameObject.GetComponent(typeof(Character_Control)))).tod){
				// Mathf.Max means a lower progress value never lowers an already reached level.
				Game.level_in_progress=Mathf.Max(Game.level_in_progress,progress);
				Debug.Log("on met de cotes le level : " + Game.level_in_progress);
				PlayerPrefs.SetInt("game_progression",PlayerPrefs.GetInt("game_progression",0)+1);
				Debug.Log(PlayerPrefs.GetInt("game_progression",0));
				((Nav_Menu)(Camera.main.GetComponent(typeof(Nav_Menu)))).Consol("end_chrono"); //stop le chrono dans nav_Menu
			}
		}
	}
}
