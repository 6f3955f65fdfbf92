/*
 * Holds the data for map and help entries and draws the multiplayer set-up menu with IMGUI. The
 * player picks a map from map_list and one of four modes. Starting the game sets Game.battle_mode
 * and loads that map's scene. A map needing more points than the saved game_progression shows a
 * lock image and how many games are still missing. Keyboard or pad selection goes through the
 * camera's Nav_Menu alongside the mouse controls, and help buttons open a timed bubble.
 */
using System;
using UnityEngine;

[Serializable]
public class Map
{
	public string name;

	public string map_name;

	public Texture2D icon;

	/// <summary>
	/// The map stays locked while game_progression is below this value.
	/// </summary>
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

	public Rect map_disable_rect = new Rect(260, 100, 490, 300);

	private Vector2 scroll_general = Vector2.zero;

	private Vector2 scroll_map = Vector2.zero;

	private int select_map;

	public Map[] map_list;

	/// <summary>
	/// Built once in Start from map_list for the selection grid.
	/// </summary>
	private string[] map_name;

	/// <summary>
	/// Ranges from 0 to 3 across both rows of mode buttons: 0 and 1 come from the first row, 2 and
	/// 3 from the second.
	/// </summary>
	private int select_mode;

	private string[] mod_string_A = new string[]
	{
		"Baston !",
		"Pluie de Poulpes"
	};

	private string[] mod_string_B = new string[]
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
		transition_time = Time.time;
		nav_menu = (Nav_Menu)Camera.main.GetComponent(typeof(Nav_Menu));
		map_name = new string[map_list.Length];
		i = 0;
		for (; i < map_name.Length; i++)
		{
			map_name[i] = map_list[i].name;
		}
		// When time is stopped, the slide-in is timed from zero instead of from now.
		if (Time.timeScale != 0)
		{
			transition_time = Time.time;
		}
		else
		{
			transition_time = 0;
		}
		if (PlayerPrefs.HasKey("game_progression"))
		{
			game_progression = PlayerPrefs.GetInt("game_progression", 0);
		}
	}

	public virtual void OnGUI()
	{
		GUI.skin = skin;
		// The whole menu slides up from 800 pixels below to its place over one second after
		// transition_time.
		scroll_general = GUI.BeginScrollView(new Rect(0, Mathf.Lerp(800, 0, Time.time - transition_time), Screen.width, Screen.height), scroll_general, new Rect(0, 0, 800, 600));
		// Centres the 800x600 menu when the screen is larger, so on 1280x720 it starts at (240,
		// 60). Smaller screens scroll instead.
		Rect menu_rect = new Rect(Mathf.Max(0, (float)Screen.width - 800) * 0.5f, Mathf.Max(0, (float)Screen.height - 600) * 0.5f, 800, 600);
		GUI.Box(menu_rect, "Choisissez un environement de jeu");
		GUI.BeginGroup(menu_rect);
		scroll_map = GUI.BeginScrollView(new Rect(20, 100, 220, 400), scroll_map, new Rect(20, 100, 200, 50 * map_list.Length));
		select_map = GUI.SelectionGrid(new Rect(20, 100, 200, 50 * map_list.Length), select_map, map_name, 1);
		// Each grid is followed by a Nav_Menu call on the same rect, and each result replaces the
		// previous one in that order.
		select_map = nav_menu.NavSelect(new Rect(20, 100, 200, 50 * map_list.Length), select_map, map_name.Length, false);
		GUI.EndScrollView();
		if (map_list[select_map].icon)
		{
			GUI.DrawTexture(new Rect(260, 100, 490, 300), map_list[select_map].icon);
		}
		GUI.Label(new Rect(260, 100, 490, 300), map_list[select_map].name);
		select_mode = GUI.SelectionGrid(new Rect(260, 405, 490, 50), select_mode, mod_string_A, 2);
		select_mode = nav_menu.NavSelect(new Rect(260, 405, 490, 50), select_mode, 2, true);
		// The second row works on select_mode - 2 and adds the 2 back. While a first-row mode is
		// chosen, this grid sees -2 or -1 and shows no selection. Likewise the first row gets 2 or
		// 3, past its two entries.
		select_mode = GUI.SelectionGrid(new Rect(260, 465, 490, 50), select_mode - 2, mod_string_B, 2) + 2;
		select_mode = nav_menu.NavSelect(new Rect(260, 465, 490, 50), select_mode - 2, 2, true) + 2;
		// The back button, Escape or the pad's quit control destroys this menu object.
		if (GUI.Button(new Rect(20, 530, 150, 50), "Retour") || Input.GetKey("escape") || nav_menu.NavControl(new Rect(20, 530, 150, 50), NavControlType.quit))
		{
			UnityEngine.Object.Destroy(gameObject);
		}
		if (map_list[select_map].point_needed <= game_progression)
		{
			if (GUI.Button(new Rect(400, 530, 300, 50), "Lancer la partie !") || nav_menu.NavControl(new Rect(400, 530, 300, 50), NavControlType.button))
			{
				// Mode 0 is battle, 1 survival, 2 zone, and any other value boxball.
				if (select_mode == 0)
				{
					Game.battle_mode = BattleMode.battle;
				}
				else
				{
					if (select_mode == 1)
					{
						Game.battle_mode = BattleMode.survival;
					}
					else
					{
						if (select_mode == 2)
						{
							Game.battle_mode = BattleMode.zone;
						}
						else
						{
							Game.battle_mode = BattleMode.boxball;
						}
					}
				}
				Application.LoadLevel(map_list[select_map].map_name);
			}
		}
		else
		{
			GUI.DrawTexture(map_disable_rect, icon_map_disable);
			// The button shows the games still needed: point_needed 5 with progression 3 shows 2.
			GUI.Button(new Rect(400, 530, 300, 50), "Faites " + (map_list[select_map].point_needed - game_progression).ToString() + " partie(s) de plus.");
			if (GUI.Button(new Rect(help_button_points.position.x - 30, help_button_points.position.y - 30, 60, 60), "?", skin.GetStyle("help")))
			{
				current_helper = help_button_points;
				helper_rect = Game.HelpDialog(current_helper);
				// The bubble stays 4 seconds or 0.25 s per character, whichever is longer, so 40
				// characters give 10 s.
				helper_time = Time.time + Mathf.Max(4, current_helper.text.Length * 0.25f);
			}
		}
		i = 0;
		for (; i < help_button.Length; i++)
		{
			if (GUI.Button(new Rect(help_button[i].position.x - 30, help_button[i].position.y - 30, 60, 60), "?", skin.GetStyle("help")))
			{
				current_helper = help_button[i];
				helper_rect = Game.HelpDialog(current_helper);
				helper_time = Time.time + Mathf.Max(4, current_helper.text.Length * 0.25f);
			}
		}
		if (!(helper_time <= Time.time))
		{
			GUI.Box(helper_rect, current_helper.text, skin.GetStyle("bubble"));
		}
		// The group and the scroll view close in reverse order of opening.
		GUI.EndGroup();
		GUI.EndScrollView();
	}
}
