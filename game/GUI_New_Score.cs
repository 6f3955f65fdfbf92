/*
 * Shows a high-score entry panel for one rank of one score type. Start reads the stored records
 * for current_score_type and chooses keyboard keys or a controller for current_player. Update lets
 * the player spell a name letter by letter into the rank current_new_score, and OnGUI draws the
 * table sliding into view. The static fields must be set before Start runs, since it reads them
 * only once. Three letters complete the name, which is saved under the PlayerPrefs keys GUI_Score
 * reads.
 */
using UnityEngine;
using System; // for [Serializeable]

[Serializable]
public class GUI_New_Score : MonoBehaviour
{
	private Nav_Menu nav_menu;
	private int i;
	
	public GUISkin skin;
	private Vector2 scroll_general = Vector2.zero;
	
	// score type
	[NonSerialized]
	public static int current_score_type = 2;
	/// <summary>
	/// current_new_score indexes podium and scores, so it must be 0 to 2; current_score_type
	/// indexes score_type and score_type_name, so it must be 0 to 9.
	/// </summary>
	[NonSerialized]
	public static int current_new_score = 1;
	[NonSerialized]
	public static float new_score = 1f;

	[NonSerialized]
	public static int current_player = 1;
	
	private string[] score_type = { "time1", "time2", "time3", "time4", "time5", "time6", "time7", "battle", "wave", "boxball" };
	private string[] podium = { "1er  ", "2eme ", "3eme " };
	
	private string new_score_txt = null;
	private string new_name = string.Empty;
	
	// pos
	public float x = 10;
	public float y = 10;
	public float w = 200;
	public float h = 200;
	
	// rect only works for Box ***
	public Rect rect_a;
	public Rect rect_at;
	public Rect rect_bt;
	public Rect rect_ct;
	
	// score types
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

	// scores
	private string[] scores = new string[4] { string.Empty, string.Empty, string.Empty, string.Empty };

	private float transition_time;
	private int current_chars;
	private string[] chars_list = new string[27] {"A", "B", "C", "D", "E", "F", "G", "H", "I", "J", "K", "L", "M", "N", "O", "P", "Q", "R", "S", "T", "U", "V", "W", "X", "Y", "Z", "-"};
	
	private bool finish;
	
	// key
	private KeyCode key_next;
	private KeyCode key_back;
	private KeyCode key_select;
	private KeyCode key_select_b;
	private KeyCode key_erase;
	
	// controler
	private int controler = -1;
	private bool controler_can_move = true;
	
	public virtual void Start()
	{
		nav_menu = (Nav_Menu) Camera.main.GetComponent(typeof(Nav_Menu));

		// This is the start of the slide-in used by OnGUI. While time is paused the start is 0, so
		// the offset is computed from the frozen Time.time alone.
		if(Time.timeScale != 0)
			transition_time = Time.time;
		else
			transition_time = 0;

		// highscores
		for(i = 0; i < 3; i++) {
			// A rank counts as stored only if both its name key and its float key exist. The rank
			// being entered is left alone here because Update rebuilds that line every frame.
			if(PlayerPrefs.HasKey("scr_nm_" +  score_type[current_score_type] + "_" + i) && PlayerPrefs.HasKey("scr_" +  score_type[current_score_type] + "_" + i))
			{
				if(current_new_score != i)
					scores[i] = podium[i] + PlayerPrefs.GetString("scr_nm_" +  score_type[current_score_type] + "_" + i) + " : " + PlayerPrefs.GetFloat("scr_" +  score_type[current_score_type] + "_" + i);
				else
					new_score_txt = " : " + new_score;
			}
			else
				scores[i] = scores[i] + podium[i] + "--- : ----";
		}

		UpdateKey();
	}
	
