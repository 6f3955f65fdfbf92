/*
 * Exercises the level's hazards and NPCs by building each one from bare game objects inside
 * LoadLevel's beforeStart callback, then advancing the engine host by frames or seconds and
 * checking light intensities, animation clip states, alarm flags and the command log. Go, Anim,
 * Alarm, Zone and Arm are the shared builders that every test composes its objects with. Objects
 * are created inactive, filled in and only then activated, so their components start with the
 * test's fields already set. Every test ends by asserting that the engine host recorded no errors.
 */
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>J21: the level's hazards and NPCs: searchlight, scientist, alarm, hammer, meka arm, dead bag.</summary>
public class J21_HazardsAndNpcs : LevelTest
{
	/// <summary>
	/// Creates a named object, parents it only when a parent is given, sets its position relative
	/// to that parent (world position when there is none), and adds each listed component type in
	/// order.
	/// </summary>
	static GameObject Go(string name, GameObject parent, Vector3 at, params System.Type[] types)
	{
		var go = new GameObject(name);
		if (parent) go.transform.parent = parent.transform;
		go.transform.localPosition = at;
		foreach (var t in types) go.AddComponent(t);
		return go;
	}

	/// <summary>
	/// Reuses the object's Animation or adds one, then registers an empty clip under each name, so
	/// components can look up and enable clips by name without real animation data.
	/// </summary>
	static Animation Anim(GameObject go, params string[] clips)
	{
		var anim = go.GetComponent<Animation>() ?? go.AddComponent<Animation>();
		foreach (string clip in clips) anim.AddClip(new AnimationClip(), clip);
		return anim;
	}

	/// <summary>
	/// Builds an alarm at height 6 with the Light and AudioSource the tests read. The source gets
	/// an empty clip so audio.isPlaying can be checked, and Alarme is added last, after both exist.
	/// </summary>
	static Alarme Alarm(string name)
	{
		GameObject go = Go(name, null, new Vector3(0, 6, 0), typeof(Light), typeof(AudioSource));
		go.audio.clip = new AudioClip();
		return go.AddComponent<Alarme>();
	}

	[Fact]
	public void J21_Searchlight_LightingThePlayer_RaisesItsTriggersAndCommands_AlarmPulsesUntilOff()
	{
		// Declared outside the callback so the assertions after LoadLevel can reach the components
		// built inside it.
		Sentinelle light = null;
		Alarme siren = null, beacon = null;
		LoadLevel(beforeStart: g =>
		{
			siren = Alarm("siren");
			beacon = Alarm("beacon");
			beacon.duration = 1.5f;
			GameObject go = Go("sentinelle", null, new Vector3(0, 8, 0), typeof(AudioSource));
			// Kept inactive until every field below is set, then activated at the end of the
			// callback.
			go.SetActive(false);
			light = go.AddComponent<Sentinelle>();
			light.reload_time = 0.5f;
			light.lookat = Go("lookat", go, Vector3.zero).transform;
			light.spot_light = Go("spot", light.lookat.gameObject, new Vector3(0, -0.5f, 0), typeof(Light), typeof(LineRenderer)).GetComponent<Light>();
			light.anime_model = Anim(Go("model", go, Vector3.zero), "open", "close");
			light.sound = new[] { new AudioClip(), new AudioClip() };
			// beacon is reached only through the Trigger list and siren only through the command,
			// which logs as "send : On to siren"; the later check that both are on covers both
			// paths.
			light.Trigger = new[] { beacon.gameObject };
			light.SendComand = new[] { new SendCmd { target = siren.gameObject, comand = "On" } };
			go.SetActive(true);
		});
		Assert.Equal(0, light.spot_light.intensity);
		EngineHost.RunFor(2.4f);                                            // on after 0.5 s, lit after 2 s more
		Assert.True(light.spot_light.intensity > 0);
		Assert.False(siren.is_on);
		EngineHost.RunFor(1.2f);                                            // the beam falls on the hero: 1 s later, the alarms
		Assert.Contains("send : On to siren", log);
		Assert.True(siren.is_on && beacon.is_on && siren.audio.isPlaying);
		Assert.True(light.anime_model["close"].enabled);
		// low is seeded at 8 and high at 0, outside the pulse's range, so the first sampled frame
		// replaces both.
		float low = 8, high = 0;
		for (int f = 0; f < 30; f++)
		{
			Step();
			low = Mathf.Min(low, siren.light.intensity);
			high = Mathf.Max(high, siren.light.intensity);
		}
		Assert.True(low < 2 && high > 6, low + " " + high);                 // it pulses
		// beacon was given a 1.5 s duration, so by now it has stopped; the siren is switched off
		// explicitly below instead.
		EngineHost.RunFor(1f);
		Assert.False(beacon.is_on);                                         // a timed alarm stops by itself
		Assert.Equal(0, beacon.light.intensity);
		// A one-shot timer built after the level is running sends Off to the siren 0.1 s in, and
		// the 0.5 s run gives it time to fire.
		var off = new GameObject("off").AddComponent<Trigger_Timer>();
		off.timer = 0.1f;
		off.once = true;
		off.SendComand = new[] { new SendCmd { target = siren.gameObject, comand = "Off" } };
		EngineHost.RunFor(0.5f);
		Assert.False(siren.is_on || siren.audio.isPlaying);
		Assert.Equal(0, siren.light.intensity);
		Assert.Empty(EngineHost.Errors);
	}

