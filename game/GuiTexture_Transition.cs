/*
 * Moves the object from its start position to end_position over transition_in_second, and scales
 * either a GUITexture's square inset or a GUIText's font size from its starting value to
 * end_scale. At the end it destroys either the whole object or only this component.
 */
using UnityEngine;

[System.Serializable]
public class GuiTexture_Transition : MonoBehaviour {
	
	public Vector3 end_position = new Vector3(0.9f,0.1f,0);
	public bool end_kill;
	public float transition_in_second = 0.3f;
	private float transition_time;
	private Vector3 start_position;
	public float end_scale = 80; 
	private float start_scale;
	

	public virtual void Start () {
		transition_time = Time.time;
		start_position = transform.position;
		// The starting size comes from the texture when one exists; otherwise it comes from the
		// text's font size.
		if (guiTexture){
			start_scale = gameObject.guiTexture.pixelInset.width;
			gameObject.guiTexture.enabled = true;
		}
		else if(guiText){
			start_scale = gameObject.guiText.fontSize;
			gameObject.guiText.enabled = true;
		}
	}
	
	public virtual void Update () {
		float local_time = Time.time-transition_time;
		// Lerp clamps its factor at 1, so on frames past the duration every value stays at its end
		// state until the component is removed.
		transform.position = Vector3.Lerp(start_position,end_position,local_time/transition_in_second);
		if (guiTexture){
			Rect inset = gameObject.guiTexture.pixelInset;
			inset.width = Mathf.Lerp(start_scale,end_scale,local_time/transition_in_second);
			inset.height = inset.width;
			inset.x = inset.width*-0.5f;
			inset.y = inset.x;
			gameObject.guiTexture.pixelInset = inset;
		}
		else if (guiText){
			gameObject.guiText.fontSize = (int)Mathf.Lerp(start_scale,end_scale,local_time/transition_in_second);
		}
		if (local_time>transition_in_second){
			if (end_kill){
				Destroy(gameObject);
			}
			else{
				// Removing only this component leaves the object in place at its final position
				// and size.
				Destroy((GuiTexture_Transition)gameObject.GetComponent(typeof(GuiTexture_Transition)));
			}
		}
	}
}
