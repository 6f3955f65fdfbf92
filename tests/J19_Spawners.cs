/*
 * Tests the spawners: Spawner_Poulpe with On and its timer, DynamicSpawner with Wave and Trigger,
 * Spawner_Poulpe_Transition flying an enemy from a tube, Landslide and Prime. Each test builds its
 * objects before or after LoadLevel, sends the command, steps the engine for some frames or
 * seconds, then counts clones by name and checks state, velocity, position and errors. Static
 * settings such as Game.search_levels and Game.boxs are set by the test itself, since they outlive
 * a single level.
 */
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>J19: spawners bring their enemies or objects in on On/Trigger/Wave, by search level and wave, and stop or
/// remove themselves as set.</summary>
public class J19_Spawners : LevelTest
{
	/// <summary>
	/// Counts only instantiated copies of the named prefab, since Instantiate appends "(Clone)" to
	/// the name.
	/// </summary>
	static int Count(string name) { return Object.FindObjectsOfType(typeof(PoulpeIA)).Count(p => p.name == name + "(Clone)"); }

	[Fact]
	public void J19_SpawnerPoulpe_OnSpawnsAtTheSearchLevel_RespawnsByItsTimer()
	{
		// A fresh array keeps values from earlier tests out of this level's search level.
		Game.search_levels = new float[8];
		Game.search_levels[1] = 2.5f;                         // level_1 (scene 2) at 2.5 stars
		LoadLevel(beforeStart: Poulpes.Install);
		// The spawner prefab stands at x = 10, off to the hero's side.
		var spawner = ((GameObject)Object.Instantiate(Resources.Load("Prefabs/Poulpes/Spawner poulpe"), new Vector3(10f, 0.4f, 0f), Quaternion.identity)).GetComponent<Spawner_Poulpe>();
		spawner.Ent = Resources.Load(Poulpes.Gun) as GameObject;
		spawner.velocity = new Vector3(-3f, 1f, 5f);
		spawner.auto = 3f;
		Step();
		spawner.SendMessage("On");
		Step(2);
		PoulpeIA poulpe = (PoulpeIA)Object.FindObjectOfType(typeof(PoulpeIA));
		Assert.Equal(1, Count("Gun poulpe"));
		Assert.Equal(1f, poulpe.state);                        // Aggressive
		Assert.False(spawner.renderer.enabled);

		// It got the level it was spawned at (2): once the stars fall to 2, a checkpoint's DeleteByLevel removes it.
		poulpe.SendMessage("DeleteByLevel");
		Step();
		// At 2.5 stars the spawn still outranks the level, so the test expects no Scale_Destroy to
		// be added.
		Assert.Null(poulpe.GetComponent<Scale_Destroy>());
		game.StartCoroutine(game.SearchLevel(-0.5f));
		// The drop to 2 shows before the coroutine's first yield, so it is asserted with no step
		// in between.
		Assert.Equal(2f, Game.search_level);
		poulpe.SendMessage("DeleteByLevel");
		EngineHost.RunFor(3f);
		Assert.False(poulpe);
		EngineHost.RunFor(1f);                                // 3 s after the spawn, no living spawn: it spawns again
		Assert.Equal(1, Count("Gun poulpe"));
		Assert.Empty(EngineHost.Errors);
	}

	/// <summary>A tube (tagged "tubing", its mouth a child of the pipe's collider) and a DynamicSpawner with a list per level.</summary>
	static DynamicSpawner Dynamic(Vector3 at, bool z_transition)
	{
		var pipe = new GameObject("pipe");
		pipe.AddComponent<BoxCollider>();
		pipe.transform.position = new Vector3(at.x, 8f, 3f);
		var mouth = new GameObject("tube");
		mouth.tag = "tubing";
		mouth.transform.parent = pipe.transform;
		mouth.transform.localPosition = Vector3.zero;
		// The mouth points down, which is why the first spawn must leave with velocity.y below -2.
		mouth.transform.forward = Vector3.down;
		var go = new GameObject("dyn_spawner");
		go.tag = "spawner";
		go.transform.position = at;
		var dyn = go.AddComponent<DynamicSpawner>();
		dyn.velocity = 4f;
		dyn.z_transition = z_transition;
		dyn.wave = true;
		dyn.spawned_object = new ObjectList[6];
		for (int i = 0; i < 6; i++)
		{
			dyn.spawned_object[i] = new GameObject("level_" + i).AddComponent<ObjectList>();
			dyn.spawned_object[i].transform.parent = go.transform;
			// List i holds i + 1 copies, Truncheon for lists 0 and 1 and Canon after that: Wave(2)
			// gives three Canon poulpes, and Trigger at search level 0 gives one Truncheon.
			dyn.spawned_object[i].@object = Enumerable.Repeat(Resources.Load(i < 2 ? Poulpes.Truncheon : Poulpes.Canon) as GameObject, i + 1).ToArray();
		}
		return dyn;
	}

