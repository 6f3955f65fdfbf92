/*
 * Shows a read-only records table. Start reads the top three stored names and scores for each of
 * the ten score types from PlayerPrefs once and formats one string per type. OnGUI draws those
 * strings in ten boxes inside a panel that slides up into view. The panel is destroyed by the back
 * button, by holding escape, or by the menu's quit control.
 */
using UnityEngine;
using System; // for [Serializeable]

[Serializable]
public class GUI_Score : MonoBehaviour
{
	private Nav_Menu nav_menu;
	
	public GUISkin skin;
	private Vector2 scroll_general = Vector2.zero;
	
	// score type
	private string[] score_type = { "time1", "time2", "time3", "time4", "time5", "time6", "time7", "battle", "wave", "boxball" };
	private string[] score_type_name = new string[10] {
		"Zone d'abandon\ndes ordures:\n\n",
		"Centre de\ncontamination\ndes eaux:\n",
		"Laboratoires\nde recherches:\n\n",
		"Stations\nexpérimentales:\n\n",
		"Salles\ndes machines:\n\n",
		"Poulpopolis:\n\n\n",
		"Zone\nde détention:\n\n",
		"battle score:\n\n\n",
		"Pluit\nde poulpes:\n\n",
		"BoxBall:\n\n\n" };
	private string[] podium = { "1er  ", "2eme ", "3eme " };

	private int i;
	private int t;
	
	// pos
	public float x = 10;
	public float y = 10;
	public float w = 200;
	public float h = 200;
	
	// rect only works for Box ***
	public Rect rect_a;
	public Rect rect_b;
	public Rect rect_c;
	public Rect rect_d;
	public Rect rect_e;
	public Rect rect_f;
	public Rect rect_g;
	public Rect rect_h;
	public Rect rect_i;
	public Rect rect_j;

	// scores
	private string[] scores = new string[10] { string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty};

	private float transition_time;
	
	public virtual void Start()
	{
		nav_menu = (Nav_Menu) Camera.main.GetComponent(typeof(Nav_Menu));

		if(Time.timeScale != 0)
			transition_time = Time.time;
		else
			transition_time = 0;
			
		// Each string is the type's heading followed by one line per rank. For example, with only
		// rank 0 stored as "ABC" and 12.5, type 0 shows its heading, then "1er  ABC : 12.5", "2eme
		// --- : ----" and "3eme --- : ----".
		for(t = 0; t < 10; t++)
		{
						
			scores[t] = scores[t] + score_type_name[t];
			
			// highscores
			for(i = 0; i < 3; i++) {
				// records
				if(PlayerPrefs.HasKey("scr_nm_" +  score_type[t] + "_" + i) && PlayerPrefs.HasKey("scr_" +  score_type[t] + "_" + i))
				{
					// A rank is shown only when both its name key and its float key exist; if
					// either is missing, the placeholder line is shown.
					scores[t] = scores[t] + podium[i] + PlayerPrefs.GetString("scr_nm_" +  score_type[t] + "_" + i) + " : " + PlayerPrefs.GetFloat("scr_" +  score_type[t] + "_" + i) + "\n";
				}
				else
					scores[t] = scores[t] + podium[i] + "--- : ----\n";
			}
		}
	}
	
	public virtual void OnGUI()
	{
		GUI.skin = skin;
		
		// The view slides from 800 pixels down to 0 over one second after transition_time. With
		// time paused, transition_time is 0, so the offset uses the frozen Time.time.
		scroll_general = GUI.BeginScrollView(new Rect(0, Mathf.Lerp(800, 0, Time.time - transition_time), Screen.width, Screen.height), scroll_general, new Rect(0, 0, 800, 600));
	
		Rect window_rect = new Rect((Mathf.Max(0, Screen.width - 800)) * 0.5f, (Mathf.Max(0, Screen.height - 600)) * 0.5f, 800, 600);
		
		GUI.Box(window_rect, "Records");
		GUI.BeginGroup(window_rect);

		// Every box uses the skin's "score" style, and rect_a to rect_j hold types 0 to 9 in
		// order.
		GUI.Box(rect_a, scores[0], GUI.skin.GetStyle("score"));
		GUI.Box(rect_b, scores[1], GUI.skin.GetStyle("score"));
		GUI.Box(rect_c, scores[2], GUI.skin.GetStyle("score"));
		GUI.Box(rect_d, scores[3], GUI.skin.GetStyle("score"));
		GUI.Box(rect_e, scores[4], GUI.skin.GetStyle("score"));
		GUI.Box(rect_f, scores[5], GUI.skin.GetStyle("score"));
		GUI.Box(rect_g, scores[6], GUI.skin.GetStyle("score"));
		GUI.Box(rect_h, scores[7], GUI.skin.GetStyle("score"));
		GUI.Box(rect_i, scores[8], GUI.skin.GetStyle("score"));
		GUI.Box(rect_j, scores[9], GUI.skin.GetStyle("score"));
		
		// retour
		if(GUI.Button(new Rect(20, 530, 150, 50), "Retour") || Input.GetKey("escape") || nav_menu.NavControl(new Rect(20, 530, 150, 50), NavControlType.quit))
			Destroy(this.gameObject);
		
		GUI.EndGroup();
        GUI.EndScrollView();
	}
}
