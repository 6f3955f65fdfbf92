/*
 * Exercises the procedural animation components in the test engine host: legs walking under a
 * hovering body, three IK solvers, a foot that stays planted, two inertia followers, and clip
 * lists played by Anime_effect and Game.PlayAnm. Each test builds its scene from bare GameObjects,
 * advances time with Step or EngineHost.RunFor, then checks transforms, a private field read by
 * reflection, the test log and EngineHost.Errors. Chain builds the three-joint arms that the IK
 * tests share.
 */
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using Xunit;

/// <summary>J26: IK joints reach their target within their reach, grouped legs step in turn, inertia and animation lists.</summary>
public class J26_ProceduralAnimation : EngineTest
{
	/// <summary>
	/// Builds a straight, downward-hanging chain under top and returns its end joint. The first
	/// joint sits y above top and each later joint hangs segment below its parent, so the reach is
	/// twice segment.
	/// </summary>
	static GameObject Chain(GameObject top, string a, string b, string c, float y, float segment)
	{
		GameObject ja = Child(top, a), jb = Child(ja, b), jc = Child(jb, c);
		ja.transform.localPosition = new Vector3(0, y, 0);
		jb.transform.localPosition = jc.transform.localPosition = new Vector3(0, -segment, 0);
		return jc;
	}

	[Fact]
	public void J26_GroupedLegsStepInTurnAndStopTheBodysLift()
	{
		var masks = new GameObject("Ent_Base").AddComponent<Masks>();
		// All 12 masks are set to -1, which as a LayerMask selects every layer.
		masks.mask = new LayerMask[12];
		for (int i = 0; i < 12; i++) masks.mask[i] = -1;
		var ground = new GameObject("ground").AddComponent<BoxCollider>();
		// A 400 × 2 × 20 box centred at y = -1, so its top face is the plane y = 0.
		ground.size = new Vector3(400, 2, 20);
		ground.transform.position = new Vector3(0, -1, 0);
		// A hovering train body (Fly_train) walking on four legs, diagonal pairs in one group.
		var body = new GameObject("train");
		body.transform.position = new Vector3(0, 2.9f, 0);
		body.AddComponent<Rigidbody>();
		var train = body.AddComponent<Fly_train>();
		body.AddComponent<Ground_Step_root>();
		var legs = new Ground_Step[4];
		for (int i = 0; i < 4; i++)
		{
			GameObject hip = Child(body, "hip" + i);
			// Hips go to (1,0,1), (1,0,-1), (-1,0,1) and (-1,0,-1) for i = 0 to 3. Legs 0 and 3
			// make up group 0 and legs 1 and 2 make up group 1, so each group is a diagonal pair.
			hip.transform.localPosition = new Vector3(i < 2 ? 1 : -1, 0, i % 2 == 0 ? 1 : -1);
			hip.transform.localEulerAngles = new Vector3(90, 0, 0); // the probe looks down
			legs[i] = new GameObject("leg" + i).AddComponent<Ground_Step>();
			// With the body at y = 2.9, each foot starts at y = 1.4, one unit behind its hip in x.
			legs[i].transform.position = hip.transform.position + new Vector3(-1, -1.5f, 0); // feet trail behind
			legs[i].root = legs[i].vector_ = hip.transform;
			legs[i].rigidbody_root = body.rigidbody;
			legs[i].group = i == 0 || i == 3 ? 0 : 1;
		}
		// no_lift_time is private, so it is read by reflection each frame.
		FieldInfo noLift = typeof(Fly_train).GetField("no_lift_time", BindingFlags.NonPublic | BindingFlags.Instance);
		var landings = new List<(float t, int group)>();
		var last = new int[4];
		bool liftStopped = false;
		for (int f = 0; f < 150; f++)
		{
			Step();
			for (int i = 0; i < 4; i++)
			{
				// Only the frame on which a leg enters stage 3 counts as a landing, so a leg that
				// stays planted adds one entry.
				if (legs[i].stage == 3 && last[i] != 3) landings.Add((Time.time, legs[i].group));
				last[i] = legs[i].stage;
			}
			// Latches: a single frame with no_lift_time ahead of the clock is enough.
			liftStopped |= (float)noLift.GetValue(train) > Time.time;
		}
		Assert.True(landings.FindAll(l => l.group == 0).Count >= 6 && landings.FindAll(l => l.group == 1).Count >= 6);
		// Every pair is compared, including each entry with itself. Two landings less than 0.1 s
		// apart must come from the same group.
		foreach (var a in landings) foreach (var b in landings)                 // a group lands together, never with the other
			if (Mathf.Abs(a.t - b.t) < 0.1f) Assert.Equal(a.group, b.group);
		Assert.True(liftStopped);
		Assert.True(body.transform.position.x > 10);
		foreach (Ground_Step leg in legs) Assert.InRange(leg.transform.position.x - body.transform.position.x, -3f, 3f); // kept up with the body
		Assert.Empty(EngineHost.Errors);
	}

