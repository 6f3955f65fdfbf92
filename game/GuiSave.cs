/*
 * Draws the save-slot menu with Unity's immediate-mode GUI and lets the player load, delete or
 * leave the three slots kept in PlayerPrefs under keys prefixed "save0" to "save2". Start builds
 * the slot labels once from those keys. OnGUI redraws every frame and reacts to mouse clicks or
 * Nav_Menu navigation. LoadSave copies a slot's keys into the static Game fields and then changes
 * scene through Nav_Menu.relay. Each path that leaves the menu destroys this object, and the loops
 * share the field i as their counter.
 */
using UnityEngine;

[System.Serializable]
public class Button{
	public Rect rect_position;
	public int customStyles_number;
	/// <summary>
	/// Hidden in the inspector because Start and DelSave overwrite it with translated text at run
	/// time.
	/// </summary>
	[HideInInspector] public string text;
}

[System.Serializable]
public partial class GuiSave : MonoBehaviour {
	
	private Nav_Menu nav_menu;	
	public GUISkin skin;
	private float transition_time;
	private Vector2 scroll_general = Vector2.zero;
   	public Button[] save_button;
    public Button[]	delete_button;
    public Button tree;
    public Button lamp;
    public Button[] chain;
	public Button retour;
	public Button cinematic_but;
	public Button tutorial_but;
	public Rect title;
	private string[] save_name = new string[3] { "Sauvegarde 1\nNouvelle partie", "Sauvegarde 2\nNouvelle partie", "Sauvegarde 3\nNouvelle partie" };
	private string tilte_text;
	/// <summary>
	/// Shared loop counter: OnGUI, LoadSave and DelSave all reset and advance this same field, so a
	/// call made inside an OnGUI loop changes that loop's position.
	/// </summary>
	private int i;
	private int y;
	//temps de reference des developpeurs, gardes pour les nouvelles parties
	private static float[] time_first_defaut = new float[] { 65f, 65f, 100f, 120f, 120f, 185f, 125f };
	/// <summary>
	/// Like the line above, each array has seven entries, read by index 0 to 6 in LoadSave, where
	/// they are the defaults for a slot that lacks the matching _Tfirst, _Tsecond or _Tthird key.
	/// </summary>
	private static float[] time_second_defaut = new float[] { 90f, 90f, 115f, 155f, 140f, 230f, 185f };
	private static float[] time_third_defaut = new float[] { 130f, 130f, 150f, 220f, 180f, 300f, 260f };
	
	public virtual void Start () {
		nav_menu = (Nav_Menu)Camera.main.GetComponent(typeof(Nav_Menu));//recuperation des scripts utiles		
		
		y=0;
		while (y<3){//on recupere les infos concernant les sauvegardes
			// The presence of "_lvl" is what marks a slot as used, here and in LoadSave.
			if (PlayerPrefs.HasKey("save"+y+"_lvl")){
				int level =0;
				i = 0;
				while (i < 7) {
					level = (int)(level + PlayerPrefs.GetFloat("save"+y+"_search"+i));
					i++;
				}
				level = (int)(level * 2.8572f);
				save_button[y].text = Language_Manager.GetTranslation("{$MENU2}") + " " + (y+1) + "\n" + "\n" + Language_Manager.GetTranslation("{$MENU3}") + " : " + PlayerPrefs.GetInt("save"+y+"_lvl")+"/8" + "\n" + "\n" + Language_Manager.GetTranslation("{$MENU5}") + " : " + PlayerPrefs.GetInt("save"+y+"_leg")+"/150";
			}
			else{
				save_button[y].text = Language_Manager.GetTranslation("{$MENU2}") + " " + (y+1) + "\n" + "\n" + Language_Manager.GetTranslation("{$MENU1}");
			}
			delete_button[y].text =  Language_Manager.GetTranslation("{$MENU42}");
			y++;
		}
		// When the game is paused, scaled Time.time stops advancing, so a zero start usually
		// leaves the slide-in below already finished.
		if (Time.timeScale!=0){//transition
			transition_time =Time.time;
		}
		else{
			transition_time = 0;
		}
		
		tilte_text =  Language_Manager.GetTranslation("{$MENU43}");
		retour.text =  Language_Manager.GetTranslation("{$MENU23}");
		cinematic_but.text =  Language_Manager.GetTranslation("{$CINE2}");
		tutorial_but.text = Language_Manager.GetTranslation("{$TUTOZ}");
	}
	
