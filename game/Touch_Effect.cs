/*
 * Enlarges a GUITexture's pixel inset by up to scale pixels while touch is set and shrinks it back
 * otherwise, at separate rates. Growth stays centred on the original rect. When time scale is 0,
 * the inset's size is set to zero.
 */
using UnityEngine;

[System.Serializable]
public class Touch_Effect : MonoBehaviour {
	public float scale = 20f;
	public float grow_speed = 500f;
	public float down_speed = 300f;
	Rect start_rect;
	GUITexture gui_texture;
	float current_scale;
	public bool touch;

	public virtual void  Start (){
		gui_texture = gameObject.guiTexture;
		start_rect = gui_texture.pixelInset;
	}
	public virtual void  Update (){
		if (Time.timeScale > 0){
			if (touch){
				current_scale = Mathf.Min(scale, current_scale + grow_speed * Time.deltaTime);
			}
			else{
				current_scale = Mathf.Max(0f, current_scale - down_speed * Time.deltaTime);
			}
			Rect inset = gui_texture.pixelInset;
			inset.width = start_rect.width + current_scale;
			inset.height = start_rect.height + current_scale;
			// Half the growth goes on each side: current_scale 20 adds 20 to width and moves x
			// back by 10.
			inset.x = start_rect.x - current_scale * 0.5f;
			inset.y = start_rect.y - current_scale * 0.5f;
			gui_texture.pixelInset = inset;
		}
		else{
			// current_scale is kept, so the size returns from start_rect when time resumes.
			Rect inset = gui_texture.pixelInset;
			inset.width = 0f;
			inset.height = 0f;
			gui_texture.pixelInset = inset;
		}
	}
	public virtual void  Main (){}
}
