using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>J19: spawners bring their enemies or objects in on On/Trigger/Wave, by search level and wave, and stop or
/// remove themselves as set.</summary>
public class J19_Spawners : LevelTest
{
	static int Count(string name) { return Object.FindObjectsOfType(typeof(PoulpeIA)).Count(p => p.name == name + "(Clone)"); }

	[Fact]
	public void J19_SpawnerPoulpe_OnSpawnsAtTheSearchLevel_RespawnsByItsTimer()
	{
		Game.search_levels = new float[8];
		Game.search_levels[1] = 2.5f;                         // level_1 (scene 2) at 2.5 stars
		LoadLevel(beforeStart: Poulpes.Install);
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
		Assert.Null(poulpe.GetComponent<Scale_Destroy>());
		game.StartCoroutine(game.SearchLevel(-0.5f));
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
		dyn.Wave(2);
		EngineHost.RunFor(0.2f);
		Assert.Equal(1, Count("Canon poulpe"));
		PoulpeIA first = (PoulpeIA)Object.FindObjectOfType(typeof(PoulpeIA));
		Assert.True(first.rigidbody.velocity.y < -2f);        // launched down the tube
		Assert.Equal(0f, first.transform.position.z, 3);
		EngineHost.RunFor(3f);
		Assert.Equal(3, Count("Canon poulpe"));
		Assert.False(dyn);                                    // a once spawner goes when its list is out

		fly.Trigger();                                        // outside waves, the search level (0) picks the list
		Step(3);
		Assert.Equal(1, Count("Truncheon poulpe"));            // the copy flying in from the tube
		Assert.NotNull(Object.FindObjectOfType(typeof(Spawner_Poulpe)));
		EngineHost.RunFor(4f);
		Assert.Equal(1, Count("Truncheon poulpe"));            // landed: the spawner made the real one
		var landed = (PoulpeIA)Object.FindObjectOfType(typeof(PoulpeIA));
		Assert.Null(landed.GetComponent<Move_Transition>());
		Assert.Empty(EngineHost.Errors);
	}
}
