using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>J15: the multiplayer menu (example's Scenes.MultiMenu(), opened by the menu's Multiplayer button) chooses
/// a mode and loads a battle map (tests/Level.cs, Level.Battle); players join on the spawners' wait boxes, deaths and
/// the mode's objects give points, the round ends on the winner or a draw.</summary>
public class J15_Battle : LevelTest
{
	/// <summary>A battle map in `mode`; with `players`, that many players join by their attack keys.</summary>
	Game Battle(BattleMode mode, int players, System.Action<Game> before = null)
	{
		Game.battle_mode = mode;
		LoadLevel(10, true, g => { Level.Battle(g); before?.Invoke(g); });
		Join(players);
		return game;
	}

	void Join(int players)
	{
		string[] keys = { "x", "n" };
		for (int i = 0; i < players; i++) PlayerPrefs.SetInt("key_attack_p" + i, (int)System.Enum.Parse(typeof(KeyCode), keys[i].ToUpper()));
		game.RoboxWaitInputUpdate();
		EngineHost.RunFor(2f);
		for (int i = 0; i < players; i++) EngineHost.Hold(keys[i], true);
		Step(30);
		for (int i = 0; i < players; i++) EngineHost.Hold(keys[i], false);
		EngineHost.RunFor(1f);
	}

	Character_Control Cc(int player) { return game.players[player].GetComponent<Character_Control>(); }

	/// <summary>Player `victim` dies after a hit from `source` (-1: nobody).</summary>
	void Kill(int victim, int source)
	{
		if (source != -1) game.players[victim].GetComponent<Hit_Receiver>().LastHit(source);
		Cc(victim).Hurt(10000f);
		Step(2);
	}

	/// <summary>Runs past the 180 s round (time sped up: the round's end only reads the clock).</summary>
	static void EndRound()
	{
		Time.timeScale = 60f;
		Time.fixedDeltaTime = 0.5f;
		EngineHost.RunFor(3.1f);
	}

	/// <summary>A boxball hoop at x -6 (its spawner at x 4) launching balls (Rigidbody, PhysHit, BoxBall) every
	/// second while none is in play.</summary>
	static BoxBall_basket Basket()
	{
		GameObject ball = Template("BoxBall");
		ball.AddComponent<Rigidbody>().useGravity = false;
		ball.AddComponent<SphereCollider>();
		ball.AddComponent<MeshRenderer>();
		ball.AddComponent<PhysHit>();
		ball.AddComponent<BoxBall>();
		var go = new GameObject("basket");
		go.transform.position = new Vector3(-6f, 3f, 0f);
		go.AddComponent<BoxCollider>().isTrigger = true;
		go.AddComponent<MeshRenderer>();
		go.AddComponent<AudioSource>();
		var basket = go.AddComponent<BoxBall_basket>();
		basket.BoxBall = EngineHost.MakeAsset(ball);
		basket.spawner = new GameObject("ball_spawner", typeof(MeshRenderer));
		basket.spawner.transform.position = new Vector3(4f, 3f, 0f);
		basket.particle_effect = Child(go, "effect").AddComponent<ParticleSystem>();
		basket.display = new Renderer[] { Child(go, "display").AddComponent<MeshRenderer>() };
		return basket;
	}

	[Fact]
	public void J15_Multiplayer_menu_starts_a_boxball_round_where_hits_and_baskets_score()
	{
		Game.battle_mode = BattleMode.battle;
		Game.current_players_cc = null;
		Scenes.Install();
		System.Action<string> scenes = EngineHost.Composer;
		EngineHost.Composer = name => { scenes(name); if (name == "battle") Basket(); };	// the example's scenes; this map holds a hoop
		Application.LoadLevel("menu");
		for (int i = 0; i < 2; i++) { Step(5); EngineHost.Key("space"); }	// skips the splash screens
		Step(30);
		EngineHost.Click(640f, 298f);	// the menu's Multiplayer button
		Step(70);
		ClickOn("Box-Ball");
		ClickOn("Lancer la partie !");
		Step(3);
		Assert.Equal("battle", Application.loadedLevelName);
		Assert.Equal(BattleMode.boxball, Game.battle_mode);
		game = Game.relay;

		Join(1);
		GameObject ball = GameObject.Find("BoxBall(Clone)");
		var receiver = ball.GetComponent<Hit_Receiver>();
		receiver.LastHit(0);
		Assert.Equal("hit", receiver.Hit(false, new Vector3(-40f, 0f, 0f), ball.transform.position, game.players[0]));
		Step(10);
		Assert.Equal(5, game.player_scores[0]);
		ball.rigidbody.velocity = new Vector3(-10f, 0f, 0f);
		EngineHost.RunFor(1.5f);
		Assert.Equal(105, game.player_scores[0]);
		Assert.Contains("105 pts", EngineHost.Drawn);

		EndRound();
		Assert.Contains("Le joueur 1 gagne !", EngineHost.Drawn);
		Assert.Equal(1, PlayerPrefs.GetInt("game_progression"));
		Assert.Equal(0f, Time.timeScale);
		Assert.Empty(EngineHost.Errors);
	}