	/// <summary>
	/// Adds a 4-unit trigger box, so a body within 2 units of the centre on each axis counts as
	/// inside.
	/// </summary>
	static GameObject Zone(string name, Vector3 at, params System.Type[] types)
	{
		GameObject go = Go(name, null, at, types);
		var box = go.AddComponent<BoxCollider>();
		box.isTrigger = true;
		box.size = new Vector3(4, 4, 4);
		return go;
	}

	[Fact]
	public void J21_ScientistSeesTheHeroOnlyWhenLookingAround_SendsOnce_DeadBagBleedsTalksAndRevives()
	{
		Scientific sci = null;
		Alarme siren = null;
		DeadBag bag = null;
		// Snapshot of the dialog counter before loading, so the later check can tell that the
		// bag's dialogs were played.
		int lines = Dialog_Pack.last_dialog_int;
		LoadLevel(beforeStart: g =>
		{
			siren = Alarm("siren");
			GameObject go = Zone("scientist", new Vector3(0, 1, 0), typeof(AudioSource));
			Anim(go, "work", "look_around", "alerte");
			sci = go.AddComponent<Scientific>();
			sci.SendComand = new[] { new SendCmd { target = siren.gameObject, comand = "On" } };
			var talk = new GameObject("bag_dialogs");
			talk.SetActive(false);
			// Two packs of one line each, kept inactive and passed through MakeAsset before the
			// bag takes the object as its dialog_pack.
			talk.AddComponent<Dialog_Pack>().dialog_pack = new[] { new VarDialogPack { dialog_list = new[] { new VarDialog() } }, new VarDialogPack { dialog_list = new[] { new VarDialog() } } };
			EngineHost.MakeAsset(talk);
			GameObject b = Zone("dead_bag", new Vector3(-20, 1, 0), typeof(AudioSource));
			b.SetActive(false);
			bag = b.AddComponent<DeadBag>();
			bag.dialog_pack = talk;
			bag.anime_model = Anim(Go("model", b, Vector3.zero), "cut", "idle");
			bag.blood_effect = Go("blood", b, Vector3.zero, typeof(ParticleSystem)).GetComponent<ParticleSystem>();
			bag.sound = new AudioClip();
			b.SetActive(true);
		});
		EngineHost.Register("Prefabs/Effects/Phylactery", Scenes.Phylactery("Phylactery"));
		EngineHost.RunFor(5.5f);                                            // at work, its back turned: the hero stands by unseen
		Assert.False(siren.is_on);
		EngineHost.RunFor(1f);
		Assert.True(siren.is_on);
		Assert.True(sci.animation["alerte"].enabled);
		EngineHost.RunFor(4f);                                              // seen again, but one command per 8 s
		Assert.Single(log.FindAll(l => l == "send : On to siren"));

		Assert.True(Dialog_Pack.last_dialog_int > lines);                   // the bag's chatter
		hero.transform.position = bag.transform.position;                   // touched: it bleeds and is cut
		Step(3);
		Assert.False(bag.is_alive);
		Assert.True(bag.blood_effect.isPlaying && bag.anime_model["cut"].enabled);
		// The revive zone sits on the bag, so the hero, who is already standing there, is inside
		// it on the next steps and its Trigger goes to the bag.
		var revive = Zone("revive", bag.transform.position).AddComponent<Trigger_zone>();
		revive.Trigger = bag.gameObject;
		Step(3);                                                             // the hero in this zone too: "Trigger" revives it
		Assert.True(bag.is_alive);
		Assert.False(bag.blood_effect.isPlaying);
		Assert.Empty(EngineHost.Errors);
	}
	/// <summary>
	/// Runs 160 frames tracking the hammer's up vector. up.x beyond ±0.7 means a tilt of more than
	/// about 44° to each side. up.y staying above 0.3 means it stays within about 72.5° of
	/// vertical. The peak angular speed may not exceed limit_speed.
	/// </summary>
	[Fact]
	public void J21_Hammer_SwingsBothWaysWithinItsBounds_OneSoundPerPass()
	{
		Hammer hammer = null;
		LoadLevel(beforeStart: g =>
		{
			hammer = Go("hammer", null, new Vector3(3, 4, 0), typeof(Rigidbody)).AddComponent<Hammer>();
			hammer.rigidbody.useGravity = false;                               // held by its hinge
			hammer.sound = new AudioClip { name = "hammer" };
		});
		// Sound objects named hammer are counted by instance id, so a sound that lives for several
		// frames is counted once.
		var sounds = new System.Collections.Generic.HashSet<int>();
		// left, right and spin start at 0 and low at 1 (upright), so each bound moves only once
		// the hammer actually tilts or turns.
		float left = 0, right = 0, low = 1, spin = 0;
		for (int f = 0; f < 160; f++)
		{
			Step();
			Vector3 up = hammer.transform.up;
			left = Mathf.Min(left, up.x);
			right = Mathf.Max(right, up.x);
			low = Mathf.Min(low, up.y);
			spin = Mathf.Max(spin, hammer.rigidbody.angularVelocity.magnitude);
			foreach (Sound s in Object.FindObjectsOfType(typeof(Sound))) if (s.name == "hammer") sounds.Add(s.GetInstanceID());
		}
		Assert.True(left < -0.7f && right > 0.7f && low > 0.3f, left + " " + right + " " + low);	// turns back past 30 degrees
		Assert.True(spin <= hammer.limit_speed + 0.01f, "" + spin);
		Assert.Equal(3, sounds.Count);                                      // start, and each pass since (not each frame)
		Assert.Empty(EngineHost.Errors);
	}

