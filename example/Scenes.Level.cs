// A level scene's content (scenes are not part of the sources): Main Camera, "Ent_Base" with Game and the prefabs
// that Game.Start, AddPlayer and Character_Control load, composed in code. "Atlas map" is one (Scenes.AtlasMapScene);
// the tests compose their levels with it (tests/Level.cs, LevelTest).
using System;
using UnityEngine;

/// <summary>
/// A level as a level scene and the game's prefabs hold it: Main Camera, "Ent_Base" (Game, Masks,
/// Input_Relay, listener, GUI roots, spawner), the "Prefabs/Player" and "Prefabs/Robox" prefabs and the
/// prefabs Game.Start and AddPlayer load. Layers: 0 scenery, 8 players, 9 enemies.
/// </summary>
public static class Level
{
	public const int PlayerLayer = 8, EnemyLayer = 9;

	/// <summary>The scene list (the example's and the tests'): 0 menu, 1..8 the levels in the world map's order
	/// (Game.level_int = loadedLevel - 1: 0..7), 9 "Atlas map" (level_int 8: no search, not kept as the last level
	/// played), then the battle maps, the load screen, the intro cinematic and the tutorial.</summary>
	public static readonly string[] SceneNames = { "menu", "centre des tris des ordures", "centre des tris des ordures partie 2", "labos poulpes partie 1", "labos poulpes partie 2", "cite poulpe partie 1", "cite poulpe partie 2", "prisons", "spatioport", "Atlas map", "battle", "battle_2", "LoadLevelScene", "cinematique_intro_", "salle d'entrainement" };

	static GameObject Go(string name, GameObject parent = null, params Type[] types)
	{
		var go = new GameObject(name);
		if (parent != null) go.transform.parent = parent.transform;
		foreach (Type t in types) go.AddComponent(t);
		return go;
	}

	static GameObject Prefab(string path, params Type[] types)
	{
		var go = new GameObject(path.Substring(path.LastIndexOf('/') + 1));
		go.SetActive(false);
		foreach (Type t in types) go.AddComponent(t);
		EngineHost.Register(path, go);
		return go;
	}

	/// <summary>Registers the prefabs that Game.Start, AddPlayer and Character_Control load.</summary>
	public static void Install()
	{
		Prefab("Prefabs/Sound", typeof(AudioSource), typeof(Sound));
		Character("Prefabs/Player", true);
		Character("Prefabs/Robox", false);
		Prefab("Prefabs/GUI/Timer", typeof(GUIText));
		Prefab("Prefabs/GUI/icon_stars", typeof(GUITexture));
		Prefab("Prefabs/GUI/icon_wanted", typeof(GUITexture));
		Prefab("Prefabs/GUI/icon_leg", typeof(GUITexture));
		Prefab("Prefabs/GUI/icon_number", typeof(GUIText));
		Prefab("Prefabs/GUI/icon_number_shadow", typeof(GUIText));
		Prefab("Prefabs/GUI/icon_codex", typeof(GUITexture));
		Prefab("Prefabs/GUI/Wait_For_Player", typeof(GUIText));
		Prefab("Prefabs/GUI/Result_Battle", typeof(GUIText));
		Prefab("Prefabs/GUI/Info", typeof(GUIText));
		Prefab("Prefabs/GUI/Follow_Crown", typeof(GUITexture), typeof(GUI_Follow));
		foreach (string box in new[] { "rock_box", "boing_box", "lumi_box", "glu_box", "boom_box", "mcfly_box", "rob_box", "death_box", "jute_box", "firefly", "beast_box", "aspi_box" })
			Prefab("Prefabs/GUI/icon_" + box, typeof(GUITexture));
		for (int i = 1; i <= 4; i++)
		{
			Prefab("Prefabs/GUI/Follow_P" + i, typeof(GUIText), typeof(GUI_Follow));
			Prefab("Prefabs/GUI/GUI_P" + i, typeof(GUIText));
			Prefab("Prefabs/GUI/Wait_P" + i, typeof(GUIText));
		}
		for (int team = 0; team < 3; team++)
		{
			Prefab("Prefabs/Effects/" + team + "/sweat", typeof(ParticleSystem));
			Prefab("Prefabs/" + team + "/Visor" + team, typeof(MeshRenderer));
		}
		Prefab("Prefabs/Effects/shield", typeof(MeshRenderer));
		foreach (string part in new[] { "Tod_body", "Tod_L", "Tod_R", "tod_ArmL", "tod_ArmR" })
			Prefab("Prefabs/Physics/" + part, typeof(Rigidbody), typeof(BoxCollider));
		Prefab("Prefabs/GUI/cheat_info", typeof(GUIText));
	}

