/*
 * Checks level triggers. A zone sends commands, hides a wall and saves a once-only key, so it
 * removes itself on the next load. A branch sends its on or off commands by its conditions, with
 * Once and broadcast options. An activator shows or hides an object while a body touches it, and a
 * lever starts a countdown timer. Door and Wall build the receiving objects, and sent commands are
 * checked through their "send : command to target" log entries.
 */
using UnityEngine;
using Xunit;

/// <summary>J22: level triggers send their commands and "Trigger"s, keep their once-only keys, branch by conditions.</summary>
public class J22_Triggers : LevelTest
{
	/// <summary>
	/// A door that slides by direction_move; after the On command it ends at x = 2, which the tests
	/// check after a second.
	/// </summary>
	static Door_move Door(string name)
	{
		var door = new GameObject(name).AddComponent<Door_move>();
		door.direction_move = new Vector3(2, 0, 0);
		return door;
	}

	/// <summary>
	/// A wall whose Toggle_Visibility also switches its collider and a separate light object listed
	/// in trigger, so hiding it affects all three.
	/// </summary>
	static Toggle_Visibility Wall()
	{
		var wall = new GameObject("wall");
		wall.AddComponent<MeshRenderer>();
		wall.AddComponent<BoxCollider>();
		var tv = wall.AddComponent<Toggle_Visibility>();
		tv.toggle_collider = true;
		tv.trigger = new[] { new GameObject("wall_light") };
		return tv;
	}

	/// <summary>
	/// Set by ComposeZone during LoadLevel and read by the test afterwards.
	/// </summary>
	Trigger_zone zone;
	Door_move door;
	Toggle_Visibility wall;

	/// <summary>
	/// Runs as beforeStart. The zone at x = 20 carries the key "#zone_door", sends Trigger to the
	/// wall and On to the door.
	/// </summary>
	void ComposeZone(Game g)
	{
		door = Door("door");
		wall = Wall();
		zone = Zone("zone", new Vector3(20, 1, 0)).AddComponent<Trigger_zone>();
		zone.uniq = "#zone_door";
		zone.Trigger = wall.gameObject;
		zone.SendComand = new[] { new SendCmd { target = door.gameObject, comand = "On" } };
	}

	[Fact]
	public void J22_HeroEntersZone_CommandsSentWallHiddenKeySaved_SavedKeyRemovesZoneNextStart()
	{
		// Saved keys are cleared so the zone exists on the first load.
		Game.uniq = null;
		LoadLevel(beforeStart: ComposeZone);
		Assert.True(zone);
		Assert.False(zone.renderer.enabled);

		hero.transform.position = new Vector3(20, 1, 0);
		Step(3);
		Assert.Contains("send : On to door", log);
		Assert.False(wall.renderer.enabled);             // Collid_Trigger(false): renderer, collider, trigger objects
		Assert.False(wall.collider.enabled);
		Assert.False(wall.trigger[0].activeSelf);
		// The key is saved as soon as the hero enters, before the reload below.
		Assert.True(game.TestUniq("#zone_door"));
		EngineHost.RunFor(1f);
		Assert.Equal(2f, door.transform.position.x, 3);

		Application.LoadLevel(Application.loadedLevel);   // next start: the key is kept, the zone removes itself
		Step(3);
		Assert.False(zone);
		Assert.Empty(EngineHost.Errors);
	}
	[Fact]
	public void J22_BranchSendsOnOrOffCommandsByItsConditions_OnceThenOff()
	{
		Door_move door = Door("door");
		var count = new GameObject("count").AddComponent<Condition_Zone_Detection>();
		count.find_tag = "Enemy";
		count.number = 1;                                   // MoreThan 1 within 5 units
		var mode = new GameObject("mode").AddComponent<Condition_battle_mode>();
		mode.battle_mode = BattleMode.survival;
		var branch = new GameObject("branch").AddComponent<Trigger_branch>();
		// A null entry sits between the two conditions; the checks below show that the result
		// still follows the other two.
		branch.condition = new[] { count.gameObject, null, mode.gameObject };
		branch.SendComand_if_on = new[] { new SendCmd { target = door.gameObject, comand = "On" } };
		branch.SendComand_if_off = new[] { new SendCmd { target = door.gameObject, comand = "Off" } };
		Game.battle_mode = BattleMode.survival;
		// near stays at the origin, within 5 units, while far moves to x = 6, outside them, so
		// only one enemy counts.
		new GameObject("near").tag = "Enemy";
		new GameObject("far").tag = "Enemy";
		GameObject.Find("far").transform.position = new Vector3(6, 0, 0);
		Step(2);

		branch.gameObject.SendMessage("Trigger");          // one enemy within reach: not more than 1
		Assert.Equal(new[] { "send : Off to door" }, log.ToArray());
		// A second enemy at the origin makes two within reach, which is more than 1, so the branch
		// now sends On.
		new GameObject("near2").tag = "Enemy";
		branch.gameObject.SendMessage("Trigger");
		Assert.Equal("send : On to door", log[log.Count - 1]);
		Game.battle_mode = BattleMode.battle;               // second condition fails
		branch.gameObject.SendMessage("Trigger");
		Assert.Equal("send : Off to door", log[log.Count - 1]);

		Game.battle_mode = BattleMode.survival;
		// With Once, the first Trigger succeeds and sends On, then the branch is switched off, so
		// the second Trigger goes down the off path and sends Off.
		branch.Once = true;
		branch.gameObject.SendMessage("Trigger");
		branch.gameObject.SendMessage("Trigger");          // switched off by its first success
		Assert.Equal(new[] { "send : On to door", "send : Off to door" }, log.GetRange(log.Count - 2, 2).ToArray());

		// Broadcasting, it triggers its child once, and its own broadcast does not run it again.
		branch.On();
		// On() switches the branch back on before Once is cleared.
		branch.Once = false;
		branch.broadcast_trigger = true;
		var child = new GameObject("child").AddComponent<Trigger_branch>();
		child.transform.parent = branch.transform;
		child.SendComand_if_on = new[] { new SendCmd { target = door.gameObject, comand = "Trigger" } };
		int sent = log.Count;
		branch.gameObject.SendMessage("Trigger");
		// Exactly the branch's On and one Trigger from the child appear.
		Assert.Equal(new[] { "send : On to door", "send : Trigger to door" }, log.GetRange(sent, log.Count - sent).ToArray());
	}

