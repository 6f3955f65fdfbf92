/*
 * Tests for the world map: each test writes Game's static progress, builds a scene from it, steps
 * the engine host, then checks drawn text, object activity and Load_Screen.current_load_level. One
 * kind of test uses the menu map from Scenes.AtlasMap under a camera with Nav_Menu. Another uses
 * Info_Scene panels built by hand, with trigger zones that a rigidbody enters. The last kind loads
 * scene 9 with Atlas_spawner objects. The static state is set before the scene is built, because
 * the objects under test read it once they start.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

/// <summary>J10: the world map menu (the example's Scenes.AtlasMap) and the level panels (Info_Scene with Best_time).</summary>
public class J10_WorldMap : EngineTest
{
	/// <summary>A save's progress: level 2 reached, level 1 fully searched with its second time prize.</summary>
	static void Progress()
	{
		// Level 2 reached means levels 0 to 2 are open, so the third map entry is drawn and the
		// fourth is not.
		Game.level_in_progress = 2;
		Game.cadeaux = 20;
		Game.uniq = new[] { "&leg3.5-2", "#_price11", "#search1" };
		Game.search_levels = new float[8];
		// A search level of 5 prints as "5/5" on the detail page, which unlocks the chrono lines.
		Game.search_levels[1] = 5f;
		// 61.5 s prints as "1 min 1.5 sec", 70 s as "1 min 10 sec", and 75 s as "1 min 15 sec".
		Game.time_first[1] = 61.5f;
		Game.time_best[1] = 70f;
		Game.time_last[1] = 75f;
	}

	/// <summary>The world map menu under the camera's Nav_Menu, with the translations and the menu's prefabs (load screen).</summary>
	static void WorldMap()
	{
		Scenes.Install();
		new GameObject("Language_Manager").AddComponent<Language_Manager>();
		// Nav_Menu sits on the main camera because the map menu's clicks and Escape go through it.
		var cam = new GameObject("Main Camera", typeof(Camera), typeof(Nav_Menu));
		cam.tag = "MainCamera";
		Scenes.AtlasMap();
	}

	[Fact]
	public void J10_Map_opens_levels_by_progress_shows_their_progress_and_loads_one()
	{
		Progress();
		// With 2 legs won and Game.cadeaux at 20, the counter starts at 18 and reaches 20 after
		// the legs fly to it.
		GUI_worldmap.leg_winning = 2;
		GUI_worldmap.announcement = null;
		// The announcement is drawn as its raw key, and the map empties the list once it has shown
		// it.
		Game.announcement = new List<string> { "{$CHRONO2}" };
		WorldMap();
		Step(3);
		Assert.Contains("Laboratoires de recherches", EngineHost.Drawn);
		Assert.DoesNotContain("Stations expérimentales", EngineHost.Drawn);
		// The legs won in the level fly to the counter one by one; the level's pending announcement shows.
		Assert.Contains("18", EngineHost.Drawn);
		Assert.Contains("{$CHRONO2}", EngineHost.Drawn);
		Assert.Empty(Game.announcement);
		EngineHost.RunFor(2f);
		Assert.Contains("20", EngineHost.Drawn);

		ClickOn("Centre de contamination des eaux");
		Step();
		Assert.Contains("Jambes trouvées : 7/11", EngineHost.Drawn);
		Assert.Contains("Niveau de recherche : 5/5", EngineHost.Drawn);
		Assert.Contains("Premier : 1 min 1.5 sec", EngineHost.Drawn);
		Assert.Contains("Ton Meilleur : 1 min 10 sec", EngineHost.Drawn);
		Assert.Contains("Ton Dernier : 1 min 15 sec", EngineHost.Drawn);
		ClickOn("Jouer !");
		Assert.Equal("centre des tris des ordures partie 2", Load_Screen.current_load_level);
		Assert.Empty(EngineHost.Errors);
	}

	[Fact]
	public void J10_Map_detail_without_full_search_hides_the_chrono_and_escape_goes_back()
	{
		Progress();
		// A search level of 4.5 is shown as "4/5", below full, so the detail page asks for more
		// search instead of showing times.
		Game.search_levels[1] = 4.5f;
		WorldMap();
		Step(3);
		ClickOn("Centre de contamination des eaux");
		Step();
		Assert.Contains("Niveau de recherche : 4/5", EngineHost.Drawn);
		Assert.Contains("pour débloquer le mode chrono !", EngineHost.Drawn);
		Assert.DoesNotContain("Premier : 1 min 1.5 sec", EngineHost.Drawn);
		EngineHost.Hold("escape", true);     // held, it goes back to the map on its release and does not quit it too
		Step(3);
		EngineHost.Hold("escape", false);
		Step(2);
		Assert.Contains("Quitter", EngineHost.Drawn);
		// Still null here, which shows that releasing the held Escape only closed the detail page
		// and loaded nothing.
		Assert.Null(Load_Screen.current_load_level);
		EngineHost.Key("escape");
		Step(2);
		// A second Escape, now on the map itself, asks the load screen for "menu".
		Assert.Equal("menu", Load_Screen.current_load_level);
		Assert.Empty(EngineHost.Errors);
	}

	/// <summary>A level's panel on the 3D map, as the scene holds it: trigger zone, scaled panel with its texts and icons.</summary>
	static Info_Scene Panel(int scene_int)
	{
		// The panel's game object is the trigger zone.
		var go = new GameObject("Info_Scene_" + scene_int);
		var zone = go.AddComponent<BoxCollider>();
		zone.isTrigger = true;
		zone.size = new Vector3(4f, 4f, 4f);
		// Each zone is a 4-unit cube centred 20 units apart, at x = 0, 20 and 40, so a body at one
		// panel's centre touches no other zone.
		go.transform.position = new Vector3(scene_int * 20f, 0f, 0f);
		var info = go.AddComponent<Info_Scene>();
		info.scene_int = scene_int;
		info.legs_max = 11;
		// Linear curves from 0 to 1 let the panel reach full scale within the one-second runs
		// below.
		info.grow_curve = info.disable_curve = AnimationCurve.Linear(0f, 0f, 1f, 1f);
		GameObject panel = Child(go, "panel");
		info.scaled_parent = panel.transform;
		info.txt_title = Child(panel, "title").AddComponent<TextMesh>();
		info.txt_leg = Child(panel, "legs").AddComponent<TextMesh>();
		info.txt_search = Child(panel, "search").AddComponent<TextMesh>();
		info.txt_chrono = Child(panel, "chrono").AddComponent<TextMesh>();
		info.price_1leg = Child(panel, "1leg");
		info.price_2leg = Child(panel, "2leg");
		info.price_3leg = Child(panel, "3leg");
		foreach (GameObject p in new[] { info.price_1leg, info.price_2leg, info.price_3leg }) p.AddComponent<SpriteRenderer>();
		info.price_search = Child(panel, "search_icon");
		// The panel starts hidden; Info_Scene shows it while a body is in the zone.
		panel.SetActive(false);
		return info;
	}

	[Fact]
	public void J10_Level_panel_shows_its_legs_prizes_search_and_best_time_and_grows_while_the_hero_is_in()
	{
		Progress();
		// Level 0 holds all three prize keys and its search key, while level 1 holds only its
		// first prize.
		Game.uniq = new[] { "#_price00", "#_price10", "#_price20", "#search0", "#_price11" };
		Game.time_best[0] = 75.5f;
		new GameObject("Language_Manager").AddComponent<Language_Manager>();
		Info_Scene first = Panel(0), second = Panel(1), third = Panel(2);
		GameObject Body(string name, Vector3 at)
		{
			var body = new GameObject(name);
			body.transform.position = at;
			// The bodies have no gravity, so they stay where they are placed and leave a zone only
			// when moved.
			body.AddComponent<Rigidbody>().useGravity = false;
			body.AddComponent<BoxCollider>();
			return body;
		}
		GameObject hero = Body("hero", new Vector3(0f, 50f, 0f));
		// The body at x = 40 starts inside the third panel's zone, so that panel has grown to
		// scale 1 after the first second.
		Body("early", new Vector3(40f, 0f, 0f));    // in the third panel's zone from the start
		EngineHost.RunFor(1f);
		Assert.Equal(1f, third.scaled_parent.localScale.x);

		Assert.Equal(Language_Manager.GetTranslation("{$LVL0}"), first.txt_title.text);
		Assert.Equal("11 / 11", first.txt_leg.text);
		Assert.Equal("1 min 15.5 sec", first.txt_chrono.text);
		// Grey is the colour asserted for the third prize icon, even though level 0 has all its
		// legs.
		Assert.Equal(new Color(0.5f, 0.5f, 0.5f, 1f), first.price_3leg.GetComponent<SpriteRenderer>().color);
		Assert.True(first.price_search.activeSelf);
		Assert.Equal("2 / 11", second.txt_leg.text);
		// Level 1 has no best time, so its chrono text is "X".
		Assert.Equal("X", second.txt_chrono.text);
		Assert.Equal(Color.white, second.price_1leg.GetComponent<SpriteRenderer>().color);
		Assert.Equal(new Color(0.5f, 0.5f, 0.5f, 1f), second.price_2leg.GetComponent<SpriteRenderer>().color);
		Assert.False(second.price_search.activeSelf);

		hero.transform.position = Vector3.zero;
		EngineHost.RunFor(2f);
		Assert.True(first.scaled_parent.gameObject.activeSelf);
		Assert.Equal(1f, first.scaled_parent.localScale.x);
		// The hero is moved back out of every zone, so the first panel shrinks away and is hidden
		// again after two seconds.
		hero.transform.position = new Vector3(0f, 50f, 0f);
		EngineHost.RunFor(2f);
		Assert.False(first.scaled_parent.gameObject.activeSelf);
		Assert.False(second.scaled_parent.gameObject.activeSelf);
		Assert.Empty(EngineHost.Errors);
	}
}

/// <summary>J10 on the walkable map (a level scene): Atlas_spawner opens the paths up to the progress and puts the hero
/// at the entrance after the last level played; AtlasReturn labels the way back to the map in a level, not on the map.</summary>
public class J10_AtlasSpawn : LevelTest
{
	[Fact]
	public void J10_A_new_game_launches_the_hero_once_from_the_first_level()
	{
		Game.level_in_progress = 0;
		LoadLevel(9, beforeStart: g =>
		{
			// A last level of -1 marks a new game, and the expected spawn point is the first
			// level's spawner at x = 30.
			Game.level_last = -1;
			var go = new GameObject("spawner_level0");
			go.transform.position = new Vector3(30f, 2f, 0f);
			go.AddComponent<Atlas_spawner>().start_force = new Vector3(0f, 2f, 0f);
		}, frames: 2);
		Assert.InRange(hero.transform.position.x, 29f, 31f);
		// The expected vertical speed is 6 divided by the hero's mass, compared to whole units.
		Assert.Equal(6f / hero.rigidbody.mass, hero.rigidbody.velocity.y, 0);
	}

	[Fact]
	public void J10_Spawners_open_paths_by_progress_and_place_the_hero_after_the_last_level()
	{
		Game.level_in_progress = 2;
		var spawners = new Atlas_spawner[4];
		LoadLevel(9, beforeStart: g =>
		{
			// After level 0, the expected spawn point is spawner 1 at x = 30, as asserted below.
			Game.level_last = 0;
			new GameObject("Language_Manager").AddComponent<Language_Manager>();
			for (int i = 0; i < 4; i++)
			{
				var go = new GameObject("spawner_level" + i);
				go.transform.position = new Vector3(30f * i, 2f, 0f);
				spawners[i] = go.AddComponent<Atlas_spawner>();
				spawners[i].scene_number = i;
				spawners[i].disable_group = new GameObject("wall" + i);
				spawners[i].enable_group = new GameObject("path" + i);
				spawners[i].enable_group.SetActive(false);
				spawners[i].enable_group_current_level = new GameObject("current" + i);
				spawners[i].enable_group_current_level.SetActive(false);
			}
		});
		Assert.Equal(0, Game.level_last);
		// With progress 2, the paths of spawners 0 to 2 are enabled and their walls disabled,
		// while spawner 3 keeps its wall; only spawner 2, the current level, turns on its
		// current-level group.
		Assert.Equal(new[] { true, true, true, false }, System.Array.ConvertAll(spawners, s => s.enable_group.activeSelf));
		Assert.Equal(new[] { false, false, false, true }, System.Array.ConvertAll(spawners, s => s.disable_group.activeSelf));
		Assert.Equal(new[] { false, false, true, false }, System.Array.ConvertAll(spawners, s => s.enable_group_current_level.activeSelf));
		Assert.InRange(hero.transform.position.x, 29f, 31f);
		// The camera is expected to have followed the hero to near its spawn point.
		Assert.InRange(Camera.main.transform.position.x, 25f, 31f);

		var back = new GameObject("atlas_return").AddComponent<GUIText>().gameObject.AddComponent<AtlasReturn>();
		Step();
		Assert.Equal("", back.guiText.text);	// scene 9 is "Atlas map"
		// Scene 2 is a level, so a new AtlasReturn in it is expected to show the translated way
		// back to the map.
		Application.LoadLevel(2);
		Step();
		back = new GameObject("atlas_return").AddComponent<GUIText>().gameObject.AddComponent<AtlasReturn>();
		Step();
		Assert.Equal(Language_Manager.GetTranslation("{$ATLAS}"), back.guiText.text);
		Assert.Empty(EngineHost.Errors);
	}
}
