/*
 * Draws the world map menu with Unity's immediate-mode GUI and lets the player pick one of eight
 * levels, see its progress and load it. Start copies saved progress from Game and Best_time into
 * local arrays and moves pending Game announcements into a static queue. Update then shows each
 * queued announcement for four seconds. OnGUI switches between the map view and a detail page
 * according to current_select_map, where -1 means the map. FixedUpdate animates newly won legs
 * flying to the counter, while OnGUI holds the shown count back until each flight ends.
 */
using UnityEngine;
using System.Collections;

public class GUI_worldmap : MonoBehaviour
{
	private Nav_Menu nav_menu;
	public Texture2D worldmap;	//Map
	public GUISkin skin;
	private int i;	//CFor
	private int y;	//CFor
	private int p;	//CFor
	private Vector2 scroll_general = Vector2.zero;	//ScrollPosition
	private bool is_on = true;	//Gui disp
	
	public Texture2D icon_new;	//Icone Nouveau
	public Texture2D icon_last;	//Icone Dernier Niveau
	public Rect[] icon_new_position;	//Position des icones
	private int current_select_map = -1;	//CMap selectionné
	
	/// <summary>
	/// Indexed by current_select_map, 0 to 7; scenes_loadnames below uses the same order, so the
	/// two must stay aligned.
	/// </summary>
	private string[] scenes_names = new string[] {
		"Zone d'abandon des ordures",
		"Centre de contamination des eaux",
		"Laboratoires de recherches",
		"Stations expérimentales",
		"Salles des machines",
		"Poulpopolis",
		"Zone de détention",
		"Spatioport"
		};
		
	private string[] scenes_loadnames = new string[] {
		"centre des tris des ordures",
		"centre des tris des ordures partie 2",
		"labos poulpes partie 1",
		"labos poulpes partie 2",
		"cite poulpe partie 1",
		"cite poulpe partie 2",
		"prisons",
		"spatioport"
		};
	public Texture2D[] scenes_images;
	/// <summary>
	/// Per-level stats cover only levels 0 to 6; level 7 has no entry, which is why the detail page
	/// skips them for it.
	/// </summary>
	int[] legs_found = new int[7];
	public int[] legs_max = new int[] {5,5,5,5,5,5,5};
	int[] search_levels = new int[7];
	
	/// <summary>
	/// Filled by ToMinute in Start; "X" is also what ToMinute returns for a time that is not
	/// positive.
	/// </summary>
	string[] first_time = new string[]{"X","X","X","X","X","X","X"};
	string[] second_time = new string[]{"X","X","X","X","X","X","X"};
	string[] third_time = new string[]{"X","X","X","X","X","X","X"};
	string[] last_time = new string[]{"X","X","X","X","X","X","X"};
	string[] best_time = new string[]{"X","X","X","X","X","X","X"};
	
	/// <summary>
	/// Three flags per level for levels 0 to 6, one per prize "#_price" n: index level*3+2 is first place, +1 second, +0 third.
	/// </summary>
	bool[] prices = new bool[21];
	
	
	public Texture2D icon_leg;
	public Texture2D icon_search;
	public Texture2D icon_time;
	public Rect[] map_selection_rect;
	
	public int debug = 0;
	public int current_new = -1,current_last = -1;
	
	public virtual IEnumerator Start()
	{
		nav_menu = (Nav_Menu)Camera.main.GetComponent(typeof(Nav_Menu));//recuperation des scripts utiles
		// Consumes the static leg_winning count: GotLeg zeroes it and queues that many leg
		// animations for FixedUpdate.
		GotLeg(leg_winning);//jambes gagnees depuis la derniere visite
		// Moves level announcements into this menu's static queue, oldest first, so Update shows
		// them in the same order.
		while (Game.announcement != null && Game.announcement.Count != 0) {//annonces du niveau pas encore lues
			AddAnnouncement(Game.announcement[0]);
			Game.announcement.RemoveAt(0);
		}
		for (i = 0; i < 7; i++) {//progression de la sauvegarde
			legs_found[i] = Best_time.legs[0][i].leg_0;
			search_levels[i] = (int)Game.search_levels[i];
			first_time[i] = ToMinute(Game.time_first[i]);
			second_time[i] = ToMinute(Game.time_second[i]);
			third_time[i] = ToMinute(Game.time_third[i]);
			last_time[i] = ToMinute(Game.time_last[i]);
			best_time[i] = ToMinute(Game.time_best[i]);
			// The prize key is "#_price" followed by prize then level, e.g. p=2, i=3 gives
			// "#_price23", stored at index 11. A null Game.uniq leaves every prize unset.
			for (p = 0; p < 3; p++) prices[i * 3 + p] = Game.uniq != null && System.Array.IndexOf(Game.uniq, "#_price" + p + i) != -1;
		}
		yield return new WaitForEndOfFrame();
		
	}
	
