/*
 * Drives a turret that only targets things on the side it faces. While scanning, every 0.3 s it
 * picks the nearest team-0 member or Caisse-tagged crate. Within 35 units it shows a laser, fires
 * a burst, cools down and scans again. Update runs the ia_stage states (1 scan, 2 fire, 0 cool
 * down) and sets the aim, while FixedUpdate eases the pivot toward next_direction. Near the first
 * player it may also start a dialog list.
 */
using System;
using UnityEngine;

public class Big_Turret : MonoBehaviour
{
	public Transform pivot_Turret;
	public GameObject poulpe;
	private int i;
	public LineRenderer laser;
	private bool laser_on;
	public Transform canon;
	
	private Game Game_local;
	private GameObject current_target;
	private int ia_stage;
	private float ia_wait;
	private int overheating;
	private bool aim;
	private float detection_wait;
	private float min_distance = 9999;
	private int turret_side;
	
	public GameObject dialog_pack;
	private float fixed_time;

	private Vector3 current_direction;
	private Vector3 next_direction;

	void Start()
	{
		Game_local = (Game)GameObject.Find("Ent_Base").GetComponent(typeof(Game));
		// turret_side is +1 when facing positive x, otherwise -1; a target counts only if its x
		// offset from the pivot has that sign.
		if (transform.forward.x > 0)
			turret_side = 1;
		else
			turret_side = -1;
		next_direction = new Vector3(turret_side, 0, 0);

		if (dialog_pack)
		{
			dialog_pack = (GameObject)Instantiate(dialog_pack);
			dialog_pack.transform.parent = transform;
			dialog_pack.transform.position = transform.position;
		}
	}

	void Update()
	{
		if (!(fixed_time >= Time.time) &&
			!(Vector3.Distance(transform.position, Game.relay.players[0].transform.position) >= 40) &&
			dialog_pack)
		{
			fixed_time = Time.time + 2;
			// Each two-second check has a half chance of playing dialog list 5, and only while
			// this object's audio is silent.
			if (!(UnityEngine.Random.value >= 0.5f)
				&& !this.audio.isPlaying)
				((Dialog_Pack)dialog_pack.GetComponent(typeof(Dialog_Pack))).PlayList(5);
		}
		if (ia_stage == 1 && !(detection_wait >= Time.time))
		{
			detection_wait = Time.time + 0.3f;
			// Clearing the target before each scan means a scan that finds nothing leaves no
			// target, so the fire check below fails.
			min_distance = 9999;
			current_target = null;
			float distance = 0;
			for (i = 0; i < Game_local.team[0].list.Count; i++)
			{
				if (Game_local.team[0].list[i])
				{
					distance = Vector3.Distance(transform.position, Game_local.team[0].list[i].position);
					// This sign test keeps only targets in front: with turret_side -1, a target at
					// x 10 and a pivot at x 12 give (10-12)*-1 = 2, which is above 0, so the
					// target counts.
					if (!(distance >= min_distance) && !((Game_local.team[0].list[i].position.x - pivot_Turret.position.x) * turret_side <= 0))
					{
						min_distance = distance;
						current_target = Game_local.team[0].list[i].gameObject;
					}
				}
			}
			GameObject[] crates = GameObject.FindGameObjectsWithTag("Caisse");
			for (i = 0; i < crates.Length; i++)
			{
				distance = Vector3.Distance(transform.position, crates[i].transform.position);
				if (!(distance >= min_distance) && !((crates[i].transform.position.x - pivot_Turret.position.x) * turret_side <= 0))
				{
					min_distance = distance;
					current_target = crates[i];
				}
			}
		}
		if (aim && current_target)
		{
			// Aims at where the target will be 0.2 s ahead, measured from one unit along the
			// pivot's up axis; the target's rigidbody is read here.
			next_direction = ((current_target.transform.position + current_target.rigidbody.velocity * 0.2f) - (pivot_Turret.position + pivot_Turret.up)).normalized;
			// The aim's x comes from current_direction and is bounded to at least 0.4 on side +1
			// or at most -0.4 on side -1, keeping the barrel toward its own side.
			if (turret_side > 0)
				next_direction.x = Mathf.Max(current_direction.x, 0.4f);
			else
				next_direction.x = Mathf.Min(current_direction.x, -0.4f);
		}
		if (laser_on)
		{
			laser.SetPosition(0, canon.position);
			RaycastHit hit = new RaycastHit();
			if (Physics.Raycast(canon.position, canon.forward, out hit, 100, Masks.ti[0]))
				laser.SetPosition(1, hit.point);
			else
				laser.SetPosition(1, canon.position + canon.forward * 100);
		}
		else
		{
			// Setting both ends to the origin collapses the line, hiding the laser.
			laser.SetPosition(0, Vector3.zero);
			laser.SetPosition(1, Vector3.zero);
		}
		// Stage 1 to 2: the laser and aim turn on, and the first shot follows 0.5 s later.
		if (ia_stage == 1 && !(min_distance >= 35) && current_target)
		{
			laser_on = true;
			aim = true;
			this.animation.CrossFade("fire", 0.1f);
			poulpe.animation.CrossFade("fire", 0.3f);
			ia_wait = Time.time + 0.5f;
			ia_stage = 2;
		}
		else if (ia_stage == 2 && !(ia_wait >= Time.time))
		{
			MonoBehaviour.Instantiate(Resources.Load("Prefabs/Effects/Lazer_Tourelle"), canon.position, canon.rotation);
			this.animation.CrossFade("fire_loop", 0.2f);
			poulpe.animation.CrossFade("fire_loop", 0.2f);
			laser_on = false;
			// The test runs before the increment, so shots fire at overheating 0 through 6, seven
			// in all and 0.1 s apart, before one second of cooldown.
			if (overheating > 5)
			{
				ia_wait = Time.time + 1;
				this.animation.CrossFade("idle", 0.3f);
				poulpe.animation.CrossFade("idle", 0.3f);
				ia_stage = 0;
			}
			else
			{
				overheating++;
				ia_wait = Time.time + 0.1f;
				ia_stage = 2;
			}
		}
		else if (ia_stage == 0 && !(ia_wait >= Time.time))
		{
			// Stage 0 is also the starting stage, so scanning begins as soon as Time.time passes
			// ia_wait.
			aim = false;
			this.animation.CrossFade("idle", 0.3f);
			poulpe.animation.CrossFade("idle", 0.3f);
			overheating = 0;
			ia_wait = 0;
			ia_stage = 1;
		}
	}
	
	void FixedUpdate()
	{
		// Each step moves 10% of the way to the target direction: from (1,0,0) toward (0,1,0), the
		// first step gives (0.9,0.1,0).
		current_direction += (next_direction.normalized - current_direction) * 0.1f;
		// The small y offset keeps forward from being zero while current_direction is still zero
		// at start.
		pivot_Turret.forward = current_direction + new Vector3(0, 0.001f, 0);
	}
}
