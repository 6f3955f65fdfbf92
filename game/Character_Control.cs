/*
 * Drives one playable character from per-player input in Input_Relay, in one of two roles chosen
 * by tod: the tod role spends a shared box stock in Game.boxs and respawns at Respawn_Point, while
 * a robox holds a single box in Game.robox_box and is destroyed on death. Update runs facing,
 * shield, the concentration and balance meters, emission glow, and the punch and box-throw state
 * machines; FixedUpdate runs aspiration, ground checks, movement, friction, wall runs, ledge
 * climbs, rope and box grabs and jumps. Hits arrive through SendHit, which OnCollisionEnter also
 * feeds, and lower concentration, balance and resist_point until Hurt starts Death. Most timing
 * state is an absolute Time.time deadline raised with Mathf.Max, so a short new freeze never cuts
 * a longer one. Main must size arms_scale before Initialize or Update index it.
 */
using UnityEngine;
using System.Collections;
[System.Serializable]
public partial class Character_Control : MonoBehaviour
{	//-----------------------variable-----------------
	/// <summary>
	/// The scene's Game component, found on the Ent_Base object in Start; it holds players, scores,
	/// team lists, box prefabs and camera cutscene state, so nearly every method here needs Start
	/// to have run first.
	/// </summary>
	private Game Game_local;
	//buffer
	private Vector3 vector3buffer;
	private Vector3 vector3buffer2;
	private Vector2 vector2buffer;
	[System.NonSerialized]
	public static GameObject TODInstance;
	private Vector3 vector3down = Vector3.down; //const
	/// <summary>
	/// Loop counters shared by several methods; none of the loops that use them crosses a yield, so
	/// coroutines do not interleave on them. y holds another player's rope segment during the rope
	/// scan.
	/// </summary>
	private int i;
	private int y;
	/// <summary>
	/// Set by TodFinal; Death then hides the body and parks the object instead of respawning, and
	/// the 10 Hz block scales Time.timeScale from 0.3 at zero resist up to 1 at final_max_resist,
	/// unless the game is paused at 0.
	/// </summary>
	private bool only_tod;
	//---raycast---
	public Trigger_Listener[] trigger_front;
	public Trigger_Listener[] trigger_up;
	/// <summary>
	/// Index into trigger_front and trigger_up of the side the character faces, with
	/// trigger_current_back the other one; Update makes 0 the front when facing right and 1 when
	/// facing left, clearing both contacts on each flip.
	/// </summary>
	public int trigger_current_front;
	public int trigger_current_back;
	private bool boolbuffer;
	//box system
	[HideInInspector]
	public int player;
	/// <summary>
	/// Index into Game.box_current that picks the box type a tod throws and the slot Get_Box
	/// overwrites for a robox.
	/// </summary>
	private int box_stock;
	[HideInInspector]
	public bool tod;
	private GameObject ptitgars;
	private float fixed_time;
	private float physic_fixed_time;
	[HideInInspector]
	public Transform Respawn_Point;
	/// <summary>
	/// Absolute Time.time deadlines; -1 starts them in the past, so nothing is frozen at spawn. The
	/// action freeze blocks punches, boxes, shield, button parry and aspiration; the move freeze
	/// blocks stick movement and jumps; the anime freeze keeps a played animation from being
	/// replaced; the friction freeze suspends floor friction.
	/// </summary>
	private float action_freeze_time = -1;
	private float move_freeze_time = -1;
	private float anime_freeze_time = -1;
	private float friction_freeze_time = -1;
	[HideInInspector]
	public bool is_alive = true;
	private float mode_box_freeze_time =-1;
	/// <summary>
	/// Deadline of the berserker state; while it is ahead, concentration and balance gain 10 per
	/// second, ground move force is 120, jumps use 20, imbalance lasts exactly 1 s and every punch
	/// counts as full charge with a 0.1 s swing.
	/// </summary>
	private float berserker_time;
	public ParticleSystem berserker_effect;
	private bool berserker_on;
	private  GameObject anime_model;
	private bool ground_touch;
	public ParticleSystem aspire_effects;
	private ParticleSystem sweat_effect;
	private bool on_contact;
	/// <summary>
	/// Time of the last grounded step not falling faster than 10; a ground jump is allowed until
	/// 0.2 s after it. A wall run sets it 0.4 s ahead, and Jump zeroes it so one contact gives one
	/// jump.
	/// </summary>
	private float contact_time;
	private bool is_box_direction;
	/// <summary>
	/// Floor friction per physics step: friction_max up to speed 9, easing to friction_min at 14
	/// and beyond, while imbalance uses friction_imbalance. Example: speed 11.5 gives Lerp(0.15,
	/// 0.1, 0.5) = 0.125 of the velocity removed per step before Game.fixed_update_scale.
	/// </summary>
	private float friction_min = 0.1f;
	private float friction_max = 0.15f;
	private float friction_imbalance = 0.04f;
	[HideInInspector]
	public Vector3 look_direction = new Vector3(1, 0, 0);
	[HideInInspector]
	public float look_side = 1;
	private Vector3 look_side_vector = new Vector3(1, 0, 0);
	/// <summary>
	/// Deadline during which stick input may not flip look_side; parries, wall jumps, dodges, hits,
	/// deaths and the freeze methods set it.
	/// </summary>
	private float look_side_freeze = 0;
	/// <summary>
	/// pivot_forward is the smoothed direction given to pivot.forward; pivot_rotation is the target
	/// it chases. Punches, climbs and grabs write pivot_rotation directly and hold it there with
	/// rotation_freeze.
	/// </summary>
	private Vector3 pivot_forward = new Vector3(1, 0, 0);
	private Vector3 mouse_position;
	private Vector3 mouse_direction;
	public bool mouse_control = true;
	private GameObject visor;
	private float visor_draw_time;
	private GameObject root_direction;
	private Transform pivot;
	private Vector3 pivot_rotation;
	public GameObject slid_sound;
	public Transform[] arms;
	private int arms_current;
	/// <summary>
	/// Per-arm uniform scale: a charge or punch raises it toward 2 or 2.5, and Update lowers it by
	/// 2 per second back to 1.
	/// </summary>
	private float[] arms_scale;
	public GameObject punch_thunder;//prefabs
	public GameObject punch_thunder_impact;
	private float punch_fixed_time;
	public  GameObject effect_impact;
	public  GameObject dodge_effect;
	private bool perfect_parry_press;
	private float input_jump_timer;
	private float punch_parry_timer;
	/// <summary>
	/// Punch state: 0 idle, 1 charging while attack is held, 2 released with the hit window open, 3
	/// recovery that either ends the combo or goes back to 1. Stop forces 3, and the combo step
	/// then returns it to 0 once punch_timer has passed.
	/// </summary>
	private int punch_stage = 0;
	private float punch_timer;
	private float punch_hit_timer;
	private int mask_hit = 6;
	private int aim_mask = 7;
	/// <summary>
	/// Holds three kinds of value: the press time while charging (set in the future for box throws,
	/// so the charge starts late), the charge from 0 to 1 once a punch is released, and -1 after
	/// that punch has landed.
	/// </summary>
	private float punch_charge;
	private Vector3 punch_direction = new Vector3(1, 0, 0);
	private string attack_anime_A = "attack_L_A";
	private string attack_anime_B = "attack_L_B";
	/// <summary>
	/// punch_combo counts buffered attack presses and is spent one per combo step;
	/// punch_combo_number counts consecutive steps, forcing a kick at 3 and a head finisher above
	/// 3.
	/// </summary>
	private int punch_combo;
	private int punch_combo_number;
	/// <summary>
	/// 0 a normal punch, 1 a kick, 2 a head attack; picked at random per combo step and used only
	/// for a charge under 0.6 that differs from last_attack_type.
	/// </summary>
	private int attack_type;
	private int last_attack_type;
	private float rotation_freeze;
	private int max_box = 5;
	private int box_current_number;
	/// <summary>
	/// Box throw state: 0 idle, 1 aiming while the box button is held, 2 cooldown after the spawn
	/// until create_timer passes, 3 cancelled by Stop; Update returns 2 and 3 to 0.
	/// </summary>
	private int create_stage;
	private float create_timer;
	private GameObject create_last_box;
	private float shove_timer;
	private float double_parry = 1;
	private float smash_magnitude;
	private float stick_magnitude;
	private float parry_time;
	private bool can_aspire = true;
	private Light tod_light;
	Material[] materials_light;
	private float mat_light_lerp = -20;
	private string hit_result;
	private float hitforce;
	private GameObject shield;
	private float shield_scale;
	private float shield_freeze_time;
	private int[] boxs_active;
	private int box_active_number;
	private float box_input_time;
	private GameObject[] icons;
	private GameObject[] icons_number;
	private float icon_scale = .1f;
	private Vector3[] box_icon_direction;
	private GameObject icon_box_current;
	private GameObject icon_box_current_number;
	private int closest_icon;
	/// <summary>
	/// Deadline set by ModeBox while boxed; 99999999 stands for no deadline.
	/// </summary>
	private float autokill_time = 99999999;
	private bool can_unbox = true;
	private GameObject damages_effect;
	private Hit_Receiver hit_receiver;
	[HideInInspector]
	public float resist_point;
	[HideInInspector]
	public float max_resist_point = 20;
	[HideInInspector]
	public float concentration;
	[HideInInspector]
	public float max_concentration = 50;
	private bool empty;
	private float empty_time;
	[HideInInspector]
	public float balance;
	[HideInInspector]
	public float max_balance = 20;
	[HideInInspector]
	public bool imbalance;
	private float imbalance_time;
	/// <summary>
	/// Per-second regeneration of concentration and balance; Start sets both to 10.
	/// </summary>
	private float concentration_regeneration;
	private float balance_regeneration;
	/// <summary>
	/// Collision speed that OnCollisionEnter absorbs on top of a fixed 5 before a collision becomes
	/// a hit.
	/// </summary>
	public float collisions_protection = 10.0f;
	public  GameObject hit_effect;//prefabs
	public  GameObject parry_effect;
	private GameObject last_effect;
	/// <summary>
	/// While passive_dodge_time is ahead, any non-physical hit becomes a dodge with no damage;
	/// while passive_time is ahead, parries and the stick-flick dodge are unavailable.
	/// </summary>
	private float passive_dodge_time;
	private float passive_time;
	/// <summary>
	/// Force a parry absorbs for free; only the excess above it costs concentration and balance.
	/// </summary>
	private float parry_resist = 10.0f;
	private float damage_point; 
	//ik
	public Ik_v2[] ik;
	private  bool foot_touch;
	private  Transform[] foot;
	public int team;
	[HideInInspector]
	public int last_source_player_damage = -1;
	private float last_source_player_damage_timer;
	private GameObject resurection_effect;
	[HideInInspector]
	public bool robox0;
	/// <summary>
	/// Deadline during which FixedUpdate zeroes the velocity of a non-kinematic body, holding it
	/// still through the respawn and activation effects.
	/// </summary>
	private float freeze_position;
	[HideInInspector]
	public bool input_vertical_down;
	private Vector3 current_input_box_direction;
	private float input_box_direction_freeze;
	private float[] key_timer = new float[3];
	private bool force_robox;
	private Vector3 player_screen_position = new Vector3(0.5f, 0.5f, 0);
	private float closest_distance;
	private Vector3 menu_mouse_direction;
	private Color current_mat_light;
	private float punch_move_force;
	private RaycastHit hit; //garder en raycast -->
	//---OnDemande---
	private int box_created;
	private RaycastHit create_hit;
	private float create_distance;
	private float icon_distance;
	private bool mat_result;
	private int matter_type;
	private GameObject last_robox_box;
	private Vector3 aspire_direction;
	private Rigidbody grab_target;
	private Collider[] wind_matter;
	private Vector3 closest_point_bounds;
	private float wind_force;
	/// <summary>
	/// Robox aspire gauge: rises 0.02 per physics step (times Game.fixed_update_scale) while aspire
	/// is held, so about 50 steps reach 1 and stop the suction; releasing aspire reads it to choose
	/// between a box throw and a wind blast.
	/// </summary>
	private float robox_aspire_capacity;
	private bool robox_charge;
	public ParticleSystem robox_wind_effect;
	private Collider[] aspire_matter;
	//--Update---
	private RaycastHit touch;//garder en raycast -->
	private Rigidbody touch_rigidbody;
	private float run_speed;
	private float run_time;
	private int contact_type;
	private bool raycast_front_bool;
	private bool raycast_back_bool;
	private int fixed_update_limiter;
	//--OnFixedUpdate--
	private float climb_raycast_distance = 3.5f;//Constant
	private float climb_look_side;
	private float climb_jump;
	//accroche
	private Rigidbody grab_collid;
	private Transform grab_point;
	[HideInInspector]
	public Rope rope;
	private int rope_segment;
	/// <summary>
	/// Shared cooldown for rope and box grabs: RopeGrab ignores the same rope until it passes,
	/// BoxGrab waits for it, and the box grab delays its jump release with it.
	/// </summary>
	private float rope_timer;
	private Component last_rope;
	/// <summary>
	/// False right after a grab until the jump input reads 0, so a press still held while grabbing
	/// cannot release the grab.
	/// </summary>
	private bool grab_can_jump;
	public Beast_Box box_grab;
	private bool can_jump = true;
	//---Sound---
	public  AudioClip[] sound;
	//--Jump-----
	private float jump_force;
	//-----Hit------
	private bool phys;
	private Vector3 force;
	private Vector3 point;
	private GameObject hitsource;
	private HitReceiverResult hResult;
	private Vector3 dodge_direction;
	private int damages_int;
	private float freeze_lasthit;
	/// <summary>
	/// One HitReceiverResult reused for every collision hit; each SendHit overwrites its result.
	/// </summary>
	private HitReceiverResult collision_hit_result = new HitReceiverResult();
	private Vector3 collision_force;

	//menu Box
	private string[] codex_box_list = {"rock", "boing", "lumi", "glu", "boom", "hover", "robox", "death", "juke", "firefly", "beast", "aspire"};
	private GameObject robox_icon_box;
	/// <summary>
	/// Parallel to codex_box_list: both are indexed by box type 0 to 11; Get_Box uses this list to
	/// load a robox's icon prefab and the other for the SaveUniq key.
	/// </summary>
	private string[] box_name_list = {"rock_box", "boing_box", "lumi_box", "glu_box", "boom_box", "mcfly_box", "rob_box", "death_box", "jute_box", "firefly", "beast_box", "aspi_box"};
	private int current_boxmenu; 
	//-----------------portaliens-------------
	private GameObject temp_group_degree;
	
	//BlinkProtection
	private Color fog_defaut_color;
	private Color fog_defaut_ambiant;
	private float fog_defaut_start_distance;
	private float fog_defaut_end_distance;
	
	//Lumi
	private Color start_material_color;
	private Color start_color;
	private float start_intensity;
	private bool can_blink = true;
	private Color blink_color;
	private float blink_intensity;
	private float blink_time;
	private bool blink_alarme;
	
	private  float aim = 0.03f;
	private float aim_distance = 99999;
  	private RaycastHit aim_hit;
 	private float current_aim_distance;
	
	public  GameObject robox_box;
	private bool mode_box;
	
	
	[HideInInspector]
	public bool boss4;
	public Boss4 boss4_script;	
	
	/// <summary>
	/// resist_point captured by TodFinal or TodFreeze; the final slow motion divides by it.
	/// </summary>
	private float final_max_resist;
	
	public Balance_Point balance_point;
	
	//-----------------------End!variable-----------------
	
	public virtual void Set_Friction_Freeze_Fime(float new_friction_freeze_time)
	{friction_freeze_time = Mathf.Max(Time.time + new_friction_freeze_time, friction_freeze_time);}
	
	/// <summary>
	/// Creates this character's attachments from Resources, with paths built from team: a sweat
	/// effect on the body, the aiming visor on arm 0 and the shield on arm 1. After the frame ends
	/// it collapses the GUI box icons tagged for player and deactivates their number icons. It
	/// needs arms_scale sized by Main and at least two arms.
	/// </summary>
	public virtual IEnumerator Initialize()
	{
	int i = 0;
	// The loop runs to arms_scale.Length and indexes arms[i], so arms needs at least as many
	// entries as arms_scale.
	while(i < arms_scale.Length)
		{
		arms_scale[i] = arms[i].localScale.x;
		i += 1;
		}
	//-->sweat
	sweat_effect = ((GameObject) GameObject.Instantiate(Resources.Load("Prefabs/Effects/"+team+"/sweat"))).particleSystem;
	sweat_effect.transform.parent = transform;
	sweat_effect.transform.localPosition = new Vector3(0, 0, 0);
	// This overrides the line above; the sweat effect ends up 0.5 below this object's local y.
	sweat_effect.transform.localPosition = new Vector3(0, transform.localPosition.y - 0.5f, 0);
	//-->visor
	visor = (GameObject) GameObject.Instantiate(Resources.Load("Prefabs/"+team+"/Visor"+team));
	// Parented to arm 0 so it moves with the throwing arm; Update stretches its scale while a box
	// is aimed and toggles its renderer in the 10 Hz block.
	visor.transform.parent = arms[0].transform;
	visor.transform.localScale = new Vector3(1, 1, 1);
	visor.transform.localPosition = new Vector3(0, 0, 0);
	visor.transform.localEulerAngles = new Vector3(0, 0, -13.59f);
	//-->shield
	shield = (GameObject) GameObject.Instantiate(Resources.Load("Prefabs/Effects/shield"));
	// The shield follows arm 1; Update and SendHit drive its scale and facing, keeping x and y
	// equal and growing z back toward 1.5.
	shield.transform.parent = arms[1].transform;
	shield.transform.localScale = new Vector3(1, 1, 1);
	shield.transform.localPosition = new Vector3(0, 0, 0);
	shield.transform.rotation = transform.rotation;
	// player is read only after this yield, so a value set on it during the spawning frame is
	// the one used; the parts above exist before the first Update reads them.
	yield return new WaitForEndOfFrame();
	//-->icons
	icons = GameObject.FindGameObjectsWithTag("icon_"+player);
	// Each icon keeps its pixelInset position with width and height set to 0.
	i = 0;
	while(i < icons.Length)
		{
		icons[i].guiTexture.pixelInset = new Rect(icons[i].guiTexture.pixelInset.x, icons[i].guiTexture.pixelInset.y, 0, 0);
		i += 1;
		}
	icons_number = GameObject.FindGameObjectsWithTag("icon_number_"+player);
	i = 0;
	while(i < icons_number.Length)
		{
		icons_number[i].SetActive(false);
		i += 1;
		}
	}
	
