/*
 * Shows the controls texture only while the mouse is held down on this object's collider. Start
 * logs an error-level message.
 */
using UnityEngine;

[System.Serializable]
public class Controls_screen : MonoBehaviour {

	public GUITexture controls_screen;
	


	public virtual void Start () {
		Debug.LogError("Controls_screen");


	}

	public virtual void OnMouseDown () {

		controls_screen.guiTexture.enabled=true;
		print("teste");
	}
	public virtual void OnMouseUp () {

		controls_screen.guiTexture.enabled=false;

	}
}