	/// <summary>A meka arm at x: base, forearm body pulled to the Ik by its spring, hand, a debris spot.</summary>
	static MekaArm_v2 Arm(float x, float zone_x)
	{
		GameObject root = Go("meka", null, new Vector3(x, 5, 0));
		root.SetActive(false);
		var arm = root.AddComponent<MekaArm_v2>();
		// Reach spans 10 units of x either side of the base. The arm at 1 covers -9 to 11 and the
		// arm at 30 covers 20 to 40.
		arm.root_min = x - 10;
		arm.root_max = x + 10;
		GameObject a = Go("arm_A", root, Vector3.zero, typeof(Rigidbody));
		a.rigidbody.isKinematic = true;
		// The forearm hangs 5 units under the kinematic base, with no gravity and with drag, so
		// the spring from Ik is the only pull that moves it.
		Rigidbody fore = Go("arm_B", a, new Vector3(0, -5, 0), typeof(Rigidbody)).rigidbody;
		fore.useGravity = false;
		fore.drag = 1;
		Go("arm_C", fore.gameObject, Vector3.zero);
		// Ik starts at the forearm's position as a kinematic anchor whose spring joint ties to the
		// forearm.
		GameObject ik = Go("Ik", root, new Vector3(0, -5, 0), typeof(Rigidbody), typeof(SpringJoint));
		ik.rigidbody.isKinematic = true;
		ik.GetComponent<SpringJoint>().connectedBody = fore;
		ik.GetComponent<SpringJoint>().damper = 2;
		arm.anime_model = Anim(Go("model", root, Vector3.zero), "idle", "take", "trow").gameObject;
		arm.rigidbodys = new[] { fore };
		Go("debris", root, new Vector3(2, -4, 0), typeof(MeshFilter), typeof(MeshRenderer));
		// Each arm's trigger zone is a separate Trigger_Listener box on the ground at zone_x, not
		// at the arm itself.
		arm.trigger_zone = Zone("zone", new Vector3(zone_x, 1, 0), typeof(Trigger_Listener)).GetComponent<Trigger_Listener>();
		root.SetActive(true);
		return arm;
	}

