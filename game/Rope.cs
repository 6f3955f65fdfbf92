/*
 * Simulates a hanging 2D rope of length points with position integration in FixedUpdate and draws
 * it through a LineRenderer. Point 0 is pinned to this transform. Each later point gets gravity, a
 * one-unit link to the point before it, a reach limit, optional side walls and circle obstacles.
 * Nearby players are offered a grab at the first point in reach through RopeGrab. Other code can
 * push points through add_force. Start must run first because it sizes every array.
 */
using System;
using UnityEngine;
using UnityScript.Lang;

[Serializable]
public class Rope : MonoBehaviour
{
	private LineRenderer linerenderer;

	[HideInInspector]
	public Vector3[] ropeposition;

	private Vector3[] velocity;

	[HideInInspector]
	public Vector3[] add_force;

	private Vector3[] last_pose;

	public int length;

	private int i;

	private int j;

	public float wall_left;

	public float wall_right;

	public float gravity;

	public Vector3[] sphere_collider;

	private Vector3 sc_distance;

	private Vector3 vector3buffer;

	private Rope self_script;

	private Vector3 grab_offset;

	private float distance;

	private Vector3 direction;

	private float smooth_distance;

	private Vector3 rigid_distance;

	private Vector3 vector3zero;

	public Rope()
	{
		this.length = 5;
		this.gravity = 1f;
		this.grab_offset = new Vector3(0f, 2f, 0f);
		this.vector3zero = Vector3.zero;
	}

	public virtual void Start()
	{
		this.linerenderer = (LineRenderer)this.gameObject.GetComponent(typeof(LineRenderer));
		this.linerenderer.useWorldSpace = true;
		this.linerenderer.SetVertexCount(this.length);
		this.ropeposition = new Vector3[this.length];
		this.velocity = new Vector3[this.length];
		this.last_pose = new Vector3[this.length];
		this.add_force = new Vector3[this.length];
		this.i = 0;
		while (this.i < this.length)
		{
			// Points start one unit apart straight down, and last_pose matches them, so the
			// starting velocity is zero.
			this.ropeposition[this.i] = this.transform.position - new Vector3(0f, this.i, 0f);
			this.last_pose[this.i] = this.transform.position - new Vector3(0f, this.i, 0f);
			this.i++;
		}
		this.self_script = (Rope)this.GetComponent(typeof(Rope));
	}