	private float fixed_time = 0;
	/// <summary>
	/// Static, so announcements added from any scene stay queued until this menu shows them.
	/// </summary>
	public static UnityScript.Lang.Array announcement;
	
	public static void AddAnnouncement(string ann)
	{
		if (announcement == null) announcement = new UnityScript.Lang.Array();
		announcement.Add (ann);
	}
	
	public static int leg_winning = 0;
	/// <summary>
	/// Adds to current_leg_winner rather than replacing it, so legs still in flight are kept.
	/// </summary>
	public virtual void GotLeg(int leg_number)
	{
		leg_winning = 0;
		current_leg_winner += leg_number;
		
	}
	
	string current_announcement;
	
	public virtual void Update() {
		if (announcement != null){
			// Pops the next announcement only once the previous one's four seconds are over;
			// fixed_time holds that end time.
			if (announcement.length > 0 && fixed_time < Time.time)
			{
				current_announcement = (string)announcement[0];
				announcement.RemoveAt(0);
				fixed_time = Time.time + 4; 
			}
			
			// When time runs out with nothing queued, blanks the text and parks fixed_time at -666
			// so this runs once. Because -666 is below Time.time, the next queued announcement
			// then shows at once.
			if (fixed_time < Time.time && fixed_time != -666) 
			{
				current_announcement = " ";
				fixed_time = -666;
			}
		}
	}
	
	public virtual string ToMinute(float time_)
	{
		
		string _string =null;
		if (time_ > 0)
		{
			// Whole minutes by truncation, with the rest kept fractional, e.g. 135.5 gives "2 min
			// 15.5 sec"; zero or negative times give "X".
			int min = (int)(time_ / 60);
		
			_string = min + " min " + (time_- (min * 60)) + " sec";
		} else {
		
			_string = "X";
		}
		
		return _string;
	}
	
