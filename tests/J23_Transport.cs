/*
 * Checks the ways objects leave or cross a level: a teleport tube, a rope, level ends that save
 * progress and load the map, a second end gated by the present count, the cinematic chain with its
 * tutorial offer, a launcher pad and the presents end screen. Most tests compose their objects in
 * LoadLevel's beforeStart and then move the hero onto trigger boxes. Scene loads show up as
 * "[scene] name" log entries or in Load_Screen.current_load_level.
 */
using UnityEngine;
using Xunit;

/// <summary>J23: teleporters, rope, level ends and exits, the second end and the intro cinematic's end.</summary>
public class J23_Transport : LevelTest
{
	Teleporte tube;
	Transform exit;

	/// <summary>
	/// The tube entrance is at (15, 1) and the exit at (60, 20).
	/// </summary>
	void ComposeTube(Game g)
	{
		exit = new GameObject("tube_exit").transform;
		exit.position = new Vector3(60, 20, 0);
		tube = Zone("tube", new Vector3(15, 1, 0)).AddComponent<Teleporte>();
		tube.destination = exit;
		tube.projection_force = new Vector3(0, 6, 0);
	}

	[Fact]
	public void J23_TubeCarriesHeroToItsExit_ThenThrowsHim_BoxGoesAtOnce()
	{
		// Reset so the later check shows that the tube itself set a freeze time past Time.time.
		Trigger_Activator.freeze_time = 0;
		LoadLevel(beforeStart: ComposeTube);
		hero.transform.position = new Vector3(15, 1, 0);
		Step(3);
		Assert.Equal(60f, hero.transform.position.x, 1);
		Assert.True(hero.rigidbody.isKinematic);             // in the tube for distance * 0.009 s
		Assert.True(Trigger_Activator.freeze_time > Time.time);
		// The distance is sqrt(45² + 19²) ≈ 48.8 units, and 48.8 × 0.009 ≈ 0.44 s, inside the
		// range checked.
		Assert.InRange(tube.travel_time, 0.4f, 0.45f);
		EngineHost.RunFor(0.5f);
		Assert.False(hero.rigidbody.isKinematic);
		// Once released, the hero moves upward from the projection_force of y = 6.
		Assert.True(hero.rigidbody.velocity.y > 3f);

		EngineHost.RunFor(3f);	// the hero lands below the exit
		// A gravity-free box with no hero logic is put at the exit at once and given
		// projection_force as its velocity.
		var box = new GameObject("box");
		box.AddComponent<BoxCollider>();
		box.AddComponent<Rigidbody>().useGravity = false;
		box.transform.position = new Vector3(15, 1, 0);
		Step(4);
		Assert.InRange(box.transform.position.y, 20f, 20.3f);
		Assert.Equal(new Vector3(0, 6, 0), box.rigidbody.velocity);
		Assert.Empty(EngineHost.Errors);
	}
	Rope rope;
	End end;

	/// <summary>
	/// A rope hook at (25, 12) and an end zone at x = 80 whose progress is 4.
	/// </summary>
	void ComposeRopeAndEnd(Game g)
	{
		var hook = new GameObject("rope");
		hook.transform.position = new Vector3(25, 12, 0);
		hook.AddComponent<LineRenderer>();
		rope = hook.AddComponent<Rope>();
		end = Zone("end", new Vector3(80, 1, 0)).AddComponent<End>();
		end.progress = 4;
	}

	[Fact]
	public void J23_RopeTakesPlayerInReach_EndRaisesProgressEndsChronoAndGoesToMap()
	{
		// Progress is 2 and the save slot is 1 before loading, so the end's progress of 4 is a
		// raise that lands in save1_lvl.
		Game.level_in_progress = 2;
		Game.current_save = 1;
		LoadLevel(beforeStart: ComposeRopeAndEnd);
		Assert.Null(hero.rope);
		hero.transform.position = new Vector3(25, 7.2f, 0);  // hands 2 units up, by the fourth point
		Step(2);
		Assert.Same(rope, hero.rope);

		hero.transform.position = new Vector3(80, 1, 0);
		Step(3);
		Assert.Equal(4, Game.level_in_progress);
		Assert.Equal(1, PlayerPrefs.GetInt("game_progression"));
		Assert.Equal(4, PlayerPrefs.GetInt("save1_lvl"));     // the map is loaded through a save
		Assert.Contains("[scene] LoadLevelScene", log);
		Assert.Equal("Atlas map", Load_Screen.current_load_level);
		Assert.Empty(EngineHost.Errors);
	}

	SecondEnd second;
	Door_move door;

	void ComposeSecondEnd(Game g)
	{
		door = new GameObject("door").AddComponent<Door_move>();
		second = new GameObject("second_end").AddComponent<SecondEnd>();
		second.SendComand_if_on = new[] { new SendCmd { target = door.gameObject, comand = "On" } };
		second.SendComand_if_off = new[] { new SendCmd { target = door.gameObject, comand = "Off" } };
		second.end_scene = "credits";
	}