	public virtual void  Set_Last_Source(int new_player_source)
	{
	// Damage the player deals to itself is never recorded, so a self-inflicted death cannot award
	// points to itself.
	if(new_player_source != player) {last_source_player_damage = new_player_source;}
	}
	/// <summary>
	/// Deadline up to which last_source_player_damage counts for battle hit points; BattleHitPoint
	/// scales points by the time still left.
	/// </summary>
	public virtual void  Set_Last_Source_Timer(float source_timer)
	{last_source_player_damage_timer = source_timer;}

	
	/// <summary>
	/// Passes "_", which matches none of Death's named types, so a robox takes the default path:
	/// untagged and destroyed 4 s later.
	/// </summary>
	public virtual void  Kill()
	{StartCoroutine(Death("_"));}
	/// <summary>
	/// Guarded by is_alive, so repeated calls do nothing until a respawn path sets is_alive back to
	/// true.
	/// </summary>
	public virtual IEnumerator Death(string death_type)
	{
	
	//OnDeath----------
	if(is_alive)
		{is_alive = false;
		// A robox0 first broadcasts KillFocus and Detach through its own hierarchy, with no error
		// when nothing receives them.
		if(robox0)
			{
			gameObject.BroadcastMessage("KillFocus", SendMessageOptions.DontRequireReceiver);
			gameObject.BroadcastMessage("Detach", SendMessageOptions.DontRequireReceiver);
			}
		
		//--->if tod---
		if(only_tod)
			{
			// Final tod death: physics and collider off, all three renderers hidden and the camera
			// cutscene held 999 s; is_alive stays false, so this branch never respawns.
			rigidbody.isKinematic = true;
			collider.enabled = false;
			((Renderer) anime_model.GetComponentInChildren(typeof(Renderer))).enabled = false;
			((Renderer) arms[0].GetComponentInChildren(typeof(Renderer))).enabled = false;
			((Renderer) arms[1].GetComponentInChildren(typeof(Renderer))).enabled = false;
			Game_local.camera_cutscene_freeze_time = Time.time + 999;
			Game_local.camera_cutscene_position = null;
			Game_local.camera_cutscene_z_scale = 1;
			Game_local.camera_cutscene_lookat = null;
			TodRagdoll();
			yield return new WaitForEndOfFrame();
			// Moved far away one frame later, after TodRagdoll has already spawned its pieces at
			// the body's pose.
			transform.position = new Vector3(-1000, 0, 0);
			}
		//--->level over message
		else if(boss4)
			{
			// Under boss4 control the death records level 8, saves and starts slow motion;
			// is_alive stays false.
			Game.level_in_progress = 8;
			Game_local.SaveGame();
			StartCoroutine(Game_local.SlowMotion());
			}
		//--->Body death
		else if(tod)
			{
			// Normal tod death: ragdoll pieces replace the body, trigger listeners freeze, each
			// 'poulpe'-tagged object is cleared if it has a PoulpeIA and sent DeleteByLevel, the
			// camera plays a short cutscene, then the character respawns hidden and reappears 4 s
			// later.
			TodRagdoll();
			//---Freeze trigger_listener
			Trigger_Activator.Freeze();
			// The freeze shrinks as player count grows: 4 players gives 0.02 s, 1 player gives
			// 0.08 s.
			look_side_freeze = Time.time + 0.08f/Game_local.players.Length;
			
			//---Search thornVine to delete---
			GameObject[] thornVine_gameObject_local = GameObject.FindGameObjectsWithTag("poulpe");
			i = 0;
			while(i < thornVine_gameObject_local.Length)
				{
				if(thornVine_gameObject_local[i].GetComponent(typeof(PoulpeIA)))
					{((PoulpeIA) thornVine_gameObject_local[i].GetComponent(typeof(PoulpeIA))).Clear();};
				thornVine_gameObject_local[i].SendMessage("DeleteByLevel", SendMessageOptions.DontRequireReceiver);
				i += 1;
				}
			
			//---camera cutscene
			Game_local.camera_cutscene_freeze_time = Time.time + 2;
			Game_local.camera_cutscene_position = null;
			Game_local.camera_cutscene_position_add = new Vector3(look_side*3, 5, 0);
			Game_local.camera_cutscene_z_scale = 0.1f;
			Game_local.camera_cutscene_lookat = null;
			
			if(!string.IsNullOrEmpty(death_type) && death_type == "acid")
				{Game_local.camera_cutscene_position_add = new Vector3(0, 6, 0);
				StartCoroutine(Game_local.SearchLevel(-0.25f));}
			else
				{StartCoroutine(Game_local.SearchLevel(-0.5f));}
			
			Game.tod_death_number++;
			Game_local.SaveGame();
			StartCoroutine(Game_local.SlowMotion());
			
			//---Respawn
			transform.position = Respawn_Point.position;
			rigidbody.isKinematic = false;
			rigidbody.velocity = new Vector3(0, 0, 0);
			resist_point = max_resist_point;
			concentration = max_concentration;
			balance = max_balance;
			blink_alarme = false;
			freeze_position = Time.time + 4.2f;
			((Renderer) anime_model.GetComponentInChildren(typeof(Renderer))).enabled = false;
			((Renderer) arms[0].GetComponentInChildren(typeof(Renderer))).enabled = false;
			((Renderer) arms[1].GetComponentInChildren(typeof(Renderer))).enabled = false;
			((Renderer) ptitgars.GetComponentInChildren(typeof(Renderer))).enabled = false;
			look_side = 1;
			look_side_vector.Set(look_side, 0, 0);
			look_direction = look_side_vector;
			// The resurrection effect spawns one frame after the teleport, parented to the body.
			yield return new WaitForEndOfFrame();
			((GameObject) Instantiate(resurection_effect, transform.position, transform.rotation)).transform.parent = transform;
			yield return new WaitForSeconds(4);
			((Renderer) anime_model.GetComponentInChildren(typeof(Renderer))).enabled = true;
			((Renderer) arms[0].GetComponentInChildren(typeof(Renderer))).enabled = true;
			((Renderer) arms[1].GetComponentInChildren(typeof(Renderer))).enabled = true;
			((Renderer) ptitgars.GetComponentInChildren(typeof(Renderer))).enabled = true;
			Game_local.TodDeathReply();
			resist_point = max_resist_point;
			concentration = max_concentration;
			// For 4 s after reappearing, SendHit turns non-physical hits into dodges.
			passive_dodge_time = Time.time + 4;
			// is_alive returns only here, which re-arms Death and Update.
			is_alive = true;
			}
		else
			{//--Mode_robox---
			// Robox death: the follow object and Camera_Focus_2 go, and the character's slot is
			// cleared (robox_0 for player 0 outside battle, players[player] otherwise) before
			// respawn_time[player] is set 2 s ahead.
			Destroy(GameObject.Find("Follow_P"+(player+1)+"(Clone)"));
			Destroy(gameObject.GetComponent(typeof(Camera_Focus_2)));
			// In single play player 0 lives in the robox_0 slot; every other case clears the
			// players array slot.
			if(player == 0 && !Game_local.battle) {Game_local.robox_0 = null;}
			else {Game_local.players[player] = null;}
			if(!string.IsNullOrEmpty(death_type) && death_type == "ModBox")
				{
				// A ModBox death drops a type 6 box moving with the body's current velocity.
				GameObject droped_ball = (GameObject) Instantiate(Game_local.create_box[6], transform.position, transform.rotation);
				droped_ball.rigidbody.velocity = rigidbody.velocity;
				// Destroy takes effect at the end of the frame, so the rest of this branch still
				// runs this frame.
				Destroy(gameObject);
				}
			//--->Respawn-----
			Game_local.respawn_time[player] = Time.time + 2;
			
			// Scoring runs only in battle: battle mode pays the attacker or fines this player,
			// survival costs 3, and every battle mode refreshes the score display.
			if(Game_local.battle)
			{
			//--->Battle mode point--
			if(Game.battle_mode == BattleMode.battle)
				{
				// +100 to the last attacker, or -100 to this player when there was no other
				// attacker.
				if(last_source_player_damage != -1 && last_source_player_damage != player)
					{
					Game_local.GetPoint(100, last_source_player_damage);
					}
				else
					{
					Game_local.GetPoint(-100, player);
					}
				}
			else if(Game.battle_mode == BattleMode.survival)
				{
				// Survival takes 3 points per death, never going below 0.
				Game_local.player_scores[player] = Mathf.Max(0, Game_local.player_scores[player] - 3);
				}
			// Refreshes the score display after whichever scoring rule applied.
			Game_local.Score();
			}
			
			// Acid and vanish deaths clear the stored box and its icon and destroy the character
			// this frame.
			if(!string.IsNullOrEmpty(death_type) && death_type == "acid")
				{
				Game.robox_box[player] = -1;
				if( robox_icon_box ) { Destroy(robox_icon_box); }
				Destroy(gameObject);
				}
			else if(!string.IsNullOrEmpty(death_type) && death_type == "vanish")
				{
				Game.robox_box[player] = -1;
				if( robox_icon_box ) { Destroy(robox_icon_box); }
				Destroy(gameObject);
				}
			else if(!string.IsNullOrEmpty(death_type) && death_type == "return")
				{
				// Returning a robox gives box type 6 back to player 0, capped at 3.
				Game.boxs[6] = Mathf.Min(Game.boxs[6] + 1, 3);
				vector3buffer.Set(0, 0, -1.5f);
				// This branch reads Game_local.players[0] for the effect position and the icon
				// refresh, so player 0 must be present.
				Instantiate(Resources.Load("Prefabs/Effects/1box"), Game_local.players[0].transform.position + vector3buffer, new Quaternion(0, 1, 0, 0));
				((Character_Control) Game_local.players[0].GetComponent(typeof(Character_Control))).BoxIconUpdate();
				gameObject.tag = "Untagged";
				Game.robox_box[player] = -1;
				if( robox_icon_box ) { Destroy(robox_icon_box); }
				gameObject.tag = "Untagged";
				// Untagged at once and destroyed 2 s later.
				Destroy(gameObject, 2);
				}
			else
				{
				Game.robox_box[player] = -1;
				if( robox_icon_box ) { Destroy(robox_icon_box); }
				gameObject.tag = "Untagged";
				// Any other death type: box cleared, untagged, destroyed after 4 s.
				Destroy(gameObject, 4);
				}
			// Runs while is_alive is false, so Update skips both of its branches; here it only
			// sets mode_box, calls Stop and arms the unbox and autokill timers.
			StartCoroutine(ModeBox(true));
			}
		}
	}
	
	/// <summary>
	/// Undoes the team list entry added in Start.
	/// </summary>
	public  virtual void  OnDestroy()
	{Game_local.team[team].list.Remove(transform);}
	
	/// <summary>
	/// Plays the death sound and spawns five physics pieces, the body, two legs and two arms; each
	/// is parented to its bone, given fixed local offsets and angles so it appears in that bone's
	/// pose, then unparented, which keeps its world pose, and launched with this body's velocity
	/// and angular velocity plus a random spin.
	/// </summary>
	public  virtual void  TodRagdoll()
	{
	//Spawn
	((Sound) ((GameObject) Instantiate(Game.relay.sound_object, transform.position, transform.rotation)).GetComponent(typeof(Sound))).Play(sound[17], 1, 0.7f + Random.value*0.6f);

	
	GameObject ragdoll_item_local;
	ragdoll_item_local = (GameObject) Instantiate(Resources.Load("Prefabs/Physics/Tod_body"));
	ragdoll_item_local.transform.parent = transform.Find("pivot/TOD/Pelvis/Spine");
	//-x
	ragdoll_item_local.transform.localPosition = new Vector3(-0.1116931f, ragdoll_item_local.transform.localPosition.y, ragdoll_item_local.transform.localPosition.z);
	//-y
	ragdoll_item_local.transform.localPosition = new Vector3(ragdoll_item_local.transform.localPosition.x, -0.04094015f, ragdoll_item_local.transform.localPosition.z);
	//-z
	ragdoll_item_local.transform.localPosition = new Vector3(ragdoll_item_local.transform.localPosition.x, ragdoll_item_local.transform.localPosition.y, 0.1574439f);
	//-rotation-
	ragdoll_item_local.transform.localEulerAngles = new Vector3(8.590393f, ragdoll_item_local.transform.localEulerAngles.y, ragdoll_item_local.transform.localEulerAngles.z);
	ragdoll_item_local.transform.localEulerAngles = new Vector3(ragdoll_item_local.transform.localEulerAngles.x, -176.6884f, ragdoll_item_local.transform.localEulerAngles.z);
	ragdoll_item_local.transform.localEulerAngles = new Vector3(ragdoll_item_local.transform.localEulerAngles.x, ragdoll_item_local.transform.localEulerAngles.y, -68.82465f);
	//--de-parents-
	ragdoll_item_local.transform.parent = null;
	//Forces
	ragdoll_item_local.rigidbody.velocity = rigidbody.velocity;
	// Adds a random spin of -15 to +15 on each axis, so each piece tumbles differently.
	vector3buffer.Set((Random.value - 0.5f)*30, (Random.value -0.5f)*30, (Random.value -0.5f)*30);
	ragdoll_item_local.rigidbody.angularVelocity = rigidbody.angularVelocity + vector3buffer;
	
	ragdoll_item_local = (GameObject) Instantiate(Resources.Load("Prefabs/Physics/Tod_L"));
	ragdoll_item_local.transform.parent = transform.Find("pivot/TOD/Pelvis/Hip_L/Knee_L");
	ragdoll_item_local.transform.localPosition = new Vector3(-0.3061113f, ragdoll_item_local.transform.localPosition.y, ragdoll_item_local.transform.localPosition.z);
	ragdoll_item_local.transform.localPosition = new Vector3(ragdoll_item_local.transform.localPosition.x, -0.07885851f, ragdoll_item_local.transform.localPosition.z);
	ragdoll_item_local.transform.localPosition = new Vector3(ragdoll_item_local.transform.localPosition.x, ragdoll_item_local.transform.localPosition.y, 0.03126515f);
	ragdoll_item_local.transform.localEulerAngles = new Vector3(85.30511f, ragdoll_item_local.transform.localEulerAngles.y, ragdoll_item_local.transform.localEulerAngles.z);
	ragdoll_item_local.transform.localEulerAngles = new Vector3(ragdoll_item_local.transform.localEulerAngles.x, 90, ragdoll_item_local.transform.localEulerAngles.z);
	ragdoll_item_local.transform.localEulerAngles = new Vector3(ragdoll_item_local.transform.localEulerAngles.x, ragdoll_item_local.transform.localEulerAngles.y, 5.000046f);
	ragdoll_item_local.transform.parent = null;
	//Forces
	ragdoll_item_local.rigidbody.velocity = rigidbody.velocity;
	vector3buffer.Set((Random.value - 0.5f)*30, (Random.value -0.5f)*30, (Random.value -0.5f)*30);
	ragdoll_item_local.rigidbody.angularVelocity = rigidbody.angularVelocity + vector3buffer;
	
	ragdoll_item_local = (GameObject) Instantiate(Resources.Load("Prefabs/Physics/Tod_R"));
	ragdoll_item_local.transform.parent = transform.Find("pivot/TOD/Pelvis/Hip_R/Knee_R");
	ragdoll_item_local.transform.localPosition = new Vector3(0.3222791f, ragdoll_item_local.transform.localPosition.y, ragdoll_item_local.transform.localPosition.z);
	ragdoll_item_local.transform.localPosition = new Vector3(ragdoll_item_local.transform.localPosition.x, 0.07495353f, ragdoll_item_local.transform.localPosition.z);
	ragdoll_item_local.transform.localPosition = new Vector3(ragdoll_item_local.transform.localPosition.x, ragdoll_item_local.transform.localPosition.y, -0.04562385f);
	ragdoll_item_local.transform.localEulerAngles = new Vector3(-85.30518f, ragdoll_item_local.transform.localEulerAngles.y, ragdoll_item_local.transform.localEulerAngles.z);
	ragdoll_item_local.transform.localEulerAngles = new Vector3(ragdoll_item_local.transform.localEulerAngles.x, -90.00006f, ragdoll_item_local.transform.localEulerAngles.z);
	ragdoll_item_local.transform.localEulerAngles = new Vector3(ragdoll_item_local.transform.localEulerAngles.x, ragdoll_item_local.transform.localEulerAngles.y, 175);
	ragdoll_item_local.transform.parent = null;
	//Forces
	ragdoll_item_local.rigidbody.velocity = rigidbody.velocity;
	vector3buffer.Set((Random.value - 0.5f)*30, (Random.value -0.5f)*30, (Random.value -0.5f)*30);
	ragdoll_item_local.rigidbody.angularVelocity = rigidbody.angularVelocity + vector3buffer;

	ragdoll_item_local = (GameObject) Instantiate(Resources.Load("Prefabs/Physics/tod_ArmL"));
	ragdoll_item_local.transform.parent = transform.Find("pivot/TOD/Pelvis/Spine/Shoulder_L/Elbow_L");
	ragdoll_item_local.transform.localPosition = new Vector3(0, ragdoll_item_local.transform.localPosition.y, ragdoll_item_local.transform.localPosition.z);
	ragdoll_item_local.transform.localPosition = new Vector3(ragdoll_item_local.transform.localPosition.x, 0, ragdoll_item_local.transform.localPosition.z);
	ragdoll_item_local.transform.localPosition = new Vector3(ragdoll_item_local.transform.localPosition.x, ragdoll_item_local.transform.localPosition.y, 0);
	//-rotation-
	ragdoll_item_local.transform.localEulerAngles = new Vector3(0, ragdoll_item_local.transform.localEulerAngles.y, ragdoll_item_local.transform.localEulerAngles.z);
	ragdoll_item_local.transform.localEulerAngles = new Vector3(ragdoll_item_local.transform.localEulerAngles.x, 4.546753f, ragdoll_item_local.transform.localEulerAngles.z);
	ragdoll_item_local.transform.localEulerAngles = new Vector3(ragdoll_item_local.transform.localEulerAngles.x, ragdoll_item_local.transform.localEulerAngles.y, 0);
	//--de-parents-
	ragdoll_item_local.transform.parent = null;
	//Forces
	ragdoll_item_local.rigidbody.velocity = rigidbody.velocity;
	vector3buffer.Set((Random.value - 0.5f)*30, (Random.value -0.5f)*30, (Random.value -0.5f)*30);
	ragdoll_item_local.rigidbody.angularVelocity = rigidbody.angularVelocity + vector3buffer;

	ragdoll_item_local = (GameObject) Instantiate(Resources.Load("Prefabs/Physics/tod_ArmR"));
	ragdoll_item_local.transform.parent = transform.Find("pivot/TOD/Pelvis/Spine/Shoulder_R/Elbow_R");
	ragdoll_item_local.transform.localPosition = new Vector3(0, ragdoll_item_local.transform.localPosition.y, ragdoll_item_local.transform.localPosition.z);
	ragdoll_item_local.transform.localPosition = new Vector3(ragdoll_item_local.transform.localPosition.x, 0, ragdoll_item_local.transform.localPosition.z);
	ragdoll_item_local.transform.localPosition = new Vector3(ragdoll_item_local.transform.localPosition.x, ragdoll_item_local.transform.localPosition.y, 0);
	//-rotation-
	ragdoll_item_local.transform.localEulerAngles = new Vector3(0, ragdoll_item_local.transform.localEulerAngles.y, ragdoll_item_local.transform.localEulerAngles.z);
	ragdoll_item_local.transform.localEulerAngles = new Vector3(ragdoll_item_local.transform.localEulerAngles.x, 175.4532f, ragdoll_item_local.transform.localEulerAngles.z);
	ragdoll_item_local.transform.localEulerAngles = new Vector3(ragdoll_item_local.transform.localEulerAngles.x, ragdoll_item_local.transform.localEulerAngles.y, -540);
	//--de-parents-
	ragdoll_item_local.transform.parent = null;
	//Forces
	ragdoll_item_local.rigidbody.velocity = rigidbody.velocity;
	vector3buffer.Set((Random.value - 0.5f)*30, (Random.value -0.5f)*30, (Random.value -0.5f)*30);
	ragdoll_item_local.rigidbody.angularVelocity = rigidbody.angularVelocity + vector3buffer;
	}
	