	[Fact]
	public void J21_MekaArm_GrabsThePlayerInReachElseDebris_ThrowsIt_SleepsWithNobodyInItsZone()
	{
		MekaArm_v2 near = null, far = null, idle = null;
		LoadLevel(beforeStart: g =>
		{
			// The debris prototype is left inactive and registered under its resource path. The
			// arm that cannot reach the hero spawns a copy of it, found below by its "(Clone)"
			// name.
			GameObject trash = Go("ordure", null, Vector3.zero, typeof(Rigidbody), typeof(BoxCollider));
			trash.SetActive(false);
			EngineHost.Register("Prefabs/Physics/ordure", trash);
			near = Arm(1, 0);
			far = Arm(30, 0);                                                 // the hero out of reach
			// idle's zone is at -40, away from the hero, so its forearm should stay kinematic.
			idle = Arm(-30, -40);
		});
		EngineHost.RunFor(1.2f);
		// The near arm has grabbed the hero by joining a SpringJoint on the hero to its forearm.
		Assert.Same(near.rigidbodys[0], hero.GetComponent<SpringJoint>().connectedBody);
		Assert.True(near.anime_model.animation["take"].enabled);
		var trash = (Rigidbody)Object.FindObjectsOfType(typeof(Rigidbody)).Single(r => r.name == "ordure(Clone)");
		Assert.True(Vector3.Distance(trash.transform.position, far.rigidbodys[0].transform.position) < 1.5f);	// a new one in far's hand
		Assert.Same(far.rigidbodys[0], trash.GetComponent<SpringJoint>().connectedBody);
		// With nobody in idle's zone its forearm stays kinematic, while near's forearm has turned
		// dynamic to carry the hero.
		Assert.True(idle.rigidbodys[0].isKinematic && !near.rigidbodys[0].isKinematic);
		EngineHost.RunFor(0.5f);
		Assert.True(near.anime_model.animation["trow"].enabled && hero.imbalance);
		EngineHost.RunFor(0.3f);
		Assert.Null(hero.GetComponent<SpringJoint>());                      // let go
		Assert.Null(trash.GetComponent<SpringJoint>());
		Assert.True(trash.velocity.x < -2f, "" + trash.velocity);           // flung to the back
		// A Hit_Receiver added afterwards, with root_script pointing at the arm, answers "hit" for
		// a blow on the forearm.
		var receiver = near.rigidbodys[0].gameObject.AddComponent<Hit_Receiver>();
		receiver.root_script = near;
		Assert.Equal("hit", receiver.Hit(false, Vector3.right, Vector3.zero, hero.gameObject));	// a blow lands on the arm
		Assert.Empty(EngineHost.Errors);
	}
}
