/*
 * Level-session tests for save slot 2. Each test loads a level through Load, which resets the
 * static Game fields that outlive a test. It then drives frames with Step or EngineHost.RunFor and
 * checks camera position, PlayerPrefs keys, Game statics, drawn text and queued announcements.
 * Zone builds the trigger volumes that the checkpoint, cutscene, focus and fade components are
 * attached to. Every test ends by asserting that EngineHost logged no errors.
 */
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>J11: a level session (tests/Level.cs): the camera follows the hero, a checkpoint sets the respawn point and
/// saves, a search star, legs and a chrono time are recorded with their announcements, codex news is kept.</summary>
public class J11_LevelSession : LevelTest
{
	/// <summary>
	/// Builds a trigger volume at a point from a MeshRenderer and a BoxCollider with isTrigger set,
	/// so the hero can pass through it without being blocked. The tag defaults to Untagged.
	/// </summary>
	static GameObject Zone(string name, Vector3 at, string tag = "Untagged")
	{
		var go = new GameObject(name);
		go.tag = tag;
		go.transform.position = at;
		go.AddComponent<MeshRenderer>();
		go.AddComponent<BoxCollider>().isTrigger = true;
		return go;
	}

	/// <summary>A level of save slot 2, with the scene's Language_Manager.</summary>
	Game Load(System.Action<Game> before = null)
	{
		// These statics are reset before each load because static fields keep their values from
		// one test to the next. Slot 2 matches the save2_ keys checked below, level 4 is what
		// save2_lvl must hold after the checkpoint, and search_levels gets eight fresh entries.
		Game.current_save = 2;
		Game.uniq = new string[0];
		Game.cadeaux = 0;
		Game.level_in_progress = 4;
		Game.announcement = null;
		Game.search_levels = new float[8];
		// The Language_Manager is added in beforeStart, ahead of the caller's own setup, so it
		// exists when the level starts. The translated strings the tests compare against are read
		// through it.
		return LoadLevel(beforeStart: g => { new GameObject("Language_Manager").AddComponent<Language_Manager>(); before?.Invoke(g); });
	}

	[Fact]
	public void J11_Camera_follows_the_hero_and_a_checkpoint_sets_respawn_and_saves()
	{
		Load();
		Transform cam = Camera.main.transform;
		Vector3 at = new Vector3(20f, 1f, 0f);
		hero.transform.position = at;
		EngineHost.RunFor(3f);
		// The hero was moved to x 20, so after 3 s the camera sits within one unit of him on x, at
		// a z between -35 and -5.
		Assert.InRange(cam.position.x, 19f, 21f);
		Assert.InRange(cam.position.z, -35f, -5f);

		// The checkpoint is placed on the hero. Within three frames it moves Respawn_Point to x 20
		// and writes level 4 under save2_lvl along with a save2_Tfirst6 key.
		Zone("CheckPoint", at, "CheckPoint").AddComponent<CheckPoint>();
		Step(3);
		Assert.True(Vector3.Distance(at, hero.Respawn_Point.position) < 0.01f);
		Assert.Equal(4, PlayerPrefs.GetInt("save2_lvl"));
		Assert.True(PlayerPrefs.HasKey("save2_Tfirst6"));

		// A cutscene takes the camera to its target for its duration, then gives it back to the hero.
		var target = new GameObject("target").transform;
		target.position = new Vector3(-20f, 5f, 0f);
		var cut = Zone("Cutscene", new Vector3(0f, 50f, 0f)).AddComponent<Trigger_Cutscene>();
		cut.target_position = target;
		cut.duration = 3f;
		// One frame is stepped so the new component has started before Trigger is called.
		Step();
		cut.Trigger();
		// At 2.5 s into the 3 s cutscene the camera is near the target's x of -20. Four seconds
		// later the cutscene is over and the camera is back over the hero at x 20.
		EngineHost.RunFor(2.5f);
		Assert.InRange(cam.position.x, -21f, -15f);
		EngineHost.RunFor(4f);
		Assert.InRange(cam.position.x, 19f, 21f);

		// Near a focus zone the camera frames the hero and the zone: half way with camera_movement 0.5.
		var focus = Zone("Focus", new Vector3(40f, 1f, 0f)).AddComponent<Camera_Focus>();
		focus.camera_movement = 0.5f;
		focus.distance = 30f;
		EngineHost.RunFor(6f);
		// With the hero at x 20, the zone at x 40 and camera_movement 0.5, the camera lands at 20
		// + (40 - 20) × 0.5 = 30, hence the window from 29 to 31.
		Assert.InRange(cam.position.x, 29f, 31f);
		Assert.Empty(EngineHost.Errors);
	}