	/// <summary>
	/// Spawns point_number copies of Game_local.point at the character; they scatter only when the
	/// body is non-kinematic, otherwise they keep the velocity they spawn with.
	/// </summary>
	public virtual void  LossPoint(int point_number)
	{
		i = 0;
		// Each spawned point costs one score, so the score can go below zero; with zero points
		// only the Score refresh runs.
		while(i < point_number)
			{
				GameObject point = (GameObject) GameObject.Instantiate(Game_local.point, transform.position, transform.rotation);
				if(!rigidbody.isKinematic)
					{
						// Velocity is a random fraction of the body's own plus up to ±5 on x and
						// y; spin around z is up to ±25.
						vector3buffer.Set((Random.value-0.5f)*10, (Random.value-0.5f)*10, 0);
						point.rigidbody.velocity = rigidbody.velocity*Random.value + vector3buffer;
						point.rigidbody.angularVelocity = new Vector3(point.rigidbody.angularVelocity.x, point.rigidbody.angularVelocity.y, (Random.value-0.5f)*50);
					}
				Game_local.player_scores[player] = Game_local.player_scores[player]-1;
				i += 1;
			}
		Game_local.Score();
	
	}
	//-----------------------Mode_box-----------------
	/// <summary>
	/// Boxed, the player stops its actions; it may unbox 1 s later and dies if still boxed 20 s
	/// later. Unboxing clears both timers.
	/// </summary>
	public virtual IEnumerator ModeBox(bool box_on)
	{mode_box = box_on;
	// Entering and leaving the box both call Stop, so any punch or box aim is cancelled.
	Stop();
	if(box_on)
		{can_unbox = false;
		autokill_time = Time.time + 20;
		// can_unbox takes mode_box after the wait, so it follows the boxed state one second later
		// rather than simply turning true.
		yield return new WaitForSeconds(1);
		can_unbox = mode_box;}
	else
		{can_unbox = true;
		autokill_time = 99999999;
		// The 0.3 s action freeze keeps the attack press that unboxed from also starting a punch,
		// since a charge needs the freeze to be over.
		action_freeze_time = Mathf.Max(Time.time + 0.3f, action_freeze_time);}
	}
	//-----------------------Update-----------------
	public  virtual void  Update()
	{	//----------------------------box&menu----------------------------
		// Alive and unboxed runs the full control below; boxed runs only the autokill and unbox
		// checks; dead runs nothing. First, while any punch is active or a box is aimed or
		// cancelled (create_stage 1 or 3), the action freeze is held 0.1 s ahead, so the shield,
		// button parry, new charges and box starts wait until both settle.
		if(!mode_box && is_alive)
			{
			//lockAction
			if(punch_stage != 0 || create_stage != 0 && create_stage != 2 )
				{action_freeze_time = Mathf.Max(Time.time + 0.1f, action_freeze_time);}
			//-------------------input_vertical-----------------------------------------
			if((Input_Relay.jump[player] > 1 || ((Input_Relay.vertical[player] > 0.5f) && !input_vertical_down)) )
				{input_vertical_down = true;
				 // Jump is buffered 0.3 s, so a press just before landing still jumps in
				 // FixedUpdate.
				 input_jump_timer = Time.time + 0.3f;
				}
			else if((Input_Relay.vertical[player] < 0.5f) && input_vertical_down)
				{input_vertical_down = false;}
			//-->look_side-------------------------------
			if(!imbalance && !(Time.time <= look_side_freeze) && Time.timeScale != 0)
				{
				// Stick dead zone of ±0.2: inside it look_side keeps its last value.
				if(Input_Relay.horizontal[player] > 0.2f)
					{
					look_side = 1;
					look_side_vector.Set(look_side, 0, 0);
					}
					else if(Input_Relay.horizontal[player] < -0.2f)
					{
					look_side = -1;
					look_side_vector.Set(look_side, 0, 0);
					}
				// While a box is being aimed, the body faces the aim instead of the stick side.
				if(!is_box_direction)
					{look_direction = look_side_vector;}
				else
					{look_direction = punch_direction;}
				}
			//---pivot-------------------------
			if(!(rotation_freeze >= Time.time))
				{
					// Target lean: x is ±100 toward the facing, y adds horizontal speed along the
					// facing and subtracts vertical speed clamped to -20..10. Example: running
					// right at 10 and falling at 5 gives y = 10 + 5 = 15; while charging (stage 1)
					// the speed term flips, giving -10 + 5 = -5.
					if(punch_stage == 1)
						{pivot_rotation.Set(look_side*100, rigidbody.velocity.x * look_side*-1 - Mathf.Clamp(rigidbody.velocity.y, -20, 10 ), -1);}
						else
						{pivot_rotation.Set(look_side*100, rigidbody.velocity.x * look_side - Mathf.Clamp(rigidbody.velocity.y, -20, 10 ), -1);}
				}
			//mirror------
			if( ((look_side > 0) && (pivot_forward.x < 0)) || ( (look_side < 0) && (pivot_forward.x > 0) ))
				{pivot_forward.x = pivot_forward.x * -1;
				pivot_forward.y = pivot_forward.y * -1;
				trigger_front[0].contact = false;
				trigger_up[0].contact = false;
				trigger_front[1].contact = false;
				trigger_up[1].contact = false;
					if(look_side > 0)
					   {
						trigger_current_front = 0;
						trigger_current_back = 1;
					   }
					else
					   {
						trigger_current_front = 1;
						trigger_current_back = 0;
					   }
				ik[0].SetPosition(ik[0].transform.position.x, ik[0].transform.position.y, ik[0].transform.position.z * -1);
				ik[1].SetPosition(ik[1].transform.position.x, ik[1].transform.position.y, ik[1].transform.position.z * -1);
				}
			// The lean target is mirrored too, so a target written for the old side, such as one
			// held by rotation_freeze, does not pull the body back.
			if( ((look_side > 0) && (pivot_rotation.x < 0)) || ( (look_side < 0) && (pivot_rotation.x > 0) ))
				{pivot_rotation.x = pivot_rotation.x * -1; pivot_rotation.y = pivot_rotation.y * -1;}
			//interpolation
			pivot_forward = pivot_forward*(1-Time.deltaTime*7) + pivot_rotation*(Time.deltaTime*7);
			pivot.forward = pivot_forward;
			
			//visual help
			Debug.DrawLine(transform.position, transform.position + pivot_forward*6, Color.red);
			
			//look direction
			root_direction.transform.right = look_direction;
				
				//Visual_Move/Draw
				arms_scale[0] = Mathf.Max(1, arms_scale[0] - Time.deltaTime * 2);
				// The three writes set x, y and z to the same value, a uniform scale; a punched
				// arm at 2.5 shrinks back to 1 in 0.75 s.
				arms[0].localScale = new Vector3(arms_scale[0], arms[0].localScale.y, arms[0].localScale.z);
				arms[0].localScale = new Vector3(arms[0].localScale.x, arms_scale[0], arms[0].localScale.z);
				arms[0].localScale = new Vector3(arms[0].localScale.x, arms[0].localScale.y, arms_scale[0]);
				
				arms_scale[1] = Mathf.Max(1, arms_scale[1] - Time.deltaTime * 2);
				arms[1].localScale = new Vector3(arms_scale[1], arms[1].localScale.y, arms[1].localScale.z);
				arms[1].localScale = new Vector3(arms[1].localScale.x, arms_scale[1], arms[1].localScale.z);
				arms[1].localScale = new Vector3(arms[1].localScale.x, arms[1].localScale.y, arms_scale[1]);
				
				
					//sweat
					if(sweat_effect.isPlaying)
						{if(!(robox_aspire_capacity >= 1) && !(concentration <= max_concentration*0.5f) && punch_stage != 1)
							{sweat_effect.Stop();}
						}
					else if(!sweat_effect.isPlaying)
						{if((robox_aspire_capacity > 1)          ||
						    (concentration < max_concentration*0.5f) ||
						    ((punch_stage == 1 || create_stage == 1) && !(Time.time - punch_charge <= 2) )
						    )
						    {sweat_effect.Play();}
						}
					
					// Below zero concentration, empty lasts 0.1 s per missing unit, plus 1 s on
					// entry, capped at 5 s ahead. Example: -10 on entry ends 2 s later.
					if(!(concentration >= 0))
						{empty_time = Mathf.Max(Time.time - concentration*0.1f, empty_time);
						if(!empty) {empty_time += 1;}
						empty_time = Mathf.Min(Time.time + 5, empty_time);
						empty = true;}
					if(empty && !(empty_time >= Time.time))
						{empty = false;}
					
					//imbalance
					if(!(balance >= 0))
						{imbalance_time = Mathf.Max(Time.time - balance*0.1f, imbalance_time);
						// Entry adds 0.3 s: balance -10 gives now + 1 + 0.3, so 1.3 s of
						// imbalance. Outside berserker the end is capped 2 s ahead; in berserker
						// it is set to exactly 1 s.
						if(!imbalance) {imbalance_time += 0.3f;}
						imbalance = true;
						if(!(berserker_time >= Time.time))
							{imbalance_time = Mathf.Min(Time.time + 2, imbalance_time);}
						else
							{imbalance_time = Time.time + 1;}
						
						// balance is clamped to at least 0 further down this frame, so this block
						// runs only on the frame after a hit or drain drives balance negative;
						// Stop cancels punches and box aims at that moment.
						Stop();
						}
					if(imbalance && !(imbalance_time >= Time.time))
						{imbalance = false;
						// Leaving imbalance plays jump_C as the recovery animation.
						anime_model.animation.Play("jump_C");
						}
				
				//-->berserker
				if(!(berserker_time <= Time.time))
					{
					// Berserker adds 10 per second to each meter on top of regeneration, but the
					// clamps below still cap them.
					concentration += Time.deltaTime*10;
					balance += Time.deltaTime*10;
					}
				else if(!boss4 && berserker_on)
					{
					berserker_on = false;
					berserker_effect.Stop();
					berserker_effect.audio.Stop();
					print("berserker_stop");
					}
					// Both caps scale with health: at 10 of 20 resist points concentration tops
					// out at 25 of 50.
					concentration = Mathf.Clamp(concentration + Time.deltaTime*concentration_regeneration, 0, 
					max_concentration*(resist_point / max_resist_point));
					balance = Mathf.Clamp(balance + Time.deltaTime*balance_regeneration, 0, max_balance*(resist_point / max_resist_point));
					//--->damages_effect
					if(!damages_effect && !(resist_point >= max_resist_point*0.6f))
						{
						// The damage effect appears below 60% resist, 12 of 20 by default, on the
						// spine bone, and is destroyed once resist climbs back to 60%.
						damages_effect = (GameObject) GameObject.Instantiate(Resources.Load("Prefabs/Effects/damages"));
						damages_effect.transform.parent = transform.Find("pivot/TOD/Pelvis/Spine");
						damages_effect.transform.localPosition = new Vector3(0, damages_effect.transform.localPosition.y, damages_effect.transform.localPosition.z);
						damages_effect.transform.localPosition = new Vector3(damages_effect.transform.localPosition.x, 0, damages_effect.transform.localPosition.z);
						damages_effect.transform.localPosition = new Vector3(damages_effect.transform.localPosition.x, damages_effect.transform.localPosition.y, 0);
						}
					else if(damages_effect && resist_point >= max_resist_point*0.6f)
						{Destroy(damages_effect);}
					
				//--->Shield
				if(!(shove_timer >= Time.time))
					{
					if(!(passive_time >= Time.time) && !(shield_freeze_time >= Time.time))
						{
						// The shield grows only while parry is held without attack or box menu,
						// with no imbalance, no empty state and no action freeze;
						// shield_freeze_time after a hit and passive_time after a dodge hold its
						// last size.
						if(!imbalance && Input_Relay.parry[player] > 0 && Input_Relay.attack[player] == 0 && !Input_Relay.box_menu[player] && !empty && !(action_freeze_time >= Time.time))
							{shield_scale = 10;}
						else
							{shield_scale = -10;}
						// The shield grows or shrinks at 10 units per second within 0 to 1.5, and
						// y follows x.
						shield.transform.localScale = new Vector3(Mathf.Clamp(shield.transform.localScale.x+ shield_scale * Time.deltaTime, 0, 1.5f),
							      shield.transform.localScale.y , shield.transform.localScale.z);
						shield.transform.localScale = new Vector3(shield.transform.localScale.x, 
						shield.transform.localScale.x , shield.transform.localScale.z);
						shield.transform.forward = 
						( shield.transform.forward * (1 - Time.deltaTime * 5) ) + ( look_direction * (Time.deltaTime * 5) );
						}
					// Depth grows back 2 per second up to 1.5 every frame, undoing the 0.3 depth a
					// hit leaves.
					shield.transform.localScale = new Vector3(shield.transform.localScale.x,shield.transform.localScale.y , 
					Mathf.Clamp(shield.transform.localScale.z + 2 * Time.deltaTime, 0, 1.5f));
					// Tint factor is 4× the concentration ratio minus noise, so the shield looks
					// fully lit above about a quarter concentration.
					shield.renderer.material.SetColor( "_TintColor", Color.Lerp(Color.black, Color.white, (concentration/max_concentration)*4 - Random.value) );
					}
					else
					{
					// During the 0.5 s shove after a parry every axis is held at no less than 1.5,
					// shrinking from the parry's depth of 3 at 4 per second, with a plain white
					// tint.
					shield.transform.localScale = new Vector3(Mathf.Max(shield.transform.localScale.x+(-4*Time.deltaTime), 1.5f),
					                                         shield.transform.localScale.y , 
					                                         shield.transform.localScale.z);
					shield.transform.localScale = new Vector3(shield.transform.localScale.x,shield.transform.localScale.x, 
					                                         shield.transform.localScale.z);
					shield.transform.localScale = new Vector3(shield.transform.localScale.x,shield.transform.localScale.y , 
					Mathf.Max(shield.transform.localScale.z + (-4*Time.deltaTime), 1.5f));
			
					shield.renderer.material.SetColor("_TintColor", Color.white );
					}
				
				// fixed_time moves by 0.1 per run, so this block runs at about 10 Hz; if it falls
				// behind, it catches up one step per frame.
				if(!(fixed_time >= Time.time))
				{
				fixed_time += 0.1f;
				//time_zone_slow_motion_mode_time_enable--------
				if(only_tod && Time.timeScale != 0) {Time.timeScale = Mathf.Lerp(0.3f, 1, resist_point/final_max_resist); Game.relay.dialog_density = Time.time + 999;}
				//light effect
				if(tod) 
					{
						// && binds tighter than ||: a blink runs when one is pending or the
						// low-health alarm is on, in both cases only when can_blink allows it, so
						// the alarm repeats blinks back to back; otherwise emission and light
						// follow the glow ramp.
						if(!(blink_time <= Time.time) && can_blink || blink_alarme && can_blink) {StartCoroutine(OneBlink());}
						else
						{
						// Empty turns the glow black and restarts the ramp, so after empty ends
						// the glow returns over one to two seconds, since the lerp factor is
						// elapsed time minus up to 1 of noise.
						if(empty) 
							{current_mat_light = Color.black;
							mat_light_lerp = Time.time;}
						else
							{current_mat_light = Color.Lerp(Color.black, start_material_color, Time.time - mat_light_lerp - Random.value);}
						materials_light[0].SetColor("_Emission", current_mat_light);
						materials_light[1].SetColor("_Emission", current_mat_light);
						materials_light[2].SetColor("_Emission", current_mat_light);
						tod_light.intensity = Mathf.Lerp(0, start_intensity, Time.time - mat_light_lerp - Random.value);
						}
					}
				//visor for intentional box
				if(Input_Relay.box[player] && is_box_direction) {visor.renderer.enabled = true;}
				else {visor.renderer.enabled = false;}
				//Robox_force
				if(tod && !boss4 && !Input_Relay.is_touch_control)
					{
					// Scans players 1 to 3. key_timer grows 0.1 per 0.1 s tick, so about 1 s of
					// attack held by an absent player sets force_robox.
					i = 1;
					while(i < 4)
						{
						// An absent player slot with attack pressed builds that slot's timer; any
						// other state clears the timer and force_robox.
						if(!Game_local.players[i] && Input_Relay.attack[i] > 0)
							{if(!(key_timer[i - 1] >= 1))
								{key_timer[i - 1] += 0.1f;}
							else
								{force_robox = true; break;}
							}
						else {key_timer[i-1] = 0; force_robox = false;}
						i += 1;
						}
					}
				}
				//forward arme---------------
				if(punch_stage == 1 ||create_stage == 1)
					{
					// During the first 0.9 s of charge the arm grows toward scale 2, with a little
					// random jitter.
					if(!(Time.time - punch_charge >= 0.9f))
						{arms_scale[arms_current] = 1 + Mathf.Min(1, Time.time - punch_charge + (Random.value -0.5f) * 0.3f);}
					
					//thunder loosing
					if(!empty && !(punch_fixed_time >= Time.time) && !(Time.time - punch_charge <= 0.9f))
						 {punch_fixed_time = Time.time + 0.6f;
						   ((GameObject) Instantiate(punch_thunder_impact, 
						   ik[arms_current].transform.position, new Quaternion(0,
						   0, 0, 0))).transform.parent = ik[arms_current].transform;
						 }
					//-vibration
					if(!empty && !(Time.time - punch_charge <= 0.9f))
						{arms_scale[arms_current] = 2 + (Random.value -0.5f) * 0.05f;}
					//aura
					if(!(Time.time - punch_charge <= 1))
						{
						// Charging past 1 s darkens the emission and keeps the ramp at most 0.6 s
						// old, so the glow stays low through a long hold.
						current_mat_light = Color.black;
						mat_light_lerp = Mathf.Max(mat_light_lerp, Time.time - 0.6f);
						}
				}
				
				//punch--------------------------------------
				//setting
				if(punch_stage == 0)
				{if(Input_Relay.attack[player] > 0 && !Input_Relay.box_menu[player] && !(action_freeze_time >= Time.time) && !imbalance
				    && Input_Relay.parry[player] == 0)
				    {punch_charge = Time.time;
					// A charge starts only with attack held, parry released, no box menu, no
					// action freeze and no imbalance; punch_charge stores the press time.
					punch_stage = 1;}
				}
				else
				{
				// Pressing parry during a charge abandons it: stage 3 goes to recovery without a
				// release.
				if(punch_stage == 1 && Input_Relay.attack[player] > 0 && Input_Relay.parry[player] > 0)
					{punch_stage = 3;}
				if(punch_stage == 1 && Input_Relay.attack[player] == 0)
				{ 
				// A press shorter than 0.1 s is not released as a punch, except by a touch box
				// throw with force above 0.3.
				if(punch_charge + 0.1f < Time.time || (is_box_direction && !(Input_Relay.box_force <= 0.3f)))
					{
					//AutoAim--
					if(!is_box_direction)
						{AutoAim();}
					
					// Outside berserker the charge is the hold time capped at 1 (0.7 while empty)
					// and the swing lasts 0.8× the charge: a 0.5 s hold gives charge 0.5 and a 0.4
					// s swing. In berserker every release is a full charge with a 0.1 s swing.
					if(!(berserker_time >= Time.time))
						{punch_charge = Mathf.Min(Time.time - punch_charge, 1);
						 if(empty) {punch_charge = Mathf.Min(punch_charge, 0.7f);}
						 punch_timer = Time.time + punch_charge*0.8f; 
						}
						else
						{punch_charge = 1;
						 punch_timer = Time.time + 0.1f; 
						}
					
					//punch_parry
					if(punch_charge > 0.8f){punch_parry_timer = Time.time + 0.4f;}
						else {punch_parry_timer = Time.time + 0.2f;}
					
					//anime
					if(punch_combo_number > 3)
						{last_attack_type = -1;
						// More than three combo steps give the finisher: a head attack with a 0.5
						// s swing and rotation lock; last_attack_type -1 lets either special
						// follow it.
						anime_freeze_time = Mathf.Max(Time.time + 0.4f, anime_freeze_time);
						anime_model.animation.Play("head");
						pivot_rotation = punch_direction;
						rotation_freeze = Time.time + 0.5f; 
						punch_timer = Time.time + 0.5f;
						}
					
					else if((!(punch_charge >= 0.6f) && attack_type == 1 && last_attack_type != 1) || punch_combo_number == 3)
						{last_attack_type = 1;
						// A kick needs a charge under 0.6 and attack_type 1 not repeated from the
						// last step, or is forced on combo step 3.
						anime_model.animation.Play("kick");
						pivot_rotation = punch_direction;
						rotation_freeze = Time.time + 0.3f;
						}
					else if(!(punch_charge >= 0.6f) && attack_type == 2 && last_attack_type != 2)
						{last_attack_type = 2;
						anime_model.animation.Play("head");
						pivot_rotation = punch_direction;
						rotation_freeze = Time.time + 0.3f;
						}
					else
						{last_attack_type = 0;
						// Normal punch: the body leans past punch_direction toward the facing, the
						// arm grows to 1 + 1.5×charge (2.5 at full), and its IK gets a 150 push
						// along the punch with a 0.3 s constraint.
						pivot_rotation = punch_direction;
						pivot_rotation.x = pivot_rotation.x + look_side;
						rotation_freeze = Time.time + 0.3f;
						anime_freeze_time = Mathf.Max(Time.time + 0.2f, anime_freeze_time);
						anime_model.animation.Stop();
						anime_model.animation.CrossFade(attack_anime_B, 0.1f);
						arms_scale[arms_current] = 1 + punch_charge*1.5f;
						ik[arms_current].add_force = punch_direction * 150;
						ik[arms_current].add_contraint_time = Time.time + 0.3f;
						ik[arms_current].add_contraint = 2.4f;
						ik[arms_current].follow_disable_time = Time.time + 0.3f;
						}
					//Sound
					Game_local.PlaySound(0, punch_charge*50, transform.position);
					// Exactly 1 is reached only through the cap or berserker, so the thunder
					// effect needs a full charge.
					if(punch_charge == 1) 
						{vector3buffer.Set(0, 0, -1);
						last_effect = (GameObject) Instantiate(punch_thunder, root_direction.transform.position + vector3buffer, new Quaternion(0,0, 0, 0));
						last_effect.transform.forward = punch_direction;
						last_effect.BroadcastMessage("PlayForce", punch_charge*20, SendMessageOptions.DontRequireReceiver);}
					
					//increase punch velocity
					if(!is_box_direction && !rigidbody.isKinematic)
					{
						vector2buffer.Set(rigidbody.velocity.x * punch_direction.x, rigidbody.velocity.y * punch_direction.y);
						// A full charge pushes up to 10 units minus the speed already moving along
						// the punch, applied at half strength.
						punch_move_force = Mathf.Max(0, punch_charge * 10 - vector2buffer.magnitude);
						rigidbody.velocity = rigidbody.velocity + punch_move_force * punch_direction * 0.5f;
					}
					//empty malus
					if(empty) {punch_timer += 0.3f;}

					// The hit window lasts 0.2 s from release whatever the swing length; stage 2
					// then waits for punch_timer.
					punch_hit_timer = Time.time + 0.2f;
					punch_stage = 2;
					}
				}
				// The sphere cast starts 1 unit behind root_direction along the punch and sweeps
				// radius 1 for 3 + charge, so a full punch reaches 4 units from that start, 3 past
				// root.
				if(punch_stage == 2 && !imbalance)
					{
					// punch_charge of -1 marks that the punch already landed, so each punch hits
					// at most once.
					if((punch_charge != -1) && !(punch_hit_timer <= Time.time) && Physics.SphereCast(root_direction.transform.position - punch_direction, 1, punch_direction, out hit, 3 + punch_charge, Masks.ti[mask_hit]))
						{
						//hit force evaluation
						hit_result = "null";
						// Example: moving right at 10 into a still rigidbody with a full charge
						// gives 10 + 15 = 25. Without a target rigidbody the force uses this
						// body's own speed along the punch.
						hitforce = 0;
						if(hit.rigidbody){
						// Against a rigidbody the force is the closing speed along the punch; the
						// charge then adds up to 15.
						hitforce = 
						(rigidbody.velocity.x - hit.rigidbody.velocity.x) * punch_direction.x + 
						(rigidbody.velocity.y - hit.rigidbody.velocity.y) * punch_direction.y;} 
						else
						{vector2buffer.Set(rigidbody.velocity.x * punch_direction.x, rigidbody.velocity.y * punch_direction.y);
						hitforce = vector2buffer.magnitude;}
						hitforce += punch_charge * 15;
						//PlayHit----
							if(hit.transform.GetComponent(typeof(Hit_Receiver)))
							{StartCoroutine(((Hit_Receiver) hit.transform.GetComponent(typeof(Hit_Receiver))).LastHit(player));
							// Hit returns the receiver's verdict: "dodge" skips every effect,
							// "active_parry" punishes this attacker, anything else lands; with no
							// Hit_Receiver it stays "null" and the punch lands.
							hit_result = ((Hit_Receiver) hit.transform.GetComponent(typeof(Hit_Receiver))).Hit(false, hitforce*punch_direction, hit.point, gameObject);}
						//result
						if(hit_result != "dodge")
							{
								// A parried punch freezes this attacker for 0.7 s + charge, sets
								// balance to -10 so imbalance starts next frame, and pushes the
								// two apart at 0.8× and 0.4× the force. Otherwise a rigidbody is
								// pushed: 2× force if it is the box just thrown, a flat 20 (50 in
								// berserker) for the finisher, else force × 1.5 × charge.
								if(hit_result == "active_parry")
								{
								action_freeze_time = Mathf.Max(Time.time + 0.7f + punch_charge, action_freeze_time);
								move_freeze_time = Mathf.Max(Time.time + 0.7f + punch_charge, move_freeze_time);
								friction_freeze_time = Mathf.Max(Time.time + 0.3f, friction_freeze_time);
								Stop();
								balance = -10;
								rigidbody.AddForceAtPosition(hitforce*-0.8f*punch_direction, hit.point, ForceMode.Impulse);
								hit.rigidbody.AddForceAtPosition(hitforce * 0.4f * punch_direction, hit.point, ForceMode.Impulse);
								}
								else if(hit.rigidbody)
								{if( (create_stage == 2 ) &&
									(hit.collider.gameObject == create_last_box)
								  ) 
									  {hit.rigidbody.AddForceAtPosition(hitforce * 2 * punch_direction, hit.point, ForceMode.Impulse);}
								else if(punch_combo_number > 3) 
									{if(!(berserker_time >= Time.time))
										{hit.rigidbody.AddForceAtPosition(20 * punch_direction, hit.point, ForceMode.Impulse);}
										else
										{hit.rigidbody.AddForceAtPosition(50 * punch_direction, hit.point, ForceMode.Impulse);}
									}
								else
									{hit.rigidbody.AddForceAtPosition(hitforce*(punch_charge *1.5f)*punch_direction, hit.point, ForceMode.Impulse);}
								}
							//HitReport
							if(hitforce > 20)
							{
								// Forces above 20 shake the camera at 15× the force for 0.2 s.
								Game_local.camera_shake_force = hitforce * 15;
								Game_local.camera_shake_time = Time.time + 0.2f;
							}
							Game_local.Impact(hit.collider.gameObject, hitforce*(punch_direction*-1), hit.point);
							last_effect = (GameObject) Instantiate(effect_impact, hit.point, new Quaternion(0,0, 0, 0));
							last_effect.transform.forward = punch_direction;
							last_effect.BroadcastMessage("PlayForce", hitforce, SendMessageOptions.DontRequireReceiver);
							if(punch_charge == 1) {Instantiate(punch_thunder_impact, hit.point, new Quaternion(0,0, 0, 0));}
							((Sound) ((GameObject) Instantiate(Game.relay.sound_object, transform.position, transform.rotation)).GetComponent(typeof(Sound))).Play(sound[13], 0.5f + punch_charge*0.5f, 1 - punch_charge*0.2f);
							// The arm's IK constraint shrinks to the hit distance, so the arm
							// stops at the contact point.
							ik[arms_current].add_contraint = hit.distance;
							punch_charge = -1;
						}
						
					}
					// When the swing ends, box aiming ends too and the punch moves to recovery.
					if(!(punch_timer >= Time.time))
						{is_box_direction = false;
						punch_stage = 3;}
					}
				//punch combo next
				if(punch_stage == 3 && !(punch_timer >= Time.time))
					{
					// Punches alternate arms and animations each combo step.
					if(attack_anime_A == "attack_L_A")
						{attack_anime_A =  "attack_R_A";
						attack_anime_B =  "attack_R_B";
						arms_current = 1;}
					else
						{attack_anime_A =  "attack_L_A";
						attack_anime_B =  "attack_L_B";
						arms_current = 0;}
					// After the finisher the whole combo resets to idle.
					if(punch_combo_number > 3)
						{
						attack_type = 0;
						punch_combo_number = 0;
						punch_combo = 0;
						punch_stage = 0;
						}
					else
						{
						if(punch_combo > 1 && !empty)
							{
							// The integer Random.Range gives 0 to 4; only 1 (kick) and 2 (head)
							// pick a special attack.
							attack_type = Random.Range(0, 5);
							// Set 0.11 s in the past so the 0.1 s release check passes on the next
							// frame.
							punch_charge = Time.time - 0.11f;
							punch_combo_number += 1;
							// A buffered press with concentration left starts the next charge at
							// once; otherwise the combo resets to idle.
							punch_stage = 1;}
						else
						{attack_type = 0;
						punch_combo_number = 0; 
						punch_stage = 0;}
						}
					// Each combo step spends one buffered press.
					punch_combo = Mathf.Max(punch_combo - 1, 0);
				 	}
				}
				

			//punch_combo
			if(Input_Relay.attack[player] == 2 && !imbalance)
				{
				// Each full press adds to the combo buffer: up to 2 on pads, up to 3 on touch.
				if(!Input_Relay.is_touch_control) 
					{punch_combo = Mathf.Min(punch_combo + 1, 2);}
					else
					{punch_combo = Mathf.Min(punch_combo + 2, 3);}
				}
			//--------------------------------BoxFunction---------------
			//box menu
			if(create_stage >0)
				{Gui_BoxMenu.freeze_box_menu = Time.time + 0.1f;}
			
		// Starts a box aim when the box button is pressed with stock of the selected type, or when
		// force_robox is set with the button released and robox stock (type 6) left; both need the
		// tod role, create_stage 0, the 1.3 s create cooldown over, parry released, no GUI create
		// freeze, no action freeze and no imbalance.
		if((create_stage == 0 && tod && !(create_timer >= Time.time) && 
		Input_Relay.parry[player] == 0 &&
		!(Gui_BoxMenu.freeze_create >= Time.time) && 
		Input_Relay.box[player] &&
		!(action_freeze_time >= Time.time) && !imbalance &&
		Game.boxs[Game.box_current[box_stock]] > 0) ||
		(force_robox && !Input_Relay.box[player] && create_stage == 0 && tod &&
		!(Gui_BoxMenu.freeze_create >= Time.time) &&
		!(create_timer >= Time.time) && Input_Relay.parry[player] == 0 &&
		!(action_freeze_time >= Time.time) && !imbalance && Game.boxs[6] > 0))
			{
			if(force_robox && !Input_Relay.box[player])
				{
				is_box_direction = true;
				punch_direction = look_side_vector;
				create_stage = 1;
				}
			else if(Game.box_current[box_stock] != 9)
				{
				// Charge starts 0.4 s in the future, so a box throw takes that long before a
				// follow-up punch.
				punch_charge = Time.time + 0.4f;
				// Any selected type except 9 starts the aim along the facing side; type 9 is the
				// gauge that GetFirefly fills.
				is_box_direction = true;
				punch_direction = look_side_vector;
				create_stage = 1;
				}
			else if(Game.boxs[9] == 100 && !(berserker_time - 29 >= Time.time))
				{
				// Type 9 is never thrown: a full gauge of 100 starts a 30 s berserker and empties
				// unless box_cheat is set. berserker_time - 29 blocks a restart during a
				// berserker's first second.
				if(!Game.box_cheat[9])
					{Game.boxs[9] = 0;}
				berserker_time = Time.time + 30;
				berserker_effect.Play();
				berserker_effect.Emit(10);
				berserker_effect.audio.Play();
				berserker_on = true;
				
				//mode jute
				Game.music_combat_time = Time.time + 30;
					
				//animation
				anime_freeze_time = Mathf.Max(Time.time + 0.5f, anime_freeze_time);
				anime_model.animation.Stop();
				anime_model.animation.CrossFade("aspire", 0.1f);
				BoxIconUpdate();
				}
			else //full_effect
				{
				// Type 9 with the gauge not full, or within that first second, only freezes
				// actions 0.8 s and shows the full effect.
				action_freeze_time = Mathf.Max(Time.time + 0.8f, action_freeze_time);
				anime_freeze_time = Mathf.Max(Time.time + 0.1f, anime_freeze_time);
				anime_model.animation.Blend("aspire", 0.3f, 0.1f);
				vector3buffer.Set(0, 0, -1.5f);
				Instantiate(Resources.Load("Prefabs/Effects/full"), transform.position + vector3buffer, new Quaternion(0, 1, 0, 0));
				}
			}
			else
			{
			//direction box
			if(tod && create_stage == 1 && Input_Relay.box[player])
				{
				if(Input_Relay.is_intuitive_mod || !Input_Relay.is_touch_control)
					{
					//visor
					visor.transform.localScale = new Vector3(visor.transform.localScale.x, Mathf.Min(Time.time - punch_charge + 0.4f, 1) * 1 + 2, visor.transform.localScale.z);
					visor.transform.localScale = new Vector3(Mathf.Min(Time.time - punch_charge + 0.4f, 1) * -1 - 0.2f, visor.transform.localScale.y, visor.transform.localScale.z);
					if(!(Time.time - punch_charge <= 1))
						{visor.transform.localScale = new Vector3(visor.transform.localScale.x, visor.transform.localScale.y + (Random.value * 4), visor.transform.localScale.z);}
					}
				else
					{punch_charge = Time.time - Mathf.Clamp(Input_Relay.box_force - 0.1f, 0, 0.25f) * 4;
					// Touch without intuitive mode takes the charge from box_force instead: 0.1 to
					// 0.35 maps to 0 to 1 s back, so 0.2 puts punch_charge 0.4 s ago.
					visor.transform.localScale = new Vector3(visor.transform.localScale.x, Mathf.Min(Time.time - punch_charge + 0.4f, 1) * 1 + 2, visor.transform.localScale.z);
					visor.transform.localScale = new Vector3(Mathf.Min(Time.time - punch_charge, 1) * -1.3f - 0.1f, visor.transform.localScale.y, visor.transform.localScale.z);
					if(!(Time.time - punch_charge <= 0.95f))
						{visor.transform.localScale = new Vector3(visor.transform.localScale.x, visor.transform.localScale.y + (Random.value * 5), visor.transform.localScale.z);}
					}
				}
			//cancel_box
			if(tod && create_stage == 1 && Input_Relay.box[player] && Input_Relay.parry[player] > 0)
				{create_stage = 0;is_box_direction = false;}
			
			//Robox_line_nav
			if(boss4) {punch_direction = boss4_script.punch_direction;}
			else if(tod && create_stage == 1) {punch_direction = Input_Relay.box_direction;}
			
			//create Box callback in IK
			if(create_stage == 1 && !Input_Relay.box[player] && !Input_Relay.aspire[player])
				{
				//spawn box
				box_created = Game.box_current[box_stock];
				if(force_robox) {box_created = 6;}
				// Tod spends from the shared Game.boxs stock; a robox spends its single stored box
				// and frees the slot.
				if(tod) {Game.boxs[box_created] = Game.boxs[box_created] - 1;}
				else
					{
					box_created = Game.robox_box[player];
					Game.robox_box[player] = -1;
					if( robox_icon_box ) { Destroy(robox_icon_box); }
					}
				BoxIconUpdate();
				
				//aim
				if(boss4)
				{
				punch_direction = boss4_script.punch_direction;
				}
				else
				{
				// In intuitive mode, a quick tap with box 5 or 1 drops the box straight down.
				if(Input_Relay.is_intuitive_mod && (box_created == 5 || box_created == 1) && !(Time.time - punch_charge >= 0.1f))
					{punch_direction = vector3down;}
				else
					{
					if(tod && !force_robox)
						{
						punch_direction = Input_Relay.box_direction;
						}
					else
						{
						// Robox and forced throws aim along the facing, tilted up by 0.2 +
						// 0.05×vertical speed: at rest (1, 0.2) normalizes to about (0.98, 0.2).
						punch_direction.Set(look_side, rigidbody.velocity.y * 0.05f + 0.2f, 0);
						punch_direction.Normalize();
						}
					}
				}
				
				// The box spawns 0.7 short of any hit within 3.5, kept between 0.2 and 5,
				// otherwise 2.5 ahead.
				if(Physics.Raycast(root_direction.transform.position, punch_direction, out create_hit, 3.5f, Masks.ti[0]))
					{create_distance = Mathf.Clamp(create_hit.distance - 0.7f, 0.2f, 5f);}
					else {create_distance = 2.5f;}
				
				create_last_box = 
					(GameObject) GameObject.Instantiate(
						Game_local.create_box[box_created], root_direction.transform.position + create_distance*punch_direction, 
						Quaternion.Euler(punch_direction)
					);
				
				// Type 5 inherits 1.1× the thrower's horizontal speed, every other type half of
				// it; vertical speed is copied as is.
				if(box_created == 5) {vector3buffer.Set(rigidbody.velocity.x * 1.1f, rigidbody.velocity.y, 0);}
				else {vector3buffer.Set(rigidbody.velocity.x * 0.5f, rigidbody.velocity.y, 0);}
				create_last_box.rigidbody.velocity = vector3buffer;
				create_last_box.transform.eulerAngles = punch_direction;
				// PhysHit records the thrower as owner when the box has one.
				if(create_last_box.GetComponent(typeof(PhysHit))) 
					{
					 ((PhysHit) create_last_box.GetComponent(typeof(PhysHit))).player_owner = player;
					}
				// Type 10 is tugged back toward a point 1.6 above the thrower, then faced straight
				// along +x or -x, away from the thrower.
				if(box_created == 10)
					{
					vector3buffer.Set(0, 1.6f, 0);
					create_last_box.rigidbody.AddForce((transform.position + vector3buffer - create_last_box.transform.position) * 1, ForceMode.Impulse);
					if(create_last_box.transform.position.x > transform.position.x)
						{
						create_last_box.transform.forward = new Vector3(1, create_last_box.transform.forward.y, create_last_box.transform.forward.z);
						create_last_box.transform.forward = new Vector3(create_last_box.transform.forward.x, 0, create_last_box.transform.forward.z);
						create_last_box.transform.forward = new Vector3(create_last_box.transform.forward.x, create_last_box.transform.forward.y, 0);
						}
					else
						{
						create_last_box.transform.forward = new Vector3(-1, create_last_box.transform.forward.y, create_last_box.transform.forward.z);
						create_last_box.transform.forward = new Vector3(create_last_box.transform.forward.x, 0, create_last_box.transform.forward.z);
						create_last_box.transform.forward = new Vector3(create_last_box.transform.forward.x, create_last_box.transform.forward.y, 0);
						}
					}
				// Layer 11 is used only for a robox box thrown under boss4 control.
				if(boss4 && box_created == 6) {create_last_box.layer = 11;}
				// After a non-robox throw a tod chains into a punch: on touch without intuitive
				// mode when box_force exceeded 0.1, otherwise once punch_charge lies in the past,
				// which the 0.4 s offset set at aim start delays.
				if(box_created != 6 || boss4)
					{ if(tod && !force_robox)
						{if((Input_Relay.is_touch_control && !Input_Relay.is_intuitive_mod && Input_Relay.box_force > 0.1f) ||
							((!Input_Relay.is_touch_control || Input_Relay.is_intuitive_mod) && 
							 !(punch_charge >= Time.time)))
						  {punch_stage = 1;}
					  	}
					}
					// A robox box thrown by a wind blast gets an extra impulse of 40 along the
					// facing and 10 up, plus a random spin of up to ±15 around z.
					if(!tod && robox_charge)
					{vector3buffer.Set(look_side*40, 10 , 0);
					create_last_box.rigidbody.AddForce(vector3buffer, ForceMode.Impulse);
					vector3buffer.Set(0, 0, (Random.value - 0.5f)*30);
					create_last_box.rigidbody.AddTorque(vector3buffer, ForceMode.Impulse);}
					
					// 1.3 s cooldown; create_stage stays 2 until it ends, and the exit check below
					// then resets it.
					create_timer = Time.time + 1.3f;
					create_stage = 2;
				}
				
				//exit
				if(create_stage == 2 && create_timer < Time.time || create_stage == 3)
					{is_box_direction = false; create_stage = 0;
					}
			}
		
		//run_animation with stick_magnitude
		vector2buffer.Set(Input_Relay.horizontal[player], Input_Relay.vertical[player]);
		// smash_magnitude lags the stick; a large stick-minus-smash gap marks a sudden flick,
		// which the passive dodge checks.
		stick_magnitude = Mathf.Min(1, vector2buffer.magnitude);
		if(!(stick_magnitude <=0.5f)) 
			{smash_magnitude = smash_magnitude*(1-Time.deltaTime) + stick_magnitude*Time.deltaTime;}
			else
			{smash_magnitude = 0;}
	}
	//----------------------(!mode_box && is_alive)----------------------------
	else if(is_alive)
		{
		// A boxed player dies once autokill_time passes.
		if(!(autokill_time >= Time.time)) {Kill();}
		
		// Attack value 2 unboxes only after the first second (can_unbox); parry value 2 unboxes at
		// any time.
		if((can_unbox && Input_Relay.attack[player] == 2) || Input_Relay.parry[player] == 2)
			{StartCoroutine(ModeBox(false));}
		}
	}