	[Theory]
	[InlineData(0, false)]
	[InlineData(2, true)]
	public void J15_A_map_opens_with_enough_games_played(int games, bool opens)
	{
		PlayerPrefs.SetInt("game_progression", games);
		EngineHost.Scenes = Level.SceneNames;
		GameObject cam = new GameObject("Main Camera", typeof(Camera), typeof(Nav_Menu));
		cam.tag = "MainCamera";
		Object.Instantiate(EngineHost.MakeAsset(Scenes.MultiMenu()));
		Step(70);
		ClickOn("Entrepôt");
		Assert.Equal(!opens, EngineHost.Drawn.Contains("Faites 2 partie(s) de plus."));
		ClickOn(opens ? "Lancer la partie !" : "Faites 2 partie(s) de plus.");
		Step(1);
		Assert.Equal(opens ? "battle_2" : "", Application.loadedLevelName);
	}

	[Fact]
	public void J15_Deaths_in_battle_give_or_cost_100_and_a_tied_round_is_a_draw()
	{
		Battle(BattleMode.battle, 2);
		Kill(1, 0);
		Assert.Equal(new[] { 100, 0 }, game.player_scores.Take(2));
		var crown = GameObject.Find("Follow_Crown(Clone)").GetComponent<GUI_Follow>();
		Assert.Equal(game.players[0].transform, crown.target);
		Kill(0, -1);
		Assert.Equal(new[] { 0, 0 }, game.player_scores.Take(2));
		Assert.Null(crown.target);
		EndRound();
		Assert.Contains("Match nul !", EngineHost.Drawn);
		Assert.Empty(EngineHost.Errors);
	}

	[Fact]
	public void J15_Survival_brings_waves_costs_3_a_death_and_is_lost_on_time()
	{
		Battle(BattleMode.survival, 1);
		Assert.Contains("Préparez-vous à la Vague 1 !", EngineHost.Drawn);
		game.player_scores[0] = 2;
		Kill(0, -1);
		Assert.Equal(0, game.player_scores[0]);
		EngineHost.RunFor(6f);
		new GameObject("poulpe").tag = "poulpe";
		EndRound();
		Assert.Contains("Temps écoulé ! Vous avez perdu à la vague 1 !", EngineHost.Drawn);
		Assert.Empty(EngineHost.Errors);
	}

	static GameObject ModeObject(string name, bool must_be, BattleMode mode)
	{
		var b = new GameObject(name).AddComponent<Battle_Object>();
		b.must_be = must_be;
		b.battle_mode = mode;
		return b.gameObject;
	}

	[Fact]
	public void J15_Zone_scores_on_the_hover_box_and_battle_legs_and_keeps_its_own_objects()
	{
		GameObject[] kept = null, removed = null;
		Battle(BattleMode.zone, 2, g =>
		{
			// The hover box (its balance point on layer 12, which meets players and their trigger listeners) and its spawner.
			GameObject hover = Template("McFly_box");
			hover.AddComponent<Rigidbody>().useGravity = false;
			hover.AddComponent<BoxCollider>();
			GameObject point = Child(hover, "balance_point");
			point.layer = 12;
			point.AddComponent<SphereCollider>().isTrigger = true;
			var balance = point.AddComponent<Balance_Point>();
			balance.root_rigidbody = hover.rigidbody;
			balance.battle_zone = true;
			var spawner = new GameObject("Mcfly_spawner").AddComponent<Mcfly_spawner>();
			spawner.transform.position = new Vector3(-10f, 3f, 0f);
			spawner.Mcfly = EngineHost.MakeAsset(hover);
			spawner.random_force = 0f;
			Physics.IgnoreLayerCollision(12, 0);
			kept = new[] { ModeObject("zone_only", true, BattleMode.zone), ModeObject("not_battle", false, BattleMode.battle) };
			removed = new[] { ModeObject("battle_only", true, BattleMode.battle), ModeObject("not_zone", false, BattleMode.zone) };
		});
		Assert.All(kept, o => Assert.True(o));
		Assert.All(removed, o => Assert.False(o));
		var condition = new GameObject("condition").AddComponent<Condition_battle_mode>();
		condition.battle_mode = BattleMode.zone;
		Assert.True(Game.ConditionTest(new[] { condition.gameObject }));
		condition.battle_mode = BattleMode.boxball;
		Assert.False(Game.ConditionTest(new[] { condition.gameObject }));

		// Standing on the hover box that the spawner launched: a point a second.
		EngineHost.RunFor(2f);
		GameObject box = GameObject.Find("McFly_box(Clone)");
		var listener = new GameObject("listener", typeof(BoxCollider));   // a trigger listener's box (layer 2) is no player
		listener.layer = 2;
		listener.collider.isTrigger = true;
		listener.transform.position = box.transform.position;
		Step(3);
		Object.Destroy(listener);
		game.players[0].transform.position = box.transform.position + new Vector3(0f, 1.5f, 0f);
		EngineHost.RunFor(2.5f);
		Assert.InRange(game.player_scores[0], 2, 3);

		// A leg lying on player 2 goes to it after a second, for one point.
		GameObject leg = new GameObject("leg", typeof(Rigidbody));
		leg.rigidbody.useGravity = false;
		leg.transform.position = game.players[1].transform.position;
		game.players[1].rigidbody.isKinematic = true;
		GameObject jambe = Child(leg, "battle_jambe");
		jambe.transform.localPosition = Vector3.zero;
		jambe.AddComponent<SphereCollider>().isTrigger = true;
		jambe.AddComponent<Battle_Jambe>();
		EngineHost.RunFor(1.5f);
		Assert.Equal(1, game.player_scores[1]);
		Assert.False(leg);
		Assert.Empty(EngineHost.Errors);
	}
}
