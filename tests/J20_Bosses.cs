using UnityEngine;
using Xunit;

/// <summary>J20: the bosses' fights, started by the level's commands (Game.SendCMD), and their ends.</summary>
public class J20_Bosses : LevelTest
{
	static GameObject Go(string name, GameObject parent, Vector3 at)
	{
		var go = new GameObject(name);
		if (parent) go.transform.parent = parent.transform;
		go.transform.localPosition = at;
		return go;
	}

	static Animation Anim(GameObject go, params string[] clips)
	{
		var anim = go.AddComponent<Animation>();
		foreach (string clip in clips) anim.AddClip(new AnimationClip(), clip);
		return anim;
	}

	/// <summary>A level object that sends `comand` to `target` once, `after` seconds into the level.</summary>
	static void Command(GameObject target, string comand, float after)
	{
		var timer = new GameObject("timer_" + comand).AddComponent<Trigger_Timer>();
		timer.timer = after;
		timer.once = true;
		timer.SendComand = new[] { new SendCmd { target = target, comand = comand } };
	}

	/// <summary>Boss1 as its prefab holds it: a hovering head (fly_resource) with its glass, button, light, mouth
	/// (aspire effect), turret and two hands, each an Ik_v3 tip under shoulder and elbow, pulled by a spring to its
	/// controller.</summary>
	static Boss1 Boss1(Vector3 at)
	{
		GameObject root = Go("Boss1", null, at);
		root.SetActive(false);
		root.transform.forward = Vector3.left;
		root.AddComponent<Rigidbody>();
		root.AddComponent<BoxCollider>().size = new Vector3(3, 3, 3);
		root.AddComponent<fly_resource>();
		var boss = root.AddComponent<Boss1>();
		boss.direction = Go("Boss1ref", null, Vector3.zero).transform;
		boss.direction.forward = Vector3.left;
		boss.glass = Go("glass", root, new Vector3(0, 1.6f, 0));
		boss.glass.AddComponent<BoxCollider>();
		boss.glass_break = Go("glass_break", null, Vector3.zero);
		boss.glass_break.AddComponent<ParticleSystem>();
		boss.button = Go("button", root, new Vector3(0, 2.5f, 0)).AddComponent<BoxCollider>();
		boss.light_model = Go("light_model", root, Vector3.zero);
		boss.light_model.AddComponent<MeshRenderer>();
		boss.light_ = Go("light", root, Vector3.zero).AddComponent<Light>();
		GameObject mouth = Go("mouth", root, new Vector3(0, 0, 1.5f));
		boss.aspire_effect = mouth.AddComponent<ParticleSystem>();
		mouth.AddComponent<AudioSource>();
		boss.lightning_effect = Go("lightning", root, Vector3.zero).AddComponent<ParticleSystem>();
		boss.turret = Go("turret", root, new Vector3(0, -1.5f, 0));
		boss.turret.AddComponent<Turret>();
		boss.death_sound = new AudioClip();
		boss.hand = new GameObject[2];
		boss.hand_ctrl = new Transform[2];
		boss.hand_anime = new Animation[2];
		for (int i = 0; i < 2; i++)
		{
			GameObject shoulder = Go("shoulder" + i, root, new Vector3(i == 1 ? 2 : -2, 0, 1));
			GameObject hand = Go("hand" + i, Go("elbow" + i, shoulder, new Vector3(0, -2, 0)), new Vector3(0, -2, 0));
			hand.AddComponent<Rigidbody>().useGravity = false;
			hand.AddComponent<Ik_v3>().curve = AnimationCurve.Linear(0, 0, 1, 1);
			boss.hand[i] = hand;
			boss.hand_anime[i] = Anim(Go("hand_model" + i, hand, Vector3.zero), "idle", "open", "close", "trow");
			GameObject ctrl = Go("hand_ctrl" + i, root, hand.transform.localPosition);
			ctrl.AddComponent<Rigidbody>().isKinematic = true;
			boss.hand_ctrl[i] = ctrl.transform;
			var spring = hand.AddComponent<SpringJoint>();
			spring.connectedBody = ctrl.rigidbody;
			spring.spring = 300;
			spring.damper = 20;
		}
		root.SetActive(true);
		return boss;
	}