	[Fact]
	public void J19_DynamicSpawner_WaveLaunchesItsLevelsListOutOfTheTube_ThenRemovesItself_ZTransitionFliesThemIn()
	{
		LoadLevel(beforeStart: Poulpes.Install);
		DynamicSpawner dyn = Dynamic(new Vector3(20f, 0.4f, 0f), false);
		DynamicSpawner fly = Dynamic(new Vector3(-20f, 0.4f, 0f), true);
		Step();
		dyn.Wave(2);
		// The second Wave(2) must not double the output: three Canon poulpes are expected in all.
		dyn.Wave(2);
		EngineHost.RunFor(0.2f);
		Assert.Equal(1, Count("Canon poulpe"));
		PoulpeIA first = (PoulpeIA)Object.FindObjectOfType(typeof(PoulpeIA));
		Assert.True(first.rigidbody.velocity.y < -2f);        // launched down the tube
		// The pipe sits at z = 3, yet the spawn must start at z = 0.
		Assert.Equal(0f, first.transform.position.z, 3);
		EngineHost.RunFor(3f);
		Assert.Equal(3, Count("Canon poulpe"));
		// A destroyed Unity object compares as false, so this checks the spawner removed itself.
		Assert.False(dyn);                                    // a once spawner goes when its list is out

		fly.Trigger();                                        // outside waves, the search level (0) picks the list
		Step(3);
		Assert.Equal(1, Count("Truncheon poulpe"));            // the copy flying in from the tube
		// While the copy flies, a Spawner_Poulpe waits to make the real enemy.
		Assert.NotNull(Object.FindObjectOfType(typeof(Spawner_Poulpe)));
		EngineHost.RunFor(4f);
		Assert.Equal(1, Count("Truncheon poulpe"));            // landed: the spawner made the real one
		var landed = (PoulpeIA)Object.FindObjectOfType(typeof(PoulpeIA));
		Assert.Null(landed.GetComponent<Move_Transition>());
		Assert.Empty(EngineHost.Errors);
	}
	[Fact]
	public void J19_SpawnerPoulpeTransition_FliesTheEnemyFromTheNearestTube_SpawnsItOnArrival()
	{
		Spawner_Poulpe_Transition spawner = null;
		LoadLevel(beforeStart: g =>
		{
			Poulpes.Install(g);
			foreach (float x in new[] { -10f, 40f })
			{
				var tube = new GameObject("tube");
				tube.tag = "tubing";
				// The tubes at x = -10 and x = 40 are 15 and 35 units from the spawner at x = 5,
				// so the flight must start near x = -10.
				tube.transform.position = new Vector3(x, 8f, 3f);
			}
			var go = new GameObject("spawner_transition", typeof(MeshRenderer));
			go.transform.position = new Vector3(5f, 1f, 0f);
			spawner = go.AddComponent<Spawner_Poulpe_Transition>();
			spawner.Ent = Resources.Load(Poulpes.Gun) as GameObject;
		});
		spawner.SendMessage("Trigger");
		Step();
		var flying = (PoulpeIA)Object.FindObjectOfType(typeof(PoulpeIA));
		Assert.True(flying.transform.position.x < -9f && flying.GetComponent<Move_Transition>());
		EngineHost.RunFor(0.9f);                              // 0.85 s of flight
		Assert.False(flying);
		var landed = (PoulpeIA)Object.FindObjectOfType(typeof(PoulpeIA));
		Assert.Equal(1, Count("Gun poulpe"));
		Assert.True(landed.state == 1f && landed.rigidbody.velocity.y < -1f);
		Assert.True(landed.rigidbody.velocity.x > 1f, landed.rigidbody.velocity.ToString());   // on along its arc, away from the tube
		Assert.Empty(EngineHost.Errors);
	}