	[Fact]
	public void J11_Search_star_and_chrono_prizes_give_legs_and_announcements_then_save()
	{
		// The previous chrono records are 65 s first and 90 s second, with no best (-1). The
		// search record 4.9 is set in beforeStart so the level starts with it.
		float first = Game.time_first[1] = 65f, second = Game.time_second[1] = 90f;
		Game.time_best[1] = -1f;
		Game game = Load(g => Game.search_levels[1] = 4.9f);
		GUI_worldmap.leg_winning = 0;

		// A search of 10 against the 4.9 record stores 5 and pays 5 legs with the #search1 entry.
		// The values are checked right after StartCoroutine, so that part of SearchLevel runs
		// before its first yield.
		game.StartCoroutine(game.SearchLevel(10f));
		Assert.Equal(5f, Game.search_level);
		Assert.Contains("#search1", Game.uniq);
		Assert.Equal(5, Game.cadeaux);
		Step();
		Assert.Contains(Language_Manager.GetTranslation("{$STARS}"), EngineHost.Drawn);
		// Repeating the search once the record is 5 pays nothing more: cadeaux stays at 5.
		game.StartCoroutine(game.SearchLevel(10f));
		Assert.Equal(5, Game.cadeaux);

		game.ChronoMode();
		EngineHost.RunFor(2f);
		Assert.Contains(EngineHost.Drawn, t => t.StartsWith(" 00:01.9"));
		// The run ends at about 2 s and beats the 65 s record. The new time takes first place and
		// best, 65 moves to second and 90 to third. Each podium place pays legs: 3 + 2 + 1 = 6,
		// counted in leg_winning. Added to the 5 from the search, that makes 11 in all. The
		// announcements are queued third, second, first.
		Nav_Menu.relay.Consol("end_chrono");
		Assert.InRange(Game.time_first[1], 1.9f, 2.1f);
		Assert.Equal(new[] { first, second }, new[] { Game.time_second[1], Game.time_third[1] });
		Assert.Equal(Game.time_first[1], Game.time_best[1]);
		Assert.Equal(5 + 3 + 2 + 1, Game.cadeaux);
		Assert.Equal(6, GUI_worldmap.leg_winning);
		Assert.Equal(new[] { "{$CHRONO3}", "{$CHRONO2}", "{$CHRONO1}" }.Select(Language_Manager.GetTranslation), Game.announcement);
		// The session is saved as the map loads.
		Assert.Equal(11, PlayerPrefs.GetInt("save2_leg"));
		Assert.Equal(5f, PlayerPrefs.GetFloat("save2_search1"));
		Assert.Equal(Game.time_first[1], PlayerPrefs.GetFloat("save2_Tfirst1"));
		Assert.Equal(string.Join("\n", Game.uniq), PlayerPrefs.GetString("save2_uniq"));
		Assert.Equal("Atlas map", Load_Screen.current_load_level);
		Assert.Empty(EngineHost.Errors);
	}

	[Fact]
	public void J11_Codex_news_is_kept_by_the_save()
	{
		// The slot's stored codex_news of 0 is read at load, so the flag starts false and neither
		// HUD element shows after a second.
		PlayerPrefs.SetInt("save2_codex_news", 0);
		Game game = Load();
		Assert.False(Game.codex_news);
		EngineHost.RunFor(1f);
		Assert.False(game.codex_news_text.enabled || game.codex_news_empty.enabled);

		// CodexNews writes 1 to the slot at once. 1.1 s later its icon is removed and exactly one
		// of the text and the empty marker is enabled.
		game.CodexNews();
		Assert.Equal(1, PlayerPrefs.GetInt("save2_codex_news"));
		EngineHost.RunFor(1.1f);
		Assert.Null(GameObject.Find("icon_codex(Clone)")); // flown to the codex and removed
		Assert.True(game.codex_news_text.enabled != game.codex_news_empty.enabled);
		Assert.Empty(EngineHost.Errors);
	}

