/*
 * Keypad keys 1 to 6 set the global time scale to 1, 2, 4, 8, 16 or 20, and it stays there until
 * another of them is pressed.
 */
using UnityEngine;

[System.Serializable]
public class Cin_timer : MonoBehaviour {
	

	public virtual void Update () {

		
		if (Input.GetKeyDown("[1]"))
		Time.timeScale = 1;		
		if (Input.GetKeyDown("[2]"))
		Time.timeScale = 2;		
		if (Input.GetKeyDown("[3]"))
		Time.timeScale = 4;		
		if (Input.GetKeyDown("[4]"))
		Time.timeScale = 8;		
		if (Input.GetKeyDown("[5]"))
		Time.timeScale = 16;		
		if (Input.GetKeyDown("[6]"))
		Time.timeScale = 20;
	}
}
