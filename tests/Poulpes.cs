// USE: Poulpes.Install() (from LoadLevel's beforeStart) registers the enemy prefabs; Poulpes.Spawn(path, at) places one in the level.
using UnityEngine;

/// <summary>
/// The enemies' prefabs as their prefab files hold them (J17-J19): a poulpe is a body on the enemy layer tagged
/// "poulpe" (rigidbody, collider, voice, PoulpeIA with its head "lookat", eyes and animated model, a Hit_Receiver
/// handing hits to PoulpeIA's object, where PoulpeIA adds its PoulpeHit) and its weapon; the lasers and bombs they
/// fire; the "Spawner poulpe" that spawners instantiate.
/// </summary>
public static class Poulpes
{
	public const string Gun = "Prefabs/Poulpes/Gun poulpe", Canon = "Prefabs/Poulpes/Canon poulpe", Truncheon = "Prefabs/Poulpes/Truncheon poulpe", Jetpack = "Prefabs/Poulpes/Jetpack poulpe";

	static GameObject Prefab(string path)
	{
		var go = new GameObject(path.Substring(path.LastIndexOf('/') + 1));
		go.SetActive(false);
		EngineHost.Register(path, go);
		return go;
	}

	static GameObject Child(GameObject parent, string name, Vector3 at)
	{
		var go = new GameObject(name);
		go.transform.parent = parent.transform;
		go.transform.localPosition = at;
		return go;
	}

	static AudioClip[] Clips(int n)
	{
		var clips = new AudioClip[n];
		for (int i = 0; i < n; i++) clips[i] = new AudioClip();
		return clips;
	}

	/// <summary>Registers the poulpes, their shots and the spawner prefab (call from LoadLevel's beforeStart).</summary>
	public static void Install(Game game)
	{
		GameObject laser = Prefab("Prefabs/Effects/Lazer_poulpe");
		laser.AddComponent<Laser>().sound = Clips(4);
		GameObject turret_laser = Prefab("Prefabs/Effects/Lazer_turret");
		var tl = turret_laser.AddComponent<Laser>();
		tl.sound = Clips(4);
		tl.turrent = true;
		Prefab("Prefabs/Effects/Lazer_Tourelle").AddComponent<Laser>().sound = Clips(4);
		Prefab("Prefabs/Effects/bomb_poulpe").AddComponent<Bomb_poulpe>();
		Prefab("Prefabs/Effects/Tube_effect").AddComponent<ParticleSystem>();
		var talk = Prefab("Prefabs/Poulpes/poulpe_dialogs").AddComponent<Dialog_Pack>();
		talk.dialog_pack = new VarDialogPack[7];	// idle, noise, alert, search, flashed, taunt, suspect: lines left out
		for (int i = 0; i < 7; i++) talk.dialog_pack[i] = new VarDialogPack { title = "", dialog_list = new VarDialog[0] };
		GameObject spawner = Prefab("Prefabs/Poulpes/Spawner poulpe");
		spawner.AddComponent<MeshRenderer>();
		spawner.AddComponent<Spawner_Poulpe>();

		Poulpe(Gun).AddComponent<Gun_Poulpe>().laser = laser;
		GameObject canon = Poulpe(Canon);
		var cp = canon.AddComponent<Canon_Poulpe>();
		cp.bomb = Resources.Load("Prefabs/Effects/bomb_poulpe") as GameObject;
		cp.canons = Child(canon, "canon", new Vector3(0f, 0.5f, 0f)).transform;
		GameObject shield = Child(canon, "shield", new Vector3(-0.8f, 0f, 0f));
		shield.layer = Level.EnemyLayer;
		cp.shield_collid = shield.AddComponent<BoxCollider>();
		Poulpe(Truncheon).AddComponent<Truncheon_Poulpe>().sound = new AudioClip();
		GameObject jet = Poulpe(Jetpack);
		var jp = jet.AddComponent<poulpe_jetpack>();
		jp.damping = new Vector2(0.1f, 0.1f);
		jp.trigger_down = Child(jet, "trigger_down", new Vector3(0f, -0.5f, 0f)).AddComponent<Trigger_Listener>();
		jp.trigger_down.gameObject.AddComponent<BoxCollider>().isTrigger = true;
		jp.jetpack_effect = Child(jet, "jet", Vector3.zero).AddComponent<ParticleSystem>();
	}

	/// <summary>A poulpe's body, brain and hit receiver (its weapon is added by the caller).</summary>
	static GameObject Poulpe(string path)
	{
		GameObject root = Prefab(path);
		root.tag = "poulpe";
		root.layer = Level.EnemyLayer;
		root.AddComponent<Rigidbody>();
		var box = root.AddComponent<BoxCollider>();
		box.size = Vector3.one;
		root.AddComponent<AudioSource>();
		var ia = root.AddComponent<PoulpeIA>();
		root.AddComponent<Hit_Receiver>().root_script = ia;
		ia.dialog_pack = Resources.Load("Prefabs/Poulpes/poulpe_dialogs") as GameObject;
		ia.lookat = Child(root, "lookat", new Vector3(0f, 0.45f, 0f)).transform;
		ia.eyes_point = Child(ia.lookat.gameObject, "eyes", Vector3.zero).transform;
		ia.anime_model = Child(root, "model", Vector3.zero);
		var anim = ia.anime_model.AddComponent<Animation>();
		foreach (string clip in new[] { "idle", "air", "imbalance", "roll", "hit", "parry", "active_parry", "wakeup", "reception", "fire", "blunt", "charge", "active_hit", "sleep", "flashed", "fall_ridiculous" })
			anim.AddClip(new AnimationClip(), clip);
		ia.anime_ground = "idle";
		ia.anime_air = "air";
		ia.anime_ground_imbalance = ia.anime_air_imbalance = "imbalance";
		ia.anime_ground_movement = "roll";
		ia.anime_hit = "hit";
		ia.anime_parry = "parry";
		ia.anime_active_parry = "active_parry";
		ia.anime_wakeup = "wakeup";
		ia.anime_reception = "reception";
		ia.anime_fire = "fire";
		ia.anime_blunt = "blunt";
		ia.anime_charge = "charge";
		ia.anime_active_hit = "active_hit";
		ia.anime_sleep = "sleep";
		ia.hit_effect = ia.parry_effect = Resources.Load("Prefabs/Effects/poulpe_impact") as GameObject;
		var cry = Child(root, "cry", Vector3.zero).AddComponent<Sound_Pack>();
		cry.audio_pack = Clips(2);
		ia.sound_pack_cry = ia.sound_pack_dead = cry;
		return root;
	}

	/// <summary>Places a poulpe standing on the level's ground (its pivot is the body's centre) at x.</summary>
	public static PoulpeIA Spawn(string path, float x, float y = 0.5f)
	{
		return ((GameObject)Object.Instantiate(Resources.Load(path), new Vector3(x, y, 0f), Quaternion.identity)).GetComponent<PoulpeIA>();
	}
}
