/*
 * Runs one level or battle scene as a MonoBehaviour. Start publishes the instance in the static
 * relay, restores box counts, spawns player 0 or sets up the chosen battle mode, loads box
 * prefabs, turns impact and effect prefabs into reusable scene instances, and builds the HUD
 * icons. Each Update moves the camera toward the focus and position requests that other objects
 * send through CameraFocus and CameraPosition between 0.1 s ticks, removes Roboxes left far behind
 * player 0, recounts players every 0.5 s, runs the active battle mode and polls join inputs every
 * 0.2 s. Save progress (legs in cadeaux, search levels, uniq keys, chrono times) lives in static
 * fields that survive scene loads, and SaveGame writes it to PlayerPrefs under keys that start
 * with "save" plus current_save. Announcements go into a queue that a single ReadAnnouncement
 * coroutine shows one at a time.
 */
using System;
using Boo.Lang.Runtime;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

[Serializable]
public partial class Game : MonoBehaviour
{
	/// <summary>
	/// Only read in Update: while it is 0, the camera follows camera_point, zooms and shakes; any
	/// other value skips all three.
	/// </summary>
	private float manualcamera_speed;

	/// <summary>
	/// Loop counter kept as a field and reused by most instance methods, so a loop's value does not
	/// survive a call into another method that loops.
	/// </summary>
	private int i;

	/// <summary>
	/// Start sets this back to true on every scene load.
	/// </summary>
	public static bool optimised_mod = true;

	/// <summary>
	/// Start sets it to Time.fixedDeltaTime / 0.02, e.g. 1 at a 0.02 s physics step and 2 at 0.04
	/// s; the initial 2 only lasts until the first Start.
	/// </summary>
	public static float fixed_update_scale = 2f;

	public GameObject sound_object;

	/// <summary>
	/// Filled at Start with every object tagged "spawner".
	/// </summary>
	[NonSerialized]
	public static GameObject[] spawners;

	/// <summary>
	/// The Game of the loaded scene, set first thing in Start; PlayEffect and other static helpers
	/// go through it, so they work only after that Start.
	/// </summary>
	[NonSerialized]
	public static Game relay;

	/// <summary>
	/// When false, SaveGame skips legs and search levels but still writes the level, uniq keys,
	/// boxes, times and reply counters.
	/// </summary>
	public bool can_save = true;

	/// <summary>
	/// Chooses the battle branch in Start and Update; outside battle, slot 0 is the story player
	/// and the camera frames it.
	/// </summary>
	public bool battle;

	/// <summary>
	/// Outside battle, player 0 appears at spawner[current_spawner]; Start hides the renderer of
	/// every spawner.
	/// </summary>
	public Transform[] spawner;

	/// <summary>
	/// Four slots, recreated empty at Start. Outside battle slot 0 holds the "Prefabs/Player"
	/// instance and slots 1–3 hold Roboxes; in battle every slot is a Robox.
	/// </summary>
	public GameObject[] players;

	/// <summary>
	/// Count of filled players slots, recomputed only on the 0.5 s tick, so it can lag a join or a
	/// death by up to half a second.
	/// </summary>
	private int players_number;

	/// <summary>
	/// Character_Control of each slot. Static and created only when null, so the array outlives
	/// scene loads and its entries are replaced as players are added.
	/// </summary>
	[NonSerialized]
	public static Character_Control[] current_players_cc;

	/// <summary>
	/// Noise forwards every noise to each entry; VanishPoulpe calls Vanish on the head until the
	/// list is empty.
	/// </summary>
	[HideInInspector]
	public List<PoulpeIA> poulpe_list = new List<PoulpeIA>();

	/// <summary>
	/// Three slots by default.
	/// </summary>
	public Team[] team = new Team[3];

	[HideInInspector]
	public GameObject[] create_box;

	private float robox_add_timer;

	[HideInInspector]
	public float dialog_density;

	public int[] edit_boxs;

	[NonSerialized]
	public static int[] box_current = new int[4];

	/// <summary>
	/// Count per box type, 12 entries; Start reallocates it when it is missing or shorter than 12,
	/// and SaveGame writes each entry as "_b" plus its index.
	/// </summary>
	[NonSerialized]
	public static int[] boxs;

	/// <summary>
	/// Copy of boxs taken at Start so ReloadBoxs can put back the counts the scene began with.
	/// </summary>
	[NonSerialized]
	public static int[] start_boxs;

	/// <summary>
	/// Four entries, all -1 when created; Start creates it when null and always resets it in
	/// battle.
	/// </summary>
	[NonSerialized]
	public static int[] robox_box;

	/// <summary>
	/// DisableCheat resets this and the three flags below it.
	/// </summary>
	[NonSerialized]
	public static bool[] box_cheat = new bool[12];

	[NonSerialized]
	public static bool god_tod;

	[NonSerialized]
	public static bool god_poulpe;

	[NonSerialized]
	public static bool infinite_waves;

	/// <summary>
	/// Index into spawner used for player 0 at Start.
	/// </summary>
	[NonSerialized]
	public static int current_spawner;

	[NonSerialized]
	public static bool moss;

	[NonSerialized]
	public static int moss_lod_mode;

	/// <summary>
	/// Save slot number built into every per-save PlayerPrefs key, e.g. slot 1 gives "save1_lvl".
	/// </summary>
	[NonSerialized]
	public static int current_save;

	[NonSerialized]
	public static float music_combat_time;

	[NonSerialized]
	public static float music_boss_time;

	/// <summary>
	/// Slot i may join through RoboxWaitInputTest only once Time.time has passed respawn_time[i].
	/// </summary>
	[HideInInspector]
	public float[] respawn_time = new float[] { 2.1f, 2.2f, 2.3f, 2.4f };

	[NonSerialized]
	public static float voice_volume = 0.2f;

	[NonSerialized]
	public static float music_volume = 0.2f;

	public Transform listener;

	/// <summary>
	/// Mirror of the current level's entry in search_levels, refreshed by SearchLevel.
	/// </summary>
	[NonSerialized]
	public static float search_level;

	/// <summary>
	/// One value per level index 0–7, kept within 0..5 by SearchLevel; its integer part is how many
	/// of the five star icons are lit.
	/// </summary>
	[NonSerialized]
	public static float[] search_levels = new float[8];

	private GameObject[] gui_stars;

	private GameObject gui_wanted;

	public Color gui_stars_color_enable;

	public Color gui_stars_color_disable;

	private GameObject icon_leg;

	private GameObject icon_leg_number;

	/// <summary>
	/// Leg count on the HUD: cadeaux minus the legs whose icons are still flying.
	/// </summary>
	private int icon_leg_current_number = -1;

	private GUIText gui_timer;

	/// <summary>
	/// Time.time at Start, or at ChronoMode when that starts the clock; the chrono display and
	/// SaveTime both measure from it.
	/// </summary>
	private float start_time;

	/// <summary>
	/// First, second and third place times per level index 0–6. SaveTime inserts a faster run and
	/// shifts slower ones down, e.g. with 65/90/130 a 70 s run leaves 65/70/90.
	/// </summary>
	[NonSerialized]
	public static float[] time_first = new float[] { 65f, 65f, 100f, 120f, 120f, 185f, 125f };

	[NonSerialized]
	public static float[] time_second = new float[] { 90f, 90f, 115f, 155f, 140f, 230f, 185f };

	[NonSerialized]
	public static float[] time_third = new float[] { 130f, 130f, 150f, 220f, 180f, 300f, 260f };

	/// <summary>
	/// -1 means no run has been recorded for that level yet.
	/// </summary>
	[NonSerialized]
	public static float[] time_best = new float[] { -1f, -1f, -1f, -1f, -1f, -1f, -1f };

	[NonSerialized]
	public static float[] time_last = new float[] { -1f, -1f, -1f, -1f, -1f, -1f, -1f };

	[NonSerialized]
	public static bool moss_initialize;

	[NonSerialized]
	public static bool music_initialize;

	/// <summary>
	/// Legs owned in the current save. NewLeg and GotLeg add to it, LegChecker recounts it from
	/// uniq, and UnlockCheat compares it with cheat_legneeded.
	/// </summary>
	[NonSerialized]
	public static int cadeaux;

	/// <summary>
	/// Highest level reached in the save. Start raises it to at least 7 on build index 8, and
	/// chrono_box is shown only when it is at or above the loaded build index.
	/// </summary>
	[NonSerialized]
	public static int level_in_progress = 2;

	/// <summary>
	/// Last level_int started; Start leaves it unchanged when level_int is 8.
	/// </summary>
	[NonSerialized]
	public static int level_last = -1;

	[NonSerialized]
	public static float music_time;

	[NonSerialized]
	public static AudioClip last_music;

	[NonSerialized]
	public static GameObject music_source;

	[NonSerialized]
	public static float lod_quality;

	[HideInInspector]
	public GameObject current_dialog;

	private GameObject[] checkpoint;

	private float fixed_kill_time;

	private int current_off_player = 1;

	/// <summary>
	/// Countdown for Robox slots 1–3, indexed by slot minus one; Update lowers it while the Robox
	/// is far from player 0 and puts it back to 10 when it is close.
	/// </summary>
	private float[] player_off_timer = new float[] { 10f, 10f, 10f };

	private Transform cutscene_target;

	private float cutscene_time = -1f;

	private float cutscene_zoom;

	private float cutscene_rotation;

	private Vector3 cutscene_rotate;

	public Color[] skins;

	/// <summary>
	/// Keys of one-off events in the save, in the order they were added; SaveUniqs joins them for
	/// PlayerPrefs and LegChecker recounts legs from them.
	/// </summary>
	[NonSerialized]
	public static string[] uniq;

	/// <summary>
	/// Time of the next 0.5 s tick in Update; starting at -5 makes the first Update run it.
	/// </summary>
	private float fixed_time = -5f;

	public GameObject robox_off_effect;

	public GameObject gui_menu;

	public GameObject gui_info;

	public GameObject chrono_box;

	[HideInInspector]
	public GameObject robox_0;

	public Texture2D[] robox_skin;

	private Camera camera_main;

	private Transform camera_main_transform;

	private Vector3 camera_point;

	private Vector3 camera_point_current;

	/// <summary>
	/// Number of CameraPosition calls averaged into camera_point_current since the last camera
	/// tick.
	/// </summary>
	private float camera_point_number;

	/// <summary>
	/// Current zoom request applied to the camera's z every frame; -999 stands for no request.
	/// </summary>
	private float camera_z_force = -999f;

	/// <summary>
	/// Largest CameraFocus value since the last camera tick; -999 until one arrives.
	/// </summary>
	private float camera_z_force_current = -999f;

	/// <summary>
	/// Multiplier on how fast z follows camera_z_force; it eases toward 20 in story, 50 in battle,
	/// or 100 times a focus point's or cutscene's zoom force.
	/// </summary>
	private float camera_zoom_force = 100f;

	private float camera_cut_scene_transition;

	/// <summary>
	/// While Time.time is before this, the camera tick is skipped and the cutscene fields below
	/// steer the camera.
	/// </summary>
	[HideInInspector]
	public float camera_cutscene_freeze_time = -1f;

	[HideInInspector]
	public Transform camera_cutscene_position;

	[HideInInspector]
	public Vector3 camera_cutscene_position_add;

	[HideInInspector]
	public float camera_cutscene_z_scale;

	[HideInInspector]
	public Transform camera_cutscene_lookat;

	[HideInInspector]
	public float camera_cutscene_zoom_force;

	[HideInInspector]
	public Vector3 camera_cutscene_start_lookat;

	public float camera_shake_force;

	public float camera_shake_time;

	/// <summary>
	/// Seconds between two random shake offsets.
	/// </summary>
	private float camera_shake_frequency = 0.1f;

	private float camera_shake_frequency_time;

	private float camera_shake_current_force;

	/// <summary>
	/// Time of the next 0.1 s camera tick in Update.
	/// </summary>
	private float camera_fixedtime = -5f;

	/// <summary>
	/// Passed to Clamp as the lower bound, so -35 is the farthest back the camera can go and
	/// camera_min_z, -5, the closest.
	/// </summary>
	private float camera_max_z = -35f;

	private float camera_min_z = -5f;

	/// <summary>
	/// Start copies these into the camera range when battle is set.
	/// </summary>
	public float battle_camera_min_z = -70f;

	public float battle_camera_max_z = -200f;

	private Transform camera_focus_point;

	private float camera_focus_position_transition;

	private float camera_focus_move;