	/// <summary>
	/// Decides what aspiring one nearby collider does and returns true when it took the action,
	/// which ends FixedUpdate's scan: type 6 gives a tod a robox box, a ghost (-1) starts
	/// ChronoMode for a tod, other types fill a box stock or repair, and untyped light free bodies
	/// are grabbed and thrown.
	/// </summary>
	public virtual bool Aspiration_Matter(Collider Mat)
	{mat_result = false;
	// -5 means the collider has no Matter_type.
	matter_type = -5;
	
	if(Mat.gameObject.GetComponent(typeof(Matter_type)))
		{matter_type = ( (Matter_type) Mat.gameObject.GetComponent(typeof(Matter_type))).matter_type;}
	
//---tod---

	if(tod && matter_type == 6)
		{
		if(!(anime_freeze_time >= Time.time))
			{Get_Box(6);
			
			//anime
			anime_freeze_time = Time.time + 0.3f;
			anime_model.animation.Stop();
			anime_model.animation.Play("aspire_B");
			
			((Sound) ((GameObject) Instantiate(Game.relay.sound_object, transform.position, transform.rotation)).GetComponent(typeof(Sound))).Play(sound[14],
					0.7f, 0.8f + Random.value*0.4f);
			mat_result = true;
			
			// A living robox is replaced by a box copy that flies to the aspire effect, and the
			// robox itself dies with "vanish", which destroys it this frame.
			if(Mat.gameObject.GetComponent(typeof(Character_Control)))
				{//robotransfert
				 last_robox_box = 
				 (GameObject) GameObject.Instantiate(
						Game_local.create_box[6], Mat.transform.position, Mat.transform.rotation
				 );
				 last_robox_box.rigidbody.velocity = Mat.rigidbody.velocity;
				 ((Move_Transition) last_robox_box.gameObject.AddComponent(typeof(Move_Transition))).Transfere(Mat.transform.position, aspire_effects.transform, Mat.rigidbody.velocity);
				 //-----
				 StartCoroutine(((Character_Control) Mat.gameObject.GetComponent(typeof(Character_Control))).Death("vanish"));}
			else
				{((Move_Transition) Mat.gameObject.AddComponent(typeof(Move_Transition))).Transfere(Mat.transform.position, aspire_effects.transform, Mat.rigidbody.velocity);}
			}
		}
//---other matter---
	else
	if(matter_type != -5 && matter_type != 6)
		{
		//---box
		if(!(anime_freeze_time >= Time.time))
			{
			//---ghost---
			if(matter_type == -1)
				{Debug.DrawLine(transform.position, Mat.transform.position, Color.white, 0.2f);
				// A ghost only matters to a tod: it starts ChronoMode and flies to the aspire
				// effect; a robox just draws a debug line.
				if(tod)
					{Game.relay.ChronoMode();
					((Move_Transition) Mat.gameObject.AddComponent(typeof(Move_Transition))).Transfere(Mat.transform.position, aspire_effects.transform, Mat.rigidbody.velocity);}}
					
			//---box_not_full---
			else if((tod && Game.boxs[matter_type] < max_box) || (!tod && Game.robox_box[player] < 0))
			 {((Move_Transition) Mat.gameObject.AddComponent(typeof(Move_Transition))).Transfere(Mat.transform.position, aspire_effects.transform, Mat.rigidbody.velocity);
			 // Get_Box adds the box; a tod gains it only while aspire is still held.
			 Get_Box(matter_type);
			 anime_freeze_time = Time.time + 0.3f;
			 anime_model.animation.Stop();
			 anime_model.animation.Play("aspire_B");
			 
			((Sound) ((GameObject) Instantiate(Game.relay.sound_object, transform.position, transform.rotation)).GetComponent(typeof(Sound))).Play(sound[14],
					0.7f, 0.8f + Random.value*0.4f);
			mat_result = true;
			 
			 }
			//---not_mat_but_repair_resist_point---
			else if(resist_point != max_resist_point)
				{((Move_Transition) Mat.gameObject.AddComponent(typeof(Move_Transition))).Transfere(Mat.transform.position, aspire_effects.transform, Mat.rigidbody.velocity);
				 
				// With that stock full, a damaged character repairs 3 resist in battle and 5
				// otherwise.
				if(Game_local.battle) {Repair(3);}
				else {Repair(5);}
				anime_freeze_time = Time.time + 0.3f;
				anime_model.animation.Stop();
				anime_model.animation.Play("aspire_B");
				
			((Sound) ((GameObject) Instantiate(Game.relay.sound_object, transform.position, transform.rotation)).GetComponent(typeof(Sound))).Play(sound[14],
					0.7f, 0.8f + Random.value*0.4f);
			mat_result = true;
			
				}
			else
				{
				// Full and unhurt: only the full effect plays, and the false result lets the scan
				// go on to the next collider.
				anime_freeze_time = Time.time + 0.3f;
				anime_model.animation.Stop();
				anime_model.animation.Play("aspire_B");
				vector3buffer.Set(0, 0, -1.5f);
				Instantiate(Resources.Load("Prefabs/Effects/full"), transform.position + vector3buffer, new Quaternion(0, 1, 0, 0));
				}
			}
		}
//---Body/Rock_projection---
	else if(!(action_freeze_time >= Time.time) && !imbalance  && Mat.gameObject.layer!=14 && Mat.gameObject.layer!=20 && Mat.gameObject.layer!=10 &&
		Mat.gameObject.rigidbody && !Mat.gameObject.rigidbody.isKinematic && !(Mat.gameObject.rigidbody.mass >= 2)
		)
		{
		// Objects closing at 40 or more relative speed are not grabbed.
		if(! ((Mat.gameObject.rigidbody.velocity - rigidbody.velocity).magnitude >= 40 ))//limit_speed
			{
			// && binds before ||: layer 16 is never thrown, and outside battle the player-0 object
			// is also excluded.
			if(Game_local.battle && Mat.gameObject.layer != 16 || Mat.gameObject != Game_local.players[0] && Mat.gameObject.layer!= 16)
				{mat_result = true;
				StartCoroutine(projection(Mat));}
			}	
		}
	return mat_result;
	}
	/// <summary>
	/// Grab and throw: the two bodies share an averaged velocity, FixedUpdate keeps them coupled
	/// while aspire is held, and after the wind-up the object is thrown opposite the stick. Full
	/// concentration waits 0.2 s, half waits 0.3 s. can_aspire stays false until 0.7 s after the
	/// throw.
	/// </summary>
	public virtual IEnumerator projection(Collider Mat)
	{
	can_aspire = false;
	move_freeze_time = Mathf.Max(Time.time + 0.5f, move_freeze_time);
	anime_freeze_time = Time.time + 0.5f;
	anime_model.animation.Stop();
	anime_model.animation.Play("throw");
	aspire_direction = (Mat.transform.position - transform.position).normalized;
	// Thrower and thrown object ignore each other until 0.7 s after the throw; balance points are
	// never excluded.
	if(!(Mat.tag == "balance_point")) {Physics.IgnoreCollision(collider, Mat);}
	Mat.rigidbody.velocity = 0.5f * (Mat.rigidbody.velocity + rigidbody.velocity);
	rigidbody.velocity = Mat.rigidbody.velocity;
	grab_target = Mat.rigidbody;
	pivot.forward = aspire_direction;
	rotation_freeze = Time.time + 0.5f;
	// The wind-up lasts 0.4 s, less up to 0.2 s at full concentration.
	yield return new WaitForSeconds(0.4f - concentration / max_concentration*0.2f);
	// The throw happens only if the grab survived: Stop and hits clear grab_target, and a freeze,
	// imbalance or a destroyed object also cancel it.
	if(grab_target && !(action_freeze_time >= Time.time) && !imbalance && Mat)
		{vector3buffer.Set(Input_Relay.horizontal[player], Input_Relay.vertical[player], 0);
		// The throw goes opposite to the stick, blended with the grab direction.
		aspire_direction = (aspire_direction - vector3buffer.normalized).normalized;
		// The object is pushed 20 against aspire_direction and the thrower 5 along it, in opposite
		// directions.
		Mat.rigidbody.AddForce(-20*aspire_direction, ForceMode.Impulse);
		rigidbody.AddForce(5*aspire_direction, ForceMode.Impulse);
		if(Mat.gameObject.GetComponent(typeof(Hit_Receiver)))
			{StartCoroutine(((Hit_Receiver) Mat.gameObject.GetComponent(typeof(Hit_Receiver))).LastHit(player));
			// Characters hit by a throw are imbalanced by 20 only in battle modes other than
			// boxball; any other receiver always is.
			if((Game_local.battle && Game.battle_mode != BattleMode.boxball) || !Mat.gameObject.GetComponent(typeof(Character_Control)))
				{StartCoroutine(((Hit_Receiver) Mat.gameObject.GetComponent(typeof(Hit_Receiver))).Imbalance(20));}
			StartCoroutine(((Hit_Receiver) Mat.gameObject.GetComponent(typeof(Hit_Receiver))).ProjectionPoint(Game_local));
			StartCoroutine(((Hit_Receiver) Mat.gameObject.GetComponent(typeof(Hit_Receiver))).FrictionOff(0.7f)); //aspire move_clear
			}
		}
	grab_target = null;
	yield return new WaitForSeconds(0.7f);
	if(Mat && !(Mat.tag == "balance_point")) {Physics.IgnoreCollision(collider, Mat, false);}
	can_aspire = true;
	}
	/// <summary>
	/// Cancels grab, punch and box aim and clears buffered presses; stage 3 lets the punch combo
	/// step and the box exit check bring both back to 0 on later frames.
	/// </summary>
	public virtual void Stop()
	{
	grab_target = null;
	punch_stage = 3;
	create_stage = 3;
	punch_combo = 0;
	}
	/// <summary>
	/// Robox counterpart of the box aim start: needs a stored box, create_stage 0, the cooldown
	/// over, no action freeze and no imbalance; Update then throws on the first frame with box and
	/// aspire both released.
	/// </summary>
	public virtual void CreateBox()
	{
	if(create_stage == 0 && Game.robox_box[player] >= 0 && !(create_timer >= Time.time) &&
		 !(action_freeze_time >= Time.time) && !imbalance)
		{is_box_direction = true;
		punch_direction = look_side_vector;
		create_stage = 1;}
	}
	//-----------------------OnFixedUpdate-------------------
	