	static int Rocks() { return Object.FindObjectsOfType(typeof(Rigidbody)).Count(r => r.name == "rock(Clone)"); }

	[Fact]
	public void J19_Landslide_NearThePlayerShortOfRocks_OneSlideAtATime_OffStopsIt()
	{
		Landslide near = null, far = null, off = null;
		LoadLevel(beforeStart: g =>
		{
			var rock = new GameObject("rock", typeof(Rigidbody));
			rock.SetActive(false);
			// The inactive template becomes a loadable asset; its two entries in parts make a
			// slide of two rocks.
			EngineHost.MakeAsset(rock);
			foreach (float x in new[] { 4f, 60f, -4f })
			{
				var go = new GameObject("landslide", typeof(AudioSource));
				go.transform.position = new Vector3(x, 10f, 0f);
				go.audio.clip = new AudioClip();
				var slide = go.AddComponent<Landslide>();
				slide.parts = new[] { rock, rock };
				// Rocks fall from 9 units below the slide, near the ground at y = 1.
				slide.position = new Vector3(0f, -9f, 0f);
				if (x == 4f) near = slide; else if (x == 60f) far = slide; else off = slide;
			}
		});
		// Switched off before its first look, the slide at x = -4 may neither drop rocks nor play
		// its sound.
		off.Off();
		EngineHost.RunFor(2.1f);                              // its first look 2 s after the start
		Assert.Equal(2, Rocks());
		foreach (Rigidbody r in Object.FindObjectsOfType(typeof(Rigidbody)))
			if (r.name == "rock(Clone)") Assert.InRange(r.transform.position.x, -1f, 9f);
		Assert.True(near.audio.isPlaying && !far.audio.isPlaying && !off.audio.isPlaying);
		near.On();                                            // a look while its rocks are there
		Step();
		Assert.Equal(2, Rocks());
		foreach (Rigidbody r in Object.FindObjectsOfType(typeof(Rigidbody))) if (r.name == "rock(Clone)") Object.Destroy(r.gameObject);
		Step();
		Game.boxs[0] = 2;                                     // enough rocks in stock
		near.On();
		// With boxs[0] at 2 no slide is expected; at 1 the next On drops two rocks.
		Assert.Equal(0, Rocks());
		Game.boxs[0] = 1;
		near.On();
		Step();
		Assert.Equal(2, Rocks());
		Assert.Empty(EngineHost.Errors);
	}

	[Fact]
	public void J19_Prime_TriggerSendsItsLegsOneByOneFromThePlayerToTheEnd()
	{
		Prime prime = null;
		LoadLevel(beforeStart: g =>
		{
			var leg = new GameObject("leg", typeof(MeshRenderer));
			leg.SetActive(false);
			EngineHost.MakeAsset(leg);
			prime = new GameObject("prime").AddComponent<Prime>();
			prime.leg_model = leg;
			prime.end_position = new GameObject("end").transform;
			prime.end_position.position = new Vector3(-5f, 3f, 0f);
		});
		prime.SendMessage("Trigger");
		var legs = new System.Collections.Generic.Dictionary<int, Vector3>();
		for (int f = 0; f < 60; f++)
		{
			Step();
			foreach (MeshRenderer leg in Object.FindObjectsOfType(typeof(MeshRenderer)))
				if (leg.name == "leg(Clone)")
				{
					// Each leg is checked on the first frame it is seen: it must appear within 1
					// unit of the hero.
					if (!legs.ContainsKey(leg.GetInstanceID())) Assert.True(Vector3.Distance(leg.transform.position, hero.transform.position) < 1f);
					legs[leg.GetInstanceID()] = leg.transform.position;
				}
			if (f == 20) Assert.InRange(legs.Count, 4, 6);    // one each 0.07 s
		}
		Assert.Equal(10, legs.Count);
		Assert.False(prime.is_on);
		// At least one leg must end within 0.5 units of end_position.
		Assert.True(legs.Values.Min(at => Vector3.Distance(at, prime.end_position.position)) < 0.5f);
		Assert.Empty(EngineHost.Errors);
	}
}