	[Fact]
	public void J26_TwoBoneIkBendsToItsTargetAndClampsItToReach()
	{
		// IK_A: its caller hands it the hand, moves the returned target.
		var robot = new GameObject("robot");
		var ik = robot.AddComponent<IK_A>();
		// The shoulder is at y = 2 under robot, the elbow at y = 1 and the hand at y = 0, so the
		// reach is 2.
		GameObject hand = Chain(robot, "shoulder", "elbow", "hand", 2, 1);
		Transform target = ik.Initialize(hand.transform);
		target.position = new Vector3(3, 2, 0); // beyond the reach of 2
		Step(2);
		// (3,2,0) is 3 from the shoulder, so the target is pulled back along that line to (2,2,0),
		// which is 2 away.
		Assert.Equal(2f, Vector3.Distance(target.position, new Vector3(0, 2, 0)), 3);
		Assert.True(Vector3.Distance(hand.transform.position, target.position) < 0.01f);
		target.position = new Vector3(1, 2, 0); // half reach: cos 45 of the bend
		Step();
		// The expected y angle is 360 − 90·cos 45° ≈ 296.4, checked to two decimal places.
		Assert.Equal(360 - 90 * Mathf.Cos(Mathf.PI / 4), GameObject.Find("robot_IK_A").transform.localEulerAngles.y, 2);
		Assert.True(Vector3.Distance(hand.transform.position, target.position) < 0.2f);

		// Ik_v3: the tip is the target; the bend follows the curve of the distance left.
		var boss = new GameObject("boss");
		// The arm is at y = 4 and the claw at y = 0, so max_distance comes out as two segments of
		// 2.
		GameObject tip = Chain(boss, "arm", "forearm", "claw", 4, 2);
		var v3 = tip.AddComponent<Ik_v3>();
		v3.curve = AnimationCurve.Linear(0, 0, 1, 1);
		Step();
		Assert.Equal(4f, v3.max_distance, 3);
		// (0,2,0) is 2 from the arm at (0,4,0), which is half of max_distance.
		tip.transform.position = new Vector3(0, 2, 0);
		Step();
		Vector3 elbow = GameObject.Find("forearm").transform.position - new Vector3(0, 4, 0);
		Assert.Equal(45f, Vector3.Angle(elbow, Vector3.down), 1);

		// Ik_v2: the hand springs to the animated hand it follows, never past the shoulder's reach.
		var pivot = new GameObject("pivot");
		GameObject palm = Chain(pivot, "Shoulder", "Elbow", "Hand", 3, 1);
		GameObject anim = Child(pivot, "anim_hand");
		// (0.5,2,0) is about 1.12 from the Shoulder at (0,3,0), which is within its reach of 2.
		anim.transform.localPosition = new Vector3(0.5f, 2, 0);
		var v2 = palm.AddComponent<Ik_v2>();
		v2.parent_ = pivot.transform;
		v2.reference = Child(palm, "reference").transform;
		v2.follow = anim.transform;
		v2.damping = 0.5f;
		EngineHost.RunFor(1);
		Assert.True(Vector3.Distance(palm.transform.position, anim.transform.position) < 0.01f);
		// (5,3,0) lies 5 from the Shoulder, so the hand stops at the reach of 2, at (2,3,0).
		anim.transform.localPosition = new Vector3(5, 3, 0);
		EngineHost.RunFor(1);
		Assert.Equal(new Vector3(2, 3, 0).ToString(), palm.transform.position.ToString());
		Assert.Empty(EngineHost.Errors);
	}