	public  virtual void  FixedUpdate()
	{
	//arret_position_freeze
	if(!(freeze_position <= Time.time) && !rigidbody.isKinematic)
		{rigidbody.velocity = Vector3.zero;}
	
	// Ground probing, movement, grabs and jumps run only while alive and unboxed; the position
	// freeze above applies in every state.
	if(!mode_box && is_alive)
		{
		//--Kinematik_aspire
		if(grab_target && (Input_Relay.aspire[player]))
			{rigidbody.velocity = 0.5f * (grab_target.velocity + rigidbody.velocity);
		 	// While aspire stays held after a grab, both bodies take the averaged velocity every
		 	// step, so the held object moves with the character until the throw.
		 	grab_target.velocity = rigidbody.velocity;}
		
		//aspiration
		if(Input_Relay.aspire[player] && can_aspire && !(action_freeze_time >= Time.time) && !imbalance && !empty)
			{
			if(!tod)
				{robox_aspire_capacity += 0.02f * Game.fixed_update_scale;}
			if(!(robox_aspire_capacity >= 1f))
				{
				//visual_and_sound
				aspire_effects.Emit(1);
				if(!aspire_effects.audio.isPlaying)
					{aspire_effects.audio.Play();}
				//aspi_list-----
				aspire_matter = Physics.OverlapSphere(transform.position, 7, Masks.ti[3]);
				// Suction costs 0.1 concentration per step, scaled.
				concentration -= 0.1f * Game.fixed_update_scale;
			
				i = 0;
				while(i < aspire_matter.Length)
					{
						// Colliders within 2.5 go through Aspiration_Matter, and the first one it
						// accepts ends the scan by pushing i to 9999; those from 2.5 to 7 are
						// pulled 0.5 per step and lose friction for 0.1 s.
						if(aspire_matter[i] != collider && !(Vector3.Distance(aspire_matter[i].transform.position, transform.position) >= 2.5f))
							{if(Aspiration_Matter(aspire_matter[i])) {i = 9999;}}//quit_loop
					//attraction-----
						else if(aspire_matter[i].gameObject != gameObject)
							{
							if(aspire_matter[i].GetComponent(typeof(Hit_Receiver)))
							   {StartCoroutine(((Hit_Receiver) aspire_matter[i].gameObject.GetComponent(typeof(Hit_Receiver))).FrictionOff(0.1f));}
							
							if(aspire_matter[i].rigidbody)
								{aspire_matter[i].rigidbody.AddForce((transform.position - 
								aspire_matter[i].transform.position).normalized * 0.5f * Game.fixed_update_scale,
								ForceMode.Impulse);}
							}
				i += 1;
					}
				}
			}
			else
			{
			//efface_audio
			if(aspire_effects.audio.isPlaying)
				{aspire_effects.audio.Stop();}
				
			if(!tod && robox_aspire_capacity != 0)
				{
				// On release, under 0.2 capacity throws the stored box; over 1 fires a wind blast;
				// between, nothing but the reset.
				if(!Input_Relay.aspire[player] && !(robox_aspire_capacity >= 0.2f))
					{anime_freeze_time = Time.time + 0.3f;
					anime_model.animation.Stop();
					anime_model.animation.Play("aspire_B"); 
					robox_charge = false;
					punch_charge = Time.time + 0.5f;
					CreateBox();
					if( robox_icon_box ) { Destroy(robox_icon_box); }
					}
				else if(!Input_Relay.aspire[player] && !(robox_aspire_capacity <= 1))
					{anime_freeze_time = Time.time + 0.3f;
					anime_model.animation.Stop();
					anime_model.animation.Play("aspire_B");
					friction_freeze_time = Mathf.Max(Time.time + 0.3f, friction_freeze_time);
					// The blast recoils the robox 10 away from its facing and hits everything
					// within 7 of a point 3.5 ahead.
					rigidbody.AddForce(look_side * -10, 0, 0, ForceMode.Impulse);
					vector3buffer.Set(look_side*3.5f, 0, 0);
					wind_matter = Physics.OverlapSphere(transform.position + vector3buffer, 7, Masks.ti[3]);
					i = 0;
					while(i < wind_matter.Length)
						{
						if(wind_matter[i].gameObject != gameObject)
							{
							if(wind_matter[i].rigidbody)
								{closest_point_bounds = wind_matter[i].ClosestPointOnBounds(transform.position);
									// Wind force drops 5 per unit from 40 and turns negative past
									// 8 units.
									wind_force = 40 - 5 * Vector3.Distance(transform.position, closest_point_bounds);
								 // Direction is the facing side raised by 0.3× the height
								 // difference; at 2 units the force is 30, which also becomes the
								 // Imbalance amount.
								 vector3buffer.Set(look_side, (closest_point_bounds.y - transform.position.y) * 0.3f, 0);
								 wind_matter[i].rigidbody.AddForce(
								 wind_force * vector3buffer.normalized,
								 ForceMode.Impulse);
								 if(wind_matter[i].gameObject.GetComponent(typeof(Hit_Receiver)))
								 	{
								 	StartCoroutine(((Hit_Receiver) wind_matter[i].gameObject.GetComponent(typeof(Hit_Receiver)))
									.FrictionOff(0.4f));
								 	StartCoroutine(((Hit_Receiver) wind_matter[i].gameObject.GetComponent(typeof(Hit_Receiver)))
								 	.Imbalance(wind_force));
								 	StartCoroutine(((Hit_Receiver) wind_matter[i].gameObject.GetComponent(typeof(Hit_Receiver)))
								 	.LastHit(player));
								 	}
								}
							}
						i += 1;
						}
					// robox_charge marks the next CreateBox throw as a blast throw, and
					// punch_charge one second back counts as a full hold.
					robox_charge = true;
					punch_charge = Time.time - 1;
					CreateBox();
					robox_wind_effect.Play();
					if( robox_icon_box ) { Destroy(robox_icon_box); }
					}
				// Any release resets the gauge, including one between 0.2 and 1 that does nothing
				// else; Get_Box setting it to 0.2 means a box just collected is not thrown by that
				// same release.
				robox_aspire_capacity = 0;
				}
			}
		
		//-------------Jump----------------------
		//Checks for ground
		vector3buffer.Set(0.35f, 0, 0);
		// Three downward rays, center and ±0.35, so standing on an edge still counts as ground.
		if(Physics.Raycast(transform.position, vector3down, out touch, 1.7f, Masks.ti[9]) || 
		   Physics.Raycast(transform.position + vector3buffer, vector3down, out touch, 1.5f, Masks.ti[9]) ||
		   Physics.Raycast(transform.position - vector3buffer, vector3down, out touch, 1.5f, Masks.ti[9]) )
			{ground_touch = true;}
			else
			{ground_touch = false;}
		// dynamicFriction2 of 1 marks a surface that never counts as ground.
		if(touch.collider && touch.collider.material.dynamicFriction2 == 1) {ground_touch = false;}
		//play_animation(run)
		if(ground_touch)
			{
			if(touch.rigidbody)
				{touch_rigidbody = touch.rigidbody;
				// Run speed uses speed relative to the surface under the feet: 0 gives 0.2, 20 or
				// more gives 1.8.
				run_speed = Mathf.Lerp(0.2f, 1.8f, Mathf.Abs(rigidbody.velocity.x - touch_rigidbody.GetPointVelocity(touch.point).x) / 20);}
				else
				{touch_rigidbody = null;
				run_speed = Mathf.Lerp(0.2f, 1.8f, Mathf.Abs(rigidbody.velocity.x) / 20); }
				
				//run_speed_calculation
				anime_model.animation["run"].speed = run_speed;
				// Phase of the 0.8333 s run cycle; footsteps alternate as it crosses 0.4.
				run_time = Mathf.Repeat(anime_model.animation["run"].time + 0.4f, 0.8333f);
		
			// Footsteps need run speed above 0.8, which is a relative speed above 7.5.
			if(!(run_speed <= 0.8f))
				{
				contact_type = -1;
				// staticFriction2 of the surface material selects the footstep set: 1, 6 and 7 use
				// clips 9-10 and 11-12, others 5-6 and 7-8, since Random.Range excludes its upper
				// bound.
				if(touch.collider.material)
					{contact_type = (int) touch.collider.material.staticFriction2;}
				vector3buffer.Set(0, run_speed * -2, 0);
				
				// foot_touch alternates the feet: a phase under 0.4 steps with foot[1], over 0.4
				// with foot[0], each sending the surface an Impact of -2×run speed.
				if(!foot_touch && !(run_time >= 0.4f))
				   {Game_local.Impact(touch.collider.gameObject, vector3buffer, foot[1].position);
				   	if(contact_type == 1 || contact_type == 6 || contact_type == 7)
				   		{((Sound) ((GameObject) Instantiate(Game.relay.sound_object, transform.position, transform.rotation)).GetComponent(typeof(Sound))).Play(
				   			sound[Random.Range(9, 11)], run_speed - 0.3f, 0.8f + Random.value*0.4f);}
				   	else
				   		{((Sound) ((GameObject) Instantiate(Game.relay.sound_object, transform.position, transform.rotation)).GetComponent(typeof(Sound))).Play(
				   			sound[Random.Range(5, 7)], run_speed - 0.3f, 0.8f + Random.value*0.4f);}
				   	foot_touch = true;
				   }
				else if(foot_touch && !(run_time <= 0.4f))
				   {Game_local.Impact(touch.collider.gameObject, vector3buffer, foot[0].position);
				   	if(contact_type == 1 || contact_type == 6 || contact_type == 7)
				   		{((Sound) ((GameObject) Instantiate(Game.relay.sound_object, transform.position, transform.rotation)).GetComponent(typeof(Sound))).Play(
				   			sound[Random.Range(11, 13)], run_speed - 0.3f, 0.8f + Random.value*0.4f);}
				   	else
				   		{((Sound) ((GameObject) Instantiate(Game.relay.sound_object, transform.position, transform.rotation)).GetComponent(typeof(Sound))).Play(
				   			sound[Random.Range(7, 9)], run_speed - 0.3f, 0.8f + Random.value*0.4f);}
				   	foot_touch = false;
				   }
				}
			}
		
		//---collision----------------------
		raycast_front_bool = trigger_front[trigger_current_front].contact;
		// Front and back wall contacts come from the trigger listeners the current facing assigns.
		raycast_back_bool = trigger_front[trigger_current_back].contact;
		
		// This local shadows the field; it only decides whether the slide sound plays.
		bool boolbuffer = false;//perfomence optimisation
		// Animation priority: imbalance poses; then, with actions free, parry guard, aspire, rope
		// climb, air, balance point, run or slide, idle; then with actions frozen a charging pose
		// or running during a swing. A locked animation skips all of them.
		if( !(anime_freeze_time >= Time.time) )
			{  
			if( imbalance )
				{ if( !ground_touch )
					{anime_model.animation.CrossFade("imbalance_air", 0.1f);
					}
					else if( !(Mathf.Abs(rigidbody.velocity.x) >= 4 ) )
					{anime_model.animation.CrossFade("imbalance_ground", 0.3f);
					}
					else if( !(rigidbody.velocity.x * look_side >= 0 ) )
					{anime_model.animation.CrossFade("imbalance_roll", 0.3f);
					boolbuffer = true;
					}
					else
					{anime_model.animation.CrossFade("imbalance_scrape", 0.1f);
					boolbuffer = true;
					}
				}
			else if(!(action_freeze_time >= Time.time))
				{
				if(Input_Relay.parry[player] > 0 && Input_Relay.attack[player] == 0 &&
					!Input_Relay.box_menu[player])
					{anime_model.animation.CrossFade("parry_idle", 0.2f);
					if(!(Mathf.Abs(Input_Relay.horizontal[player]) <= 0.2f) && ground_touch && !(move_freeze_time >= Time.time))
						{anime_model.animation.Blend("run", 4, 1);}
					else if(ground_touch)
						{if(!( Mathf.Abs(rigidbody.velocity.x) <= 2 ))
							{anime_model.animation.Blend("slide", 5, 1);}}
					// Holding the guard drains 0.1 concentration per step, not scaled by
					// Game.fixed_update_scale.
					if(!empty)
						{concentration -= 0.1f;}
					}
				else if(Input_Relay.aspire[player])
					{anime_model.animation.CrossFade("aspire", 0.1f);
					if( !(Mathf.Abs(Input_Relay.horizontal[player]) <= 0.2f) && ground_touch)
						{
						anime_model.animation.Blend("run", 3 , 1);
						}
					}
					
					//rope_animation
				else if(rope && !(Mathf.Abs(Input_Relay.horizontal[player]) <= 0.2f) )
					{anime_model.animation["run"].speed = 1.3f;
					anime_model.animation.CrossFade("run", 0.5f);}
					
				//fin_rope_animation
				else if(!ground_touch)
					{anime_model.animation.CrossFade("jump_B", 0.5f);}
				else if(balance_point)
					{anime_model.animation.CrossFade("slide", 0.2f);}
				else if(!(Mathf.Abs(Input_Relay.horizontal[player]) <= 0.2f) && !(move_freeze_time >= Time.time))
					{
					// Input along the motion, or standing on a rigidbody, runs; input against the
					// motion slides and plays the slide sound.
					if( Input_Relay.horizontal[player] * rigidbody.velocity.x > 0 || touch_rigidbody != null)
						{anime_model.animation.CrossFade("run", 0.3f);}
					else
						{anime_model.animation.CrossFade("slide", 0.2f);
						boolbuffer = true;}
					}
				else if(!( Mathf.Abs(rigidbody.velocity.x) <= 2 ))
					{anime_model.animation.CrossFade("slide", 0.2f);
					boolbuffer = true;}
				else
					{anime_model.animation.CrossFade("idle", 0.7f);}
				}
			else if(punch_stage == 1 || create_stage == 1)
					{	//run
						if(!(Mathf.Abs(Input_Relay.horizontal[player]) <= 0.2f) && ground_touch)
						{
						anime_model.animation.CrossFade(attack_anime_A, 0.5f);
						anime_model.animation.Blend("run", 2, 1);}
						else  
						anime_model.animation.CrossFade(attack_anime_A, 0.5f);
					}
			//--PunchParry
				else if(punch_stage == 2 && ground_touch && !(Mathf.Abs(Input_Relay.horizontal[player]) <= 0.2f) && !(move_freeze_time >= Time.time))
					{anime_model.animation["run"].blendMode = AnimationBlendMode.Blend;
					anime_model.animation.CrossFade("run", 0.3f);
					anime_model.animation.Blend("slide", 3, 1);
					}
				}
		if(boolbuffer == true) {slid_sound.audio.volume = 10;}
		else  {slid_sound.audio.volume = 0;}
		//wall_jump
		float wall_move_force = 0;
		// Carrying a balance point replaces the normal ground forces; the grip point sits 1.5
		// below this object's center.
		if(balance_point)
			{
			vector3buffer.Set(0, -1.5f, 0); //direction_point
			// The balance point is let go when imbalanced, mid-jump, frozen, or more than 2 units
			// away.
			if(imbalance || !can_jump || balance_point.root_rigidbody.isKinematic ||
			   !(Vector3.Distance(transform.position + vector3buffer, balance_point.transform.position) <= 2))
				{balance_point.player = null;
				balance_point = null;}
			else
				{
				//equalise_force_friction_speed
				Vector3 average_velocity = 0.5f * (rigidbody.velocity + balance_point.root_rigidbody.velocity);
				// Zone mode couples the two bodies gently (5% velocity, half centering); other
				// modes match velocities fully.
				if(Game_local.battle && Game.battle_mode == BattleMode.zone)
					{
					rigidbody.AddForce((balance_point.root_rigidbody.velocity - rigidbody.velocity) * 0.05f, ForceMode.VelocityChange);
					balance_point.root_rigidbody.AddForce((rigidbody.velocity - balance_point.root_rigidbody.velocity) * 0.05f, ForceMode.VelocityChange);
					//centralisation
					Vector3 centralise_move_velocity = (balance_point.transform.position - (transform.position + vector3buffer)) * 0.5f;
					rigidbody.AddForce(centralise_move_velocity, ForceMode.VelocityChange);
					balance_point.root_rigidbody.AddForce(-centralise_move_velocity, ForceMode.VelocityChange);
					}
					else
					{
					rigidbody.AddForce(average_velocity - rigidbody.velocity, ForceMode.VelocityChange);
					balance_point.root_rigidbody.AddForce(average_velocity - balance_point.root_rigidbody.velocity, ForceMode.VelocityChange);
					//centralisation
					Vector3 centralise_move_velocity = (balance_point.transform.position - (transform.position + vector3buffer)) * 2;
					// Outside zone mode the centering is 2× the offset: 0.5 off gives each body a
					// velocity change of 1, in opposite directions.
					rigidbody.AddForce(centralise_move_velocity, ForceMode.VelocityChange);
					balance_point.root_rigidbody.AddForce(-centralise_move_velocity, ForceMode.VelocityChange);
					}
				//player_movement
				if(!(rigidbody.velocity.magnitude >= 20))
					{rigidbody.AddForce(Input_Relay.horizontal[player]*10, 0, 0);
					// The carried point gets 8 of stick force against the character's 10, only
					// below speed 20.
					balance_point.root_rigidbody.AddForce(Input_Relay.horizontal[player]*8, 0, 0);}
				}
			}
		//normal
		else
			{
			// Move force: imbalanced 10; airborne over a no-ground surface, grounded mid-jump or
			// friction-frozen 5; airborne 30; berserker 120; charging past 2 s 30; otherwise 80.
			// && binds before || in the 5 test.
			if(imbalance)
				{wall_move_force = 10;}
			else
				{if(!ground_touch && touch.collider && touch.collider.material.dynamicFriction2 == 1 || !can_jump && ground_touch || !(friction_freeze_time <= Time.time))
					{wall_move_force = 5;}
				else if(!ground_touch)
					{wall_move_force = 30;}
				else if(!(berserker_time <= Time.time))
					{wall_move_force = 120;}
				else
					{if(punch_stage == 1 || create_stage == 1)
						{if(!(Time.time - punch_charge <= 2))
							{wall_move_force = 30;}
						else
							{wall_move_force = 80;}
						}
					else
						{wall_move_force = 80;}
					}
				}
			
			
			//normal_physique
			if(!imbalance && ground_touch && !(move_freeze_time >= Time.time) && !(Mathf.Abs(Input_Relay.horizontal[player]) <= 0.2f))
				{rigidbody.AddRelativeForce(Input_Relay.horizontal[player]*wall_move_force, 0, 0);
				//ForceBack
				if(touch_rigidbody)
					{if(touch.collider.gameObject.layer != 11 || !(touch_rigidbody.velocity.magnitude <= 0.5f))
					  {vector3buffer.Set(Input_Relay.horizontal[player]*-1*wall_move_force, 0, 0);
					  // The surface underfoot is pushed back with the opposite force unless it is
					  // on layer 11 and almost still, at speed 0.5 or less.
					  touch_rigidbody.AddForceAtPosition(vector3buffer, touch.point);}
					}
				}
			//wall_run
			RaycastHit wall_hit = new RaycastHit();
			vector3buffer.Set(0, 0.8f, 0);
			// A wall run needs a front contact with nothing above it, vertical speed under 7, the
			// stick toward the facing, no move freeze, and a wall that is static or heavier than
			// mass 2. It sets vertical speed 7 when a ray 0.4 below center finds the wall within
			// 2.5, else 5, and puts contact_time 0.4 s ahead, so a jump can fire up to 0.6 s
			// later.
			if(!rigidbody.isKinematic && raycast_front_bool)
				{if(!(Mathf.Abs(rigidbody.velocity.y) >= 7) && trigger_front[trigger_current_front].contact &&
				    !trigger_up[trigger_current_front].contact && 
					!(Input_Relay.horizontal[player] * look_side <= 0) && 
					!(Mathf.Abs(Input_Relay.horizontal[player]) <= 0.2f) && !(move_freeze_time >= Time.time))
					{if(trigger_front[trigger_current_front].contact_collider && trigger_front[trigger_current_front].contact_collider.rigidbody && trigger_front[trigger_current_front].contact_collider.rigidbody.mass > 2 ||
						trigger_front[trigger_current_front].contact_collider && !trigger_front[trigger_current_front].contact_collider.rigidbody)
						{vector3buffer2.Set(0, -0.4f, 0);
						if(Physics.Raycast(transform.position + vector3buffer2, look_side_vector, out wall_hit, 2.5f, Masks.ti[9]) )
							{rigidbody.velocity = new Vector3(rigidbody.velocity.x, 7, rigidbody.velocity.z);}
						else
							{rigidbody.velocity = new Vector3(rigidbody.velocity.x, 5, rigidbody.velocity.z);}
						// A wall body is pushed down by 7 as the character runs up it.
						if(wall_hit.rigidbody)
							{vector3buffer.Set(0, -7, 0);
							wall_hit.rigidbody.AddForceAtPosition(vector3buffer, wall_hit.point, ForceMode.Impulse);
							}
						//animation
						if(!(anime_freeze_time >= Time.time))
						{//animation--
						anime_freeze_time = Time.time + 0.25f;
						anime_model.animation.Play("wall_run");
						((Sound) ((GameObject) Instantiate(Game.relay.sound_object, transform.position, transform.rotation)).GetComponent(typeof(Sound))).Play(sound[2],
							0.7f, 0.8f + Random.value*0.4f);}
						
						//associe avec wall_jump
						contact_time = Time.time + 0.4f;
						}
					}
				}
			
			//friction_force
			float friction_force;
			if(!imbalance)
				{friction_force = Mathf.Lerp(friction_max, friction_min, 
							(Mathf.Abs(rigidbody.velocity.x) - 9)/5
							 );}
			else 
				{friction_force = friction_imbalance;}
			
			// Static floor: below speed 2 with no stick input the velocity is also multiplied by
			// speed - 1, so 1.5 becomes 0.75 and anything at 1 or less stops.
			friction_force *= Game.fixed_update_scale;
			
			//friction_on_floor
			if(ground_touch && can_jump && !rigidbody.isKinematic && !(friction_freeze_time >= Time.time))
				{if(touch_rigidbody && !touch_rigidbody.isKinematic)
				{Vector3 touch_point_velocity = touch_rigidbody.GetPointVelocity(touch.point);
				// On a moving body, a small speed difference with no input closes half the gap
				// each step, so the character rides along; otherwise friction pulls toward the
				// surface's point velocity.
				if(!((rigidbody.velocity - touch_point_velocity).magnitude >= 2f) && !(Mathf.Abs(Input_Relay.horizontal[player]) >= 0.2f))
					{rigidbody.AddForce((touch_point_velocity - rigidbody.velocity) * 0.5f, ForceMode.VelocityChange);}
				else
					{rigidbody.AddForce((touch_point_velocity - rigidbody.velocity) * friction_force, ForceMode.VelocityChange);}
				}
				else
				{rigidbody.AddForce(-rigidbody.velocity * friction_force, ForceMode.VelocityChange);
				//drop_to_zero
				if(!(rigidbody.velocity.magnitude >= 2f) && !(Mathf.Abs(Input_Relay.horizontal[player]) >= 0.2f))
					{rigidbody.velocity = rigidbody.velocity * Mathf.Max(0, rigidbody.velocity.magnitude - 1);}
				}
				}
			}
		//fin_balance_point
		  
		//------------------Move----------
		if(!(move_freeze_time >= Time.time) && !(Mathf.Abs(Input_Relay.horizontal[player]) <= 0.2f))
			{
			// Air control only pushes while speed along the facing is under 8.
			if(!( rigidbody.velocity.x * look_side >= 8 ) && !ground_touch)
				{rigidbody.AddForce(Input_Relay.horizontal[player]*wall_move_force, 0, 0);}
			}
		
		//-----wall_climb-----
		//Check for obstacle on the side
		RaycastHit climb_hit = new RaycastHit();
		// The ledge ray starts 1 unit ahead and 2.5 up and casts down 3.5; a climb needs a clear
		// head ray of 2.5, a surface without the no-ground marker, falling, and a hit within 1
		// unit.
		vector3buffer.Set(look_side, 2.5f, 0);
		vector3buffer2.Set(0, -1, 0);
		// Climbs only when the head is clear and a ledge is found within 1 unit, while falling.
		if(!imbalance && !ground_touch && !Physics.Raycast(transform.position, Vector3.up, 2.5f, Masks.ti[10]) && 
		Physics.Raycast(transform.position + vector3buffer, vector3buffer2 , out climb_hit, climb_raycast_distance , Masks.ti[10])
		   && climb_hit.collider.material.dynamicFriction2 != 1)
		   {if(!(rigidbody.velocity.y >= 0) && !(climb_hit.distance >= 1))
		      {climb_look_side = climb_hit.point.x - transform.position.x;
			   // boolbuffer is reused as "grip found". A non-kinematic body over mass 3 blends
			   // toward 3× its point velocity, 0.25 × (v + 3u); no body, or a kinematic one over
			   // mass 3, averages velocity with its vertical mirror, zeroing vertical speed;
			   // bodies of mass 3 or less give no grip.
			   boolbuffer = false;
			   //wall_back_up_force
			   if(climb_hit.rigidbody && !climb_hit.rigidbody.isKinematic && !(climb_hit.rigidbody.mass <= 3))
				  {rigidbody.velocity = 0.25f * (rigidbody.velocity + 
									climb_hit.rigidbody.GetPointVelocity(transform.position)*3);
				   boolbuffer = true;
				  }
				  else if(!climb_hit.rigidbody || (climb_hit.rigidbody && climb_hit.rigidbody.isKinematic && !(climb_hit.rigidbody.mass <= 3)))
				  {rigidbody.velocity = 0.5f * (rigidbody.velocity + 
									Vector3.Reflect(rigidbody.velocity, -Vector3.up));
				  boolbuffer = true;
				  }
				  
			   // A grip nudges the body one unit forward and up, opens a 0.2 s ledge-jump window,
			   // reaches both hands to the ledge and freezes actions 0.2 s.
			   if(boolbuffer)
			      {rigidbody.AddForce(look_side*Game.fixed_update_scale, 1*Game.fixed_update_scale, 0, ForceMode.VelocityChange);
			       climb_jump = Time.time + 0.2f;
			      
			       //ik_output
			       ik[0].AddTarget(climb_hit.point.x, climb_hit.point.y, ik[0].shoulder.position.z);
			       ik[1].AddTarget(climb_hit.point.x, climb_hit.point.y, ik[1].shoulder.position.z);
			       ik[0].AddPole(look_side * -1, -1, 0);
			       ik[1].AddPole(look_side * -1, -1, 0);
			       vector3buffer.Set(look_side, 0.8f, 0);
			       pivot_rotation = vector3buffer.normalized;
			       rotation_freeze = Mathf.Max(Time.time + 0.4f, rotation_freeze);
			       action_freeze_time = Mathf.Max(Time.time + 0.2f, action_freeze_time);
			      }
			  }
		   }
		  
		  
		//-------------rope!-------------
		if(rope)
			{//Constraits_velocity
			 // The rope works on a copy of the velocity, which the end of this block applies as a
			 // velocity change, replacing the body's own.
			 Vector3 ropeconstraits_velocity = rigidbody.velocity;
			 vector3buffer.Set(0, 2, 0);
			 // Leaves the rope on jump, any action, landing, or drifting more than 1.5 from the
			 // held segment.
			 if(grab_can_jump && Input_Relay.jump[player] > 0 && rope_timer < Time.time ||
				Input_Relay.attack[player] > 0 || Input_Relay.aspire[player] || Input_Relay.box[player] ||
				Input_Relay.parry[player] > 0 || ground_touch ||
				!(Vector3.Distance(rope.ropeposition[rope_segment], transform.position + vector3buffer) <= 1.5f))
				{//---enter-exit-rope---
				// Jumping off adds 14 up, capped at 14 unless already faster, pushes the held
				// segment down by 14 and consumes the buffered jump.
				if(!ground_touch && grab_can_jump && Input_Relay.jump[player] > 0 && !(rope_timer >= Time.time))
					{anime_model.animation.Play("wall_run");
					input_jump_timer = 0;
					if(!(ropeconstraits_velocity.y >= 14))
						{ropeconstraits_velocity.y = Mathf.Min(14, ropeconstraits_velocity.y + 14);}
					rope.add_force[rope_segment].y -= 14;
					}
				 // rope_timer blocks regrabbing this same rope for 0.4 s; RopeGrab accepts a
				 // different rope at once.
				 rope = null;
				 grab_can_jump = false;
				 rope_timer = Time.time + 0.4f;
				}
			 else
				{//basic
				 // The held segment is pinned 2 above the character.
				 rope.ropeposition[rope_segment] = transform.position;
				 rope.ropeposition[rope_segment].y += 2;
				//Find_aother_in_line
				 GameObject[] moovers_in_rope = GameObject.FindGameObjectsWithTag("Player");
				 int segment_to_check = 0;
				 i = 0;
				 while(i < moovers_in_rope.Length)
				   {if(moovers_in_rope[i] != gameObject && ((Character_Control) moovers_in_rope[i].GetComponent(typeof(Character_Control))).rope == rope)
						 {y = ((Character_Control) moovers_in_rope[i].GetComponent(typeof(Character_Control))).rope_segment;
						 // Finds the nearest other player higher up on the same rope; the free
						 // length below them is 1.3 per segment.
						 if(y > segment_to_check && y < rope_segment)
							{segment_to_check = y;}}
				   i += 1;}
				   
				    vector3buffer = transform.position - rope.ropeposition[segment_to_check];
					vector3buffer.y += 2;
					// Example: three segments between this one and the next holder above it, or
					// segment 0, allow 3.9 units of slack.
					float max_ropemagnitude = (rope_segment - segment_to_check)*1.3f;
					if(!(vector3buffer.magnitude <= max_ropemagnitude))
						{ropeconstraits_velocity = (ropeconstraits_velocity + Vector3.Reflect(ropeconstraits_velocity, vector3buffer.normalized * -1))*0.5f;
						 ropeconstraits_velocity += vector3buffer.normalized * (-0.5f*Game.fixed_update_scale);}
						 
				 //ik_add
				 if(ik != null)
				   {ik[0].AddTarget(rope.ropeposition[rope_segment]);
				    ik[1].AddTarget(rope.ropeposition[rope_segment]);
				    ik[0].AddPole(0, -1, 0.5f*look_side);
				    ik[1].AddPole(0, -1, -0.5f*look_side);
				    vector3buffer.Set(look_side*20, ropeconstraits_velocity.x*look_side, 0);
					pivot_rotation = vector3buffer.normalized;
					rotation_freeze = Mathf.Max(Time.time + 0.2f, rotation_freeze);}
				}
			
			if(!grab_can_jump && Input_Relay.jump[player] == 0) {grab_can_jump = true;}
			//velocity
			rigidbody.AddForce( ropeconstraits_velocity - rigidbody.velocity, ForceMode.VelocityChange);
			}
			
		
		//-------------BoxGrab-------------   
		if(box_grab)
			{//re_input_grab_ps:jump_on floor/box destroy
			// A jump from the floor sets rope_timer 0.8 s ahead, so the same press cannot count as
			// an air release of a box grab.
			if(Input_Relay.jump[player] > 0 && ground_touch)
				{rope_timer = Time.time + 0.8f;}
			
			vector3buffer.Set(0, 1.6f, 0);
			// The grip breaks on imbalance, a combo step above 2, a kinematic box, a jump in the
			// air after the cooldown, or drifting more than 2.5 from the grip point, measured from
			// 1.6 above the center.
			if(imbalance || punch_combo_number > 2 ||
				box_grab.rigidbody.isKinematic ||
				(
				grab_can_jump && Input_Relay.jump[player] > 0 && !ground_touch
				&& rope_timer < Time.time) ||
				!(Vector3.Distance(box_grab.ropeposition.position, transform.position + vector3buffer) <= 2.5f))
				{//---enter-exit-rope---
				 box_grab = null;
				 rope_timer = Time.time + 0.6f;
				 grab_can_jump = false;
				 
				 if(!ground_touch)
				    {anime_model.animation.Play("jump_A");
				     // Leaving in the air gives a hop: vertical speed plus 12, capped at 8,
				     // skipped when already rising at 14 or more.
				     if(!(rigidbody.velocity.y >= 14))
				     	{rigidbody.velocity = new Vector3(rigidbody.velocity.x, Mathf.Min(8, rigidbody.velocity.y + 12), rigidbody.velocity.z);}
				    }
				}
			else
				{//basic
				vector3buffer = transform.position - box_grab.ropeposition.position;
				vector3buffer.y += 1.6f;
				box_grab.start_time = Time.time + 0.2f;
				Vector3 average_velocity = 0.5f * (rigidbody.velocity + box_grab.rigidbody.velocity);
				
				// Both bodies take the averaged velocity, then a spring of 0.5 per unit of offset
				// pulls them together, applied at the grip point on the box.
				rigidbody.AddForce(average_velocity - rigidbody.velocity, ForceMode.VelocityChange);
				box_grab.rigidbody.AddForce(average_velocity - box_grab.rigidbody.velocity, ForceMode.VelocityChange);
				rigidbody.AddForce(vector3buffer * -0.5f, ForceMode.Impulse);
				box_grab.rigidbody.AddForceAtPosition(vector3buffer * 0.5f, box_grab.ropeposition.position, ForceMode.Impulse);
				
				//ik_add
				if(ik != null)
				   {ik[0].AddTarget(box_grab.ropeposition.position);
				    ik[1].AddTarget(box_grab.ropeposition.position);
				    ik[0].AddPole(0, -1, 0.5f*look_side);
				    ik[1].AddPole(0, -1, -0.5f*look_side);
				    vector3buffer.Set(look_side*20, rigidbody.velocity.x*look_side, 0);
					pivot_rotation = vector3buffer.normalized;
					rotation_freeze = Mathf.Max(Time.time + 0.2f, rotation_freeze);}
				}
			
			if(!grab_can_jump && Input_Relay.jump[player] == 0) {grab_can_jump = true;}		
			}
			

		//-------------Contact_Time_record-------------
		if(ground_touch)
			{if(!(rigidbody.velocity.y <= -10))
				{contact_time = Time.time;}
			}
		
		
		//-------------Jump!-------------
		if(!(input_jump_timer <= Time.time) &&
		  !(move_freeze_time >= Time.time) &&
		  can_jump && !imbalance)
		{
			//wall_jump_handle
			if(!(climb_jump <= Time.time))
				{StartCoroutine(Jump(climb_hit, Mathf.Lerp(16, 6, climb_hit.distance / climb_raycast_distance), 0.5f));
				//animation
				anime_freeze_time = Time.time + 0.25f;
				// Ledge jump: force is Lerp(16, 6, distance / 3.5), so the 0 to 1 grip range gives
				// 16 down to about 13.1; pushing toward the ledge plays wall_run, otherwise
				// wall_jump, and the facing turns around.
				if(!(Input_Relay.horizontal[player] * climb_look_side <= 0.1f))
				{anime_model.animation.Play("wall_run");}
				else {anime_model.animation.Play("wall_jump");}
				//reback_from force_climb
				rigidbody.AddForce(climb_look_side*-5, 0, 0, ForceMode.VelocityChange);
				look_side *= -1;
				//ajust_look_direction
				look_side_vector.Set(look_side, 0, 0);
				look_direction = look_side_vector;
				
				}
			
			else if(!(contact_time + 0.2f <= Time.time))
				{StartCoroutine(Jump(touch, 14, 0.2f));}
			
			//jump_Impact
			if(ground_touch)
				{
				vector3buffer.Set(0, -8, 0);
				Game_local.Impact(touch.collider.gameObject, vector3buffer, foot[0].position);
				}
			}
		
		
		//wall_jump_on_feel_it
		if(raycast_front_bool && !raycast_back_bool || !raycast_front_bool && raycast_back_bool)
			{if(!(input_jump_timer <= Time.time) && 
				    climb_hit.distance == 0 && 
				    !(move_freeze_time >= Time.time))
				{if(!(Mathf.Abs(rigidbody.velocity.x) >= 25) && !ground_touch && can_jump && !imbalance)
					{if(raycast_back_bool && trigger_front[trigger_current_back].contact_collider)
					   {Game_local.Impact(trigger_front[trigger_current_back].contact_collider.gameObject, look_side_vector, foot[0].position);
				   	   // One side touching a wall, no ledge hit this step (distance 0), a buffered
				   	   // jump, speed under 25 and no ground: a wall behind launches the jump
				   	   // toward the facing, a wall in front launches it away.
				   	   StartCoroutine(WallJump(look_side, trigger_front[trigger_current_back].contact_collider));
				   	   }
				    else if(raycast_front_bool && trigger_front[trigger_current_front].contact_collider)
				       {Game_local.Impact(trigger_front[trigger_current_front].contact_collider.gameObject, -look_side_vector, foot[0].position);
				       StartCoroutine(WallJump(-look_side, trigger_front[trigger_current_front].contact_collider));
					   }
					}
				}
			}
		}
	}
	//---------------------(!mode_box && is_alive)-------------

