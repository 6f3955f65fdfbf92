/*
 * Runs a basket that keeps one ball in play and scores it. Update respawns the ball each second
 * when it is gone, and destroys it below -500 so it can respawn. OnTriggerEnter gives 100 points
 * to the ball's owner. For a basket that keeps balls, FixedUpdate holds the trigger off and opens
 * it for 0.05 s only when the ball crosses the basket's local x = 0 plane, so scoring needs a pass
 * through. A goal flashes the display renderers in the scorer's color for 2.5 s.
 */
using UnityEngine;

[System.Serializable]
public class BoxBall_basket : MonoBehaviour 
{
	public GameObject BoxBall;

	GameObject boxball;

	float fixed_time;

	int i;

	public GameObject spawner;
	public float random_force = 50;

	float freeze_time;

	public bool kill_ball = false;


	public ParticleSystem particle_effect;
	public Renderer[] display;
	Color start_display_color;
	int player_color;
	/// <summary>
	/// Indexed by the ball owner's player number, one color for each of four players.
	/// </summary>
	Color[] players_colors = new Color[4] {Color.blue, Color.red, Color.yellow, Color.magenta};
	float display_flash_time;
	float display_blink_time;

	void Start()
	{
		if (renderer)
			renderer.enabled = false;

		if (spawner.renderer)
			spawner.renderer.enabled = false;

		fixed_time = Time.time + 3;


		if (!kill_ball)
		{
			collider.enabled = false;

			Vector3 scale = transform.localScale;
			scale.x = 1.5f;
			transform.localScale = scale;
		}


		start_display_color = display[0].material.GetColor("_TintColor");
	}

	void Update()
	{
		if (fixed_time < Time.time)
		{
			fixed_time = Time.time + 1;


			if (!boxball)
			{
				boxball = Instantiate(BoxBall, spawner.transform.position, spawner.transform.rotation) as GameObject;
				boxball.rigidbody.AddTorque(new Vector3(Random.value * 100, Random.value * 100, Random.value * 100));
				boxball.rigidbody.AddForce(new Vector3((Random.value - .5f) * random_force, 0, 0));
			}else
			{
				if (boxball.transform.position.y < -500)
					Destroy(boxball);
			}
		}


		if (display_flash_time > Time.time)
		{
			// Blinks re-roll at random intervals of up to 0.2 s and are skipped while time is
			// paused. The value -1 marks that the original tint is back, so the restore runs once.
			if (display_blink_time < Time.time && Time.timeScale != 0)
			{
				display_blink_time = Time.time + Random.value * .2f;

				for (i = 0; i < display.Length; i++)
				{
					display[i].material.SetColor("_TintColor", Color.Lerp(players_colors[player_color], Color.white, Random.value));
				}
			}
		}else
		{
			if (display_flash_time != -1)
			{
				for (i = 0; i < display.Length; i++)
				{
					display[i].material.SetColor("_TintColor", start_display_color);
				}

				display_flash_time = -1;
			}
		}
	}


	void OnTriggerEnter(Collider collid)
	{
		if (freeze_time < Time.time && collid.gameObject == boxball)
		{
			// An owner of -1 means no player has hit the ball, so it scores nothing; the 2 s
			// freeze stops one pass from counting twice.
			if (((PhysHit) boxball.GetComponent(typeof(PhysHit))).player_owner != -1 )
			{
				freeze_time = Time.time + 2;


				Game.relay.GetPoint(100, ((PhysHit) boxball.GetComponent(typeof(PhysHit))).player_owner);
				Game.relay.Score();

				player_color = ((PhysHit) boxball.GetComponent(typeof(PhysHit))).player_owner;

				display_flash_time = Time.time + 2.5f;


				audio.Play();
				particle_effect.Play();
			}

			if (kill_ball)
				Destroy(boxball);
		}
	}

	float active_collid;

	bool positive_side = true;
	void FixedUpdate()
	{
		if (!kill_ball)
		{
			if (boxball)
			{
				if (positive_side)
				{
					if (transform.InverseTransformPoint(boxball.transform.position).x < 0)
					{
						positive_side = false;
						active_collid = Time.time + .05f;
					}
				}
				if (!positive_side)
				{
					if (transform.InverseTransformPoint(boxball.transform.position).x > 0)
					{
						positive_side = true;
						active_collid = Time.time + .05f;
					}
				}


				if (!collider.enabled && active_collid > Time.time)
					collider.enabled = true;
				else
				{
					if (collider.enabled && active_collid < Time.time)
						collider.enabled = false;
				}
			}
		}
	}
}