	[Theory]
	[InlineData(false)]
	[InlineData(true)]
	public void J22_ActivatorShowsItsObjectWhileTouched_InversHidesIt(bool invers)
	{
		// Reset to 0, as the teleport test leaves it set ahead of Time.time.
		Trigger_Activator.freeze_time = 0;
		var light = new GameObject("light");
		var activator = Zone("activator", Vector3.zero).AddComponent<Trigger_Activator>();
		activator.active_object = light;
		activator.invers = invers;
		// A kinematic crate at x = 5 is outside the zone's 2-unit half-size; moving it to x = 0.5
		// puts it inside.
		var crate = new GameObject("crate");
		crate.AddComponent<BoxCollider>();
		crate.AddComponent<Rigidbody>().isKinematic = true;
		crate.transform.position = new Vector3(5, 0, 0);
		EngineHost.RunFor(0.3f);
		// With invers false the light is off while nothing touches the zone; invers flips every
		// state checked here.
		Assert.Equal(invers, light.activeSelf);

		crate.transform.position = new Vector3(0.5f, 0, 0);
		EngineHost.RunFor(0.3f);
		Assert.Equal(!invers, light.activeSelf);
		crate.transform.position = new Vector3(5, 0, 0);
		EngineHost.RunFor(0.3f);
		Assert.Equal(invers, light.activeSelf);
	}

	[Fact]
	public void J22_LeverStartsTimer_CountdownSendsCommandsAndTriggersItsParts()
	{
		Door_move door = Door("door");
		var timer = new GameObject("timer").AddComponent<Trigger_Timer>();
		// The timer starts off, and only the lever's Trigger turns it on.
		timer.is_on = false;
		timer.once = true;
		timer.timer = 1;
		timer.guitext = new GameObject("count").AddComponent<TextMesh>();
		timer.SendComand = new[] { new SendCmd { target = door.gameObject, comand = "On" } };
		GameObject crate = Template("crate_part");
		crate.AddComponent<Rigidbody>();
		EngineHost.MakeAsset(crate);
		// The Part child breaks off the crate_part asset when the countdown ends; the check that
		// follows confirms exactly one clone.
		var part = Child(timer.gameObject, "crate").AddComponent<Part>();
		part.part = new[] { crate };

		GameObject support = new GameObject("lever_support");
		var lever = Child(support, "lever").AddComponent<Levier>();
		lever.gameObject.AddComponent<AudioSource>();
		lever.Trigger = new[] { timer.gameObject };
		Step(2);
		lever.transform.localEulerAngles = new Vector3(0, 0, 20);   // pulled past 98 degrees
		EngineHost.RunFor(0.4f);
		Assert.True(lever.is_on);
		Assert.True(timer.is_on);
		Assert.Equal("0", timer.guitext.text);
		Assert.True(part);

		EngineHost.RunFor(1f);                              // countdown over: commands sent, the part broken off once
		Assert.Contains("send : On to door", log);
		// " -" is shown once the countdown has finished.
		Assert.Equal(" -", timer.guitext.text);
		Assert.False(part);
		Assert.Single(GameObject.FindObjectsOfType(typeof(Rigidbody)), r => r.name == "crate_part(Clone)");
		EngineHost.RunFor(1.5f);
		// With once set, the extra 1.5 s does not repeat the command.
		Assert.Single(log.FindAll(l => l == "send : On to door"));
		Assert.Empty(EngineHost.Errors);
	}
}