	public virtual void RopeGrab(Component g_rope, int segment)
	{if(!box_grab && !ground_touch)
	{if(rope_timer < Time.time || last_rope != g_rope)
		{rope_timer = Time.time + 0.3f;
		// Only while airborne and not on a box; the same rope is ignored until rope_timer passes,
		// while a different one is taken at once.
		rope = (Rope) g_rope;
		last_rope = g_rope;
		rope_segment = segment;
		grab_can_jump = false;
		}
	}
	}
	
	/// <summary>
	/// Takes a box grip unless on a rope or within the rope_timer cooldown; grab_can_jump then
	/// waits for the jump input to be released.
	/// </summary>
	public virtual void BoxGrab(Beast_Box box_g)
	{if(!rope && !(rope_timer >= Time.time))
		{box_grab = box_g;
		grab_can_jump = false;}
	}
	
	/// <summary>
	/// Blocks jumping for 0.1 s plus jump_freeze_time and zeroes contact_time so one contact gives
	/// one jump; sets vertical speed to jump_force (20 in berserker) unless already rising at 16 or
	/// more, pushes the surface down with the same impulse, and cuts 3 after 0.1 s when jump is
	/// released. Example: a ground jump at 14 blocks the next for 0.3 s.
	/// </summary>
	public virtual IEnumerator Jump(RaycastHit hit, float jump_force, float jump_freeze_time)
	{
		can_jump  = false;
		contact_time = 0;
		//animation
		anime_model.animation.Play("jump_A");
		((Sound) ((GameObject) Instantiate(Game.relay.sound_object, transform.position, transform.rotation)).GetComponent(typeof(Sound))).Play(sound[Random.Range(1, 3)],
					0.7f, 0.8f + Random.value*0.4f);
		
		if(!(berserker_time <= Time.time))
			{jump_force = 20;}
		//--Jump!--
		if(!rigidbody.isKinematic && !(rigidbody.velocity.y >= 16f))
		   {rigidbody.velocity = new Vector3(rigidbody.velocity.x, jump_force, rigidbody.velocity.z);}
		//--Jump--push back what we stand on
		if(hit.rigidbody)
		   {vector3buffer.Set(0, -jump_force, 0);
		   hit.rigidbody.AddForceAtPosition(vector3buffer, hit.point, ForceMode.Impulse);
		   if(hit.collider.GetComponent(typeof(Hit_Receiver)))
		      {StartCoroutine(((Hit_Receiver) hit.collider.GetComponent(typeof(Hit_Receiver))).LastHit(player));}
		   }
		yield return new WaitForSeconds(0.1f);
		// Releasing jump within 0.1 s cuts 3 off a rise above 10, giving a shorter hop.
		if(Input_Relay.jump[player] == 0 && !rigidbody.isKinematic &&
		   !(rigidbody.velocity.y <= 10f))
		    {rigidbody.velocity = new Vector3(rigidbody.velocity.x, rigidbody.velocity.y - 3, rigidbody.velocity.z);}
		yield return new WaitForSeconds(jump_freeze_time);
		can_jump = true;
		}
	
	
	//----------------Wall_Jump-------------
	public virtual IEnumerator WallJump(float wall_side, Collider wall_collid)
	{can_jump = false;
	// A wall jump locks movement 0.5 s and jumping 0.3 s, and locks facing 0.6 s toward wall_side.
	move_freeze_time = Mathf.Max(Time.time + 0.5f, move_freeze_time);
	anime_model.animation.Stop();
	anime_model.animation.Play("wall_jump");
	jump_force = 15;
	if(!(berserker_time <= Time.time))
			{jump_force = 20;}
	
	//audio
	((Sound) ((GameObject) Instantiate(Game.relay.sound_object, transform.position, transform.rotation)).GetComponent(typeof(Sound))).Play(sound[Random.Range(1, 3)],
					0.7f, 0.8f + Random.value*0.4f);
	
	//Jump----
	//this_jump_depend to gravity_velocity
	rigidbody.velocity = rigidbody.velocity / Mathf.Lerp(4, 1, rigidbody.velocity.y / -40);
	// Current velocity is first divided by 4 when not falling, by less as fall speed nears 40:
	// falling at 20 divides by 2.5. Then 15 (20 in berserker) is added along (side, 1.4)
	// normalized, (0.58, 0.81), about (8.7, 12.2).
	vector3buffer.Set(wall_side, 1.4f, 0);
	rigidbody.velocity = rigidbody.velocity + (jump_force * vector3buffer.normalized);
	
	//back_jump
	if(wall_collid.rigidbody)
	   {wall_collid.rigidbody.AddForceAtPosition(jump_force * -1 * vector3buffer.normalized, transform.position, ForceMode.Impulse);
	   if(wall_collid.GetComponent(typeof(Hit_Receiver)))
		  {StartCoroutine(((Hit_Receiver)wall_collid.GetComponent(typeof(Hit_Receiver))).LastHit(player));
		  }
	   }
	//lookator
	look_side_freeze = Time.time + 0.6f;
	look_side = wall_side;
	look_side_vector.Set(look_side, 0, 0);
	look_direction = look_side_vector;
	
	yield return new WaitForSeconds(0.3f);
	can_jump = true;
	}
	
