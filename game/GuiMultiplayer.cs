using System;
using UnityEngine;

[Serializable]
public class Map
{
	public string name;

	public string map_name;

	public Texture2D icon;

	public int point_needed;
}

[Serializable]
public class HelpButton
{
	public string text;

	public Vector2 position;

	public BubblePosition bubble_position;
}

[Serializable]
public class GuiMultiplayer : MonoBehaviour
{
	private int i;

	private Nav_Menu nav_menu;

	public GUISkin skin;

	public Texture2D icon_map_disable;

	public Rect map_disable_rect = new Rect((float)260, (float)100, (float)490, (float)300);

	private Vector2 scroll_general = (Vector2)Vector2.zero;

	private Vector2 scroll_map = (Vector2)Vector2.zero;

	private int select_map;

	public Map[] map_list;

	private string[] map_name;

	private int select_mode;

	private string[] mod_string_A = (string[])new string[]
	{
		"Baston !",
		"Pluie de Poulpes"
	};

	private string[] mod_string_B = (string[])new string[]
	{
		"Roi de l'Hover-Box",
		"Box-Ball"
	};

	public HelpButton[] help_button;

	public HelpButton help_button_points;

	private HelpButton current_helper;

	private float helper_time;

	private Rect helper_rect;

	public float x = 10;

	public float y = 10;

	public float w = 200;

	public float h = 200;

	private float transition_time;

	private int game_progression;

	public virtual void Start()
	{
		transition_time = (float)Time.time;
		nav_menu = (Nav_Menu)((Nav_Menu)((Component)Camera.main).GetComponent(typeof(Nav_Menu)));
		map_name = (string[])new string[map_list.Length];
		i = (int)0;
		for (; i < map_name.Length; i++)
		{
			map_name[i] = (string)map_list[i].name;
		}
		if (Time.timeScale != 0)
		{
			transition_time = (float)Time.time;
		}
		else
		{
			// With time stopped the slide-in is skipped, as Time.time minus 0 is already past 1.
			transition_time = (float)0;
		}
		if ((bool)PlayerPrefs.HasKey("game_progression"))
		{
			game_progression = (int)PlayerPrefs.GetInt("game_progression", 0);
		}
	}

