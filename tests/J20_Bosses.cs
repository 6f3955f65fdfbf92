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
		for (int f = 0; f < 120; f++)
		{
			Step();
			if (states.Count == 0 || states[states.Count - 1] != boss.state) states.Add(boss.state);
		}
		Assert.Equal(new[] { 2, 3 }, states.GetRange(0, 2));              // reaches out, its hand takes the hero
		Assert.True(states.Contains(6) || states.Contains(8), string.Join(",", states));   // then throws or slams it
		Assert.True(hero.transform.position.x < -5 || hero.transform.position.y > 5, hero.transform.position.ToString());
		// Its nervousness past 20 starts the inhale (state 10): hands up, then the mouth draws in; a rock thrown in stuns it.
		boss.state = 10;
		for (int f = 0; f < 60 && boss.state != 11; f++) Step();
		Assert.Equal(11, boss.state);
		Assert.True(boss.aspire_effect.isPlaying);
		var rock = Go("rock", null, boss.aspire_effect.transform.position);
		rock.AddComponent<BoxCollider>();
		rock.AddComponent<Rigidbody>().useGravity = false;
		Step(3);
		Assert.Equal(13, boss.state);
		Assert.False(boss.turret.GetComponent<Turret>().is_on);
		Assert.True(boss.lightning_effect.isPlaying);
		Assert.NotNull(rock.GetComponent<Move_Transition>());              // swallowed
		Command(boss.gameObject, "Kill", 0.5f);
		Transform body = boss.transform;
		float y = body.position.y;
		EngineHost.RunFor(2f);
		Assert.Contains("send : Kill to Boss1", log);
		Assert.True(game.TestUniq("boss1"));
		Assert.Equal(5, Game.cadeaux);
		Assert.False(body.GetComponent<fly_resource>());
		Assert.False(boss);
		Assert.True(body.position.y < y - 1, body.position.ToString());   // no longer held up: it falls to the ground
		Assert.Equal(1.5f, body.position.y, 1);
		Assert.Empty(EngineHost.Errors);
	}

	[Fact]
	public void J20_Boss1_SwallowsARobox_AndFightsOnWhenItIsGone()
	{
		Boss1 boss = null;
		LoadLevel(beforeStart: g => boss = Boss1(new Vector3(4, 4, 0)));
		boss.state = 10;
		for (int f = 0; f < 60 && boss.state != 11; f++) Step();
		game.AddPlayer(1, boss.aspire_effect.transform.position);
		GameObject robox = game.players[1];
		robox.rigidbody.useGravity = false;
		Step(3);
		Assert.Equal(12, boss.state);                                       // held in its mouth
		Object.Destroy(robox);
		EngineHost.RunFor(1.5f);
		Assert.NotEqual(12, boss.state);
		Assert.Empty(EngineHost.Errors);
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
		jet.damping = new Vector2(0.05f, 0.1f);
		jet.move_force = 2;
		jet.max_move_force = 20;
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
		EngineHost.RunFor(3f);
		Assert.Equal(1, boss.state);
		Assert.False(boss.rigidbody.isKinematic);
		Assert.True(boss.collider.enabled);
		Assert.True(boss.transform.position.x > 10);                       // the jetpack chase runs ahead of the hero, leaning forward
		Assert.True(boss.transform.forward.x > 0.8f && boss.transform.forward.y < -0.2f, boss.transform.forward.ToString());
		hero.transform.position = new Vector3(35, 1, 0);                   // past right_.x: the battle zone
		EngineHost.RunFor(2f);
		Assert.Same(hero.transform, boss.poulpe_ia.current_target);
		Assert.True(boss.transform.position.x > 26, boss.transform.position.ToString());   // it flies at the hero, facing it
		Assert.True(GameObject.Find("Mine(Clone)"));
		hero.transform.position = boss.punch_point.position;
		hero.rigidbody.velocity = Vector3.zero;
		float life = hero.resist_point;
		Step(2);
		Assert.True(boss.anime_model.animation["blunt"].enabled);
		EngineHost.RunFor(1f);
		Assert.True(hero.resist_point < life);
		// Two blows of 20 (a third of them counts while it keeps its balance) take its 10 points: it dies.
		var receiver = boss.GetComponent<Hit_Receiver>();
		Assert.Equal("hit", receiver.Hit(false, new Vector3(20, 0, 0), boss.transform.position, hero.gameObject));
		Assert.True(boss.anime_model.animation["hit"].enabled);
		receiver.Hit(false, new Vector3(20, 0, 0), boss.transform.position, hero.gameObject);
		Assert.False(boss.GetComponent<PoulpeHit>().isalive);
		Assert.True(game.TestUniq("boss3"));
		Assert.Equal(5, Game.cadeaux);
		Assert.True(boss.rigidbody.isKinematic);
		Assert.True(boss.anime_model.animation["panic"].enabled);
		Vector3 exit = boss.death_point.position;
		float away = Vector3.Distance(boss.transform.position, exit);
		EngineHost.RunFor(2.5f);
		Assert.True(Vector3.Distance(boss.transform.position, exit) < away - 8, boss.transform.position.ToString());  // carried to its death point
		EngineHost.RunFor(1f);
		Assert.False(boss);
		Assert.Empty(EngineHost.Errors);
	}

	[Fact]
	public void J20_Boss3_WithoutAnExitDiesWhereItIs()
	{
		Game.uniq = null;
		Boss3 boss = null;
		LoadLevel(beforeStart: g =>
		{
			boss = Boss3(new Vector3(-5, 5, 0));
			boss.death_point = null;
			Command(boss.gameObject, "StartBattle", 0.1f);
		});
		EngineHost.RunFor(0.5f);
		var receiver = boss.GetComponent<Hit_Receiver>();
		receiver.Hit(false, new Vector3(20, 0, 0), boss.transform.position, hero.gameObject);
		receiver.Hit(false, new Vector3(20, 0, 0), boss.transform.position, hero.gameObject);
		Assert.False(boss.GetComponent<PoulpeHit>().isalive);
		Assert.True(game.TestUniq("boss3"));
		Assert.True(boss.anime_model.animation["panic"].enabled);
		Vector3 at = boss.transform.position;
		EngineHost.RunFor(1f);
		Assert.Equal(at, boss.transform.position);
		Assert.Empty(EngineHost.Errors);
	}

	/// <summary>The final level's parts for Boss4: the box menu, the grabbers that carry the boss, and "boss3", the
	/// path that goes on ("Continue") each time the boss is beaten.</summary>
	static linear_path FinalLevel(Game game)
	{
		Scenes.BoxMenu(game);
		Game.boxs = new int[12];
		Go("grabber_1", null, new Vector3(0, 8, 0));
		Go("grabber_2", null, new Vector3(3, 8, 0));
		Go("grabber_3", null, new Vector3(-3, 8, 0));
		GameObject ship = Go("boss3", null, new Vector3(0, 20, 0));
		ship.SetActive(false);
		var path = ship.AddComponent<linear_path>();
		path.is_on = false;
		path.paths = new[] { Go("p0", ship, Vector3.zero).AddComponent<linear_path_info>(), Go("p1", ship, new Vector3(10, 0, 0)).AddComponent<linear_path_info>(), Go("p2", ship, new Vector3(20, 0, 0)).AddComponent<linear_path_info>() };
		path.paths[1].pause = true;
		ship.SetActive(true);
		return path;
	}

	[Fact]
	public void J20_Boss4_TakesTheHeroAtTheCommand_FliesToItsGrabber_RevivesAndDecides_SecondDefeatEndsTheGame()
	{
		int progress = Game.level_in_progress;
		linear_path ship = null;
		LoadLevel(beforeStart: g => ship = FinalLevel(g));
		Command(hero.gameObject, "Boss4TakeControl", 0.2f);
		EngineHost.RunFor(0.5f);
		var boss = hero.GetComponent<Boss4>();
		Assert.True(boss);
		Assert.Equal(4, hero.player);
		Assert.Equal(4, Gui_BoxMenu.relay.box_menu_controller);
		Assert.Equal(13, hero.gameObject.layer);
		Assert.False(hero.GetComponentInChildren<PtitGars>());              // "Detach": the little guy leaves the boss
		EngineHost.RunFor(5f);                                               // after 3 s it flies, held at its grabber
		Assert.True(Vector3.Distance(hero.transform.position, new Vector3(0, 8, 0)) < 2, hero.transform.position.ToString());
		Assert.True(hero.berserker_effect.isPlaying);
		// Beaten once: it is carried on to the next grabber, revived at 55 %, and the level's path goes on.
		Command(hero.gameObject, "Kill", 0.1f);
		bool threw = false;
		for (int f = 0; f < 300 && !threw; f++)
		{
			Step();
			threw = Input_Relay.box[4] && Input_Relay.horizontal[4] == -0.05f && Game.box_current[0] == 6;
			if (f == 10)
			{
				Assert.True(hero.is_alive);
				Assert.Equal(hero.max_resist_point * 0.55f, hero.resist_point, 3);
				Assert.True(ship.is_on);
				Assert.True(Input_Relay.aspire[4]);
			}
		}
		Assert.True(threw);                                                  // no foe near: it throws a robox box up-left
		// Beaten with no grabber left: the end cutscene, then the credits.
		Command(hero.gameObject, "Kill", 0.1f);
		EngineHost.RunFor(2f);
		Assert.Equal(8, Game.level_in_progress);
		Assert.True(hero.transform.position.x > 500);
		EngineHost.Composer = null;
		EngineHost.RunFor(28f);
		Assert.Equal("generique", Load_Screen.current_load_level);
		Assert.Equal("LoadLevelScene", Application.loadedLevelName);
		Assert.Empty(EngineHost.Errors);
		Game.level_in_progress = progress;
	}

	[Fact]
	public void J20_BossTentacleHit_HitsWhatIsInItOnlyWhileOpenedByTrigger()
	{
		LoadLevel();
		GameObject tentacle = Go("tentacle", null, hero.transform.position);
		tentacle.transform.forward = Vector3.right;
		var box = tentacle.AddComponent<BoxCollider>();
		box.isTrigger = true;
		box.size = new Vector3(3, 3, 3);
		box.enabled = false;
		var hit = tentacle.AddComponent<BossTentacleHit>();
		hit.force = 10;
		hit.damage = 8;
		float life = hero.resist_point;
		Step(5);
		Assert.Equal(life, hero.resist_point);                              // closed: nothing
		Command(tentacle, "Trigger", 0.1f);
		Step(20);
		Assert.True(hero.resist_point < life);
		Assert.True(hero.rigidbody.velocity.x > 5, hero.rigidbody.velocity.ToString());
		EngineHost.RunFor(0.6f);
		Assert.False(box.enabled);                                          // shut again after half a second
		Assert.Empty(EngineHost.Errors);
	}
}
