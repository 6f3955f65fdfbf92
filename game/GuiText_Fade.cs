using UnityEngine;

[System.Serializable]
public class GuiText_Fade : MonoBehaviour { //animation de texte fonctionelle
	
	public Vector2 speed;
	public float font_size=30;
	public float autokill_in_second=5;
	private float start_time;
	public float fade_time=0.5f;
	public bool start_fade=true;
	
	/// <summary>
	/// The engine calls Main at setup, as it did for UnityScript; the fade and the autokill count from here.
	/// </summary>
	public virtual void Main () {
		start_time = Time.time;
	}
	
	public virtual void Update () {
		if(speed.magnitude>0){
			transform.position += new Vector3(speed.x*Time.deltaTime,speed.y*Time.deltaTime,0);
		}
		float difference = Time.time - start_time;
		
		if (start_fade&&difference<fade_time){
			guiText.fontSize = (int)(Mathf.Lerp(0.2f,font_size,(difference)/fade_time));
		}
		else{
			// The shrink starts fade_time before autokill_in_second; with the defaults the size
			// goes from 30 to 1 between 4.5 s and 5 s.
			guiText.fontSize = (int)(Mathf.Lerp(font_size,1,(difference-(autokill_in_second - fade_time))/(fade_time)));
			if (difference>autokill_in_second){
				Destroy(gameObject);
			}
		}
	}
}