	//---------------------- Hit receive ----------------//
	public virtual void SendHit(UnityScript.Lang.Array hit_ar)
	{phys = (bool) hit_ar[0];
	// hit_ar holds, in order, whether the hit is physical, the force vector, the contact point,
	// the source object and the HitReceiverResult that receives "dodge", "active_parry" or "hit".
	// OnCollisionEnter builds the same layout.
	force = (Vector3) hit_ar[1];
	point = (Vector3) hit_ar[2];
	hitsource = (GameObject) hit_ar[3];
	hResult = (HitReceiverResult) hit_ar[4];
	
	//dodgeCorrection
	force.z += 0.01f;
	
	//check_if_player_dodge
	if(!phys && !(passive_dodge_time <= Time.time))
		{hResult.result = "dodge";}
	else
	//Parry
	{if(Input_Relay.is_intuitive_mod && !(punch_parry_timer <= Time.time) && !(passive_time >= Time.time) && !empty && !imbalance && !(Vector3.Angle(look_side_vector, force.normalized) <= 110))
		{concentration -= Mathf.Max(0, force.magnitude - parry_resist);
		 // Intuitive mode parries within punch_parry_timer, 0.2 s after a release or 0.4 s after
		 // one above 0.8 charge, when hit from the front (force more than 110 degrees from the
		 // facing). Example: force 25 costs 15 concentration and balance and 3 damage_point.
		 damage_point -= Mathf.Max(0, force.magnitude - parry_resist)*0.2f;
		 mat_light_lerp = Mathf.Max(mat_light_lerp, Time.time - 0.6f);
		 
		 //parry-exclusif-------
		 balance -= Mathf.Max(0, force.magnitude - parry_resist);
		 Blink(0.2f, Color.white, 10);
		 look_side_freeze = Time.time + 0.2f;
		 pivot.forward = force.normalized * -1f;
		 rotation_freeze = Time.time + 0.3f;
		 // Sliding is freed for 0.02 s per unit of force: 25 gives 0.5 s.
		 friction_freeze_time = Mathf.Max(Time.time + force.magnitude*0.02f, friction_freeze_time);
		 // shove_timer keeps Update's shield in its post-parry branch for 0.5 s.
		 shove_timer = Time.time + 0.5f;
		 shield.transform.forward = force.normalized * -1f;
		 if(force.magnitude > 20)
		   	{
		   	Game_local.camera_shake_force = force.magnitude * 8;
			Game_local.camera_shake_time = Time.time + 0.5f;
		   	}
		if(hitsource.GetComponent(typeof(Hit_Receiver)))
			{StartCoroutine(((Hit_Receiver) hitsource.GetComponent(typeof(Hit_Receiver))).LastHit(player));}
		shield.transform.localScale = new Vector3(1.5f, 1.5f, 3);
		last_effect = (GameObject) Instantiate(parry_effect, point, new Quaternion(0,0, 0, 0));
		last_effect.BroadcastMessage("PlayForce", force.magnitude * 2, SendMessageOptions.DontRequireReceiver);
		last_effect.transform.forward = force.normalized * -1f;
		last_effect.transform.parent = transform;
		//save_hit
		hResult.result = "active_parry";
		}
	//Parry with parry button
	else if(!Input_Relay.is_intuitive_mod && !(passive_time >= Time.time) && Input_Relay.parry[player] > 0 && Input_Relay.attack[player] == 0 && !empty && !imbalance && !(action_freeze_time >= Time.time) && !(Vector3.Angle(look_side_vector, force.normalized) <= 110))
		{concentration -= Mathf.Max(0, force.magnitude - parry_resist);
		 damage_point -= Mathf.Max(0, force.magnitude - parry_resist)*0.2f;
		 mat_light_lerp = Mathf.Max(mat_light_lerp, Time.time - 0.6f);
		 
		 //parry-exclusif-------
		 balance -= Mathf.Max(0, force.magnitude - parry_resist);
		 Blink(0.2f, Color.white, 10);
		 look_side_freeze = Time.time + 0.2f;
		 pivot.forward = force.normalized * -1f;
		 rotation_freeze = Time.time + 0.3f;
		 friction_freeze_time = Mathf.Max(Time.time + force.magnitude*0.02f, friction_freeze_time);
		 // The button parry also needs no action freeze, stops the current animation and plays
		 // head when none is locked, parry otherwise.
		 anime_model.animation.Stop();
		 shove_timer = Time.time + 0.5f;
		 shield.transform.forward = force.normalized * -1f;
		 if(force.magnitude > 20)
		   	{
		   	Game_local.camera_shake_force = force.magnitude * 8;
			Game_local.camera_shake_time = Time.time + 0.5f;
		   	}
		if(hitsource.GetComponent(typeof(Hit_Receiver)))
			{StartCoroutine(((Hit_Receiver) hitsource.GetComponent(typeof(Hit_Receiver))).LastHit(player));}
		//animation
		if(!(anime_freeze_time >= Time.time))
			{anime_model.animation.Play("head");
			 anime_freeze_time = Time.time + 0.3f;
			 }
		else {anime_model.animation.Play("parry");}
		shield.transform.localScale = new Vector3(1.5f, 1.5f, 3);
		last_effect = (GameObject) Instantiate(parry_effect, point, new Quaternion(0,0, 0, 0));
		last_effect.BroadcastMessage("PlayForce", force.magnitude * 2, SendMessageOptions.DontRequireReceiver);
		last_effect.transform.forward = force.normalized * -1f;
		last_effect.transform.parent = transform;
		//save_hit
		hResult.result = "active_parry";
		}
	else if(!(passive_time >= Time.time) && !phys && !imbalance && !(stick_magnitude - smash_magnitude <= 0.7f))
		//Passive_Dodge(ParryHelp!)
		{vector3buffer.Set(Input_Relay.horizontal[player], Input_Relay.vertical[player] +0.1f, 0);
		// Flick dodge: a non-physical hit while the stick jumped more than 0.7 above its lagging
		// average. The dodge direction blends the stick (raised 0.1) with current motion; speed is
		// raised to 8 along it with y made non-negative unless already 8 or more, and the body
		// steps 0.3 that way.
		dodge_direction = (vector3buffer.normalized + rigidbody.velocity.normalized).normalized;
		if(!(rigidbody.velocity.magnitude >= 8f)) {rigidbody.velocity = dodge_direction*8f;
		rigidbody.velocity = new Vector3(rigidbody.velocity.x, Mathf.Abs(rigidbody.velocity.y), rigidbody.velocity.z);}
		//MicroStoPoint
		transform.position = transform.position + dodge_direction*0.3f;
		 //----
		anime_freeze_time = Time.time + 0.5f;
		anime_model.animation.Stop();
		anime_model.animation.Play("dodge");
		Blink(0.6f, Color.blue, 1.5f);
		vector3buffer.Set(0, 0, -1);
		last_effect = (GameObject) Instantiate(dodge_effect, transform.position + vector3buffer, new Quaternion(0,0, 0, 0));
		last_effect.transform.forward = rigidbody.velocity.normalized;
		//actionStop
		action_freeze_time = Mathf.Max(Time.time + 0.4f, action_freeze_time);
		friction_freeze_time = Mathf.Max(Time.time + 0.2f, friction_freeze_time);
		look_side_freeze = Time.time + 0.3f;
		//consequence
		passive_dodge_time = Time.time + 0.4f;
		if(!empty)
			{passive_time = Time.time + 0.8f;
			 concentration -= 3;}
		else
			{passive_time = Time.time + 1.5f;
			 concentration -= 6;}
		//save_hit
		hResult.result = "dodge";
		}
	//-----------------------------parry_Not------------------------------

	else {
	// An unblocked hit drains concentration and balance by its full force; damage is 1×, 0.1× or
	// 0.05× depending on imbalance and empty.
	concentration -= force.magnitude;
	damage_point -= force.magnitude;
	balance -= force.magnitude;
	mat_light_lerp = Mathf.Max(mat_light_lerp, Time.time - 0.3f);
		
	//effectHit play
	vector3buffer.Set(0, 0, -0.5f);
	//shock_when_imbalance_empty
	if(imbalance && empty)
		{Hurt(force.magnitude);
		last_effect = (GameObject) Instantiate(hit_effect, (point + transform.position)*0.5f + vector3buffer, new Quaternion(0,0, 0, 0));
		last_effect.BroadcastMessage("PlayForce", force.magnitude, SendMessageOptions.DontRequireReceiver);
		last_effect.transform.forward = force.normalized;
		last_effect.transform.parent = transform;
		last_effect = (GameObject) Instantiate(effect_impact, point, new Quaternion(0,0, 0, 0));
		last_effect.BroadcastMessage("PlayForce", force.magnitude, SendMessageOptions.DontRequireReceiver);
		last_effect.transform.forward = force.normalized;
		}
	else //shock_noMal
		{
		if(imbalance || empty)
		   {Hurt(force.magnitude*0.1f);
		   last_effect = (GameObject) Instantiate(hit_effect, (point + transform.position)*0.5f + vector3buffer, new Quaternion(0,0, 0, 0));
		   last_effect.BroadcastMessage("PlayForce", force.magnitude*0.1f, SendMessageOptions.DontRequireReceiver);
		   last_effect.transform.forward = force.normalized;
		   last_effect.transform.parent = transform;}
		else
		   {Hurt(force.magnitude*0.05f);
		   last_effect = (GameObject) Instantiate(hit_effect, (point + transform.position)*0.5f + vector3buffer, new Quaternion(0,0, 0, 0));
		   last_effect.BroadcastMessage("PlayForce", force.magnitude*0.05f, SendMessageOptions.DontRequireReceiver);
		   last_effect.transform.forward = force.normalized;
		   last_effect.transform.parent = transform;}
		//animation
		anime_freeze_time = Time.time + 0.3f;
		anime_model.animation.Stop();
		anime_model.animation.Play("hit");
		//shield_now
		shield_freeze_time = Time.time + 0.7f;
		shield_scale = 10;
		shield.transform.localScale = new Vector3(1, 1, 1.5f);
		shield.transform.forward = force.normalized * -1f;
		shield.transform.localScale = new Vector3(shield.transform.localScale.x, shield.transform.localScale.y, 0.3f);
		last_effect = (GameObject) Instantiate(parry_effect, point, new Quaternion(0,0, 0, 0));
		last_effect.BroadcastMessage("PlayForce", force.magnitude * 0.5f, SendMessageOptions.DontRequireReceiver);
		last_effect.transform.forward = force.normalized * -1f;
		last_effect.transform.parent = transform;
		}
	//frein_Libre
	move_freeze_time = Mathf.Max(Time.time + force.magnitude*0.03f, move_freeze_time);
	// Each unit of force freezes move, action, friction and facing 0.03 s: force 20 gives 0.6 s.
	action_freeze_time = Mathf.Max(Time.time + force.magnitude*0.03f, action_freeze_time);
	friction_freeze_time = Mathf.Max(Time.time + force.magnitude*0.03f, friction_freeze_time);
	look_side_freeze = Time.time + force.magnitude*0.03f;
	Stop();
	//HitReport
	if(force.magnitude > 20)
		{
		Game_local.camera_shake_force = force.magnitude * 6;
		Game_local.camera_shake_time = Time.time + 0.5f;
		}
	StartCoroutine(BattleHitPoint(force.magnitude));
	hResult.result = "hit";
	}
	}
	}
	