	public virtual void Update()
	{
		// The entry line is rebuilt every frame. For example, rank 1 with new_name "AB", the
		// cursor on "C" and new_score 12.5 gives "2eme ABC : 12.5 new!"; once finish is set, the
		// cursor letter and " new!" are dropped.
		scores[current_new_score] = podium[current_new_score] + new_name;
		if(!finish)
			scores[current_new_score] = scores[current_new_score] + chars_list[current_chars];
		
		scores[current_new_score] = scores[current_new_score] + " : " + new_score;

		if(!finish)
			scores[current_new_score] = scores[current_new_score] + " new!";
		
		if(!finish)
		{
			// SELECT !
			if(controler == -1) {
				if (Input.GetKeyDown(key_next))
				{
					current_chars = (int)Mathf.Repeat(current_chars + 1, chars_list.Length);
				}
				if (Input.GetKeyDown(key_back))
				{
					current_chars = (int)Mathf.Repeat(current_chars - 1, chars_list.Length);
				}
			}
			else {
				// The stick moves the cursor only past a 0.2 dead zone. controler_can_move allows
				// one step per push and is re-armed only when the stick returns inside the dead
				// zone.
				if(Mathf.Abs(Input.GetAxisRaw("Xbox" + controler + "x")) > 0.2f) {
					if(controler_can_move) {
						controler_can_move = false;
						
						if(Input.GetAxisRaw("Xbox" + controler + "x") > 0)
							current_chars = (int)Mathf.Repeat(current_chars + 1, chars_list.Length);
						else
							current_chars = (int)Mathf.Repeat(current_chars - 1, chars_list.Length);
					}
				}
				else
					controler_can_move = true;
			}
			
			// next
			if (Input.GetKeyDown(key_select) || Input.GetKeyDown(key_select_b))
			{
				new_name = new_name + chars_list[current_chars];
			}
			
			// back
			if (Input.GetKeyDown(key_erase))
			{
				if(new_name.Length > 0)
					new_name = new_name.Remove(new_name.Length - 1, 1);
			}
		}
		
		if(finish == true)
		{
			// This check runs before the save below, so the press that completes the name sets
			// finish without also closing the panel.
			if (Input.GetKeyDown(key_select) || Input.GetKeyDown(key_select_b) || Input.anyKeyDown)
				Destroy(this.gameObject);
		}
		
		// save new score
		if(new_name.Length > 2)
		{
			// The new name and score overwrite whatever was stored at this rank. They are written
			// again on every later frame until the panel is destroyed.
			PlayerPrefs.SetString("scr_nm_" +  score_type[current_score_type] + "_" + current_new_score, new_name);
			PlayerPrefs.SetFloat("scr_" +  score_type[current_score_type] + "_" + current_new_score, new_score);
			finish = true;
		}
	}

	public virtual void OnGUI()
	{
		GUI.skin = skin;
		
		// The view starts 800 pixels down and slides to 0 over one second, since Mathf.Lerp clamps
		// its factor to 0..1.
		scroll_general = GUI.BeginScrollView(new Rect(0, Mathf.Lerp(800, 0, Time.time - transition_time), Screen.width, Screen.height), scroll_general, new Rect(0, 0, 800, 600));
	
		Rect window_rect = new Rect((Mathf.Max(0, Screen.width - 800)) * 0.5f, (Mathf.Max(0, Screen.height - 600)) * 0.5f, 800, 600);
		
		GUI.Box(window_rect, "Nouveau Records !\nEntre ton nom !");
		GUI.BeginGroup(window_rect);

		GUI.Box(rect_a, score_type_name[current_score_type]);
		GUI.Label(rect_at, scores[0]);
		GUI.Label(rect_bt, scores[1]);
		GUI.Label(rect_ct, scores[2]);

		// retour
		if(GUI.Button(new Rect(20, 530, 150, 50), "Annuler") || Input.GetKey("escape") || ((finish)&&nav_menu.NavControl(new Rect(20, 530, 150, 50), NavControlType.quit)))
			Destroy(this.gameObject);
		if(!finish) nav_menu.NavControl(new Rect(20, 5030, 150, 50), NavControlType.quit);
		
		GUI.EndGroup();
        GUI.EndScrollView();
	}
	
	public virtual void UpdateKey()
	{
		if(PlayerPrefs.HasKey("xbox_controler_p" + current_player)) {
			controler = PlayerPrefs.GetInt("xbox_controler_p" + current_player);
			
			// Controller keys are base KeyCode values offset by 20 per controller index.
			// Controller 1 uses 350, 352 and 351 as they are, while controller 2 gets 370, 372 and
			// 371. key_next and key_back are not set on this path because Update reads the stick
			// axis instead.
			key_select = (KeyCode)System.Enum.Parse(typeof(KeyCode), (350 + ((20 * PlayerPrefs.GetInt("xbox_controler_p" + current_player))-20)).ToString());
			key_select_b = (KeyCode)System.Enum.Parse(typeof(KeyCode), (352 + ((20 * PlayerPrefs.GetInt("xbox_controler_p" + current_player))-20)).ToString());
			key_erase = (KeyCode)System.Enum.Parse(typeof(KeyCode), (351 + ((20 * PlayerPrefs.GetInt("xbox_controler_p" + current_player))-20)).ToString());
		}
		else {
			key_next = (KeyCode)System.Enum.Parse(typeof(KeyCode), PlayerPrefs.GetInt("key_right_p" + current_player).ToString());
			key_back = (KeyCode)System.Enum.Parse(typeof(KeyCode), PlayerPrefs.GetInt("key_left_p" + current_player).ToString());
			key_select = (KeyCode)System.Enum.Parse(typeof(KeyCode), PlayerPrefs.GetInt("key_jump_p" + current_player).ToString());
			key_select_b = (KeyCode)System.Enum.Parse(typeof(KeyCode), PlayerPrefs.GetInt("key_attack_p" + current_player).ToString());
			key_erase = (KeyCode)System.Enum.Parse(typeof(KeyCode), PlayerPrefs.GetInt("key_parry_p" + current_player).ToString());
		}
	}
}