	public virtual void OnGUI () { 

		GUI.skin = skin;		
		//on commence notre scroll
		scroll_general = GUI.BeginScrollView (new Rect (0, Mathf.Lerp(800,0,Time.time-transition_time), Screen.width,  Screen.height),scroll_general, new Rect (0, 0, 800, 800));
		// Centres the 800x600 group when the screen is larger, for example offset (112, 84) on
		// 1024x768, and pins it to the top-left corner when the screen is smaller.
		Rect position = new Rect(Mathf.Max (0, Screen.width - 800) * 0.5f, Mathf.Max (0, Screen.height - 600) * 0.5f, 800, 600);
		GUI.BeginGroup (position);
		
		//on dessine les chaines, l'arbre et la lampe
		i=0;
		while (i < chain.Length){
			 // IMGUI draws in call order, so the chains and the tree sit under the buttons, while
			 // the lamp drawn later sits on top of them.
			 GUI.Box (chain[i].rect_position, string.Empty, skin.customStyles[chain[i].customStyles_number]);
			 i++;
		}
		GUI.Box(tree.rect_position, string.Empty,skin.customStyles[tree.customStyles_number] );
		//on verifie les boutons avec la souris, la manette et le clavier.
		i=0;
		while (i<save_button.Length){
		// The break is required because LoadSave leaves i at 12; without it the loop would
		// continue from that value instead of the next slot.
		if (GUI.Button(save_button[i].rect_position, save_button[i].text, skin.customStyles[save_button[i].customStyles_number])||nav_menu.NavControl(save_button[i].rect_position, NavControlType.button)){
				LoadSave(i);
				break;
			}
		i++;
		}
		
		i=0;
		while (i<delete_button.Length){
		// DelSave likewise leaves i at 12, so the break also keeps this loop from running on with
		// that value.
		if (GUI.Button(delete_button[i].rect_position, delete_button[i].text, skin.customStyles[delete_button[i].customStyles_number])||nav_menu.NavControl(delete_button[i].rect_position, NavControlType.button)){
				DelSave(i);
				break;
			}
		i++;
		}
		
		GUI.Box(lamp.rect_position, string.Empty,skin.customStyles[lamp.customStyles_number] );
		GUI.Label(title, tilte_text);
		if (GUI.Button(cinematic_but.rect_position, cinematic_but.text, skin.customStyles[cinematic_but.customStyles_number])||nav_menu.NavControl(cinematic_but.rect_position, NavControlType.button)){
				// Destroy only takes effect at the end of the frame, so the following statements
				// still run. This intro returns to the menu and does not suggest the tutorial,
				// unlike a new game started from LoadSave.
				Destroy(gameObject);
				cinematic_script.scene_after_cinematic = "menu";
				cinematic_script.suggest_tuto = false;
				Nav_Menu.relay.LoadLevel("cinematique_intro_");
				
		}
		if (GUI.Button(tutorial_but.rect_position, tutorial_but.text , skin.customStyles[tutorial_but.customStyles_number])||nav_menu.NavControl(tutorial_but.rect_position, NavControlType.button)){
				Destroy(gameObject);
				tutorial.end_map = "Menu";
				Nav_Menu.relay.LoadLevel("salle d'entrainement");
		}
		// Leaving the menu responds to a click, a held escape key, the parry key while the first
		// controller is connected, or the navigation quit action; it only destroys this menu and
		// loads no scene.
		if (GUI.Button(retour.rect_position, retour.text , skin.customStyles[retour.customStyles_number])||Input.GetKey("escape")||(Input_Relay.xbox_controler[0] > 0 && Input.GetKey(Input_Relay.key_parry[0]))||nav_menu.NavControl(retour.rect_position, NavControlType.quit)){
			Destroy(gameObject);
		}
		
		
		GUI.EndGroup();
		GUI.EndScrollView (); //on termine le scroll
	}
	