	[Fact]
	public void J26_FootStaysPlantedThenStepsAfterItsRoot()
	{
		var root = new GameObject("walker");
		root.transform.position = new Vector3(0, 2, 0);
		GameObject f = Child(root, "foot_L");
		// The foot starts at the world origin, directly under the root.
		f.transform.localPosition = new Vector3(0, -2, 0);
		var foot = f.AddComponent<foot_procedural_sauv>();
		foot.DefineRoot(root); // before its Start, as its root does
		Step();
		Assert.Null(f.transform.parent);
		// The root moves 0.04 a step, so it is 2 units along after 50 steps while the foot must
		// still be at x = 0.
		for (int n = 0; n < 50; n++) { root.transform.position += new Vector3(0.04f, 0, 0); Step(); }
		Assert.Equal(0f, f.transform.position.x, 3); // the first second blocks any step
		for (int n = 0; n < 50; n++) { root.transform.position += new Vector3(0.04f, 0, 0); Step(); }
		Assert.Equal(new[] { "go up", "go down", "on ground" }, log.GetRange(0, 3).ToArray());
		// After 100 steps the root is at x = 4.
		Assert.InRange(f.transform.position.x, 3.5f, 4.5f); // landed under the root again
		Assert.Empty(EngineHost.Errors);
	}

	[Fact]
	public void J26_InertiaLagsBehindItsSourceWithinItsLimit_AndIsRemovedWithoutIt()
	{
		var gars = new GameObject("PtitGars");
		var phys = Child(gars, "phys").AddComponent<Inertia_V4>();
		Step();
		// The source jumps 5 units in a single frame.
		gars.transform.position = new Vector3(5, 0, 0);
		Step(2);
		Assert.Equal(3f, phys.transform.position.x, 3); // 2 behind at most
		Assert.True(phys.velocity.x > 0);
		EngineHost.RunFor(10);
		Assert.InRange(phys.transform.position.x, 4.5f, 5f);
		// Destroys the object named phys_parent, which the test never creates itself; three steps
		// later the Inertia_V4 must be gone.
		Object.Destroy(GameObject.Find("phys_parent"));
		Step(3);
		Assert.Null(phys.GetComponent<Inertia_V4>());

		var tail = new GameObject("tail").AddComponent<Inertia_V5>();
		tail.follow = new GameObject("head").transform;
		tail.follow.position = new Vector3(0, 1, 0);
		tail.damping = 0.5f;
		// Under a turned and scaled parent the pull is taken in the parent's space.
		var holder = new GameObject("holder");
		// The parent is turned 90° about z and doubled in scale. tail2 must still settle on the
		// head's world position.
		holder.transform.rotation = Quaternion.Euler(0, 0, 90);
		holder.transform.localScale = new Vector3(2, 2, 2);
		var tail2 = Child(holder, "tail2").AddComponent<Inertia_V5>();
		tail2.follow = tail.follow;
		tail2.damping = 0.5f;
		EngineHost.RunFor(2);
		Assert.Equal(1f, Time.timeScale);
		Assert.InRange(tail.transform.position.y, 0.95f, 1.05f);
		Assert.True(Vector3.Distance(tail2.transform.position, tail.follow.position) < 0.05f, tail2.transform.position.ToString());
	}

	[Fact]
	public void J26_AnimationListPlaysInTurnThenRemovesItsTarget_PlayAnmSkipsIncompleteEntries()
	{
		var model = new GameObject("door_fx");
		Animation anim = model.AddComponent<Animation>();
		var fx = model.AddComponent<Anime_effect>();
		// open has a duration of 0.5 s. close has no duration, so it runs for its clip's length.
		fx.animes_list = new[] { new AnimeList { animation = new AnimationClip { name = "open" }, duration = 0.5f, fade = 0.1f },
			new AnimeList { animation = new AnimationClip { name = "close" }, fade = 0.1f } };
		fx.object_to_kill = model;
		Step();
		Assert.True(anim["open"].enabled);
		EngineHost.RunFor(0.6f);
		Assert.True(anim["close"].enabled);
		EngineHost.RunFor(0.8f);
		Assert.True(model); // the clip's own length (1 s) is still running
		EngineHost.RunFor(0.3f);
		Assert.False(model);

		var npc = new GameObject("npc").AddComponent<Animation>();
		// Three entries: a complete one, one with an empty name and one with no model. Only "wave"
		// may play.
		Game.PlayAnm(new[] { new PlayAnime { model = npc, animation = "wave", fade = 0.2f }, new PlayAnime { model = npc, animation = "" }, new PlayAnime { animation = "run" } });
		Assert.True(npc["wave"].enabled);
		Assert.Null(npc[""]);
		// A null array must run without error.
		Game.PlayAnm(null);
	}
}
