/*
 * Tests the turret scripts by building each turret from a bare GameObject with fixed settings,
 * loading a level with Poulpes.Install before start, stepping the engine and checking the turret's
 * aim, the hero's resist_point and velocity, or the laser clones seen. Shots lets the burst test
 * count each laser clone once across many frames, because the set of instance ids is kept between
 * calls.
 */
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>J18: a turret turns to a foe of another team in range and in sight and fires its lasers; Off stops it;
/// a turret without laser aspires the foe, then repulses it off balance; a big turret aims its side and fires bursts.</summary>
public class J18_Turrets : LevelTest
{
	static int Shots(string name, System.Collections.Generic.HashSet<int> seen)
	{
		// The name check runs first, so only clones of that prefab reach seen.Add, and Add returns
		// false for ids already counted: two clones on one frame give 2, and the same two plus a
		// new one next frame give 1.
		return Object.FindObjectsOfType(typeof(Laser)).Count(l => l.name == name + "(Clone)" && seen.Add(l.GetInstanceID()));
	}

	/// <summary>A turret's gun as a level holds it: a base of scenery carrying the turning gun.</summary>
	static Turret Turret(Vector3 at, GameObject laser, Rigidbody carrier = null)
	{
		var gun = new GameObject("turret_gun");
		// The parent is set before the position, so `at` stays a world position even when a
		// carrier is given.
		if (carrier) gun.transform.parent = carrier.transform;
		gun.transform.position = at;
		// Facing -x is the rest pose: the tests read forward.x == -1 as "never turned".
		gun.transform.forward = Vector3.left;
		var turret = gun.AddComponent<Turret>();
		turret.laser = laser;
		turret.parent_rigidbody = carrier;
		turret.rate = 1f;
		turret.percent_rot_speed = 0.2f;
		// A foe farther than 10 units is not looked for.
		turret.find_distance = 10f;
		turret.find_mask = 5;
		turret.aspire_mask = 3;
		turret.aspire_force = 0.2f;
		return turret;
	}

	[Fact]
	public void J18_TurretOff_OnTurnsToTheHeroInSightAndFires()
	{
		LoadLevel(beforeStart: Poulpes.Install);
		Turret turret = Turret(new Vector3(6f, 4f, 0f), Resources.Load("Prefabs/Effects/Lazer_turret") as GameObject);
		// This turret shares the first one's laser prefab; the wall at x = -3 lies between it at x
		// = -6 and the hero.
		var blind = Turret(new Vector3(-6f, 4f, 0f), turret.laser);   // a wall stands between it and the hero
		var wall = new GameObject("wall");
		wall.AddComponent<BoxCollider>().size = new Vector3(1f, 10f, 4f);
		wall.transform.position = new Vector3(-3f, 2f, 0f);
		// Switched off before the first step, so during the next 1.5 s neither its facing nor the
		// hero's life may change.
		turret.Off();
		float life = hero.resist_point;
		EngineHost.RunFor(1.5f);
		Assert.Equal(-1f, turret.transform.forward.x, 3);
		Assert.Equal(life, hero.resist_point);

		turret.On();
		EngineHost.RunFor(1.3f);
		Assert.Empty(EngineHost.Errors);
		// A dot product above 0.95 means the gun points within about 18 degrees of the hero.
		Assert.True(Vector3.Dot(turret.transform.forward, (hero.transform.position - turret.transform.position).normalized) > 0.95f, "aims at the hero");
		Assert.True(hero.resist_point < life, "laser hit");
		// After 2.8 s in all, the walled turret still faces -x.
		Assert.Equal(-1f, blind.transform.forward.x, 3);
	}

	[Fact]
	public void J18_TurretWithoutLaserAspiresThenRepulses()
	{
		LoadLevel(beforeStart: Poulpes.Install);
		var carrier = new GameObject("aspi_robot").AddComponent<Rigidbody>();
		carrier.useGravity = false;
		// Kinematic and without gravity, the carrier holds the laserless turret still at (5, 1,
		// 0).
		carrier.isKinematic = true;
		carrier.transform.position = new Vector3(5f, 1f, 0f);
		Turret(carrier.transform.position, null, carrier);
		bool pulled = false, thrown = false;
		for (int i = 0; i < 400 && !thrown; i++)
		{
			Step();
			pulled |= hero.rigidbody.velocity.x > 2f;
			// Only a fast move to -x after the pull counts as the throw, so a leftward motion
			// before any pull is ignored.
			thrown = pulled && hero.rigidbody.velocity.x < -10f;	// along the turret's aim, away from it
		}
		Assert.True(pulled, "aspired");
		Assert.True(thrown && hero.imbalance, "repulsed off balance");
		Assert.Empty(EngineHost.Errors);
	}

	[Fact]
	public void J18_BigTurretAimsAtItsSideAndFiresBurstsOfSeven()
	{
		LoadLevel(beforeStart: Poulpes.Install);
		var big = new GameObject("big_turret", typeof(Animation), typeof(AudioSource));
		big.transform.position = new Vector3(-20f, 1f, 0f);
		big.transform.forward = Vector3.right;
		var bt = big.AddComponent<Big_Turret>();
		bt.pivot_Turret = new GameObject("pivot").transform;
		bt.pivot_Turret.parent = big.transform;
		bt.pivot_Turret.localPosition = new Vector3(0f, 2f, 0f);
		bt.canon = new GameObject("canon").transform;
		bt.canon.parent = bt.pivot_Turret;
		bt.canon.localPosition = new Vector3(0f, 0f, 1f);
		bt.poulpe = new GameObject("gunner", typeof(Animation));
		bt.poulpe.transform.parent = big.transform;
		bt.laser = new GameObject("laser_sight").AddComponent<LineRenderer>();
		bt.laser.transform.parent = big.transform;
		foreach (Animation a in new[] { big.GetComponent<Animation>(), bt.poulpe.GetComponent<Animation>() })
			foreach (string clip in new[] { "idle", "fire", "fire_loop" }) a.AddClip(new AnimationClip(), clip);
		var bursts = new System.Collections.Generic.List<int>();
		var seen = new System.Collections.Generic.HashSet<int>();
		// Starting 9 s back makes the first shot always open a new burst.
		float last = -9f;
		for (int i = 0; i < 200; i++)
		{
			Step();
			if (Shots("Lazer_Tourelle", seen) == 0) continue;
			// Shots more than 0.5 s apart start a new burst; closer ones add to the last: shots at
			// 1.0, 1.1 and 1.7 s give bursts of 2 and 1.
			if (Time.time - last > 0.5f) bursts.Add(0);
			bursts[bursts.Count - 1]++;
			last = Time.time;
		}
		Assert.True(bursts.Count >= 2 && bursts[0] == 7, "bursts: " + string.Join(",", bursts));
		// The pivot must have turned toward the +x side.
		Assert.True(bt.pivot_Turret.forward.x > 0.3f);
		Assert.Empty(EngineHost.Errors);
	}
}