	private Vector3 camera_focus_current_position;

	public Vector3 camera_start_position;

	public float camera_start_focus;

	/// <summary>
	/// Half-size of the square around player 0 kept in view. Each camera tick eases the current
	/// scale 10% toward it and then sets it back to 15, so a larger value must be set again before
	/// every tick to last.
	/// </summary>
	[HideInInspector]
	public float tod_focus_scale = 15f;

	/// <summary>
	/// Eased copy of tod_focus_scale that the framing uses.
	/// </summary>
	private float tod_current_focus_scale = 15f;

	private Vector3 current_tod_velocity;

	/// <summary>
	/// Until this time the camera tick stops framing player 0.
	/// </summary>
	[HideInInspector]
	public float freeze_tod_focus;

	private Vector3 vector3buffer;

	private Vector3 vector3zero = new Vector3(0f, 0f, 0f);

	private Vector3 current_tod_position;

	private Vector3 velo4tod;

	private Vector3 camera_cutscene_current_position;

	private Vector3 camera_cutscene_z;

	private float cam_for_delta_t;

	private float camera_speed;

	private Vector3 manual_direction;

	/// <summary>
	/// When aply_time_scale is set, the next 0.5 s tick applies TS as Time.timeScale and, if fix is
	/// non-zero, fix as Time.fixedDeltaTime, then clears the flag.
	/// </summary>
	public float TS;

	public float fix;

	public bool aply_time_scale;

	/// <summary>
	/// Chooses which of Battle, Survival, BoxBall or Zone Update runs; static, so it keeps its
	/// value across scene loads.
	/// </summary>
	[NonSerialized]
	public static BattleMode battle_mode;

	public BattleMode battle_mode_;

	/// <summary>
	/// In battle, true until enough players have joined: two for battle and zone, one for survival
	/// and boxball.
	/// </summary>
	private bool wait_for_player = true;

	/// <summary>
	/// Points per slot, shown by Score and changed by GetPoint.
	/// </summary>
	[HideInInspector]
	public int[] player_scores;

	[HideInInspector]
	public GameObject point;

	/// <summary>
	/// End of the current round or survival wave; while a survival wave is pending it is the time
	/// the next wave starts.
	/// </summary>
	private float battle_Time = -1f;

	/// <summary>
	/// Zero-based survival wave index; -1 before the first, so the first increment gives 0.
	/// </summary>
	private int battle_wave = -1;

	/// <summary>
	/// Length in seconds of a battle, boxball or zone round.
	/// </summary>
	private float round_time = 180f;

	/// <summary>
	/// True during the 6 s countdown before a survival wave spawns.
	/// </summary>
	private bool wait_for_next_wave;

	private GameObject gui_wait_for_player;

	private GUIText[] score_player;

	private GameObject[] wait_player;

	/// <summary>
	/// Slot with a strictly higher score than every other after Score, or -1 on a tie.
	/// </summary>
	private int best_player = -1;

	private GUI_Follow crown;

	private int best_score;

	private bool test_uniq_result;

	private Collider[] current_physic;

	public GameObject[] impacts;

	private Vector3 impact_direction;

	private particles_systeme_force[] particle_force;

	private int impact_type;

	private GameObject current_impact;

	public GameObject[] effects;

	public GameObject[] sounds_;

	private Noise_class current_noise;

	private GameObject[] listeners;

	[HideInInspector]
	public bool mode_chrono;

	private int level_int;

	private int search_level_int;

	private int last_search_level_int;

	[NonSerialized]
	public static bool codex_news;

	public GUITexture codex_news_text;

	public GUITexture codex_news_empty;

	public AudioClip codex_news_sound;

	private GameObject icon_codex;

	/// <summary>
	/// Viewport corners, one per slot, that GetPoint sends point popups to.
	/// </summary>
	private Vector3[] player_icon_position = new Vector3[]
	{
		new Vector3(0.1f, 0.9f, 0f),
		new Vector3(0.9f, 0.9f, 0f),
		new Vector3(0.1f, 0.1f, 0f),
		new Vector3(0.9f, 0.1f, 0f)
	};

	private int timer_min;

	private int timer_sec;

	private int timer_ten;

	private float chrono_scale;

	/// <summary>
	/// Next time Battle and Zone tell every spawner to run RandomSpawn.
	/// </summary>
	public float random_fixed_time;

	/// <summary>
	/// Next time RoboxWaitInputTest polls join inputs.
	/// </summary>
	private float robox_test_fixed_time;

	/// <summary>
	/// Attack and jump keys per slot, filled by RoboxWaitInputUpdate; a slot with no saved binding
	/// keeps KeyCode.None, which never reads as held.
	/// </summary>
	private KeyCode[] robox_test_input_attack;

	private KeyCode[] robox_test_input_jump;

	/// <summary>
	/// Lets slot 0 also join as a Robox (robox_0) outside battle, and lets RoboxWaitInputTest check
	/// all four slots.
	/// </summary>
	[HideInInspector]
	public bool robox_p1_can_spawn;

	private GameObject robox_player;

	private GameObject[] current_robox_wait;

	private int y;

	private float robox_distance;

	private float min_distance = 9999f;

	private int closer_robox = -1;

	private float max_distance = -9999f;

	/// <summary>
	/// Parallel to cheat_legneeded, 13 entries each: cheat_uniq[k] is saved once cadeaux reaches
	/// cheat_legneeded[k].
	/// </summary>
	private string[] cheat_uniq = new string[] { "#_C0", "#_C2", "#_C8", "#_C3", "#_C1", "#_C11", "#_C10", "#_C5", "#_C7", "#_C4", "#_C9", "#_Chard", "#_Cgod" };

	private int[] cheat_legneeded = new int[] { 105, 108, 111, 114, 117, 120, 123, 126, 129, 132, 135, 140, 150 };

	public string[] tod_leg_reply;

	/// <summary>
	/// Index of the next "{$LEG n}" line; NewLeg increments it after every leg, even once the lines
	/// run out.
	/// </summary>
	[NonSerialized]
	public static int tod_reply_number;

	/// <summary>
	/// Legs awarded whose icons have not yet flown to the counter; UpdateLegGUI subtracts them so
	/// the shown total rises one icon at a time.
	/// </summary>
	[NonSerialized]
	public static int leg_transition_number;

	public AudioClip[] tod_audio;

	public string[] tod_death_reply;

	/// <summary>
	/// TodDeathReply reads the first 41 entries and plays "{$DEATHi}" for each i whose entry equals
	/// tod_death_number - 1.
	/// </summary>
	public int[] tod_death_reply_number;

	[NonSerialized]
	public static int tod_death_number;

	/// <summary>
	/// Queue of messages, shown oldest first by ReadAnnouncement.
	/// </summary>
	[NonSerialized]
	public static List<string> announcement;

	/// <summary>
	/// True while one ReadAnnouncement is draining the queue, so further calls return at once.
	/// </summary>
	private bool announcement_reading;

	[NonSerialized]
	public static int[] scenes_build_number = new int[] { 2, 1, 5, 7, 8, 12, 11 };

	[NonSerialized]
	public static int[] scenes_build_int = new int[] { -1, 1, 0, -1, -1, 3, -1, 4, 5, -1, -1, 7, 6, -1, -1, -1, -1, -1, -1, -1, -1, -1, -1 };

	/// <summary>
	/// When set, the next Start recounts legs with LegChecker.
	/// </summary>
	[NonSerialized]
	public static bool need_check_leg;

	/// <summary>
	/// Turns off every cheat; battle Start calls it so cheats do not carry into battles.
	/// </summary>
	public static void DisableCheat()
	{
		box_cheat = new bool[12];
		god_tod = false;
		god_poulpe = false;
		infinite_waves = false;
	}

	public virtual void ChronoMode()
	{
		// Guarded so a second call neither restarts the clock nor creates a second timer.
		// Resetting start_time makes the chrono and SaveTime measure from this call rather than
		// from Start.
		if (!mode_chrono)
		{
			mode_chrono = true;
			start_time = Time.time;
			gui_timer = ((UnityEngine.Object.Instantiate(Resources.Load("Prefabs/GUI/Timer")) as GameObject).guiText);
			Music.relay.speedup();
		}
	}