	[Fact]
	public void J11_A_prize_already_won_is_only_announced_and_a_run_off_the_podium_opens_the_end_screen()
	{
		// A template End_Chrono with three GUIText fields is registered under
		// Prefabs/GUI/End_Chrono, so the end screen can be instantiated and its texts read from
		// Drawn.
		GameObject end = Template("End_Chrono");
		var times = end.AddComponent<GUI_Time>();
		times.first = Child(end, "first").AddComponent<GUIText>();
		times.second = Child(end, "second").AddComponent<GUIText>();
		times.third = Child(end, "third").AddComponent<GUIText>();
		EngineHost.Register("Prefabs/GUI/End_Chrono", end);
		// The podium holds 1, 1.5 and 90 s with a best of 30, and the prize is already in uniq as
		// #_price01. A 2 s run therefore beats only third place and the best.
		Game.time_first[1] = 1f;
		Game.time_second[1] = 1.5f;
		Game.time_third[1] = 90f;
		Game.time_best[1] = 30f;
		// Cleared so the last assertion shows that ending this run loads no map.
		Load_Screen.current_load_level = null;
		Game game = Load(g => Game.uniq = new[] { "#_price01" });
		game.ChronoMode();
		EngineHost.RunFor(2f);
		// SaveTime reports true here. Because the prize was already won, it pays 0 legs and queues
		// only CHRONO4, then CHRONO0.
		Assert.True(game.SaveTime());
		Assert.Equal(0, Game.cadeaux);
		Assert.Equal(Game.time_last[1], Game.time_best[1]);
		Assert.InRange(Game.time_third[1], 1.9f, 2.1f);
		Assert.Equal(new[] { "{$CHRONO4}", "{$CHRONO0}" }.Select(Language_Manager.GetTranslation), Game.announcement);

		// The records are now set so the ~2 s run is off the podium (third is 1.8) and not the
		// best (1). end_chrono then sets timeScale to 0 and opens the end screen, showing second
		// place as 0 min 1.5 sec, instead of loading the map.
		Game.time_third[1] = 1.8f;
		Game.time_best[1] = 1f;
		Nav_Menu.relay.Consol("end_chrono");
		Assert.Equal(0f, Time.timeScale);
		Step();
		Assert.Contains("0 min 1.5 sec", EngineHost.Drawn);
		Assert.Null(Load_Screen.current_load_level);
		Assert.Empty(EngineHost.Errors);
	}

	[Fact]
	public void J11_Scenery_between_the_hero_and_the_camera_fades_while_it_hides_him()
	{
		Load();
		// A 20×20 wall tagged fade stands at z -10, between the hero and the camera. Within 0.5 s
		// its material switches to Transparent/Diffuse and its alpha falls into 0.29 to 0.6.
		GameObject wall = Zone("wall", new Vector3(0f, 1f, -10f), "fade");
		wall.transform.localScale = new Vector3(20f, 20f, 1f);
		GameObject group = new GameObject("group");   // tagged, without a renderer of its own: it fades through its children
		group.tag = "fade";
		group.transform.position = new Vector3(40f, 1f, -10f);
		Child(group, "part").AddComponent<MeshRenderer>();
		// The fade casts use layer mask 1 << 15, the bit for layer 15 only.
		hero.gameObject.AddComponent<Fade>().mask = 1 << 15;
		EngineHost.RunFor(0.5f);
		Assert.InRange(wall.renderer.material.color.a, 0.29f, 0.6f);
		Assert.Equal("Transparent/Diffuse", wall.renderer.material.shader.name);

		// Moving the hero to x 40 puts the group in the way instead. The wall no longer uses
		// Transparent/Diffuse, and the renderer-less group is given a Fade_object whose alpha
		// drops below 1.
		hero.transform.position = new Vector3(40f, 1f, 0f);
		EngineHost.RunFor(1.5f);
		Assert.NotEqual("Transparent/Diffuse", wall.renderer.material.shader?.name);
		Assert.True(group.GetComponent<Fade_object>().alpha < 1f);
		Assert.Empty(EngineHost.Errors);
	}

