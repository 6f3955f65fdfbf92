/*
 * Shows a translated alert once, and only to players who already have one of three save keys;
 * either way PlayerPrefs records it as seen, and the object is otherwise destroyed. Start arms a
 * ten-second countdown, but nothing is drawn until On sets is_on, which also restarts that
 * countdown. OnGUI then slides the panel in and counts down.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class NewControlAlerte : MonoBehaviour {
	//grand changement en ce qui concerne le style
	public GUISkin skin;
	//Position courant du scrollé
	private Vector2 scroll_general = Vector2.zero;
    //texte pour le menu d'alerte
    public Button intuitive_info_text;
    public Button intuitive_timer;
	//chifre conversion int float
	private int to_int;
    private float timer;
    private float transition_time;
    private bool is_on = false;
    public IEnumerator Start (){
        //Detruit l'objet en cas d'une boot de mission
		if(PlayerPrefs.HasKey("ctrlalerte"))
			Destroy(this.gameObject);
        else if(PlayerPrefs.HasKey("save0_lvl") || PlayerPrefs.HasKey("save1_lvl") || PlayerPrefs.HasKey("save2_lvl")){
            yield return new WaitForEndOfFrame();
            intuitive_info_text.text = Language_Manager.GetTranslation("{$INTALERT}");
            timer = Time.time + 10.0f;
            transition_time = Time.time;
        	PlayerPrefs.SetInt("ctrlalerte", 1);
        }
        else{
        	PlayerPrefs.SetInt("ctrlalerte", 1);
            Destroy(this.gameObject);
        }
    }

    public void On (){
        is_on = true;
        timer = Time.time + 10.0f;
    }

    public void OnGUI (){
        if(is_on){
			//grand changement en ce qui concerne le style
			GUI.skin = skin;
			// The view's top edge lerps from 800 to 0 over the first second after transition_time,
			// which Start sets. Lerp clamps, so the panel then stays at 0.
			scroll_general = GUI.BeginScrollView (new Rect (0, Mathf.Lerp(800.0f,0.0f,Time.time - transition_time), Screen.width, Screen.height), scroll_general, new Rect (0, 0, 800, 600));
			
			// mode 16/9
			var fixed_topLeft = new Rect(Mathf.Max(0,Screen.width - 800) * 0.5f,Mathf.Max(0,Screen.height - 600) * 0.5f,800,600);
			GUI.Box(new Rect(0, 0, Screen.width, Screen.height), " ");
			
			//bande noire
			GUI.BeginGroup(fixed_topLeft);
			GUI.Box(intuitive_info_text.rect_position, intuitive_info_text.text, skin.customStyles[intuitive_info_text.customStyles_number]);
	        if(timer - Time.time > 0){
				 // Truncates the remaining time, so 9.7 seconds shows 9; only after the countdown
				 // ends can a key press destroy the object.
				 to_int = (int)(timer - Time.time);
	            GUI.Label(intuitive_info_text.rect_position, to_int.ToString());
	        }else if(this.gameObject.active && Input.anyKeyDown)
				 Destroy(this.gameObject);
			GUI.EndGroup();
			
			GUI.EndScrollView();
		}
	}
}
