/*
 * After a three-second delay, any key press loads levelToLoad, under a message showing
 * Game.cadeaux.
 */
using UnityEngine;

[System.Serializable]
public class End_Cadeaux : MonoBehaviour {
	
	public string levelToLoad;
	private float current_time;
	
	public void Start () {
		current_time=Time.time;
		guiText.text="Vous avez trouvé " + Game.cadeaux + " jambe. Merci d'avoir joué à notre beta ! ";
	}
	
	public void Update () {
		// Key presses during the first three seconds are ignored.
		if(Time.time-current_time>3){
			if(Input.anyKeyDown){
				Application.LoadLevel(levelToLoad);
			}
		}
	}
}