	/// <summary>The hero (tod) or robox prefab: body, collider, Hit_Receiver to its Character_Control, camera focus,
	/// pivot with the animated model (skeleton, arms with their IK, light), the front/up triggers.</summary>
	static GameObject Character(string path, bool tod)
	{
		GameObject root = Prefab(path);
		root.tag = "Player";
		root.layer = PlayerLayer;
		root.AddComponent<Rigidbody>().mass = 1f;
		root.AddComponent<BoxCollider>().size = new Vector3(1f, 2f, 1f);
		var cc = root.AddComponent<Character_Control>();
		root.AddComponent<Hit_Receiver>().root_script = cc;
		root.AddComponent<Camera_Focus_2>();
		root.AddComponent<Dialog>().tod = tod;	// the speaker of its lines (J27); tod picks the hero's bubble
		Go("root_direction", root);
		GameObject pivot = Go("pivot", root);
		GameObject model = Go(tod ? "TOD" : "Robox", pivot, typeof(Animation));
		foreach (string clip in new[] { "idle", "run", "slide", "jump_A", "jump_B", "jump_C", "wall_run", "wall_jump", "attack_L_A", "attack_L_B", "attack_R_A", "attack_R_B", "kick", "head", "parry", "parry_idle", "hit", "dodge", "reception", "aspire", "aspire_B", "throw", "imbalance_air", "imbalance_ground", "imbalance_roll", "imbalance_scrape" })
			model.GetComponent<Animation>().AddClip(new AnimationClip(), clip);
		Go("Body", model, typeof(MeshRenderer));
		Go("Light", model, typeof(Light));
		GameObject pelvis = Go("Pelvis", model), spine = Go("Spine", pelvis);
		cc.arms = new Transform[2];
		cc.ik = new Ik_v2[2];
		string[] side = { "L", "R" };
		for (int i = 0; i < 2; i++)
		{
			GameObject elbow = Go("Elbow_" + side[i], Go("Shoulder_" + side[i], spine));
			GameObject hand = Go("Hand_" + side[i], elbow);
			hand.transform.localPosition = new Vector3(0f, -0.6f, 0f);
			Go("Arm_mesh", hand, typeof(MeshRenderer));
			var ik = hand.AddComponent<Ik_v2>();
			ik.parent_ = root.transform;
			ik.damping = 0.5f;
			ik.reference = Go("reference", hand).transform;
			ik.follow = Go("arm_target_" + side[i], root).transform;
			cc.arms[i] = hand.transform;
			cc.ik[i] = ik;
			Go("Foot_" + side[i], Go("Knee_" + side[i], Go("Hip_" + side[i], pelvis)));
		}
		cc.trigger_front = new Trigger_Listener[2];
		cc.trigger_up = new Trigger_Listener[2];
		cc.trigger_current_back = 1;
		for (int i = 0; i < 2; i++)
		{
			float x = i == 0 ? 1f : -1f;
			cc.trigger_front[i] = Trigger(root, "trigger_front_" + side[i], new Vector3(x, 0f, 0f));
			cc.trigger_up[i] = Trigger(root, "trigger_up_" + side[i], new Vector3(x, 1.5f, 0f));
		}
		if (tod)
		{
			GameObject gars = Go("PtitGars", pivot, typeof(Animation), typeof(PtitGars));
			Go("Body", gars, typeof(MeshRenderer));
			var gp = gars.GetComponent<PtitGars>();
			gp.phys = Go("phys", gars, typeof(Inertia_V4)).transform;
			gp.lookat = Go("lookat", gars).transform;
		}
		cc.aspire_effects = Go("aspire_effects", root, typeof(ParticleSystem), typeof(AudioSource)).GetComponent<ParticleSystem>();
		cc.berserker_effect = Go("berserker_effect", root, typeof(ParticleSystem), typeof(AudioSource)).GetComponent<ParticleSystem>();
		cc.robox_wind_effect = Go("robox_wind_effect", root, typeof(ParticleSystem)).GetComponent<ParticleSystem>();
		cc.sound = new AudioClip[30];
		for (int i = 0; i < cc.sound.Length; i++) cc.sound[i] = new AudioClip();
		cc.slid_sound = Go("slid_sound", root, typeof(AudioSource));
		cc.punch_thunder = cc.punch_thunder_impact = cc.effect_impact = cc.dodge_effect = cc.hit_effect = cc.parry_effect = Resources.Load("Prefabs/Effects/impact") as GameObject;
		return root;
	}

	static Trigger_Listener Trigger(GameObject root, string name, Vector3 at)
	{
		GameObject go = Go(name, root);
		go.layer = 2;
		go.transform.localPosition = at;
		var box = go.AddComponent<BoxCollider>();
		box.isTrigger = true;
		box.size = new Vector3(0.5f, 0.5f, 0.5f);
		return go.AddComponent<Trigger_Listener>();
	}