	[Fact]
	public void J23_SecondEndCountsPresents_EndSavesThenLoads_TutorialExitResetsProgress()
	{
		// At 99 presents the second end sends Off; at 100 it sends On.
		Game.cadeaux = 99;
		LoadLevel(beforeStart: ComposeSecondEnd);
		second.gameObject.SendMessage("Trigger");
		Assert.Equal("send : Off to door", log[log.Count - 1]);
		Game.cadeaux = 100;
		second.gameObject.SendMessage("Trigger");
		Assert.Equal("send : On to door", log[log.Count - 1]);

		// End is sent twice, yet the count is saved under the current slot's "_leg" key and
		// "credits" loads once, only after about 4 s.
		second.gameObject.SendMessage("End");
		second.gameObject.SendMessage("End");
		Assert.Equal(100, PlayerPrefs.GetInt("save" + Game.current_save + "_leg"));
		EngineHost.RunFor(3.9f);
		Assert.DoesNotContain("[scene] credits", log);
		EngineHost.RunFor(0.2f);
		Assert.Single(log.FindAll(l => l == "[scene] credits"));

		// The example's tutorial: its exit, ahead of the hero, resets the progress and goes on to its end map.
		tutorial.end_map = "Atlas map";
		Scenes.Install();
		Application.LoadLevel("salle d'entrainement");
		Step(3);
		// The example scene's first player is moved onto the exit at x = 30.
		Game.relay.players[0].transform.position = new Vector3(30, 1, 0);
		Step(3);
		Assert.Equal(0, Game.cadeaux);
		Assert.Equal(0, Game.level_in_progress);
		Assert.Equal("Atlas map", Load_Screen.current_load_level);
	}
	[Fact]
	public void J23_CinematicChainEnds_TutorialOfferedFirst_ItsButtonLoadsTutorialThenTheMap()
	{
		// Static settings are set before any frame runs: the language, the scene after the chain,
		// and the tutorial offer.
		Language_Manager.current_language = "English";
		new GameObject("Language_Manager").AddComponent<Language_Manager>();
		new GameObject("Cin_timer").AddComponent<Cin_timer>();
		var slide = new GameObject("slide_1");
		slide.AddComponent<MeshRenderer>();
		slide.AddComponent<Cinematic>().first = true;             // 2 s shown, 1 s fade, then its "suite"
		Child(slide, "suite").AddComponent<cinematic_script>();
		cinematic_script.scene_after_cinematic = "Atlas map";
		cinematic_script.suggest_tuto = true;
		EngineHost.Key("[3]");
		Step();
		// Key [3] has set timeScale to 4.
		Assert.Equal(4f, Time.timeScale);
		EngineHost.Key("[1]");
		// At 2.9 s the first slide's 2 s display and 1 s fade are not over, so the offer is not
		// drawn yet; 0.2 s more passes 3 s.
		EngineHost.RunFor(2.9f);
		Assert.DoesNotContain("Tutorial", EngineHost.Drawn);

		EngineHost.RunFor(0.2f);
		Assert.Contains("Tutorial", EngineHost.Drawn);
		Assert.Contains("Play", EngineHost.Drawn);
		Rect tuto = EngineHost.RectOf("Tutorial");
		// Clicks the centre of the drawn Tutorial button.
		EngineHost.Click(tuto.center.x, tuto.center.y);
		Step(2);
		Assert.Contains("[scene] salle d'entrainement", log);
		// Choosing the tutorial keeps the map as the tutorial's end and clears suggest_tuto, so
		// the offer is not made again.
		Assert.Equal("Atlas map", tutorial.end_map);
		Assert.False(cinematic_script.suggest_tuto);
		Assert.Empty(EngineHost.Errors);
	}
	[Fact]
	public void J23_Launcher_throws_only_players_and_the_teleport_freeze_mark_leaves_after_a_second()
	{
		Start_Projection pad = null;
		LoadLevel(beforeStart: g =>
		{
			pad = Zone("launcher", new Vector3(-20, 1, 0)).AddComponent<Start_Projection>();
			pad.transform.rotation = Quaternion.Euler(-90, 0, 0);	// forward is up
			pad.force = 12;
		});
		Assert.False(pad.renderer.enabled);
		var box = new GameObject("box");
		box.AddComponent<BoxCollider>();
		box.AddComponent<Rigidbody>().useGravity = false;
		box.AddComponent<Freeze_Teleporte>();
		box.transform.position = new Vector3(-20, 1, 0);
		hero.transform.position = new Vector3(-20, 1, 0);
		Step(2);
		// The hero is thrown upward by force 12, giving a vertical velocity above 8.
		Assert.True(hero.rigidbody.velocity.y > 8f);
		// The box stands in the zone too but keeps a zero velocity, since only players are thrown.
		Assert.Equal(Vector3.zero, box.rigidbody.velocity);
		EngineHost.RunFor(0.9f);
		// The box's Freeze_Teleporte is still there at 0.9 s, is gone by 1.1 s, and the box itself
		// remains.
		Assert.NotNull(box.GetComponent<Freeze_Teleporte>());
		EngineHost.RunFor(0.2f);
		Assert.True(box && box.GetComponent<Freeze_Teleporte>() == null);
		Assert.Empty(EngineHost.Errors);
	}

	[Fact]
	public void J23_Presents_end_screen_shows_the_legs_and_waits_3_s_before_a_key_loads_the_next_scene()
	{
		EngineHost.Composer = null;
		Game.cadeaux = 12;
		var end = new GameObject("end", typeof(GUIText)).AddComponent<End_Cadeaux>();
		end.levelToLoad = "credits";
		Step();
		// The 12 legs appear in the text as " 12 ".
		Assert.Contains(" 12 ", end.guiText.text);
		EngineHost.RunFor(2.9f);
		// A key at 2.9 s is ignored; after 3.1 s a key loads levelToLoad.
		EngineHost.Key("space");
		Step();
		Assert.DoesNotContain("[scene] credits", log);
		EngineHost.RunFor(0.2f);
		EngineHost.Key("space");
		Step();
		Assert.Contains("[scene] credits", log);
	}
}