	public virtual void OnGUI()
	{
		GUI.skin = (GUISkin)skin;
		// The whole menu slides up from 800 px to 0 over one second after transition_time.
		scroll_general = (Vector2)GUI.BeginScrollView(new Rect((float)0, (float)Mathf.Lerp((float)800, (float)0, (float)((float)Time.time - transition_time)), (float)Screen.width, (float)Screen.height), (Vector2)scroll_general, new Rect((float)0, (float)0, (float)800, (float)600));
		// An 800x600 panel centred on screen, or pinned top-left when the screen is smaller.
		Rect menu_rect = new Rect((float)((float)Mathf.Max((float)0, (float)Screen.width - 800) * 0.5f), (float)((float)Mathf.Max((float)0, (float)Screen.height - 600) * 0.5f), (float)800, (float)600);
		GUI.Box(menu_rect, "Choisissez un environement de jeu");
		GUI.BeginGroup(menu_rect);
		// The list is 50 px per map; map_list must not be empty or the icon lookup below fails.
		scroll_map = (Vector2)GUI.BeginScrollView(new Rect((float)20, (float)100, (float)220, (float)400), (Vector2)scroll_map, new Rect((float)20, (float)100, (float)200, (float)((float)50 * map_list.Length)));
		select_map = (int)GUI.SelectionGrid(new Rect((float)20, (float)100, (float)200, (float)((float)50 * map_list.Length)), (int)select_map, (string[])map_name, (int)1);
		select_map = (int)nav_menu.NavSelect(new Rect((float)20, (float)100, (float)200, (float)((float)50 * map_list.Length)), (int)select_map, (int)((Array)map_name).Length, (bool)false);
		GUI.EndScrollView();
		if ((bool)((UnityEngine.Object)map_list[select_map].icon))
		{
			GUI.DrawTexture(new Rect((float)260, (float)100, (float)490, (float)300), (Texture)map_list[select_map].icon);
		}
		GUI.Label(new Rect((float)260, (float)100, (float)490, (float)300), (string)map_list[select_map].name);
		// select_mode 0-1 comes from row A and 2-3 from row B; each row subtracts 2 before drawing
		// B so one index spans both rows.
		select_mode = (int)GUI.SelectionGrid(new Rect((float)260, (float)405, (float)490, (float)50), (int)select_mode, (string[])mod_string_A, (int)2);
		select_mode = (int)nav_menu.NavSelect(new Rect((float)260, (float)405, (float)490, (float)50), (int)select_mode, (int)2, (bool)true);
		select_mode = (int)(GUI.SelectionGrid(new Rect((float)260, (float)465, (float)490, (float)50), (int)(select_mode - 2), (string[])mod_string_B, (int)2) + 2);
		select_mode = (int)(nav_menu.NavSelect(new Rect((float)260, (float)465, (float)490, (float)50), (int)(select_mode - 2), (int)2, (bool)true) + 2);
		if ((bool)(GUI.Button(new Rect((float)20, (float)530, (float)150, (float)50), "Retour")) || (bool)Input.GetKey("escape") || (bool)(nav_menu.NavControl(new Rect((float)20, (float)530, (float)150, (float)50), NavControlType.quit)))
		{
			UnityEngine.Object.Destroy((UnityEngine.Object)((Component)this).gameObject);
		}
		// A map opens when saved progression reaches point_needed; otherwise the missing count is
		// shown.
		if ((int)map_list[select_map].point_needed <= (int)game_progression)
		{
			if ((bool)(GUI.Button(new Rect((float)400, (float)530, (float)300, (float)50), "Lancer la partie !")) || (bool)(nav_menu.NavControl(new Rect((float)400, (float)530, (float)300, (float)50), NavControlType.button)))
			{
				// Modes map as 0 battle, 1 survival, 2 zone, and anything else boxball.
				if ((int)select_mode == (int)0)
				{
					Game.battle_mode = (BattleMode)(BattleMode)BattleMode.battle;
				}
				else
				{
					if ((int)select_mode == (int)1)
					{
						Game.battle_mode = (BattleMode)(BattleMode)BattleMode.survival;
					}
					else
					{
						if ((int)select_mode == (int)2)
						{
							Game.battle_mode = (BattleMode)(BattleMode)BattleMode.zone;
						}
						else
						{
							Game.battle_mode = (BattleMode)(BattleMode)BattleMode.boxball;
						}
					}
				}
				Application.LoadLevel((string)map_list[select_map].map_name);
			}
		}
		else
		{
			GUI.DrawTexture(map_disable_rect, (Texture)icon_map_disable);
			GUI.Button(new Rect((float)400, (float)530, (float)300, (float)50), "Faites " + ((int)map_list[select_map].point_needed - (int)game_progression).ToString() + " partie(s) de plus.");
			// Help buttons are 60 px squares centred on their stored position.
			if ((bool)(GUI.Button(new Rect((float)((float)((float)help_button_points.position.x - 30)), (float)((float)((float)help_button_points.position.y - 30)), (float)60, (float)60), "?", skin.GetStyle("help"))))
			{
				current_helper = (HelpButton)help_button_points;
				helper_rect = (Rect)Game.HelpDialog(current_helper);
				// Bubbles stay 0.25 s per character, at least 4 s; 16 characters or fewer gives 4
				// s.
				helper_time = (float)((float)Time.time + Mathf.Max((float)4, (float)(current_helper.text.Length * 0.25f)));
			}
		}
		i = (int)0;
		for (; i < help_button.Length; i++)
		{
			if ((bool)(GUI.Button(new Rect((float)((float)((float)help_button[i].position.x - 30)), (float)((float)((float)help_button[i].position.y - 30)), (float)60, (float)60), "?", skin.GetStyle("help"))))
			{
				current_helper = (HelpButton)help_button[i];
				helper_rect = (Rect)Game.HelpDialog(current_helper);
				helper_time = (float)((float)Time.time + Mathf.Max((float)4, (float)(current_helper.text.Length * 0.25f)));
			}
		}
		if (!((double)helper_time <= (double)Time.time))
		{
			GUI.Box(helper_rect, (string)current_helper.text, skin.GetStyle("bubble"));
		}
		GUI.EndGroup();
		GUI.EndScrollView();
	}
}