	public virtual void FixedUpdate()
	{
		this.i = 0;
		for (; this.i < Extensions.get_length(Game.current_players_cc); this.i++)
		{
			// Skips null players, players whose rope field is already set, and players farther
			// than 1.5 times length from the anchor, for example 7.5 units when length is 5.
			if (Game.current_players_cc[this.i] && !Game.current_players_cc[this.i].rope && !(Vector3.Distance(Game.current_players_cc[this.i].transform.position, this.transform.position) >= this.length * 1.5f))
			{
				this.j = 0;
				// The last point is never offered for grabbing.
				for (; this.j < this.length - 1; this.j++)
				{
					// The grab spot is 2 units above the player; the first point within one unit
					// of it wins, and the inner loop stops.
					if (!(Vector3.Distance(Game.current_players_cc[this.i].transform.position + this.grab_offset, this.ropeposition[this.j]) >= 1f))
					{
						Game.current_players_cc[this.i].RopeGrab(this.self_script, this.j);
						break;
					}
				}
			}
		}
		// While time is paused (deltaTime zero) the rope freezes and its line is not updated.
		if (Time.deltaTime != 0f)
		{
			this.linerenderer.SetPosition(0, this.transform.position);
			this.ropeposition[0] = this.transform.position;
			this.i = 1;
			while (this.i < this.length)
			{
				if (this.add_force[this.i] != Vector3.zero)
				{
					// A pushed point takes add_force as its whole velocity for this step, and the
					// push is then cleared.
					this.velocity[this.i] = this.add_force[this.i];
					this.add_force[this.i].Set(0f, 0f, 0f);
				}
				else
				{
					// Otherwise velocity comes from the move since the last step, in Verlet style.
					this.velocity[this.i] = (this.ropeposition[this.i] - this.last_pose[this.i]) / Time.fixedDeltaTime;
				}
				this.ropeposition[this.i].z = 0f;
				this.last_pose[this.i] = this.ropeposition[this.i];
				// Gravity is taken from velocity once per step, not scaled by time.
				this.velocity[this.i].y = this.velocity[this.i].y - this.gravity;
				this.ropeposition[this.i] = this.ropeposition[this.i] + this.velocity[this.i] * Time.fixedDeltaTime;
				this.distance = Vector3.Distance(this.ropeposition[this.i], this.ropeposition[this.i - 1]);
				if (!(this.distance <= 1f))
				{
					// Each end of an over-long link moves by half the excess; a link of 1.4 moves
					// both points 0.2 toward each other. Moving point i-1 after its line position
					// was set means the line shows it one step late.
					this.distance = (this.distance - 1f) * 0.5f;
					this.direction = (this.ropeposition[this.i] - this.ropeposition[this.i - 1]).normalized;
					this.ropeposition[this.i] = this.ropeposition[this.i] - this.distance * this.direction;
					this.ropeposition[this.i - 1] = this.ropeposition[this.i - 1] + this.distance * this.direction;
				}
				// A point may be at most i × 1.3 units from the anchor, so point 3 is capped at
				// 3.9.
				this.smooth_distance = this.i * 1.3f;
				this.rigid_distance = this.ropeposition[this.i] - this.transform.position;
				if (!(this.rigid_distance.magnitude <= this.smooth_distance))
				{
					this.ropeposition[this.i] = this.transform.position + this.rigid_distance.normalized * this.smooth_distance;
				}
				// Walls are x offsets from the anchor: wall_left counts only when negative and
				// wall_right only when positive, so 0 turns a wall off.
				if (!(this.wall_left >= 0f) && !(this.ropeposition[this.i].x >= this.wall_left + this.transform.position.x))
				{
					this.ropeposition[this.i].x = this.wall_left + this.transform.position.x;
				}
				if (!(this.wall_right <= 0f) && !(this.ropeposition[this.i].x <= this.wall_right + this.transform.position.x))
				{
					this.ropeposition[this.i].x = this.wall_right + this.transform.position.x;
				}
				this.sc_distance = this.vector3zero;
				this.j = 0;
				while (this.j < Extensions.get_length(this.sphere_collider))
				{
					// Each sphere_collider entry packs a circle as world-space centre x, y and
					// radius z; a point inside the circle is pushed out to its edge.
					this.vector3buffer.Set(this.sphere_collider[this.j].x, this.sphere_collider[this.j].y, 0f);
					this.sc_distance = this.ropeposition[this.i] - this.vector3buffer;
					if (!(this.sc_distance.magnitude >= this.sphere_collider[this.j].z))
					{
						this.ropeposition[this.i] = this.vector3buffer + this.sc_distance.normalized * this.sphere_collider[this.j].z;
					}
					this.j++;
				}
				this.linerenderer.SetPosition(this.i, this.ropeposition[this.i]);
				this.i++;
			}
		}
	}

	public virtual void OnDrawGizmosSelected()
	{
		// Gizmos show the rest length, active walls and obstacle circles with the same rules the
		// simulation uses.
		Gizmos.DrawLine(this.transform.position, this.transform.position + new Vector3(0f, this.length * -1, 0f));
		if (!(this.wall_left >= 0f))
		{
			Gizmos.DrawLine(new Vector3(this.wall_left + this.transform.position.x, this.transform.position.y, 0f), new Vector3(this.wall_left + this.transform.position.x, this.transform.position.y - this.length, 0f));
		}
		if (!(this.wall_right <= 0f))
		{
			Gizmos.DrawLine(new Vector3(this.wall_right + this.transform.position.x, this.transform.position.y, 0f), new Vector3(this.wall_right + this.transform.position.x, this.transform.position.y - this.length, 0f));
		}
		this.i = 0;
		for (; this.i < Extensions.get_length(this.sphere_collider); this.i++)
		{
			Gizmos.DrawWireSphere(new Vector3(this.sphere_collider[this.i].x, this.sphere_collider[this.i].y, 0f), this.sphere_collider[this.i].z);
		}
	}
}