	public virtual void Start()
	{
		// Set first so that everything later in Start, and any object using Game.relay, finds this
		// instance.
		relay = (Game)this.gameObject.GetComponent(typeof(Game));
		Time.timeScale = 1;
		// E.g. a fixedDeltaTime of 0.01 gives 0.5.
		fixed_update_scale = Time.fixedDeltaTime / 0.02f;
		optimised_mod = true;
		start_time = Time.time;
		// Level index is build index minus one, e.g. build index 3 gives level 2; level 8 is not
		// recorded in level_last.
		level_int = Application.loadedLevel - 1;
		if (level_int != 8)
		{
			level_last = level_int;
		}
		print(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition("level_in_progress : ", level_in_progress), "       level_last : "), level_last));
		Intro.intro_initialize = true;
		// Runs before the leg icons exist, so LegChecker skips its GUI update; UpdateLegGUI later
		// in Start shows the result.
		if (need_check_leg)
		{
			LegChecker();
		}
		if (current_players_cc == null)
		{
			current_players_cc = new Character_Control[4];
		}
		players = new GameObject[4];
		score_player = new GUIText[4];
		// Reads key bindings now; the first join poll is held back two seconds by
		// robox_test_fixed_time.
		RoboxWaitInputUpdate();
		robox_test_fixed_time = Time.time + 2;
		// Reallocating when shorter than 12 lets the loop below read twelve entries.
		if (boxs == null || (boxs != null && boxs.Length < 12))
		{
			boxs = new int[12];
		}
		start_boxs = new int[12];
		for (i = 0; i < 12; i++)
		{
			start_boxs[i] = boxs[i];
		}
		robox_add_timer = Time.time + 1;
		if (robox_box == null)
		{
			robox_box = new int[]
			{
				-1,
				-1,
				-1,
				-1
			};
		}
		// Outside battle only player 0 is spawned here; battle players join later through
		// RoboxWaitInputTest.
		if (!battle)
		{
			AddPlayer(0, spawner[current_spawner].position);
		}
		for (i = 0; i < spawner.Length; i++)
		{
			spawner[i].renderer.enabled = false;
		}
		SoundInitialize();
		GameObject[] gameObjects = GameObject.FindGameObjectsWithTag("CheckPoint");
		camera_main = Camera.main;
		camera_main_transform = camera_main.transform;
		player_scores = new int[4];
		if (!battle)
		{
			// Objects on layer 8 stop colliding with each other in story mode.
			Physics.IgnoreLayerCollision(8, 8, true);
			// Entering level 7 always starts its search level at zero.
			if (level_int == 7)
			{
				search_levels[7] = 0;
			}
			if (chrono_box && level_in_progress >= Application.loadedLevel)
			{
				chrono_box.SetActive(true);
			}
			else if (chrono_box)
			{
				chrono_box.SetActive(false);
			}
			// Applies the platform field of view; battle uses its own fixed values below.
			SetFOV(false);
		}
		else
		{
			gui_timer = ((UnityEngine.Object.Instantiate(Resources.Load("Prefabs/GUI/Timer")) as GameObject).guiText);
			gui_wait_for_player = (GameObject)UnityEngine.Object.Instantiate(Resources.Load("Prefabs/GUI/Wait_For_Player"));
			// Battle always starts with fresh robox_box entries and cheats off.
			robox_box = new int[]
			{
				-1,
				-1,
				-1,
				-1
			};
			DisableCheat();
			wait_player = new GameObject[4];
			for (i = 0; i < 4; i++)
			{
				// One "Wait_P" prompt per slot; AddPlayer destroys a slot's prompt when that slot
				// first joins.
				wait_player[i] = (GameObject)UnityEngine.Object.Instantiate(Resources.Load(RuntimeServices.op_Addition("Prefabs/GUI/Wait_P", i + 1)));
			}
			crown = (GUI_Follow)((UnityEngine.Object.Instantiate(Resources.Load("Prefabs/GUI/Follow_Crown")) as GameObject).GetComponent(typeof(GUI_Follow)));
			point = (GameObject)Resources.Load("Prefabs/Physics/Point");
			// Layer 8 objects pass through each other in survival and boxball but collide in
			// battle and zone.
			if (battle_mode == BattleMode.survival || battle_mode == BattleMode.boxball)
			{
				Physics.IgnoreLayerCollision(8, 8, true);
			}
			else
			{
				Physics.IgnoreLayerCollision(8, 8, false);
			}
			camera_max_z = battle_camera_max_z;
			camera_min_z = battle_camera_min_z;
			camera_main.fov = 20;
			camera_main.near = 2f;
			Battle_Initialize(false);
		}
		// Index 9 is left null; every other type 0–11 gets its prefab.
		create_box = new GameObject[12];
		create_box[0] = (GameObject)Resources.Load("Prefabs/Physics/Box");
		create_box[1] = (GameObject)Resources.Load("Prefabs/Physics/Boing_Box");
		create_box[2] = (GameObject)Resources.Load("Prefabs/Physics/Lumi_Box");
		create_box[3] = (GameObject)Resources.Load("Prefabs/Physics/Glu_box_v2");
		create_box[4] = (GameObject)Resources.Load("Prefabs/Physics/Boom_box");
		create_box[5] = (GameObject)Resources.Load("Prefabs/Physics/McFly_box");
		create_box[6] = (GameObject)Resources.Load("Prefabs/Physics/Robox_wait_player");
		create_box[7] = (GameObject)Resources.Load("Prefabs/Physics/Death_Box");
		create_box[8] = (GameObject)Resources.Load("Prefabs/Physics/Jute_Box");
		create_box[10] = (GameObject)Resources.Load("Prefabs/Physics/Beast_box");
		create_box[11] = (GameObject)Resources.Load("Prefabs/Physics/Aspi_box");
		// Each impact prefab is replaced by one scene instance that Impact moves and triggers
		// again, so each impact type plays at one place at a time.
		for (i = 0; i < impacts.Length; i++)
		{
			if (impacts[i])
			{
				impacts[i] = (GameObject)UnityEngine.Object.Instantiate(impacts[i]);
			}
		}
		// Same for effects, which PlayEffect moves and replays.
		for (i = 0; i < effects.Length; i++)
		{
			if (effects[i])
			{
				effects[i] = (GameObject)UnityEngine.Object.Instantiate(effects[i]);
			}
		}
		// Every non-kinematic rigidbody with a collider gets a PhysHit unless it already has one.
		Rigidbody[] physic_add = (Rigidbody[])UnityEngine.Object.FindObjectsOfType(typeof(Rigidbody));
		for (i = 0; i < physic_add.Length; i++)
		{
			if (!physic_add[i].isKinematic && physic_add[i].collider && !(PhysHit)physic_add[i].GetComponent(typeof(PhysHit)))
			{
				physic_add[i].gameObject.AddComponent("PhysHit");
			}
		}
		// Five star icons placed from x 0.9 down to 0.82 in steps of 0.02, under gui_info.
		gui_stars = new GameObject[5];
		for (i = 0; i < 5; i++)
		{
			gui_stars[i] = (GameObject)UnityEngine.Object.Instantiate(Resources.Load("Prefabs/GUI/icon_stars"));
			Vector3 position = gui_stars[i].transform.position;
			position.x = 0.9f - i * 0.02f;
			gui_stars[i].transform.position = position;
			gui_stars[i].transform.parent = gui_info.transform;
		}
		gui_wanted = (GameObject)UnityEngine.Object.Instantiate(Resources.Load("Prefabs/GUI/icon_wanted"));
		gui_wanted.transform.parent = gui_info.transform;
		// Zero leaves the search level unchanged and only refreshes the icons; SearchLevel has no
		// yield, so its body runs during this call.
		StartCoroutine_Auto(SearchLevel(0f));
		icon_leg = (GameObject)UnityEngine.Object.Instantiate(Resources.Load("Prefabs/GUI/icon_leg"));
		icon_leg.transform.position = new Vector3(0.07f, 0.1f, 0f);
		icon_leg.transform.parent = gui_info.transform;
		icon_leg_number = (GameObject)UnityEngine.Object.Instantiate(Resources.Load("Prefabs/GUI/icon_number"));
		icon_leg_number.transform.position = new Vector3(0.07f, 0.1f, 0.2f);
		icon_leg_number.transform.parent = gui_info.transform;
		// On touch controls the info panel stays hidden until ShowInfo shows it for a few seconds.
		if (Input_Relay.is_touch_control)
		{
			relay.gui_info.SetActive(false);
		}
		else
		{
			relay.gui_info.SetActive(true);
		}
		// Shows the current total, then flies any legs still pending in leg_transition_number.
		UpdateLegGUI();
		StartCoroutine_Auto(LegGUITransition());
		// Codex news counts as pending unless the save has the key set to 0; a missing key also
		// counts as news.
		if (PlayerPrefs.HasKey(RuntimeServices.op_Addition(RuntimeServices.op_Addition("save", current_save), "_codex_news")) && PlayerPrefs.GetInt(RuntimeServices.op_Addition(RuntimeServices.op_Addition("save", current_save), "_codex_news")) == 0)
		{
			codex_news = false;
		}
		else
		{
			codex_news = true;
		}
		if (Application.loadedLevel == 8)
		{
			level_in_progress = Mathf.Max(level_in_progress, 7);
		}
		spawners = GameObject.FindGameObjectsWithTag("spawner");
		current_noise = new Noise_class();
		music_boss_time = 0;
		// Unlocks cheats already earned by a save that passed a threshold.
		UnlockCheat();
		// Shows announcements that were queued before this scene's reader existed.
		StartCoroutine_Auto(ReadAnnouncement());
	}

	/// <summary>
	/// Resets to 60° and a -35 far limit, then unless to_defaut the mobile platforms get 47°; OUYA
	/// is checked last, so its 30° and -40 win there.
	/// </summary>
	public virtual void SetFOV(bool to_defaut)
	{
		camera_main.fieldOfView = 60;
		camera_max_z = -35f;
		if (!to_defaut)
		{
			if (Application.platform == RuntimePlatform.Android || (Application.platform == RuntimePlatform.BB10Player || (Application.platform == RuntimePlatform.IPhonePlayer || (Application.platform == RuntimePlatform.WP8Player || (Application.platform == RuntimePlatform.MetroPlayerARM || (Application.platform == RuntimePlatform.MetroPlayerX64 || Application.platform == RuntimePlatform.MetroPlayerX86))))))
			{
				camera_main.fieldOfView = 47;
				camera_max_z = -35f;
			}
			if (OuyaSDK.IsOUYA())
			{
				camera_main.fieldOfView = 30;
				camera_max_z = -40f;
			}
		}
	}

	public virtual void AddPlayer(int id, Vector3 spawn_position)
	{
		// Three cases: slot 0 with no player yet, outside battle, creates the "Prefabs/Player"
		// instance; any other slot, or any slot in battle, creates a Robox; slot 0 when player 0
		// exists and its boss4 is set creates an extra Robox in robox_0 while players[0] stays. In
		// any other case nothing is spawned.
		if (!battle && id == 0 && !players[0])
		{
			players[id] = (GameObject)UnityEngine.Object.Instantiate(Resources.Load("Prefabs/Player"), spawn_position, new Quaternion(0f, 0f, 0f, 0f));
			((Character_Control)players[id].GetComponent(typeof(Character_Control))).tod = true;
			((Character_Control)players[id].GetComponent(typeof(Character_Control))).player = id;
			StartCoroutine_Auto(((Character_Control)players[id].GetComponent(typeof(Character_Control))).Initialize());
			// Kept in step with players so loops over current_players_cc see the new character.
			current_players_cc[id] = (Character_Control)players[id].GetComponent(typeof(Character_Control));
		}
		else if (id != 0 || battle)
		{
			players[id] = (GameObject)UnityEngine.Object.Instantiate(Resources.Load("Prefabs/Robox"), spawn_position, new Quaternion(0f, 0f, 0f, 0f));
			((Character_Control)players[id].GetComponent(typeof(Character_Control))).tod = false;
			((Character_Control)players[id].GetComponent(typeof(Character_Control))).player = id;
			StartCoroutine_Auto(((Character_Control)players[id].GetComponent(typeof(Character_Control))).Initialize());
			current_players_cc[id] = (Character_Control)players[id].GetComponent(typeof(Character_Control));
		}
		else if (id == 0 && players[0] && ((Character_Control)players[0].GetComponent(typeof(Character_Control))).boss4)
		{
			// robox_0 gets a Focus child that the camera can follow; the Robox is not stored in
			// players.
			robox_0 = (GameObject)UnityEngine.Object.Instantiate(Resources.Load("Prefabs/Robox"), spawn_position, new Quaternion(0f, 0f, 0f, 0f));
			((Character_Control)robox_0.GetComponent(typeof(Character_Control))).tod = false;
			((Character_Control)robox_0.GetComponent(typeof(Character_Control))).player = id;
			((Character_Control)robox_0.GetComponent(typeof(Character_Control))).robox0 = true;
			StartCoroutine_Auto(((Character_Control)robox_0.GetComponent(typeof(Character_Control))).Initialize());
			GameObject camera_focus = (GameObject)UnityEngine.Object.Instantiate(Resources.Load("Prefabs/Effects/Focus"), robox_0.transform.position, new Quaternion(0f, 0f, 0f, 0f));
			camera_focus.transform.parent = robox_0.transform;
			((Camera_Focus)camera_focus.GetComponent(typeof(Camera_Focus))).camera_movement = 0.8f;
			((Camera_Focus)camera_focus.GetComponent(typeof(Camera_Focus))).distance = 800;
			if (GameObject.Find("PtitGars_sol"))
			{
				UnityEngine.Object.Destroy(GameObject.Find("PtitGars_sol"));
			}
			// From here on, slot 0 in current_players_cc points to robox_0 rather than players[0].
			current_players_cc[id] = (Character_Control)robox_0.GetComponent(typeof(Character_Control));
		}
		// Robox players and every battle player get a "Follow_P" label that tracks players[id].
		if (id != 0 || battle)
		{
			GameObject gui_follow = (GameObject)UnityEngine.Object.Instantiate(Resources.Load(RuntimeServices.op_Addition("Prefabs/GUI/Follow_P", (id + 1).ToString())));
			vector3buffer.Set(0f, 0f, -2f);
			gui_follow.transform.position = vector3buffer;
			((GUI_Follow)gui_follow.GetComponent(typeof(GUI_Follow))).target = players[id].transform;
		}
		if (battle)
		{
			// A slot's score label is created once and kept if the slot rejoins; creating it
			// removes that slot's wait prompt.
			if (!score_player[id])
			{
				score_player[id] = (((UnityEngine.Object.Instantiate(Resources.Load(RuntimeServices.op_Addition("Prefabs/GUI/GUI_P", (id + 1).ToString())))) as GameObject).guiText);
				UnityEngine.Object.Destroy(wait_player[id]);
			}
			((Camera_Focus_2)players[id].GetComponent(typeof(Camera_Focus_2))).set_position = true;
			((Camera_Focus_2)players[id].GetComponent(typeof(Camera_Focus_2))).focus_scale = 10;
			((Camera_Focus_2)players[id].GetComponent(typeof(Camera_Focus_2))).velocity_prediction = 0.01f;
		}
		// Refreshes score labels and the crown for the new player.
		Score();
	}

	public virtual void BossTheme()
	{
		// Sets music_boss_time 999 s from now; Start sets it back to 0 on the next scene load.
		music_boss_time = Time.time + 999;
	}

	public virtual void Shake()
	{
		// Camera_shake_current_force is Lerp(0, force, time left), and Lerp clamps to 0..1, so the
		// shake stays at full force until its last second and then fades to zero.
		camera_shake_time = Time.time + 50;
		camera_shake_frequency = 0.07f;
		camera_shake_force = 40;
	}

	/// <summary>
	/// Scores a point by its angle from the camera axis in units of the field of view, minus
	/// scale_; e.g. 30° off axis at 60° FOV with scale 0.8 gives 0.5 - 0.8 = -0.3. Only the largest
	/// request since the last tick is kept. A positive value pulls the camera back and a negative
	/// one brings it closer.
	/// </summary>
	public virtual void CameraFocus(float focus_point_x, float focus_point_y, float scale_)
	{
		vector3buffer.Set(focus_point_x, focus_point_y, 0f);
		camera_z_force_current = Mathf.Max(camera_z_force_current, Vector3.Angle(camera_main_transform.forward, vector3buffer - camera_main_transform.position) / camera_main.fieldOfView - scale_);
	}

	public virtual void CameraPosition(Vector3 position_)
	{
		// Running mean of every position since the last tick: (0,0,0) then (10,0,0) gives (5,0,0).
		// The first call ignores the zero start because it is weighted by a count of 0.
		camera_point_current = (camera_point_current * camera_point_number + position_) / (camera_point_number + 1);
		camera_point_number += 1;
	}

	public virtual void CameraPositionComparedToTod(Vector3 position_, float scale_)
	{
		if (players[0])
		{
			// Point scale_ of the way from player 0 toward position_, added to the running mean.
			vector3buffer = Vector3.Lerp(players[0].transform.position, position_, scale_);
			CameraPosition(vector3buffer);
		}
	}

	public virtual void Update()
	{
		// The P key recounts legs from the uniq keys.
		if (Input.GetKeyDown("p"))
		{
			LegChecker();
		}
		// The audio listener follows the camera in x and y at a fixed z of -20.
		vector3buffer.Set(camera_main_transform.position.x, camera_main_transform.position.y, -20);
		listener.position = vector3buffer;
		for (i = 0; i < current_players_cc.Length; i++)
		{
			if (current_players_cc[i])
			{
				vector3buffer.Set(camera_main_transform.position.x, camera_main_transform.position.y, 0f);
				Debug.DrawLine(vector3buffer, current_players_cc[i].transform.position, Color.green, 0.05f);
			}
		}
		if (!(camera_cutscene_freeze_time >= Time.time))
		{
			// The cutscene look-at blend eases out by 0.05 per frame once the freeze ends.
			camera_cut_scene_transition = Mathf.Max(0f, camera_cut_scene_transition - 0.05f);
			if (!(camera_fixedtime >= Time.time))
			{
				camera_fixedtime = Time.time + 0.1f;
				// Frames a square around player 0's predicted position. The velocity term is speed
				// squared along the heading, smoothed: each tick keeps 90% and adds v² times
				// 0.001, e.g. 10 units/s adds 0.1.
				if (!battle && !(freeze_tod_focus >= Time.time))
				{
					tod_current_focus_scale += (tod_focus_scale - tod_current_focus_scale) * 0.1f;
					tod_focus_scale = 15f;
					current_tod_position = players[0].transform.position;
					velo4tod = players[0].rigidbody.velocity.magnitude * players[0].rigidbody.velocity.magnitude * players[0].rigidbody.velocity.normalized;
					current_tod_velocity = current_tod_velocity * 0.9f + velo4tod * 0.01f * 0.1f;
					current_tod_position += current_tod_velocity;
					CameraFocus(current_tod_position.x + tod_current_focus_scale, current_tod_position.y + tod_current_focus_scale, 0.8f);
					CameraFocus(current_tod_position.x - tod_current_focus_scale, current_tod_position.y - tod_current_focus_scale, 0.8f);
				}
				// With no request since the last tick, the camera frames camera_start_position
				// instead.
				if (camera_z_force_current != -999f)
				{
					camera_z_force = camera_z_force_current;
				}
				else
				{
					CameraFocus(camera_start_position.x + camera_start_focus, camera_start_position.y + camera_start_focus, 0.8f);
					CameraFocus(camera_start_position.x - camera_start_focus, camera_start_position.y - camera_start_focus, 0.8f);
					camera_z_force = camera_z_force_current;
				}
				if (!battle)
				{
					// camera_point blends from player 0 toward the average request, moving 0.03
					// per 0.1 s tick (about 3.3 s for a full shift); with no request it relaxes
					// back toward player 0 at the same rate.
					if (camera_point_number != 0)
					{
						camera_focus_position_transition = Mathf.Min(1f, camera_focus_position_transition + 0.03f);
						camera_point = Vector3.Lerp(players[0].transform.position, camera_point_current, camera_focus_position_transition);
					}
					else
					{
						camera_focus_position_transition = Mathf.Max(0f, camera_focus_position_transition - 0.03f);
						camera_point = Vector3.Lerp(players[0].transform.position, camera_point, camera_focus_position_transition);
					}
				}
				else if (camera_point_number != 0)
				{
					camera_point = camera_point_current;
				}
				else
				{
					camera_point = camera_start_position;
				}
				// Requests are cleared after each tick, so callers must send them again before
				// every tick.
				camera_z_force_current = -999f;
				camera_point_current = vector3zero;
				camera_point_number = 0;
			}
		}
		// Blends the view direction between +z and the direction to camera_cutscene_lookat.
		if (camera_cut_scene_transition != 0)
		{
			vector3buffer.Set(0f, 0f, 1f);
			if (camera_cutscene_lookat)
			{
				camera_main_transform.forward = Vector3.Lerp(vector3buffer, (camera_cutscene_lookat.position - camera_main_transform.position).normalized, camera_cut_scene_transition);
			}
			else
			{
				camera_main_transform.forward = vector3buffer;
			}
		}
		if (!(camera_cutscene_freeze_time <= Time.time))
		{
			// During a cutscene the blend rises by 0.8 per second, camera_point is pinned to the
			// cutscene position, and z is driven by the two corners at plus and minus
			// camera_cutscene_z_scale, using a scale of 1.
			camera_cut_scene_transition = Mathf.Min(1f, camera_cut_scene_transition + Time.deltaTime * 0.8f);
			if (camera_cutscene_position)
			{
				camera_cutscene_current_position = camera_cutscene_position.position + camera_cutscene_position_add;
				camera_point = camera_cutscene_current_position;
				camera_z_force = -999;
				// Runs twice, with i = 1 and i = -1.
				for (i = 1; i > -2; i -= 2)
				{
					camera_cutscene_z.Set(camera_cutscene_current_position.x + camera_cutscene_z_scale * i, camera_cutscene_current_position.y + camera_cutscene_z_scale * i, 0f);
					camera_z_force = Mathf.Max(camera_z_force, Vector3.Angle(camera_main_transform.forward, camera_cutscene_z - camera_main_transform.position) / camera_main.fieldOfView - 1);
				}
			}
			else if (camera_cutscene_position_add.magnitude != 0)
			{
				// Without a cutscene position, camera_cutscene_position_add is a one-off offset to
				// camera_point and is cleared once applied.
				camera_point += camera_cutscene_position_add;
				camera_cutscene_position_add = vector3zero;
			}
		}
		cam_for_delta_t = Time.deltaTime * 0.1f;
		if (!(camera_cutscene_freeze_time <= Time.time))
		{
			camera_zoom_force = camera_zoom_force * (1f - Time.deltaTime) + camera_cutscene_zoom_force * 100f * Time.deltaTime;
		}
		else if (camera_focus_point)
		{
			camera_zoom_force = camera_zoom_force * (1f - Time.deltaTime) + ((Camera_Focus)camera_focus_point.GetComponent(typeof(Camera_Focus))).camera_zoom_force * 100f * Time.deltaTime;
		}
		else if (battle)
		{
			camera_zoom_force = camera_zoom_force * (1f - cam_for_delta_t) + 50f * cam_for_delta_t;
		}
		else
		{
			camera_zoom_force = camera_zoom_force * (1f - cam_for_delta_t) + 20f * cam_for_delta_t;
		}
		// Each frame covers 3 times deltaTime of the remaining gap, e.g. 5% at 60 fps.
		camera_speed = Time.deltaTime * 3;
		if (manualcamera_speed == 0)
		{
			// A zero camera_point means no target, so x and y are left alone.
			if (camera_point != vector3zero)
			{
				camera_main_transform.position = new Vector3(camera_main_transform.position.x * (1f - camera_speed) + camera_point.x * camera_speed, camera_main_transform.position.y * (1f - camera_speed) + camera_point.y * camera_speed, camera_main_transform.position.z);
			}
			// z moves by camera_z_force times zoom speed and is clamped between camera_max_z and
			// camera_min_z.
			camera_main_transform.position = new Vector3(camera_main_transform.position.x, camera_main_transform.position.y, Mathf.Clamp(camera_main_transform.position.z - camera_z_force * (Time.deltaTime * camera_zoom_force), camera_max_z, camera_min_z));
			if (!(camera_shake_time <= Time.time) && !(camera_shake_frequency_time >= Time.time))
			{
				camera_shake_frequency_time = Time.time + camera_shake_frequency;
				camera_shake_current_force = Mathf.Lerp(0f, camera_shake_force, camera_shake_time - Time.time);
				camera_main_transform.position = new Vector3(camera_main_transform.position.x + (UnityEngine.Random.value - 0.5f) * (Time.deltaTime * camera_shake_current_force), camera_main_transform.position.y + (UnityEngine.Random.value - 0.5f) * (Time.deltaTime * camera_shake_current_force), camera_main_transform.position.z);
			}
		}
		// Outside battle with more than one player, a Robox slot is checked every 0.3 s in the
		// order 2, 3, 1, so each slot is checked every 0.9 s. From 10, losing 1.3 per check
		// crosses zero on the 8th check, about 7.2 s spent farther than 30 units from player 0,
		// and that Robox then dies with "return".
		if (!battle && !(players_number <= 1) && !(fixed_kill_time >= Time.time))
		{
			fixed_kill_time = Time.time + 0.3f;
			if (current_off_player < 3)
			{
				current_off_player++;
			}
			else
			{
				current_off_player = 1;
			}
			if (players[current_off_player])
			{
				if (!(Vector3.Distance(players[0].transform.position, players[current_off_player].transform.position) <= 30f))
				{
					player_off_timer[current_off_player - 1] = player_off_timer[current_off_player - 1] - 1.3f;
					if (robox_off_effect)
					{
						UnityEngine.Object.Instantiate(robox_off_effect, players[current_off_player].transform.position, new Quaternion(0f, 0f, 0f, 0f));
					}
					if (!(player_off_timer[current_off_player - 1] >= 0))
					{
						StartCoroutine_Auto(((Character_Control)players[current_off_player].GetComponent(typeof(Character_Control))).Death("return"));
					}
				}
				else
				{
					player_off_timer[current_off_player - 1] = 10f;
				}
			}
		}
		if (!(fixed_time >= Time.time))
		{
			fixed_time = Time.time + 0.5f;
			// Counts filled slots for the off-screen check and the battle start rules.
			players_number = 0;
			for (i = 0; i < 4; i++)
			{
				if (players[i])
				{
					players_number++;
				}
			}
			// Ends a cleared survival wave early: once fewer than 55 of its 60 s remain and no
			// "poulpe" objects are left, battle_Time goes into the past so Survival moves on.
			if (battle_mode == BattleMode.survival && !wait_for_next_wave && !(battle_Time - Time.time >= 55f) && GameObject.FindGameObjectsWithTag("poulpe").Length == 0)
			{
				battle_Time = -60f;
			}
			if (aply_time_scale)
			{
				aply_time_scale = false;
				Time.timeScale = TS;
				if (fix != 0f)
				{
					Time.fixedDeltaTime = fix;
				}
			}
			// While codex_news is set, the two codex textures swap every 0.5 s tick; otherwise
			// both are hidden.
			if (!battle && !Input_Relay.is_touch_control && !Input_Relay.relay.debug_touch_mod)
			{
				if (!codex_news)
				{
					codex_news_text.enabled = false;
					codex_news_empty.enabled = false;
				}
				else if (codex_news_text.enabled)
				{
					codex_news_text.enabled = false;
					codex_news_empty.enabled = true;
				}
				else
				{
					codex_news_text.enabled = true;
					codex_news_empty.enabled = false;
				}
			}
		}
		if (battle)
		{
			if (wait_for_player)
			{
				// Battle and zone start with two players, survival and boxball with one; each
				// start removes the wait banner and plays the intro effect.
				if (players_number > 1 && battle_mode == BattleMode.battle)
				{
					battle_Time = Time.time + round_time;
					random_fixed_time = Time.time + 5f + UnityEngine.Random.value * 5f;
					wait_for_player = false;
					UnityEngine.Object.Instantiate(Resources.Load("Prefabs/Effects/intro_multi"));
					UnityEngine.Object.Destroy(gui_wait_for_player);
				}
				else if (players_number > 0 && battle_mode == BattleMode.survival)
				{
					// Survival starts by destroying every object tagged "poulpe", logging each
					// one.
					GameObject[] gameObjects = GameObject.FindGameObjectsWithTag("poulpe");
					for (i = 0; i < gameObjects.Length; i++)
					{
						Debug.LogError(RuntimeServices.op_Addition(gameObjects[i].name, " a été détruit"));
						UnityEngine.Object.Destroy(gameObjects[i]);
					}
					UnityEngine.Object.Instantiate(Resources.Load("Prefabs/Effects/intro_multi"));
					UnityEngine.Object.Destroy(gui_wait_for_player);
					wait_for_player = false;
				}
				else if (players_number > 0 && battle_mode == BattleMode.boxball)
				{
					battle_Time = Time.time + round_time;
					UnityEngine.Object.Instantiate(Resources.Load("Prefabs/Effects/intro_multi"));
					UnityEngine.Object.Destroy(gui_wait_for_player);
					wait_for_player = false;
				}
				else if (players_number > 1 && battle_mode == BattleMode.zone)
				{
					battle_Time = Time.time + round_time;
					random_fixed_time = Time.time + 5f + UnityEngine.Random.value * 5f;
					GameObject.Find("Mcfly_spawner").SendMessage("Initialize", SendMessageOptions.DontRequireReceiver);
					UnityEngine.Object.Instantiate(Resources.Load("Prefabs/Effects/intro_multi"));
					UnityEngine.Object.Destroy(gui_wait_for_player);
					wait_for_player = false;
				}
			}
			else if (battle_mode == BattleMode.battle)
			{
				Battle();
			}
			else if (battle_mode == BattleMode.survival)
			{
				Survival();
			}
			else if (battle_mode == BattleMode.boxball)
			{
				this.BoxBall();
			}
			else if (battle_mode == BattleMode.zone)
			{
				Zone();
			}
		}
		if (!battle && mode_chrono)
		{
			Chrono(Time.time - start_time, true);
		}
		RoboxWaitInputTest();
	}

	/// <summary>
	/// Calls Vanish on the head of poulpe_list once per frame until the list is empty, so it ends
	/// only if each Vanish leads to that entry being removed.
	/// </summary>
	public virtual IEnumerator VanishPoulpe()
	{
		while (poulpe_list.Count > 0)
		{
			poulpe_list[0].Vanish();
			yield return new WaitForEndOfFrame();
		}
	}

	/// <summary>
	/// Only battle mode resets here: a new round end time and cleared scores.
	/// </summary>
	public virtual void Battle_Initialize(bool wait)
	{
		if (battle_mode == BattleMode.battle)
		{
			Score();
			battle_Time = Time.time + round_time;
			player_scores = new int[4];
		}
	}

	public virtual void Score()
	{
		if (battle)
		{
			// Starting at -1 lets a first slot at 0 points become best_player.
			best_score = -1;
			for (i = 0; i < 4; i++)
			{
				if (score_player[i])
				{
					score_player[i].text = player_scores[i].ToString();
					// Below 2 gets " pt" (including 0, 1 and negatives), 2 and up gets " pts".
					if (player_scores[i] < 2)
					{
						score_player[i].text = RuntimeServices.op_Addition(score_player[i].text, " pt");
					}
					else
					{
						score_player[i].text = RuntimeServices.op_Addition(score_player[i].text, " pts");
					}
				}
				// A tie with the current best clears best_player, but a later higher score sets it
				// again: scores 3, 3, 5 give slot 2, while 5, 3, 5 give -1.
				if (player_scores[i] > best_score)
				{
					best_score = player_scores[i];
					best_player = i;
				}
				else if (player_scores[i] == best_score)
				{
					best_player = -1;
				}
			}
			// The crown follows the leader and is hidden on a tie or when the leader's slot is
			// empty.
			if (best_player != -1 && players[best_player])
			{
				crown.target = players[best_player].transform;
			}
			else
			{
				crown.target = null;
			}
		}
	}

	public virtual void CheckPoint(Vector3 new_respawn)
	{
		if (!battle)
		{
			// Saves before the respawn point moves, so the save matches the progress made up to
			// this checkpoint.
			SaveGame();
			((Character_Control)players[0].GetComponent(typeof(Character_Control))).Respawn_Point.position = new_respawn;
		}
	}

	public virtual string SaveUniqs()
	{
		// Joins uniq with line breaks in insertion order, e.g. "a\nb\nc"; returns null in battle
		// or when there are no keys.
		string save_uniq = default(string);
		save_uniq = null;
		if (!battle)
		{
			if (uniq == null)
			{
				uniq = new string[0];
			}
			i = 0;
			for (; i < uniq.Length; save_uniq = RuntimeServices.op_Addition(save_uniq, uniq[i]), i++)
			{
				if (i != 0)
				{
					save_uniq = RuntimeServices.op_Addition(save_uniq, "\n");
				}
			}
		}
		return save_uniq;
	}

	/// <summary>
	/// Records the key in uniq. True only the first time, so whatever it gates happens once per
	/// save.
	/// </summary>
	public virtual bool SaveUniq(string key)
	{
		if (TestUniq(key))
		{
			return false;
		}
		// TestUniq above has made sure uniq exists; the key is appended by copying into an array
		// one longer, which keeps insertion order.
		string[] new_uniq = new string[uniq.Length + 1];
		uniq.CopyTo(new_uniq, 0);
		new_uniq[uniq.Length] = key;
		uniq = new_uniq;
		return true;
	}

	public virtual bool TestUniq(string key)
	{
		if (uniq == null)
		{
			uniq = new string[0];
		}
		// Exact, case-sensitive match against each stored key.
		test_uniq_result = System.Array.IndexOf(uniq, key) != -1;
		return test_uniq_result;
	}

	public virtual IEnumerator SlowMotion()
	{
		// WaitForSeconds counts scaled time, so 0.2 s at a time scale of 0.2 lasts about one real
		// second; the scale then goes back to 1 whatever it was before.
		Time.timeScale = 0.2f;
		yield return new WaitForSeconds(0.2f);
		Time.timeScale = 1;
	}

	public virtual void Impact(GameObject @object, Vector3 force, Vector3 position)
	{
		// Impact type is the physic material's staticFriction2 cut to an int, or 1 without a
		// material; 0 plays nothing, and the value indexes impacts.
		impact_type = 1;
		if (@object.collider.material)
		{
			impact_type = (int)@object.collider.material.staticFriction2;
		}
		if (impact_type != 0)
		{
			impact_direction = force.normalized;
			impacts[impact_type].transform.position = position;
			impacts[impact_type].transform.forward = impact_direction;
			// Parented to the hit object only while PlayForce is broadcast, then detached so the
			// reused instance does not follow it.
			impacts[impact_type].transform.parent = @object.transform;
			impacts[impact_type].BroadcastMessage("PlayForce", force.magnitude, SendMessageOptions.DontRequireReceiver);
			impacts[impact_type].transform.parent = null;
		}
	}

	/// <summary>
	/// Moves the one shared instance and replays it, so a second call before it finishes moves the
	/// running effect. Needs relay, set in Start.
	/// </summary>
	public static void PlayEffect(int effect_type, Vector3 position)
	{
		relay.effects[effect_type].transform.position = position;
		relay.effects[effect_type].BroadcastMessage("Play", SendMessageOptions.DontRequireReceiver);
	}

	public static void PlayEffect(int effect_type, Vector3 position, Vector3 forward)
	{
		relay.effects[effect_type].transform.position = position;
		relay.effects[effect_type].transform.forward = forward;
		relay.effects[effect_type].BroadcastMessage("Play", SendMessageOptions.DontRequireReceiver);
	}

	public virtual void PlaySound(int type, float force, Vector3 position)
	{
		// Unlike impacts and effects, each call creates a new instance from sounds_.
		current_impact = (GameObject)UnityEngine.Object.Instantiate(sounds_[type], position, new Quaternion(0f, 0f, 0f, 0f));
		particle_force = current_impact.GetComponentsInChildren(typeof(particles_systeme_force)) as particles_systeme_force[];
		if (particle_force != null)
		{
			for (i = 0; i < particle_force.Length; i++)
			{
				particle_force[i].PlayForce(force);
			}
		}
	}

	/// <summary>
	/// One Noise_class object is filled and reused for every call, so listeners must read it during
	/// the call; the next Noise overwrites it.
	/// </summary>
	public virtual void Noise(Vector3 from, float volume, float suspect)
	{
		current_noise.from = from;
		current_noise.volume = volume;
		current_noise.suspect = suspect;
		for (i = 0; i < poulpe_list.Count; i++)
		{
			poulpe_list[i].Noise(current_noise);
		}
	}

	/// <summary>
	/// Shows the info panel for 5 s; with overlapping calls the earliest one hides it at its own 5
	/// s mark.
	/// </summary>
	public virtual IEnumerator ShowInfo()
	{
		relay.gui_info.SetActive(true);
		yield return new WaitForSeconds(5f);
		relay.gui_info.SetActive(false);
	}

	public virtual IEnumerator SearchLevel(float add_)
	{
		// Only story levels 0–7. A negative add lowers the value at full rate, down to 0. A
		// positive add is scaled by the current band (0–1 ×0.3, 1–2 ×0.2, 2–3 ×0.1, 3–4 ×0.06, 4–5
		// ×0.03) and capped at the band top, so one call never crosses a whole number: from 0.9,
		// adding 1 gives min(1, 1.2) = 1. At 5, positive adds do nothing.
		if (!battle && level_int < 8 && level_int != -1)
		{
			if (!(add_ >= 0f))
			{
				search_levels[level_int] = Mathf.Max(0f, search_levels[level_int] + add_);
			}
			else if (!(search_levels[level_int] >= 1f))
			{
				search_levels[level_int] = Mathf.Min(1f, search_levels[level_int] + add_ * 0.3f);
			}
			else if (!(search_levels[level_int] >= 2f))
			{
				search_levels[level_int] = Mathf.Min(2f, search_levels[level_int] + add_ * 0.2f);
			}
			else if (!(search_levels[level_int] >= 3f))
			{
				search_levels[level_int] = Mathf.Min(3f, search_levels[level_int] + add_ * 0.1f);
			}
			else if (!(search_levels[level_int] >= 4f))
			{
				search_levels[level_int] = Mathf.Min(4f, search_levels[level_int] + add_ * 0.06f);
			}
			else if (!(search_levels[level_int] >= 5f))
			{
				search_levels[level_int] = Mathf.Min(5f, search_levels[level_int] + add_ * 0.03f);
			}
			// A change in whole stars shows the info panel on touch controls.
			search_level_int = (int)search_levels[level_int];
			if (search_level_int != last_search_level_int)
			{
				last_search_level_int = search_level_int;
				if (Input_Relay.is_touch_control)
				{
					StartCoroutine_Auto(ShowInfo());
				}
			}
			for (i = 0; i < 5; i++)
			{
				// Star i is lit once the value reaches i + 1.
				if (!(search_levels[level_int] < i + 1))
				{
					gui_stars[i].guiTexture.color = gui_stars_color_enable;
				}
				else
				{
					gui_stars[i].guiTexture.color = gui_stars_color_disable;
				}
			}
			if (!(search_levels[level_int] < 1f))
			{
				gui_wanted.guiTexture.color = gui_stars_color_enable;
			}
			else
			{
				gui_wanted.guiTexture.color = gui_stars_color_disable;
			}
			search_level = search_levels[level_int];
			// Reaching 5 the first time on a level stores "#search" plus the level index, shows
			// the stars message and gives 5 legs; SaveUniq returning false keeps it to once per
			// level.
			if (search_levels[level_int] == 5 && SaveUniq(RuntimeServices.op_Addition("#search", level_int)))
			{
				((Nav_Menu)camera_main.GetComponent(typeof(Nav_Menu))).CheatInfo(Language_Manager.GetTranslation("{$STARS}"));
				GotLeg(5);
			}
		}
		else
		{
			// Battle, level 8 and above, or no level: the search icons are hidden.
			for (i = 0; i < 5; i++)
			{
				gui_stars[i].guiTexture.enabled = false;
			}
			gui_wanted.guiTexture.enabled = false;
		}
		// With no yield this is an ordinary method, so all the work above happens at the call and
		// StartCoroutine gets an empty enumerator.
		return UnityScript.Lang.UnityRuntimeServices.EmptyEnumerator;
	}

	public virtual void ReloadBoxs()
	{
		for (i = 0; i < 12; i++)
		{
			// Restores the counts copied at Start; Start must have run for start_boxs to exist.
			boxs[i] = start_boxs[i];
		}
	}

	public virtual void SaveGame()
	{
		if (!battle)
		{
			// The level is written even when can_save is false.
			PlayerPrefs.SetInt(RuntimeServices.op_Addition(RuntimeServices.op_Addition("save", current_save), "_lvl"), level_in_progress);
			if (can_save)
			{
				PlayerPrefs.SetInt(RuntimeServices.op_Addition(RuntimeServices.op_Addition("save", current_save), "_leg"), cadeaux);
				for (i = 0; i < 8; i++)
				{
					PlayerPrefs.SetFloat(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition("save", current_save), "_search"), i), search_levels[i]);
				}
			}
			// Keys are joined by SaveUniqs; SaveGame writes only outside battle, so SaveUniqs does
			// not return its battle null here.
			PlayerPrefs.SetString(RuntimeServices.op_Addition(RuntimeServices.op_Addition("save", current_save), "_uniq"), SaveUniqs());
			for (i = 0; i < boxs.Length; i++)
			{
				PlayerPrefs.SetInt(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition("save", current_save), "_b"), i), boxs[i]);
			}
			for (i = 0; i < time_first.Length; i++)
			{
				PlayerPrefs.SetFloat(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition("save", current_save), "_Tfirst"), i), time_first[i]);
				PlayerPrefs.SetFloat(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition("save", current_save), "_Tsecond"), i), time_second[i]);
				PlayerPrefs.SetFloat(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition("save", current_save), "_Tthird"), i), time_third[i]);
				PlayerPrefs.SetFloat(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition("save", current_save), "_Tbest"), i), time_best[i]);
				PlayerPrefs.SetFloat(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition("save", current_save), "_Tlast"), i), time_last[i]);
			}
			PlayerPrefs.SetInt(RuntimeServices.op_Addition(RuntimeServices.op_Addition("save", current_save), "_reply"), tod_reply_number);
			PlayerPrefs.SetInt(RuntimeServices.op_Addition(RuntimeServices.op_Addition("save", current_save), "_death"), tod_death_number);
			// Flushes everything written above to storage at once.
			PlayerPrefs.Save();
		}
	}

	/// <summary>
	/// Sends each command name to its target with no argument; entries whose target is missing or
	/// destroyed are skipped, and a target with no matching method is ignored.
	/// </summary>
	public static void SendCMD(SendCmd[] cmd)
	{
		int i = default(int);
		i = 0;
		if (cmd != null)
		{
			for (i = 0; i < cmd.Length; i++)
			{
				if (cmd[i].target)
				{
					cmd[i].target.SendMessage(cmd[i].comand, SendMessageOptions.DontRequireReceiver);
					print(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition("send : ", cmd[i].comand), " to "), cmd[i].target.name));
				}
			}
		}
	}

	/// <summary>
	/// Gizmos only draw inside Unity's gizmo callbacks, so this is for OnDrawGizmos-style callers.
	/// </summary>
	public static void DrawCMD(SendCmd[] cmd, Transform start)
	{
		int i = default(int);
		i = 0;
		if (cmd != null)
		{
			for (i = 0; i < cmd.Length; i++)
			{
				if (cmd[i].target)
				{
					Gizmos.DrawLine(start.position, cmd[i].target.transform.position);
				}
			}
		}
	}

	/// <summary>
	/// Rect of the help bubble of a "?" button (60 px square centred on position): beside it on the
	/// bubble_position side, or above it for middle, 300 px wide, one 22 px line per 35 characters
	/// and per line break, kept inside the 800x600 menu panel.
	/// </summary>
	public static Rect HelpDialog(HelpButton help_button)
	{
		float width = 300f;
		// 20 px padding plus 22 px per line, counting both line breaks and every full 35
		// characters: 70 characters with one "\n" give 2 + 2 = 4 lines, 20 + 88 = 108 px.
		float height = 20f + 22f * (help_button.text.Split('\n').Length + help_button.text.Length / 35);
		float x = help_button.position.x - width * 0.5f;
		float y = help_button.position.y - 30f - height;
		if (help_button.bubble_position == BubblePosition.left)
		{
			x = help_button.position.x - 30f - width;
			y = help_button.position.y - height * 0.5f;
		}
		else if (help_button.bubble_position == BubblePosition.right)
		{
			x = help_button.position.x + 30f;
			y = help_button.position.y - height * 0.5f;
		}
		// The Max keeps the upper bound at or above 0 for bubbles taller than 600 px, which are
		// then pinned to the top; x always stays within 0..500.
		return new Rect(Mathf.Clamp(x, 0f, 800f - width), Mathf.Clamp(y, 0f, Mathf.Max(0f, 600f - height)), width, height);
	}

	public static void PlayAnm(PlayAnime[] anm)
	{
		int i = default(int);
		i = 0;
		if (anm != null)
		{
			for (i = 0; i < anm.Length; i++)
			{
				// Cross-fades over fade seconds; entries with no model or an empty animation name
				// are skipped.
				if (anm[i].model && !string.IsNullOrEmpty(anm[i].animation))
				{
					anm[i].model.CrossFade(anm[i].animation, anm[i].fade);
				}
			}
		}
	}

	public static void DrawAnm(PlayAnime[] anm, Transform start)
	{
		int i = default(int);
		i = 0;
		if (anm != null)
		{
			for (i = 0; i < anm.Length; i++)
			{
				if (anm[i].model)
				{
					Gizmos.DrawLine(start.position, anm[i].model.transform.position);
				}
			}
		}
	}

	public static void SoundInitialize()
	{
		// The static flag limits loading to the first call of the app run. A missing music_volume
		// becomes 0.07 and a missing voice_volume 0.2; the master volume is changed only when
		// "sound_volume" was saved.
		if (!music_initialize)
		{
			music_initialize = true;
			if (PlayerPrefs.HasKey("sound_volume"))
			{
				AudioListener.volume = PlayerPrefs.GetFloat("sound_volume");
			}
			if (PlayerPrefs.HasKey("music_volume"))
			{
				music_volume = PlayerPrefs.GetFloat("music_volume");
			}
			else
			{
				music_volume = 0.07f;
			}
			if (PlayerPrefs.HasKey("voice_volume"))
			{
				voice_volume = PlayerPrefs.GetFloat("voice_volume");
			}
			else
			{
				voice_volume = 0.2f;
			}
		}
	}

	public static void Beacon(Vector3 Bposition)
	{
	}

	public static void Console(string txt)
	{
	}

	/// <summary>
	/// ANDs the conditions: each present object gets "ConditionTest" with the shared result and may
	/// clear it, and the first false ends the loop by pushing i past the end. An empty array gives
	/// true. This SendMessage requires a receiver, so Unity logs an error for an object without the
	/// method.
	/// </summary>
	public static bool ConditionTest(GameObject[] condition)
	{
		int i = default(int);
		ConditionResult result = null;
		result = new ConditionResult();
		result.result = true;
		for (i = 0; i < condition.Length; i++)
		{
			if (condition[i])
			{
				condition[i].SendMessage("ConditionTest", result);
				if (!result.result)
				{
					i = 9999999;
				}
			}
		}
		return result.result;
	}

	public virtual void CodexNews()
	{
		// Story only: plays the sound at player 0 if present, stores the news flag for the save,
		// and flies a codex icon to the top-left corner over 1 s with end_kill set.
		if (!battle)
		{
			if (players[0])
			{
				((Sound)((GameObject)UnityEngine.Object.Instantiate(relay.sound_object, players[0].transform.position, transform.rotation)).GetComponent(typeof(Sound))).Play(codex_news_sound, 1f, 1f);
			}
			PlayerPrefs.SetInt(RuntimeServices.op_Addition(RuntimeServices.op_Addition("save", current_save), "_codex_news"), 1);
			codex_news = true;
			icon_codex = (GameObject)UnityEngine.Object.Instantiate(Resources.Load("Prefabs/GUI/icon_codex"));
			icon_codex.guiTexture.enabled = true;
			icon_codex.AddComponent(typeof(GuiTexture_Transition));
			((GuiTexture_Transition)icon_codex.GetComponent(typeof(GuiTexture_Transition))).end_position.Set(0.1f, 0.9f, 0f);
			((GuiTexture_Transition)icon_codex.GetComponent(typeof(GuiTexture_Transition))).transition_in_second = 1f;
			((GuiTexture_Transition)icon_codex.GetComponent(typeof(GuiTexture_Transition))).end_kill = true;
		}
	}

	public virtual void DisableRobox()
	{
		// Every Robox in slots 1–3 dies with "vanish"; slot 0 is left alone.
		for (i = 1; i < 4; i++)
		{
			if (players[i])
			{
				StartCoroutine_Auto(((Character_Control)players[i].GetComponent(typeof(Character_Control))).Death("vanish"));
			}
		}
	}

	public virtual bool SaveTime()
	{
		// Places the run among the three times for this level; strict comparisons mean equalling a
		// time does not place. With 65/90/130, an 80 s run gives 65/80/90, awards prize 1
		// (reported as earned) and checks prize 0, and returns true.
		bool save = default(bool);
		save = false;
		time_last[level_int] = Time.time - start_time;
		if (!(time_last[level_int] >= time_first[level_int]))
		{
			time_third[level_int] = time_second[level_int];
			time_second[level_int] = time_first[level_int];
			time_first[level_int] = time_last[level_int];
			TimePrice(2, level_int, true);
			TimePrice(1, level_int, false);
			TimePrice(0, level_int, false);
			save = true;
		}
		else if (!(time_last[level_int] >= time_second[level_int]))
		{
			time_third[level_int] = time_second[level_int];
			time_second[level_int] = time_last[level_int];
			TimePrice(1, level_int, true);
			TimePrice(0, level_int, false);
			save = true;
		}
		else if (!(time_last[level_int] >= time_third[level_int]))
		{
			time_third[level_int] = time_last[level_int];
			TimePrice(0, level_int, true);
			save = true;
		}
		// The best time updates on the first run or a faster one; the record message appears only
		// when an earlier positive best existed.
		if (time_best[level_int] < 0f || !(time_last[level_int] >= time_best[level_int]))
		{
			if (!(time_best[level_int] <= 0f))
			{
				AddAnnouncement(Language_Manager.GetTranslation("{$CHRONO0}"));
			}
			time_best[level_int] = time_last[level_int];
		}
		return save;
	}

	public virtual void TimePrice(int price_number, int level_int, bool true_price)
	{
		// Each prize is a uniq key "#_price" + prize + level, e.g. prize 2 on level 3 is
		// "#_price23", worth prize + 1 legs the first time; LegChecker reads the digit after
		// "#_price" back. Already-owned prizes only get a message when true_price is set.
		if (SaveUniq(RuntimeServices.op_Addition(RuntimeServices.op_Addition("#_price", price_number.ToString()), level_int.ToString())))
		{
			GotLeg(price_number + 1);
			UpdateLegGUI();
			GUI_worldmap.leg_winning += price_number + 1;
			if (price_number == 0)
			{
				AddAnnouncement(Language_Manager.GetTranslation("{$CHRONO1}"));
			}
			if (price_number == 1)
			{
				AddAnnouncement(Language_Manager.GetTranslation("{$CHRONO2}"));
			}
			if (price_number == 2)
			{
				AddAnnouncement(Language_Manager.GetTranslation("{$CHRONO3}"));
			}
		}
		else if (true_price)
		{
			if (price_number == 0)
			{
				AddAnnouncement(Language_Manager.GetTranslation("{$CHRONO4}"));
			}
			if (price_number == 1)
			{
				AddAnnouncement(Language_Manager.GetTranslation("{$CHRONO5}"));
			}
			if (price_number == 2)
			{
				AddAnnouncement(Language_Manager.GetTranslation("{$CHRONO6}"));
			}
		}
	}

	public virtual void GetPoint(int point_number, int player_pt)
	{
		// Popup text: -3 gives "-3 pts", -1 "-1 pt", 1 "+ 1 pt", 5 "+ 5 pts". Zero points shows no
		// popup but still refreshes the scores.
		player_scores[player_pt] = player_scores[player_pt] + point_number;
		if (point_number != 0)
		{
			string txt = default(string);
			txt = null;
			if (point_number < -1)
			{
				txt = RuntimeServices.op_Addition(point_number, " pts");
			}
			else if (point_number < 0)
			{
				txt = RuntimeServices.op_Addition(point_number, " pt");
			}
			else if (point_number < 2)
			{
				txt = RuntimeServices.op_Addition(RuntimeServices.op_Addition("+ ", point_number), " pt");
			}
			else
			{
				txt = RuntimeServices.op_Addition(RuntimeServices.op_Addition("+ ", point_number), " pts");
			}
			Vector3 point_position = new Vector3();
			if (players[player_pt])
			{
				vector3buffer.Set(0f, 0f, -1.5f);
				// Starts above the scorer in viewport space, or at screen centre if the slot is
				// empty.
				point_position = camera_main.WorldToViewportPoint(players[player_pt].transform.position + vector3buffer);
			}
			else
			{
				vector3buffer.Set(0.5f, 0.5f, 0f);
				point_position = vector3buffer;
			}
			GameObject point = (GameObject)UnityEngine.Object.Instantiate(Resources.Load("Prefabs/Effects/1point"), point_position, new Quaternion(0f, 1f, 0f, 0f));
			point.guiText.text = txt;
			if (point_number < 0)
			{
				// Font grows by 0.3 per point of magnitude, e.g. ±10 points gives 23.
				point.guiText.fontSize = (int)(20f + point_number * -0.3f);
			}
			else
			{
				point.guiText.fontSize = (int)(20f + point_number * 0.3f);
			}
			GuiTexture_Transition point_transition = (GuiTexture_Transition)point.AddComponent(typeof(GuiTexture_Transition));
			point_transition.end_scale = 15;
			point_transition.end_position = player_icon_position[player_pt];
			point_transition.end_kill = true;
			// Popups of 100 points or more, either sign, take 2.5 s instead of 1.5 s to reach the
			// slot's corner.
			if (point_number < 100 && point_number > -100)
			{
				point_transition.transition_in_second = 1.5f;
			}
			else
			{
				point_transition.transition_in_second = 2.5f;
			}
		}
		Score();
	}

	public virtual void Chrono(float time_float, bool ten)
	{
		// 75.37 s gives 1 min, 15 s and 37 hundredths, shown as " 01:15.37" when ten is set.
		timer_min = (int)(time_float / 60f);
		timer_sec = (int)(time_float - timer_min * 60f);
		timer_ten = (int)((time_float - timer_min * 60f - timer_sec) * 100f);
		gui_timer.text = " ";
		if (timer_min < 10)
		{
			gui_timer.text = RuntimeServices.op_Addition(gui_timer.text, "0");
		}
		gui_timer.text = RuntimeServices.op_Addition(gui_timer.text, RuntimeServices.op_Addition(timer_min, ":"));
		if (timer_sec < 10)
		{
			gui_timer.text = RuntimeServices.op_Addition(gui_timer.text, "0");
		}
		gui_timer.text = RuntimeServices.op_Addition(gui_timer.text, timer_sec);
		if (ten)
		{
			gui_timer.text = RuntimeServices.op_Addition(gui_timer.text, RuntimeServices.op_Addition(".", timer_ten));
		}
		else if (!(time_float >= 21f))
		{
			if (!(time_float <= 10f))
			{
				chrono_scale = Mathf.PingPong(time_float, 1f);
			}
			else if (!(time_float <= 5f))
			{
				chrono_scale = Mathf.PingPong(time_float * 2f, 1f);
			}
			else if (!(time_float <= 3f))
			{
				chrono_scale = Mathf.PingPong(time_float * 4f, 1f);
			}
			else
			{
				chrono_scale = Mathf.PingPong(time_float * 8f, 1f);
			}
			Rect rect = default(Rect);
			rect = gui_timer.guiTexture.pixelInset;
			// The icon is a centred square whose side swings between 140 and 64 px.
			rect.width = Mathf.Lerp(140f, 64f, chrono_scale);
			gui_timer.guiTexture.pixelInset = rect;
			rect = gui_timer.guiTexture.pixelInset;
			rect.height = rect.width;
			gui_timer.guiTexture.pixelInset = rect;
			rect = gui_timer.guiTexture.pixelInset;
			rect.x = rect.width * -0.5f;
			gui_timer.guiTexture.pixelInset = rect;
			rect = gui_timer.guiTexture.pixelInset;
			rect.y = rect.x;
			gui_timer.guiTexture.pixelInset = rect;
		}
	}

	public virtual void Battle()
	{
		if (!(random_fixed_time >= Time.time))
		{
			// Spawners fire every 30 to 31 s: 15 + (random + 15).
			random_fixed_time = Time.time + 15f + (UnityEngine.Random.value + 15f);
			GameObject[] gameObjects = GameObject.FindGameObjectsWithTag("spawner");
			for (i = 0; i < gameObjects.Length; i++)
			{
				gameObjects[i].SendMessage("RandomSpawn", SendMessageOptions.DontRequireReceiver);
			}
		}
		if (!(battle_Time - Time.time <= 0f))
		{
			Chrono(battle_Time - Time.time, false);
		}
		// A time scale of 0 holds the round open, so a paused game cannot end it.
		if (!(battle_Time >= Time.time) && Time.timeScale != 0)
		{
			Score();
			if (best_player != -1)
			{
				if (players[best_player])
				{
					// The camera jumps to the winner before the result text appears.
					camera_main.transform.position = new Vector3(players[best_player].transform.position.x, players[best_player].transform.position.y, camera_main.transform.position.z);
					cutscene_target = players[best_player].transform;
				}
				(UnityEngine.Object.Instantiate(Resources.Load("Prefabs/GUI/Result_Battle")) as GameObject).guiText.text = RuntimeServices.op_Addition(RuntimeServices.op_Addition("Le joueur ", best_player + 1), " gagne !");
			}
			else
			{
				(UnityEngine.Object.Instantiate(Resources.Load("Prefabs/GUI/Result_Battle")) as GameObject).guiText.text = "Match nul !";
			}
			gui_timer.text = "00:00";
			((Nav_Menu)camera_main.GetComponent(typeof(Nav_Menu))).Consol("end_battle");
		}
	}

	public virtual void Survival()
	{
		if (wait_for_next_wave)
		{
			// During the 6 s pause the timer shows " --:--", then a 60 s wave starts and every
			// spawner gets "Wave" with its index.
			if (!(battle_Time - Time.time <= 0f))
			{
				gui_timer.text = " --:--";
			}
			if (!(battle_Time >= Time.time))
			{
				battle_Time = Time.time + 60f;
				wait_for_next_wave = false;
				GameObject[] gameObjects = GameObject.FindGameObjectsWithTag("spawner");
				for (i = 0; i < gameObjects.Length; i++)
				{
					gameObjects[i].SendMessage("Wave", battle_wave, SendMessageOptions.DontRequireReceiver);
				}
			}
		}
		else
		{
			if (!(battle_Time - Time.time <= 0f))
			{
				Chrono(battle_Time - Time.time, false);
			}
			if (!(battle_Time >= Time.time) && Time.timeScale != 0)
			{
				// Waves are checked only when their time runs out; Update's early end covers
				// cleared waves. After wave index 54, the 55th wave, is cleared, survival is won;
				// time running out with "poulpe" objects left loses.
				if (GameObject.FindGameObjectsWithTag("poulpe").Length == 0)
				{
					if (battle_wave > 53)
					{
						(UnityEngine.Object.Instantiate(Resources.Load("Prefabs/GUI/Result_Battle")) as GameObject).guiText.text = "Bravo !";
						((Nav_Menu)camera_main.GetComponent(typeof(Nav_Menu))).Consol("end_battle");
					}
					else
					{
						battle_wave++;
						battle_Time = Time.time + 6f;
						wait_for_next_wave = true;
						(UnityEngine.Object.Instantiate(Resources.Load("Prefabs/GUI/Info")) as GameObject).guiText.text = RuntimeServices.op_Addition(RuntimeServices.op_Addition("Préparez-vous à la Vague ", battle_wave + 1), " !");
					}
				}
				else if (Time.time != 0)
				{
					(UnityEngine.Object.Instantiate(Resources.Load("Prefabs/GUI/Result_Battle")) as GameObject).guiText.text = RuntimeServices.op_Addition(RuntimeServices.op_Addition("Temps écoulé ! Vous avez perdu à la vague ", (battle_wave + 1).ToString()), " !");
					((Nav_Menu)camera_main.GetComponent(typeof(Nav_Menu))).Consol("end_battle");
				}
			}
		}
	}

	/// <summary>
	/// Same end of round as Battle, without spawner calls.
	/// </summary>
	public virtual void BoxBall()
	{
		if (!(battle_Time - Time.time <= 0f))
		{
			Chrono(battle_Time - Time.time, false);
		}
		if (!(battle_Time >= Time.time) && Time.timeScale != 0)
		{
			Score();
			if (best_player != -1)
			{
				if (players[best_player])
				{
					camera_main.transform.position = new Vector3(players[best_player].transform.position.x, players[best_player].transform.position.y, camera_main.transform.position.z);
					cutscene_target = players[best_player].transform;
				}
				(UnityEngine.Object.Instantiate(Resources.Load("Prefabs/GUI/Result_Battle")) as GameObject).guiText.text = RuntimeServices.op_Addition(RuntimeServices.op_Addition("Le joueur ", best_player + 1), " gagne !");
			}
			else
			{
				(UnityEngine.Object.Instantiate(Resources.Load("Prefabs/GUI/Result_Battle")) as GameObject).guiText.text = "Match nul !";
			}
			gui_timer.text = "00:00";
			((Nav_Menu)camera_main.GetComponent(typeof(Nav_Menu))).Consol("end_battle");
		}
	}

	/// <summary>
	/// Same as Battle, including spawns every 30 to 31 s; the zone start in Update also initialises
	/// "Mcfly_spawner".
	/// </summary>
	public virtual void Zone()
	{
		if (!(random_fixed_time >= Time.time))
		{
			random_fixed_time = Time.time + 15f + (UnityEngine.Random.value + 15f);
			GameObject[] gameObjects = GameObject.FindGameObjectsWithTag("spawner");
			for (i = 0; i < gameObjects.Length; i++)
			{
				gameObjects[i].SendMessage("RandomSpawn", SendMessageOptions.DontRequireReceiver);
			}
		}
		if (!(battle_Time - Time.time <= 0f))
		{
			Chrono(battle_Time - Time.time, false);
		}
		if (!(battle_Time >= Time.time) && Time.timeScale != 0)
		{
			Score();
			if (best_player != -1)
			{
				if (players[best_player])
				{
					camera_main.transform.position = new Vector3(players[best_player].transform.position.x, players[best_player].transform.position.y, camera_main.transform.position.z);
					cutscene_target = players[best_player].transform;
				}
				(UnityEngine.Object.Instantiate(Resources.Load("Prefabs/GUI/Result_Battle")) as GameObject).guiText.text = RuntimeServices.op_Addition(RuntimeServices.op_Addition("Le joueur ", best_player + 1), " gagne !");
			}
			else
			{
				(UnityEngine.Object.Instantiate(Resources.Load("Prefabs/GUI/Result_Battle")) as GameObject).guiText.text = "Match nul !";
			}
			gui_timer.text = "00:00";
			((Nav_Menu)camera_main.GetComponent(typeof(Nav_Menu))).Consol("end_battle");
		}
	}

	public virtual void RoboxWaitInputUpdate()
	{
		if (robox_test_input_attack == null)
		{
			robox_test_input_attack = new KeyCode[4];
		}
		if (robox_test_input_jump == null)
		{
			robox_test_input_jump = new KeyCode[4];
		}
		for (i = 0; i < 4; i++)
		{
			// A saved controller number n gives the keys whose numeric values are 352 + 20(n - 1)
			// for attack and 350 + 20(n - 1) for jump, e.g. 352 and 350 for n = 1, read back
			// through Enum.Parse of the number.
			if (PlayerPrefs.HasKey(RuntimeServices.op_Addition("xbox_controler_p", i)))
			{
				robox_test_input_attack[i] = (KeyCode)Enum.Parse(typeof(KeyCode), (352 + 20 * PlayerPrefs.GetInt(RuntimeServices.op_Addition("xbox_controler_p", i)) - 20).ToString());
				robox_test_input_jump[i] = (KeyCode)Enum.Parse(typeof(KeyCode), (350 + 20 * PlayerPrefs.GetInt(RuntimeServices.op_Addition("xbox_controler_p", i)) - 20).ToString());
			}
			else
			{
				// Without a controller, keyboard bindings are read one by one, and a missing one
				// keeps the slot's previous key.
				if (PlayerPrefs.HasKey(RuntimeServices.op_Addition("key_attack_p", i)))
				{
					robox_test_input_attack[i] = (KeyCode)Enum.Parse(typeof(KeyCode), PlayerPrefs.GetInt(RuntimeServices.op_Addition("key_attack_p", i)).ToString());
				}
				if (PlayerPrefs.HasKey(RuntimeServices.op_Addition("key_jump_p", i)))
				{
					robox_test_input_jump[i] = (KeyCode)Enum.Parse(typeof(KeyCode), PlayerPrefs.GetInt(RuntimeServices.op_Addition("key_jump_p", i)).ToString());
				}
			}
		}
	}

	public virtual void RoboxWaitInputTest()
	{
		if (!(robox_test_fixed_time >= Time.time))
		{
			robox_test_fixed_time = Time.time + 0.2f;
			current_robox_wait = GameObject.FindGameObjectsWithTag("robox_wait");
			// Joins happen only while at least one object tagged "robox_wait" exists in the scene.
			if (current_robox_wait.Length > 0)
			{
				if (robox_p1_can_spawn || battle)
				{
					for (i = 0; i < 4; i++)
					{
						// A slot past its respawn time joins when empty and its attack or jump is
						// held. In battle mode an empty slot that leads the score rejoins without
						// input, and slot 0 can add robox_0 when robox_p1_can_spawn is set.
						if (!(respawn_time[i] >= Time.time) && (!players[i] && Input.GetKey(robox_test_input_attack[i]) || (!players[i] && Input.GetKey(robox_test_input_jump[i]) || (battle_mode == BattleMode.battle && !players[i] && best_player == i || (robox_p1_can_spawn && i == 0 && !robox_0 && Input.GetKey(robox_test_input_attack[0]) || robox_p1_can_spawn && i == 0 && !robox_0 && Input.GetKey(robox_test_input_jump[0]))))))
						{
							RoboxTest(current_robox_wait, i);
						}
					}
				}
				else
				{
					// Otherwise only slots 1–3 can join.
					for (i = 1; i < 4; i++)
					{
						if (!players[i] && Input.GetKey(robox_test_input_attack[i]) || !players[i] && Input.GetKey(robox_test_input_jump[i]))
						{
							RoboxTest(current_robox_wait, i);
						}
					}
				}
			}
		}
	}

	public virtual void RoboxTest(GameObject[] robox_wait, int robox_player)
	{
		robox_distance = 0f;
		min_distance = 9999f;
		closer_robox = -1;
		if (!battle)
		{
			// Story: the waiting Robox nearest player 0 is taken, the first one on a tie.
			for (i = 0; i < robox_wait.Length;)
			{
				robox_distance = Vector3.Distance(players[0].transform.position, robox_wait[i].transform.position);
				if (!(robox_distance >= min_distance))
				{
					min_distance = robox_distance;
					closer_robox = i;
				}
				i++;
			}
		}
		else
		{
			// Battle: among non-kinematic waiting Roboxes moving under 1.5 units/s, the one with
			// the largest summed distance to all players is taken, the first one on a tie.
			max_distance = -9999f;
			for (i = 0; i < robox_wait.Length; i++)
			{
				if (!robox_wait[i].rigidbody.isKinematic)
				{
					if (!(robox_wait[i].rigidbody.velocity.magnitude >= 1.5f))
					{
						robox_distance = 0f;
						for (y = 0; y < current_players_cc.Length; y++)
						{
							if (current_players_cc[y])
							{
								robox_distance += Vector3.Distance(current_players_cc[y].transform.position, robox_wait[i].transform.position);
							}
						}
						if (!(robox_distance <= max_distance))
						{
							max_distance = robox_distance;
							closer_robox = i;
						}
					}
				}
			}
		}
		// If none qualifies, nothing happens and the slot can try again on the next poll.
		if (closer_robox != -1)
		{
			AddPlayer(robox_player, robox_wait[closer_robox].transform.position);
			UnityEngine.Object.Destroy(robox_wait[closer_robox]);
		}
	}

	public virtual void NewLeg()
	{
		// Adds one leg at once; the matching "{$LEG n}" line plays only while lines remain in
		// tod_leg_reply.
		cadeaux++;
		UpdateLegGUI();
		if (tod_reply_number < tod_leg_reply.Length)
		{
			Dialog_zone dialog_zone = (Dialog_zone)((UnityEngine.Object.Instantiate(Resources.Load("Prefabs/Effects/TodTalk")) as GameObject).GetComponent(typeof(Dialog_zone)));
			dialog_zone.Texte = Language_Manager.GetTranslation(RuntimeServices.op_Addition(RuntimeServices.op_Addition("{$LEG", tod_reply_number), "}"));
			dialog_zone.tod_intonation = TodIntonation.victoire;
			StartCoroutine_Auto(dialog_zone.PlayDialog());
		}
		tod_reply_number++;
		UnlockCheat();
	}

	public virtual void UnlockCheat()
	{
		for (i = 0; i < cheat_uniq.Length; i++)
		{
			// Below the threshold SaveUniq is not called; at or above it, only the first call
			// saves the key and announces it.
			if (cadeaux >= cheat_legneeded[i] && (SaveUniq(cheat_uniq[i])))
			{
				AddAnnouncement(Language_Manager.GetTranslation("{$CHEAT}"));
			}
		}
	}

	public virtual void GotLeg(int leg_number)
	{
		// Adding to leg_transition_number too makes the shown total rise by one per flying icon,
		// e.g. GotLeg(3) shows the old total and adds one every 0.5 s.
		cadeaux += leg_number;
		leg_transition_number += leg_number;
		UpdateLegGUI();
		UnlockCheat();
		StartCoroutine_Auto(LegGUITransition());
	}

	public virtual IEnumerator LegGUITransition()
	{
		// One icon flies every 0.5 s. Overlapping runs of this coroutine share the static counter,
		// so they consume it faster, and each stops once it is used up.
		while (leg_transition_number > 0)
		{
			yield return new WaitForSeconds(0.5f);
			if (leg_transition_number <= 0) break;
			leg_transition_number--;
			GameObject icon_leg_current = (GameObject)UnityEngine.Object.Instantiate(Resources.Load("Prefabs/GUI/icon_leg"));
			icon_leg_current.guiTexture.enabled = true;
			icon_leg_current.AddComponent(typeof(GuiTexture_Transition));
			((GuiTexture_Transition)icon_leg_current.GetComponent(typeof(GuiTexture_Transition))).end_position.Set(0.1f, 0.1f, 0f);
			((GuiTexture_Transition)icon_leg_current.GetComponent(typeof(GuiTexture_Transition))).transition_in_second = 1.5f;
			((GuiTexture_Transition)icon_leg_current.GetComponent(typeof(GuiTexture_Transition))).end_kill = true;
			UpdateLegGUI();
		}
	}

	public virtual void UpdateLegGUI()
	{
		// When nothing is left to show, the leg icon and number are hidden.
		icon_leg_current_number = cadeaux - leg_transition_number;
		if (icon_leg_current_number != 0)
		{
			icon_leg.guiTexture.enabled = true;
			icon_leg_number.guiText.enabled = true;
			icon_leg_number.guiText.text = (cadeaux - leg_transition_number).ToString();
		}
		else
		{
			icon_leg.guiTexture.enabled = false;
			icon_leg_number.guiText.enabled = false;
		}
		// On touch controls every leg change shows the info panel for a few seconds.
		if (Input_Relay.is_touch_control)
		{
			StartCoroutine_Auto(ShowInfo());
		}
	}

	/// <summary>
	/// Recounts the legs from the save's uniq keys: 1 per gift ("&amp;leg"), 5 per full search level
	/// ("#search") and per boss, n+1 per time prize n ("#_price").
	/// </summary>
	public virtual void LegChecker()
	{
		int leg_count = 0;
		string key = null;
		if (uniq == null)
		{
			uniq = new string[0];
		}
		for (int u = 0; u < uniq.Length; u++)
		{
			key = uniq[u];
			if (string.IsNullOrEmpty(key))
			{
				continue;
			}
			if (key.StartsWith("&leg"))
			{
				leg_count += 1;
			}
			else if (key.StartsWith("#search") || key == "boss1" || key == "boss3")
			{
				leg_count += 5;
			}
			else if (key.StartsWith("#_price") && key.Length > 7)
			{
				// key[7] is the prize digit after "#_price", so '2' counts 3 legs.
				leg_count += key[7] - '0' + 1;
			}
		}
		print(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition("LegChecker : ", cadeaux), " -> "), leg_count));
		cadeaux = leg_count;
		need_check_leg = false;
		// icon_leg is still null when Start calls this before building the HUD.
		if (icon_leg)
		{
			UpdateLegGUI();
		}
	}

	/// <summary>
	/// Chooses one clip at random from the set for the intonation, with random using every clip,
	/// then stops player 0's audio and plays it at voice_volume. Some indices are written as
	/// tod_dm_n plus an offset, e.g. 14 + 3 = 17.
	/// </summary>
	public virtual void TodTalk(TodIntonation intonation)
	{
		AudioClip tod_voice = null;
		int[] buff = null;
		int tod_dm_n = 14;
		if (intonation == TodIntonation.random)
		{
			buff = new int[tod_audio.Length];
			for (i = 0; i < buff.Length; i++)
			{
				buff[i] = i;
			}
		}
		else if (intonation == TodIntonation.neutre)
		{
			buff = new int[]
			{
				tod_dm_n + 3,
				tod_dm_n + 5,
				tod_dm_n + 10,
				tod_dm_n + 13,
				tod_dm_n + 14
			};
		}
		else if (intonation == TodIntonation.victoire)
		{
			buff = new int[]
			{
				4,
				11,
				14,
				tod_dm_n + 7,
				tod_dm_n + 11,
				tod_dm_n + 15,
				tod_dm_n + 16
			};
		}
		else if (intonation == TodIntonation.agressif)
		{
			buff = new int[]
			{
				7
			};
		}
		else if (intonation == TodIntonation.impressione)
		{
			buff = new int[]
			{
				1,
				12,
				14
			};
		}
		else if (intonation == TodIntonation.douleur)
		{
			buff = new int[]
			{
				0,
				3,
				6,
				10,
				13,
				tod_dm_n + 2,
				tod_dm_n + 12
			};
		}
		else if (intonation == TodIntonation.damned)
		{
			buff = new int[]
			{
				2,
				5,
				8,
				10,
				tod_dm_n + 1,
				tod_dm_n + 6,
				tod_dm_n + 8,
				tod_dm_n + 9,
				tod_dm_n + 17
			};
		}
		else if (intonation == TodIntonation.mefiant)
		{
			buff = new int[]
			{
				2,
				tod_dm_n + 4
			};
		}
		else if (intonation == TodIntonation.chute)
		{
			buff = new int[]
			{
				9
			};
		}
		else if (intonation == TodIntonation.longue)
		{
			buff = new int[]
			{
				32,
				33,
				34,
				35,
				36
			};
		}
		int r = default(int);
		// Random.value times the set size, truncated, gives the index into the set.
		r = (int)(UnityEngine.Random.value * buff.Length);
		tod_voice = tod_audio[buff[r]];
		players[0].audio.Stop();
		players[0].audio.PlayOneShot(tod_voice, voice_volume);
	}

	public virtual void TodDeathReply()
	{
		// More than one index can match, and each match starts its own line.
		for (i = 0; i < 41; i++)
		{
			if (tod_death_number - 1 == tod_death_reply_number[i])
			{
				Dialog_zone dialog_zone = (Dialog_zone)((UnityEngine.Object.Instantiate(Resources.Load("Prefabs/Effects/TodTalk")) as GameObject).GetComponent(typeof(Dialog_zone)));
				dialog_zone.Texte = Language_Manager.GetTranslation(RuntimeServices.op_Addition(RuntimeServices.op_Addition("{$DEATH", i), "}"));
				dialog_zone.tod_intonation = TodIntonation.douleur;
				StartCoroutine_Auto(dialog_zone.PlayDialog());
			}
		}
	}

	/// <summary>
	/// Creates the queue on first use and starts a reader, which returns at once if one is already
	/// running.
	/// </summary>
	public virtual void AddAnnouncement(string new_announcement)
	{
		if (announcement == null)
		{
			announcement = new List<string>();
		}
		announcement.Add(new_announcement);
		StartCoroutine_Auto(ReadAnnouncement());
	}

	public virtual IEnumerator ReadAnnouncement()
	{
		// Waits 0.5 s, then shows each message 6.5 s apart until the queue is empty; messages
		// added meanwhile are picked up by the same loop.
		if (!announcement_reading && announcement != null)
		{
			announcement_reading = true;
			yield return new WaitForSeconds(0.5f);
			while (announcement.Count != 0)
			{
				((Nav_Menu)camera_main.GetComponent(typeof(Nav_Menu))).CheatInfo(announcement[0]);
				announcement.RemoveAt(0);
				yield return new WaitForSeconds(6.5f);
			}
			announcement_reading = false;
		}
	}
}