	/// <summary>
	/// Reads back into Game every key that Game.SaveGame writes for the slot; a slot without "_lvl"
	/// gets the values of a new game and goes through the intro cinematic, a used one to the map.
	/// </summary>
	public virtual void LoadSave(int current_save){
		Game.current_save = current_save;
		Game.level_in_progress = PlayerPrefs.GetInt("save"+current_save+"_lvl", 0);
		Game.cadeaux = PlayerPrefs.GetInt("save"+current_save+"_leg", 0);
		i = 0;
		while (i < 8){
			Game.search_levels[i] = PlayerPrefs.GetFloat("save"+current_save+"_search"+i, 0);
			i++;
		}
		// The keys were joined with "\n" by Game.SaveUniqs; an empty string means none.
		string save_uniq = PlayerPrefs.GetString("save"+current_save+"_uniq", "");
		if (string.IsNullOrEmpty(save_uniq)) Game.uniq = new string[0];
		else Game.uniq = save_uniq.Split('\n');
		// A new 12-element array is allocated on every load, so an empty slot gets all zeros.
		Game.boxs = new int[12];
		i = 0;
		while (i < 12){
			Game.boxs[i] = PlayerPrefs.GetInt("save"+current_save+"_b"+i, 0);
			i++;
		}
		i = 0;
		while (i < 7){
			Game.time_first[i] = PlayerPrefs.GetFloat("save"+current_save+"_Tfirst"+i, time_first_defaut[i]);
			Game.time_second[i] = PlayerPrefs.GetFloat("save"+current_save+"_Tsecond"+i, time_second_defaut[i]);
			Game.time_third[i] = PlayerPrefs.GetFloat("save"+current_save+"_Tthird"+i, time_third_defaut[i]);
			// Best and last times fall back to -1 when the slot has no key for them.
			Game.time_best[i] = PlayerPrefs.GetFloat("save"+current_save+"_Tbest"+i, -1);
			Game.time_last[i] = PlayerPrefs.GetFloat("save"+current_save+"_Tlast"+i, -1);
			i++;
		}
		Game.tod_reply_number = PlayerPrefs.GetInt("save"+current_save+"_reply", 0);
		Game.tod_death_number = PlayerPrefs.GetInt("save"+current_save+"_death", 0);
		// These two values are reset on every load, whatever the slot holds.
		Game.level_last = -1;
		Game.leg_transition_number = 0;
		Destroy(gameObject);
		// The keys are read before this test, so a new slot has already received the defaults
		// above.
		if (PlayerPrefs.HasKey("save"+current_save+"_lvl")){
			Nav_Menu.relay.LoadLevel("Atlas map");
		}
		else{//nouvelle partie : cinematique d'introduction, qui propose le tutoriel
			cinematic_script.scene_after_cinematic = "Atlas map";
			cinematic_script.suggest_tuto = true;
			Nav_Menu.relay.LoadLevel("cinematique_intro_");
		}
	}
	
	/// <summary>
	/// Removes the slot's keys, so the next LoadSave of this slot takes the new-game branch; the
	/// label is then reset to the same empty-slot text Start builds.
	/// </summary>
	public virtual void DelSave(int current_save){
		PlayerPrefs.DeleteKey("save"+current_save+"_leg");
		PlayerPrefs.DeleteKey("save"+current_save+"_lvl");
		PlayerPrefs.DeleteKey("save"+current_save+"_uniq");
		i = 0;
		while (i < 8){
			PlayerPrefs.DeleteKey("save"+current_save+"_search"+i);
			i++;
		}
		PlayerPrefs.DeleteKey("save"+current_save+"_codex_news");
		i=0;
		while (i<7){
			PlayerPrefs.DeleteKey("save"+current_save+"_Tsecond"+i);
			PlayerPrefs.DeleteKey("save"+current_save+"_Tthird"+i);
			PlayerPrefs.DeleteKey("save"+current_save+"_Tbest"+i);
			PlayerPrefs.DeleteKey("save"+current_save+"_Tlast"+i);
			PlayerPrefs.DeleteKey("save"+current_save+"_Tfirst"+i);
			i++;
		}
		i=0;
		while (i<12){
			PlayerPrefs.DeleteKey("save"+current_save+"_b"+i);
			i++;
		}
		PlayerPrefs.DeleteKey("save"+current_save+"_reply");
		PlayerPrefs.DeleteKey("save"+current_save+"_death");
		save_button[current_save].text = Language_Manager.GetTranslation("{$MENU2}") + " " + (current_save+1) + "\n" + "\n" + Language_Manager.GetTranslation("{$MENU1}");
	}
}
