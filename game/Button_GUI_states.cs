/*
 * Each click broadcasts Trigger into the current CheckPoint-tagged object gathered at Start, then
 * advances the index, wrapping from the last back to zero.
 */
using UnityEngine;

[System.Serializable]
public class Button_GUI_states : MonoBehaviour {

int current_cp;
GameObject[] checkpoints;

public Button_GUI_states() {
}

public virtual void Start() {	
	checkpoints = GameObject.FindGameObjectsWithTag("CheckPoint");
}

public virtual void OnMouseDown() {
	checkpoints[current_cp].BroadcastMessage("Trigger");
	if (current_cp + 1 < checkpoints.Length) {
		current_cp++;
	} else {
		current_cp = 0;
	}
}

public virtual void Main() {
}

}