	public virtual void OnGUI()
	{
		if (is_on)
		{
		
		
		GUI.skin = skin;
		
		
		// The 800x600 layout scrolls on smaller screens and is centred by menu_rect on larger ones.
		scroll_general = GUI.BeginScrollView(new Rect(0,0, Screen.width, Screen.height), scroll_general, new Rect(0,0,800,600));
		Rect menu_rect  = new Rect( Mathf.Max(0,Screen.width-800) * 0.5f, Mathf.Max(0,Screen.height-600) * 0.5f,800,600);
		
		GUI.BeginGroup (menu_rect);
		
			
		if (current_select_map == -1)
		{
			
		
			GUI.DrawTexture(new Rect(0,0,700,600), worldmap);
			
			GUI.Box(new Rect(20,530,150,50), "Quitter");
			// GetKey fires for as long as escape is held, unlike the GetKeyUp used on the detail
			// page.
			if (GUI.Button(new Rect(20,530,150,50), "Quitter") || Input.GetKey("escape") || nav_menu.NavControl(new Rect(20,530,150,50), NavControlType.quit))	Return();
		
			// Values 7 and -1 draw no icon; any other value indexes icon_new_position directly.
			if (current_new != 7 && current_new != -1 ) GUI.DrawTexture(icon_new_position[current_new],icon_new);
			if (current_last != -1 && current_last != 7) GUI.DrawTexture(icon_new_position[current_last],icon_last);
			
			
			
			if (GUI.Button(map_selection_rect[0], "Zone d'abandon des ordures") || nav_menu.NavControl(map_selection_rect[0], NavControlType.button))
			current_select_map = 0;
			
			// Level n unlocks once Game.level_in_progress exceeds n-1; a locked level draws an
			// empty box at the same spot instead of a button.
			if (Game.level_in_progress > 0)
			{
				if (GUI.Button(map_selection_rect[1], "Centre de contamination des eaux") || nav_menu.NavControl(map_selection_rect[1], NavControlType.button))
				current_select_map = 1;
			} else {
				GUI.Box(map_selection_rect[1], " ");
			}
			
			
			if (Game.level_in_progress > 1)
			{
				if (GUI.Button(map_selection_rect[2], "Laboratoires de recherches") || nav_menu.NavControl(map_selection_rect[2], NavControlType.button))
				current_select_map = 2;
			} else {
				GUI.Box(map_selection_rect[2], " ");
			}
			
			if (Game.level_in_progress > 2)
			{
				if (GUI.Button(map_selection_rect[3], "Stations expérimentales") || nav_menu.NavControl(map_selection_rect[3], NavControlType.button))
				current_select_map = 3;
			} else {
				GUI.Box(map_selection_rect[3], " ");
			}
			
			if (Game.level_in_progress > 3)
			{
				if (GUI.Button(map_selection_rect[4], "Salles des machines") || nav_menu.NavControl(map_selection_rect[4], NavControlType.button))
				current_select_map = 4;
			} else {
				GUI.Box(map_selection_rect[4], " ");
			}	
			
			if (Game.level_in_progress > 4)
			{
				if (GUI.Button(map_selection_rect[5], "Poulpopolis") || nav_menu.NavControl(map_selection_rect[5], NavControlType.button))
				current_select_map = 5;
			} else {
				GUI.Box(map_selection_rect[5], " ");
			}	
			
			if (Game.level_in_progress > 5)
			{
				if (GUI.Button(map_selection_rect[6], "Zone de détention") || nav_menu.NavControl(map_selection_rect[6], NavControlType.button))
				current_select_map = 6;
			} else {
				GUI.Box(map_selection_rect[6], " ");
			}	
			
			if (Game.level_in_progress > 6)
			{
				if (GUI.Button(map_selection_rect[7], "Spatioport") || nav_menu.NavControl(map_selection_rect[7], NavControlType.button))
				current_select_map = 7;
			} else {
				GUI.Box(map_selection_rect[7], " ");
			}	
			
			
		} else {
			
			if (scenes_images[current_select_map]) GUI.DrawTexture(new Rect(400, 80, 400,250),scenes_images[current_select_map]);
			GUI.Label(new Rect(20, 20,500,50),scenes_names[current_select_map]);
			
			// The spaceport (7) shows no stats because the per-level arrays hold seven entries.
			if (current_select_map != 7)
			{
			
			GUI.DrawTexture (new Rect(20,120,50,70), icon_leg);
			GUI.Label (new Rect(90,145,500,50),"Jambes trouvées : "+legs_found[current_select_map]+"/"+legs_max[current_select_map], GUI.skin.GetStyle("Infos"));
			
			GUI.DrawTexture (new Rect(20,210,50,50), icon_search);
			GUI.Label (new Rect(90,225,500,50),"Niveau de recherche : "+search_levels[current_select_map]+"/5",GUI.skin.GetStyle("Infos"));
			
			GUI.DrawTexture (new Rect(20,290,50,50), icon_time);
			
			// Chrono results show only at full research level 5; below that, the three hint labels
			// take their place.
			if (search_levels[current_select_map] == 5)
			{
			
			// Legs are drawn for prizes not yet won: three for first place, two for second, one
			// for third.
			if(!prices[current_select_map * 3 + 2]) {
				GUI.DrawTexture (new Rect(350,290,20,30), icon_leg);
				GUI.DrawTexture (new Rect(360,300,20,30), icon_leg);
				GUI.DrawTexture (new Rect(370,295,20,30), icon_leg);
			}
			if(!prices[current_select_map * 3 + 1]) {
				GUI.DrawTexture (new Rect(350,330,20,30), icon_leg);
				GUI.DrawTexture (new Rect(360,340,20,30), icon_leg);
			}
			if(!prices[current_select_map * 3]) GUI.DrawTexture (new Rect(350,370,20,30), icon_leg);
			
			
			
			GUI.Label (new Rect(90,305,500,50),"Premier : "+first_time[current_select_map],GUI.skin.GetStyle("Infos"));
			GUI.Label (new Rect(90,345,500,50),"Second : "+second_time[current_select_map],GUI.skin.GetStyle("Infos"));
			GUI.Label (new Rect(90,385,500,50),"Troisème : "+third_time[current_select_map],GUI.skin.GetStyle("Infos"));
			
			GUI.Label (new Rect(200,435,500,50),"Ton Meilleur : "+best_time[current_select_map],GUI.skin.GetStyle("Infos"));
			GUI.Label (new Rect(200,475,500,50),"Ton Dernier : "+last_time[current_select_map],GUI.skin.GetStyle("Infos"));
			} else {
				GUI.Label (new Rect(90,305,500,50),"Arrivez au niveau",GUI.skin.GetStyle("Infos"));
				GUI.Label (new Rect(90,345,500,50),"de recherche maximum",GUI.skin.GetStyle("Infos"));
				GUI.Label (new Rect(90,385,500,50),"pour débloquer le mode chrono !",GUI.skin.GetStyle("Infos"));
			}
			
			}
			
			GUI.Box(new Rect(20,480,300,100), "Retour");
			// Escape returns from the detail page on its release, so the map view drawn next does
			// not see it held and quit too.
			if (GUI.Button(new Rect(20,480,300,100), "Retour") || Input.GetKeyUp("escape") || nav_menu.NavControl(new Rect(20,480,300,100), NavControlType.button))	current_select_map = -1;
			
			GUI.Box(new Rect(480,480,300,100), "Jouer !");
			// Loads by scenes_loadnames, which shares its index with the names shown.
			if (GUI.Button(new Rect(480,480,300,100), "Jouer !") || nav_menu.NavControl(new Rect(480,480,300,100), NavControlType.button)) LoadMap(scenes_loadnames[current_select_map]);
			
		
			
			
		}
		
		if (current_leg_winner > 0) GUI.DrawTexture (current_leg_rect, icon_leg);
		GUI.DrawTexture (new Rect(680,450,35,50), icon_leg);
		// Subtracts legs still flying, so the count rises as each animated leg lands; clamped at
		// zero.
		GUI.Label (new Rect(720,470	,40,60),Mathf.Max(0,(Game.cadeaux - current_leg_winner)).ToString());
		
		// PingPong makes the announcement bob between 0 and 10 pixels up.
		GUI.Label(new Rect(0,0-Mathf.PingPong(Time.time*10,10),720,520), current_announcement, GUI.skin.GetStyle("Announcement"));
		
		
		GUI.EndGroup();
		GUI.EndScrollView();
		}
	}
	