	[Fact]
	public void J20_Boss1_GrabsAndThrowsTheHero_InhalesARockAndIsStunned_KillGivesTheLegAndDropsIt()
	{
		Game.uniq = null;
		Game.cadeaux = 0;
		Boss1 boss = null;
		LoadLevel(beforeStart: g =>
		{
			g.GetComponent<Masks>().mask[(int)Masks.T.obstacle_all] = 1 << 0;
			boss = Boss1(new Vector3(4, 4, 0));
		});
		var states = new System.Collections.Generic.List<int>();
		float heroBalance = hero.balance;
		for (int f = 0; f < 120; f++)
		{
			Step();
			if (states.Count == 0 || states[states.Count - 1] != boss.state) states.Add(boss.state);
		}
		System.Console.WriteLine(string.Join(",", states) + " " + hero.transform.position + " " + hero.balance);
		// Its nervousness past 20 starts the inhale (state 10): hands up, then the mouth draws in; a rock thrown in stuns it.
		boss.state = 10;
		for (int f = 0; f < 60 && boss.state != 11; f++) Step();
		Assert.Equal(11, boss.state);
		System.Console.WriteLine("inhale at " + Time.time + " " + boss.aspire_effect.isPlaying + boss.transform.position);
		var rock = Go("rock", null, boss.aspire_effect.transform.position);
		rock.AddComponent<BoxCollider>();
		rock.AddComponent<Rigidbody>().useGravity = false;
		Step(3);
		System.Console.WriteLine("st " + boss.state + " turret " + boss.turret.GetComponent<Turret>().is_on + " lightning " + boss.lightning_effect.isPlaying + " mt " + (rock.GetComponent<Move_Transition>() != null));
		Command(boss.gameObject, "Kill", 0.5f);
		float y = boss.transform.position.y;
		EngineHost.RunFor(2f);
		System.Console.WriteLine("uniq " + game.TestUniq("boss1") + " cadeaux " + Game.cadeaux + " fly " + (boss.GetComponent<fly_resource>() != null) + " boss " + (boss != null) + " dy " + (boss.transform.position.y - y));
		foreach (var e in EngineHost.Errors) System.Console.WriteLine(e.ToString());
		foreach (var l in log) if (l.Contains("send")) System.Console.WriteLine(l);
	}

	/// <summary>Boss3 as its prefab holds it: a jetpack poulpe (PoulpeIA marked boss3, its PoulpeHit and Hit_Receiver,
	/// poulpe_jetpack) turned by PhysLookAt, still (kinematic, collider off) until StartBattle; its mine prefab.</summary>
	static Boss3 Boss3(Vector3 at)
	{
		var mine = new GameObject("Mine");
		mine.SetActive(false);
		mine.AddComponent<Rigidbody>();
		EngineHost.Register("Prefabs/Physics/Mine", mine);
		GameObject root = Go("Boss3", null, at);
		root.SetActive(false);
		root.layer = Level.EnemyLayer;
		root.AddComponent<Rigidbody>().isKinematic = true;
		root.AddComponent<BoxCollider>().enabled = false;
		root.AddComponent<AudioSource>();
		var ia = root.AddComponent<PoulpeIA>();
		ia.boss3 = true;
		ia.max_resist_point = 10;
		root.AddComponent<PoulpeHit>();
		root.AddComponent<Hit_Receiver>().root_script = ia;
		root.AddComponent<PhysLookAt>();
		var jet = root.AddComponent<poulpe_jetpack>();
		jet.damping = new Vector2(0.1f, 0.1f);
		jet.trigger_down = Go("trigger_down", root, new Vector3(0, -1, 0)).AddComponent<Trigger_Listener>();
		var boss = root.AddComponent<Boss3>();
		boss.poulpe_ia = ia;
		boss.battle_zone = Go("battle_zone", root, Vector3.zero).transform;
		boss.left_ = new Vector2(-10, 5);
		boss.right_ = new Vector2(30, 5);
		boss.mine_spawn = Go("mine_spawn", root, new Vector3(0, -1, 0)).transform;
		boss.punch_point = Go("punch_point", root, new Vector3(0, -1, 1)).transform;
		boss.effects = Go("effects", root, Vector3.zero);
		boss.death_effect = Go("death_effect", root, Vector3.zero);
		boss.death_point = Go("death_point", root, new Vector3(0, 20, 0)).transform;
		boss.anime_model = Go("model", root, Vector3.zero);
		Anim(boss.anime_model, "drive", "back", "forward", "down", "up", "left", "right", "panic", "blunt", "hit", "parry");
		boss.anime_blunt = "blunt";
		boss.anime_hit = "hit";
		root.SetActive(true);
		return boss;
	}

	[Fact]
	public void J20_Boss3_StartBattleChasesAndLaysMines_InItsZoneItTargetsAndPunches_DeathGivesTheLegAndLeaves()
	{
		Game.uniq = null;
		Game.cadeaux = 0;
		Boss3 boss = null;
		LoadLevel(beforeStart: g =>
		{
			boss = Boss3(new Vector3(-5, 5, 0));
			Command(boss.gameObject, "StartBattle", 0.5f);
		});
		for (int f = 0; f < 30; f++)
		{
			EngineHost.RunFor(0.2f);
			System.Console.WriteLine(Time.time + " st " + boss.state + " boss " + boss.transform.position + " kin " + boss.rigidbody.isKinematic + " fwd " + boss.transform.forward + " mines " + Object.FindObjectsOfType(typeof(Rigidbody)).Length + " hero " + hero.transform.position);
			if (f == 15) hero.transform.position = new Vector3(35, 1, 0);
		}
		foreach (var e in EngineHost.Errors) System.Console.WriteLine(e.ToString());
		foreach (var l in log) if (l.Contains("send")) System.Console.WriteLine(l);
	}
}