	/// <summary>Composes the level scene's objects (what a level scene holds). Returns Ent_Base's Game.</summary>
	public static Game Compose(bool battle = false)
	{
		GameObject cam = Go("Main Camera", null, typeof(Camera), typeof(AudioSource), typeof(Nav_Menu), typeof(Music));
		cam.tag = "MainCamera";
		cam.transform.position = new Vector3(0f, 2f, -35f);
		GameObject ent = new GameObject("Ent_Base");
		ent.SetActive(false);
		var masks = ent.AddComponent<Masks>();
		masks.mask = new LayerMask[12];
		for (int i = 0; i < masks.mask.Length; i++) masks.mask[i] = ~(1 << 2);
		// 7: what auto-aim looks for (enemies).
		masks.mask[6] = ~(1 << 2);
		masks.mask[7] = 1 << EnemyLayer;
		// 1: what enemies' shots and blows hit (not enemies); 2: what a parried shot hits (not players);
		// 5 (Masks.T.obstacle_all): what blocks a line of sight (scenery, not the bodies looked at).
		masks.mask[1] = ~((1 << 2) | (1 << EnemyLayer));
		masks.mask[2] = ~((1 << 2) | (1 << PlayerLayer));
		masks.mask[5] = ~((1 << 2) | (1 << PlayerLayer) | (1 << EnemyLayer));
		ent.AddComponent<Input_Relay>();
		var game = ent.AddComponent<Game>();
		game.battle = battle;
		game.sound_object = Resources.Load("Prefabs/Sound") as GameObject;
		game.codex_news_sound = new AudioClip();
		game.listener = Go("listener", ent).transform;
		game.sounds_ = new[] { Resources.Load("Prefabs/Effects/punch_sound") as GameObject };
		game.tod_audio = new AudioClip[37];
		for (int i = 0; i < 37; i++) game.tod_audio[i] = new AudioClip();
		game.tod_death_reply_number = new int[41];
		for (int i = 0; i < 41; i++) game.tod_death_reply_number[i] = -1;
		game.impacts = new GameObject[8];
		game.effects = new GameObject[8];
		for (int i = 0; i < 8; i++)
		{
			game.impacts[i] = Resources.Load("Prefabs/Effects/impact_" + i) as GameObject;
			game.effects[i] = Resources.Load("Prefabs/Effects/effect_" + i) as GameObject;
		}
		game.gui_info = Go("gui_info", ent);
		game.gui_menu = Go("gui_menu", ent);
		game.codex_news_text = Go("codex_news_text", ent, typeof(GUITexture)).GetComponent<GUITexture>();
		game.codex_news_empty = Go("codex_news_empty", ent, typeof(GUITexture)).GetComponent<GUITexture>();
		GameObject spawner = Go("spawner_0", null, typeof(MeshRenderer));
		spawner.tag = "spawner";
		spawner.transform.position = new Vector3(0f, 1f, 0f);
		game.spawner = new[] { spawner.transform };
		GameObject ground = Go("ground", null, typeof(BoxCollider));
		ground.transform.position = new Vector3(0f, -1f, 0f);
		ground.GetComponent<BoxCollider>().size = new Vector3(200f, 2f, 10f);
		ent.SetActive(true);
		return game;
	}

	/// <summary>A battle map's own parts (J15; call from beforeStart): the timer with its texture, the point text, the
	/// crown kept without a leader, robox hits that credit their source, the robox wait box prefab, and a second
	/// spawner; a wait box rests on each spawner, where players join.</summary>
	public static void Battle(Game game)
	{
		Prefab("Prefabs/GUI/Timer", typeof(GUIText), typeof(GUITexture));
		Prefab("Prefabs/Effects/1point", typeof(GUIText));
		Prefab("Prefabs/GUI/Follow_Crown", typeof(GUITexture), typeof(GUI_Follow)).GetComponent<GUI_Follow>().kill_without_target = false;
		((GameObject)Resources.Load("Prefabs/Robox")).GetComponent<Hit_Receiver>().give_point = true;
		GameObject wait = Prefab("Prefabs/Physics/Robox_wait_player", typeof(BoxCollider));
		wait.tag = "robox_wait";
		wait.AddComponent<Rigidbody>();
		GameObject spawner = Go("spawner_1", null, typeof(MeshRenderer));
		spawner.tag = "spawner";
		spawner.transform.position = new Vector3(8f, 1f, 0f);
		game.spawner = new[] { game.spawner[0], spawner.transform };
		foreach (Transform at in game.spawner) UnityEngine.Object.Instantiate(wait, at.position, at.rotation);
	}
}