	/// <summary>
	/// Offset from the counter icon at (680,450); counts down from (300,300).
	/// </summary>
	private Vector2 current_leg_position = new Vector2(300,300);
	private int current_leg_winner = 0;
	private Rect current_leg_rect;
	
	public virtual void FixedUpdate()
	{
		if (current_leg_winner > 0)
		{
			// Moves 10 per fixed step on both axes, so a leg flies from (380,150) to (680,450) in
			// 30 steps, then resets and the next leg, if any, starts.
			current_leg_position.x -= 10;
			current_leg_position.y -= 10;
			
			current_leg_rect = new Rect(680-current_leg_position.x,450-current_leg_position.y,35,50);
		}
		
		// Runs even with no legs pending, but x only drops while current_leg_winner is positive,
		// so it then stays at 300.
		if (current_leg_position.x <=0 ) {
			
			current_leg_position = new Vector2(300,300);
			
			current_leg_winner --;
		}
		
	}
	
	public virtual void LoadMap(string namap)
	{
		// Hiding the GUI stops further clicks and key presses while the scene loads.
		is_on = false;
		
		Nav_Menu.relay.LoadLevel(namap);
		
	}
	
	public virtual void Return()
	{
		is_on = false;
		
		Nav_Menu.relay.LoadLevel("menu");
	}
	
	
}