	//the_hurt
	public virtual void Hurt(float damages)
	{	if(!Game.god_tod)
		{resist_point -= damages;
		 // freeze_lasthit keeps OnCollisionEnter from crediting ram points for 0.5 s after any
		 // damage.
		 freeze_lasthit = Time.time + 0.5f;
		 //effect
		 if(damages > 0.5f)
		 	{Blink(damages*0.1f, Color.red, 1);
		 	((Sound) ((GameObject) Instantiate(Game.relay.sound_object, transform.position, transform.rotation)).GetComponent(typeof(Sound))).Play(sound[Random.Range(15 , 17)],
		 					Mathf.Min(damages*0.1f, 1.3f), 0.7f + Random.value*0.6f);}
		 // The alarm turns on below 20% resist, 4 of 20 by default, and makes Update blink
		 // continuously; Blink requests are ignored while it is on.
		 if(!(resist_point >= max_resist_point * 0.2f)) {blink_alarme = true;}
		 // " " matches no named death type, so each branch of Death takes its default path.
		 if(resist_point <= 0) {StartCoroutine(Death(" "));}
		}
	}
	/// <summary>
	/// Scores battle points for a hit on this character after 0.1 s, only while alive, in the
	/// battle mode proper, with a credited attacker whose window is still open and a force above
	/// 0.25.
	/// </summary>
	public virtual IEnumerator BattleHitPoint(float hitpoint)
	{if(is_alive && Game_local.battle && 
				last_source_player_damage_timer > Time.time &&
				last_source_player_damage != -1 &&
				!(hitpoint <= 0.25f) &&
				Game.battle_mode == BattleMode.battle)
	   {yield return new WaitForSeconds(0.1f);
		// Points come from force and remaining attribution time: force 40 with 5 s left gives 40 ×
		// 0.25 × 0.5 = 5.
		damages_int = (int) (hitpoint * 0.25f * ((last_source_player_damage_timer - Time.time) * 0.1f));
		Game_local.GetPoint(damages_int, last_source_player_damage);
		}
	}
	
	// -------------------------physics collider---------------//
	public  virtual IEnumerator OnCollisionEnter(Collision collision)
	{collision_force = collision.relativeVelocity;
	// Against static or heavy bodies only the component along the contact normal counts.
	if(!collision.rigidbody || collision.rigidbody && collision.rigidbody.mass >= 2.1f)
		{collision_force = Vector3.Scale(collision.contacts[0].normal, collision_force);}
	//Hardness
	if(collision.gameObject.GetComponent(typeof(Hardness)))
		{collision_force = collision_force * ((Hardness) collision.gameObject.GetComponent(typeof(Hardness))).hardness;}
	//velocity_min
	if(collision.rigidbody && !(collision.rigidbody.mass >= 1)) {collision_force = collision.relativeVelocity * collision.rigidbody.mass;}
	
	//---animation
	if(!imbalance && !(collision.relativeVelocity.y <= 20) && !(Mathf.Abs(collision.relativeVelocity.x) >= 3 ))
			{((Sound) ((GameObject) Instantiate(Game.relay.sound_object, transform.position, transform.rotation)).GetComponent(typeof(Sound))).Play(sound[Random.Range(3 , 5)],
					1, 0.7f);
			// Landing: vertical speed above 20 with little sideways speed plays the 0.7 s
			// reception; above 4 it plays jump_C at volume speed/14 unless an animation is locked.
			anime_freeze_time = Time.time + 0.7f;
			anime_model.animation.Stop();
			anime_model.animation.Play("reception");}
	else if(!imbalance && !(collision.relativeVelocity.y <= 4))
			{((Sound) ((GameObject) Instantiate(Game.relay.sound_object, transform.position, transform.rotation)).GetComponent(typeof(Sound))).Play(sound[Random.Range(3 , 5)],
					collision.relativeVelocity.y/14, 0.8f + Random.value*0.4f);
			if(!(anime_freeze_time >= Time.time))
				{anime_model.animation.Stop();
				anime_model.animation.Play("jump_C");}
			}
	
	//---imbalance
	if(!(collision_force.magnitude <= 5 + collisions_protection))
		{SendHit(new UnityScript.Lang.Array(true, (collision_force.magnitude - 5 - collisions_protection)*collision_force.normalized,
									   collision.contacts[0].point, collision.gameObject, collision_hit_result));
		// Forces above 5 + collisions_protection, 15 by default, become a physical hit of the
		// excess: 25 becomes 10. Bodies under mass 1 give relativeVelocity × mass instead,
		// replacing the normal and hardness scaling. 0.1 s later the other body's Hit_Receiver
		// records this player through LastHit, unless this character was hurt in the last 0.5 s.
		yield return new WaitForSeconds(0.1f);
		//battle_ram_point
		if(!(freeze_lasthit >= Time.time) && !imbalance && collision != null && collision.gameObject.GetComponent(typeof(Hit_Receiver)))
			{StartCoroutine((((Hit_Receiver) collision.gameObject.GetComponent(typeof(Hit_Receiver)))).LastHit(player));}
		}
	}
	
	//Stop(Freeze)
	public virtual IEnumerator TimeFreeze(float time_scale, float time_freeze)
	{time_freeze = time_freeze * time_scale;
	// WaitForSeconds counts scaled time, so multiplying by time_scale makes the real wait equal
	// time_freeze: scale 0.1 for 1 s waits 0.1 scaled seconds. Time.timeScale is set back to 1
	// afterwards whatever it became meanwhile.
	Time.timeScale = time_scale;
	yield return new WaitForSeconds(time_freeze);
	Time.timeScale = 1;}
	
	//-----------------------Box_action-----------------
	public virtual void Get_Box(int box_Type)
	{vector3buffer.Set(0, 0, -1.5f);
	// A tod blinks green on every pickup, even when the stock is full or aspire was released.
	if(tod)
		{Blink(0.5f, Color.green, 0.1f);
		// A box is added only while aspire is held and the stock is under max_box.
		if(Game.boxs[box_Type] < max_box && Input_Relay.aspire[player])
			{Game.boxs[box_Type] = Mathf.Min(Game.boxs[box_Type] + 1, max_box);
			Instantiate(Resources.Load("Prefabs/Effects/1box"), transform.position + vector3buffer, new Quaternion(0, 1, 0, 0));
			BoxIconUpdate();
			
			//robox_on_codex
			Game_local.SaveUniq("#_"+codex_box_list[box_Type]);
			}
		}
	else
		{Game.robox_box[player] = box_Type;
		// A robox stores the type, replacing any box it held, and shows an icon that follows it.
		Instantiate(Resources.Load("Prefabs/Effects/1box"), transform.position + vector3buffer, new Quaternion(0, 1, 0, 0));
		
		//visual_interface--
		Game.box_current[box_stock] = box_Type; 
		if( robox_icon_box ) { Destroy(robox_icon_box); }
		// The icon prefab comes from box_name_list and follows the character through GUI_Follow.
		robox_icon_box = (GameObject) Instantiate(Resources.Load("Prefabs/GUI/icon_"+box_name_list[box_Type]));
		((GUI_Follow) robox_icon_box.AddComponent(typeof(GUI_Follow))).target = transform; 
		robox_icon_box.guiTexture.enabled = true;
		robox_icon_box.transform.position = new Vector3(robox_icon_box.transform.position.x, robox_icon_box.transform.position.y, 2);
		robox_aspire_capacity = 0.2f;
		}
	}
	
	public virtual void BoxIconUpdate()
	{if(Gui_BoxMenu.relay) {Gui_BoxMenu.relay.UpdateBoxMenu();}}
	
	
	//-----------------------WithoutBox_action-----------------
	public virtual void  Projection(Vector3 projection_force)
	{balance = -2;
	// balance -2 starts imbalance on the next Update, and the velocity is replaced outright.
	rigidbody.velocity = projection_force;}
	
	// Hit_Receiver.Imbalance sends it: knocks the balance down by the force.
	public virtual void  ImbalanceHit(float imbalance_force)
	{balance -= imbalance_force;}
	
	//-----------------------TriggeredFunction-----------------
	public  virtual void  DefautAmbiance()
	{RenderSettings.fogColor = fog_defaut_color;
	// Restores the fog and ambient values Start captured.
	RenderSettings.ambientLight = fog_defaut_ambiant;
	RenderSettings.fogStartDistance = fog_defaut_start_distance;
	RenderSettings.fogEndDistance = fog_defaut_end_distance;}
		
	/// <summary>
	/// Queues a blink of Btime seconds that the 10 Hz block in Update plays through OneBlink;
	/// ignored while the low-health alarm is on.
	/// </summary>
	public  virtual void  Blink(float Btime, Color Bcolor, float Bintensity)
		{if(!blink_alarme)
			{blink_time = Time.time + Btime;
			blink_color = Bcolor;
			blink_intensity = Bintensity;}
		}
	/// <summary>
	/// Sets all three emission materials and the light to the blink color for 0.15 s, returns them
	/// to the glow ramp, then waits another 0.15 s before can_blink allows the next one; does
	/// nothing for a robox.
	/// </summary>
	public  virtual IEnumerator OneBlink()
		{if(tod)
			{can_blink = false;
			i = 0;while(i<3){materials_light[i].SetColor("_Emission", blink_color);i+= 1;}
			tod_light.color = blink_color;
			tod_light.intensity = blink_intensity;
			
			yield return new WaitForSeconds(0.15f);
			
			//-re-
			i = 0;while(i<3){materials_light[i].SetColor("_Emission", Color.Lerp(Color.black, start_material_color, Time.time - mat_light_lerp));i+= 1;}
			tod_light.color = start_color;
			tod_light.intensity = Mathf.Lerp(0, start_intensity, Time.time - mat_light_lerp - Random.value);
					
			yield return new WaitForSeconds(0.15f);
			can_blink = true;}
		}
	/// <summary>
	/// Resets punch_direction to look_direction, then replaces it with the direction of the nearest
	/// probe hit within 10 units on aim_mask; the probes start from the horizontal facing, and the
	/// last counted one sits about -4.4 high, about 77 degrees below horizontal.
	/// </summary>
	public  virtual void  AutoAim()
	{punch_direction = look_direction;
	aim_distance = 99999;
	aim = 0.03f;
	i = 0;
	// Probes heights 0.03, -0.039, 0.0507… alternating and growing ×1.3; only the first 20 probes
	// can change the aim, and the nearest hit wins.
	while(i < 22)
	 { vector3buffer.Set(0, aim, 0);
	   if(Physics.Raycast(root_direction.transform.position, look_side_vector + vector3buffer, out aim_hit, 10, Masks.ti[aim_mask]) && i < 20 )
		 {current_aim_distance = Vector3.Distance(aim_hit.point, root_direction.transform.position);
		   if(!(aim_distance <= current_aim_distance))
			  {punch_direction = (look_side_vector + vector3buffer).normalized;
			   aim_distance = current_aim_distance;
			  }
		 }
	   aim = aim * -1.3f;	  
	   i += 1;
	 }
	}
	
	public virtual void ColorSkin(Color skincolor)
	{((Renderer) anime_model.GetComponentInChildren(typeof(Renderer))).materials[0].color = skincolor;
	 ((Renderer) arms[0].GetComponentInChildren(typeof(Renderer))).materials[0].color = skincolor;
	 ((Renderer) arms[1].GetComponentInChildren(typeof(Renderer))).materials[0].color = skincolor;
	}
	
	public virtual void Skin(Material skin)
	{((Renderer) anime_model.GetComponentInChildren(typeof(Renderer))).material = skin;
		((Renderer) arms[0].GetComponentInChildren(typeof(Renderer))).material = skin;
		((Renderer) arms[1].GetComponentInChildren(typeof(Renderer))).material = skin;
	}
	
	/// <summary>
	/// Aspiring a firefly: a tod fills the berserker gauge, a robox gets a 5 s berserker and its
	/// gauge set to 0.2, and a tod with a full gauge only sees the full effect; true means the
	/// firefly was taken, and nothing happens without aspire.
	/// </summary>
	public virtual bool GetFirefly()
		{bool result = false;
		if(tod && Game.boxs[9] < 100 && Input_Relay.aspire[player])
			{result = true;
			Blink(0.5f, Color.white, 0.1f);
			// Each firefly adds 20, so five fill the gauge to 100.
			Game.boxs[9] = Mathf.Min(Game.boxs[9] + 20, 100);
			BoxIconUpdate();
			}
		else if(!tod && Input_Relay.aspire[player])
			{result = true;
			berserker_time = Time.time + 5;
			berserker_effect.Play();
			berserker_effect.Emit(10);
			berserker_effect.audio.Play();
			berserker_on = true;
			robox_aspire_capacity = 0.2f;
			}
		else if(Input_Relay.aspire[player])
			{Instantiate(Resources.Load("Prefabs/Effects/full"), transform.position + new Vector3(0, 0, -1.5f), new Quaternion(0, 1, 0, 0));}
		return result;
		}
	
	/// <summary>
	/// Collects a point object unless imbalanced: +1 score, the object flies to the aspire effect
	/// and aspire_B plays.
	/// </summary>
	public virtual void GetPoint(GameObject battle_jambe)
	{if(!imbalance)
		{Game_local.player_scores[player] = Game_local.player_scores[player] + 1;
		Game_local.Score();
		Instantiate(Resources.Load("Prefabs/Effects/1point"), transform.position + new Vector3(0, 0, -1.5f), new Quaternion(0, 1, 0, 0));
		((Move_Transition) battle_jambe.AddComponent(typeof(Move_Transition))).Transfere(battle_jambe.transform.position, aspire_effects.transform, battle_jambe.rigidbody.velocity);
		anime_freeze_time = Time.time + 0.2f;
		anime_model.animation.Stop();
		anime_model.animation.Play("aspire_B");}
	}
	
	/// <summary>
	/// Adds resist up to the maximum; at normal time scale the effect spawns at the character,
	/// otherwise a repair_pause effect spawns at its prefab position.
	/// </summary>
	public virtual void Repair(float repair_valu)
	{resist_point = Mathf.Min(max_resist_point, resist_point + repair_valu);
	if(Time.timeScale == 1) {Instantiate(Resources.Load("Prefabs/Effects/repair"), transform.position + new Vector3(0, 0, -1.5f), new Quaternion(0, 0, 0, 0));}
	else {Instantiate(Resources.Load("Prefabs/Effects/repair_pause"));}
	// The alarm clears only above 20% of max resist.
	if(!(resist_point <= max_resist_point * 0.2f)) {blink_alarme = false;}
	}
	
	/// <summary>
	/// Intro sequence: the body is hidden for 9 s while TOD_Effect plays, animation and actions
	/// stay frozen 8.5 s, the position 8 s, movement and facing 14.5 s, and ptitgars is disabled
	/// until the body shows again.
	/// </summary>
	public virtual IEnumerator TodActivation()
	{//reset---
	Stop();
	anime_freeze_time = Time.time + 8.5f;
	action_freeze_time = Time.time + 8.5f;
	move_freeze_time = Time.time + 14.5f;
	look_side_freeze = Time.time + 14.5f;
	freeze_position = Time.time + 8;
	((Renderer) anime_model.GetComponentInChildren(typeof(Renderer))).enabled = false;
	((Renderer) arms[0].GetComponentInChildren(typeof(Renderer))).enabled = false;
	((Renderer) arms[1].GetComponentInChildren(typeof(Renderer))).enabled = false;
	look_side = 1;
	look_side_vector.Set(look_side, 0, 0);
	look_direction = look_side_vector; 
	//instanciate_effect
	GameObject intro_model = (GameObject) GameObject.Instantiate(Resources.Load("Prefabs/Effects/TOD_Effect"), transform.position, transform.rotation);
	intro_model.transform.parent = transform;
	intro_model.transform.forward = new Vector3(1, 0, 0);
	
	ptitgars.SetActive(false);
	
	yield return new WaitForSeconds(9);
	((Renderer) anime_model.GetComponentInChildren(typeof(Renderer))).enabled = true;
	((Renderer) arms[0].GetComponentInChildren(typeof(Renderer))).enabled = true;
	((Renderer) arms[1].GetComponentInChildren(typeof(Renderer))).enabled = true;
	ptitgars.SetActive(true);
	}
	
	//------------Boss4------
	public virtual void Boss4TakeControl()
	{Game_local.robox_p1_can_spawn = true;
	// Hands control to a Boss4 component: player becomes 4, the hit and aim masks switch, and the
	// punch and box aim read boss4_script.punch_direction from then on.
	boss4_script = (Boss4) gameObject.AddComponent(typeof(Boss4));
	boss4 = true;
	//more_access_at_boss4
	mask_hit = 0;
	aim_mask = 8;
	Input_Relay.relay.Update_key();
	Gui_BoxMenu.relay.box_menu_controller = 4;
	player = 4;
	}
	/// <summary>
	/// Final phase: only_tod on, resist captured as the slow-motion base, actions, movement and
	/// facing frozen 1 s, and current actions stopped.
	/// </summary>
	public virtual void TodFinal()
	{only_tod = true;
	final_max_resist = resist_point;
	action_freeze_time = Time.time + 1;
	move_freeze_time = Time.time + 1;
	look_side_freeze = Time.time + 1;
	Stop();
	}
	/// <summary>
	/// Disables robox, captures resist and freezes actions, movement and facing for 12 s.
	/// </summary>
	public virtual void TodFreeze()
	{Game.relay.DisableRobox();
	final_max_resist = resist_point;
	action_freeze_time = Time.time + 12;
	move_freeze_time = Time.time + 12;
	look_side_freeze = Time.time + 12;
	Stop();
	}
	
	/// <summary>
	/// Links a balance point both ways, so the point records this object and player index;
	/// FixedUpdate then couples the two bodies until it lets go.
	/// </summary>
	public virtual void SetBalancePoint(Balance_Point balance_point_script)
	{vector3buffer.Set(0, -1.5f, 0); //direction_point
		// Attaches only within 2 units of the point 1.5 below this object, and only when nothing
		// is already held.
		if(!imbalance && can_jump && balance_point == null && !balance_point_script.root_rigidbody.isKinematic && Vector3.Distance(transform.position + vector3buffer, balance_point_script.transform.position) < 2)
			{balance_point = balance_point_script;
			balance_point.player = gameObject;
			balance_point.player_int = player;}
	}
	
	//-----------------------PlayerMoove----------------------
	//Inizialize
	public  virtual void  Main()
	{
	resurection_effect = (GameObject) Resources.Load("Prefabs/Effects/Resurection");
	// Sized to the arms array; Initialize fills it with each arm's starting x scale.
	arms_scale = new float[arms.Length];
	}
	
	// tod and player are set by Game.AddPlayer between the spawn and this first frame.
	public  virtual void  Start()
	{
	// Registers in the team list that OnDestroy later leaves.
	Game_local = (Game) GameObject.Find("Ent_Base").GetComponent(typeof(Game));
	Game_local.team[team].list.Add(transform);
	pivot = transform.Find("pivot");
	root_direction = transform.Find("root_direction").gameObject;
	anime_model = ((Animation) pivot.GetComponentInChildren(typeof(Animation))).gameObject;
	// foot[0] is the left foot and foot[1] the right; footsteps and jump impacts use these
	// positions.
	foot = new Transform[] {anime_model.transform.Find("Pelvis/Hip_L/Knee_L/Foot_L"), anime_model.transform.Find("Pelvis/Hip_R/Knee_R/Foot_R")};
	resist_point = max_resist_point;
	concentration = max_concentration;
	balance = max_balance;
	concentration_regeneration = 10;
	balance_regeneration = 10;
	// Captures the scene fog so DefautAmbiance can restore it.
	fog_defaut_color = RenderSettings.fogColor;
	fog_defaut_ambiant = RenderSettings.ambientLight;
	fog_defaut_start_distance = RenderSettings.fogStartDistance;
	fog_defaut_end_distance = RenderSettings.fogEndDistance;
	if(tod)
		{
		// A tod's respawn point is a new object left at the spawn position.
		Respawn_Point = new GameObject("Respawn_Point").transform;
		Respawn_Point.position = transform.position;
		PtitGars ptitgars_script = (PtitGars) GetComponentInChildren(typeof(PtitGars));
		ptitgars = ptitgars_script.gameObject;
		ptitgars_script.tod_ia = this;
		// Three emission materials in a fixed order, body then arm 0 then arm 1; the glow and
		// OneBlink write all three, and the body's starting emission and the light's color and
		// intensity are kept as the values to return to.
		materials_light = new Material[] {((Renderer) anime_model.GetComponentInChildren(typeof(Renderer))).material, ((Renderer) arms[0].GetComponentInChildren(typeof(Renderer))).material, ((Renderer) arms[1].GetComponentInChildren(typeof(Renderer))).material};
		start_material_color = materials_light[0].GetColor("_Emission");
		tod_light = (Light) GetComponentInChildren(typeof(Light));
		start_color = tod_light.color;
		start_intensity = tod_light.intensity;
		}
	}
	//--------------End-------------
}