	[Fact]
	public void J11_Legs_past_a_threshold_unlock_its_cheat_once_with_an_announcement()
	{
		// Starting from 104 legs, two more reach 106 and cross the threshold of #_C0. The cheat is
		// added to uniq once and announced.
		Game game = Load(g => Game.cadeaux = 104);
		Assert.DoesNotContain("#_C0", Game.uniq);
		game.GotLeg(2);
		Assert.Equal(new[] { "#_C0" }, Game.uniq);
		EngineHost.RunFor(1f);
		Assert.Contains(Language_Manager.GetTranslation("{$CHEAT}"), EngineHost.Drawn);
		// The legs' icons fly to the HUD's and are removed; the HUD's stays in its place.
		EngineHost.RunFor(2f);
		Assert.Equal(new[] { new Vector3(0.07f, 0.1f, 0f) }, Object.FindObjectsOfType<GUITexture>().Where(t => t.name == "icon_leg(Clone)").Select(t => t.transform.position));
		// One more leg, to 107, adds no second #_C0 and queues no announcement.
		game.GotLeg(1);
		Assert.Equal(new[] { "#_C0" }, Game.uniq);
		Assert.Empty(Game.announcement);
		// Legs won while others still fly: each flies once and the HUD ends at the total.
		EngineHost.RunFor(0.3f);
		// Three legs arrive 0.3 s into the previous flight. After 4 s no transition is counted,
		// and the HUD number equals cadeaux: 104 + 2 + 1 + 3 = 110.
		game.GotLeg(3);
		EngineHost.RunFor(4f);
		Assert.Equal(0, Game.leg_transition_number);
		Assert.Equal(Game.cadeaux.ToString(), GameObject.Find("icon_number(Clone)").guiText.text);
		Assert.Empty(EngineHost.Errors);
	}
	[Fact]
	public void J11_A_fading_object_fades_its_children_with_its_own_shader_and_alone_takes_the_rays()
	{
		Load();
		GameObject wall = Zone("wall", new Vector3(0f, 1f, -10f), "fade");
		wall.transform.localScale = new Vector3(20f, 20f, 1f);
		// The parent's shader name is the one both it and its child must show once faded.
		wall.AddComponent<Fade_object>().shader = "Transparent/Cutout/Diffuse";
		GameObject part = Child(wall, "part");
		part.AddComponent<MeshRenderer>();
		part.AddComponent<BoxCollider>();
		part.AddComponent<Fade_object>();
		hero.gameObject.AddComponent<Fade>().mask = 1 << 15;
		EngineHost.RunFor(0.5f);
		// Within 0.5 s the child's BoxCollider and Fade_object are gone, so only the wall takes
		// the fade rays.
		Assert.False(part.collider || part.GetComponent<Fade_object>());
		foreach (GameObject go in new[] { wall, part })
		{
			Assert.InRange(go.renderer.material.color.a, 0.29f, 0.6f);
			Assert.Equal("Transparent/Cutout/Diffuse", go.renderer.material.shader.name);
		}
		Assert.Empty(EngineHost.Errors);
	}

	[Fact]
	public void J11_Snap_camera_puts_its_camera_on_itself_or_on_the_hero_and_Off_frees_only_the_main_camera()
	{
		Load();
		var spot = new GameObject("spot");
		spot.transform.position = new Vector3(10f, 3f, -8f);
		var snap = spot.AddComponent<snap_camera>();
		// The snap camera is a separate transform, not the main camera.
		Transform cut = snap.camera_ = new GameObject("cut_camera").transform;
		spot.SendMessage("On");
		// On moves the snap camera onto the spot at once, before any frame is stepped.
		Assert.Equal(spot.transform.position, cut.position);
		snap.snap_on_tod = true;
		spot.SendMessage("Snap");
		spot.SendMessage("Off");
		hero.transform.position = new Vector3(-7f, 4f, 0f);
		// With snap_on_tod set, after Snap and Off the camera matches the hero's new position,
		// again without a frame being stepped.
		Assert.Equal(hero.transform.position, cut.position);
		// With camera_ cleared, Trigger parents Camera.main to the spot, and Off unparents it
		// again.
		snap.camera_ = null;
		spot.SendMessage("Trigger");
		Assert.Same(spot.transform, Camera.main.transform.parent);
		spot.SendMessage("Off");
		Assert.Null(Camera.main.transform.parent);
		Assert.Empty(EngineHost.Errors);
	}
}
