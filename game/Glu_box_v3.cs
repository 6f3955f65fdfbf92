/*
 * Makes a non-kinematic body stick to nearby surfaces through spring-like anchors at four corners.
 * On each physics step, each corner in angles has two anchor slots. An empty slot casts a short
 * ray from the body's centre along that corner's forward direction; on a hit it creates an anchor
 * object parented to the hit object. A held anchor pulls the corner toward itself and pushes back
 * on the other body, until it drifts too far and is destroyed. Start must run first to size the
 * per-corner arrays to four.
 */
using System;
using UnityEngine;

[Serializable]
public class Glu_box_v3 : MonoBehaviour
{
	/// <summary>
	/// There are two anchor slots per corner, set 0 and set 1. Each slot has the collider it is
	/// stuck to and a per-second drift copied from a Conveyor.
	/// </summary>
	private Transform[] springs0;

	private Transform[] springs1;

	private Vector3[] speed0;

	private Vector3[] speed1;

	private Collider[] collider0;

	private Collider[] collider1;

	/// <summary>
	/// Must hold at least four transforms; index i is paired with slot i of each array.
	/// </summary>
	public Transform[] angles;

	public float max_distance = 1;

	public float force = 1f;

	public float damping = 0.8f;

	private int i;

	private Vector3 vector3buffer;

	private Vector3 vector3buffer2;

	private Vector3 vector3zero = Vector3.zero;

	public virtual void Start()
	{
		springs0 = new Transform[4];
		springs1 = new Transform[4];
		collider0 = new Collider[4];
		collider1 = new Collider[4];
		speed0 = new Vector3[4];
		speed1 = new Vector3[4];
	}

	public virtual void FixedUpdate()
	{
		if (!this.rigidbody.isKinematic)
		{
			Vector3 pos_to_angle = default(Vector3);
			pos_to_angle = default(Vector3);
			RaycastHit hit = default(RaycastHit);
			hit = default(RaycastHit);
			Vector3 spr_to_pos = default(Vector3);
			spr_to_pos = default(Vector3);
			float dis = default(float);
			dis = default(float);
			i = 0;
			for (; i < 4; i++)
			{
				if (springs0[i])
				{
					if (speed0[i] != vector3zero)
					{
						springs0[i].position = springs0[i].position + speed0[i] * Time.deltaTime;
					}
					Debug.DrawLine(springs0[i].position, angles[i].position, Color.yellow);
					// Distance is measured with z multiplied by 8, so a depth offset breaks the
					// bond sooner: a 0.1 offset along z counts as 0.8.
					vector3buffer.Set(springs0[i].position.x, springs0[i].position.y, springs0[i].position.z * 8);
					vector3buffer2.Set(angles[i].position.x, angles[i].position.y, angles[i].position.z * 8);
					dis = Vector3.Distance(vector3buffer, vector3buffer2);
					if (!(dis <= max_distance))
					{
						// Past max_distance the anchor object is destroyed and the slot cleared,
						// so a ray can refill it on a later step.
						UnityEngine.Object.Destroy(springs0[i].gameObject);
						springs0[i] = null;
						collider0[i] = null;
					}
					else
					{
						// The force grows linearly with the gap. This body is pulled at the corner
						// toward the anchor, and the other body, if it has a rigidbody, gets the
						// opposite force with z dropped.
						spr_to_pos = (springs0[i].position - angles[i].position) * force;
						if (collider0[i].rigidbody)
						{
							vector3buffer.Set(spr_to_pos.x * -1f, spr_to_pos.y * -1f, 0);
							collider0[i].rigidbody.AddForceAtPosition(vector3buffer, springs0[i].position);
						}
						this.rigidbody.AddForceAtPosition(spr_to_pos, angles[i].position);
					}
				}
				else
				{
					// The ray is 1 unit long from the body centre. CollidTest gets cl 1, so the
					// candidate is compared with collider1 at the same corner, and a hit on that
					// collider is refused.
					if (Physics.Raycast(this.transform.position, angles[i].forward, out hit, 1, Masks.ti[0]) && CollidTest(hit, 1, i))
					{
						springs0[i] = new GameObject("spr").transform;
						springs0[i].parent = hit.transform;
						springs0[i].position = hit.point;
						collider0[i] = hit.collider;
						// An anchor on a conveyor moves each step by the conveyor's speed times
						// the step's delta time, so the body is carried along.
						if ((Conveyor)collider0[i].GetComponent(typeof(Conveyor)))
						{
							speed0[i] = ((Conveyor)collider0[i].GetComponent(typeof(Conveyor))).speed;
						}
						else
						{
							speed0[i] = vector3zero;
						}
					}
				}
				if (springs1[i])
				{
					if (speed1[i] != vector3zero)
					{
						springs1[i].position = springs1[i].position + speed1[i] * Time.deltaTime;
					}
					Debug.DrawLine(springs1[i].position, angles[i].position, Color.yellow);
					vector3buffer.Set(springs1[i].position.x, springs1[i].position.y, springs1[i].position.z * 8);
					vector3buffer2.Set(angles[i].position.x, angles[i].position.y, angles[i].position.z * 8);
					dis = Vector3.Distance(vector3buffer, vector3buffer2);
					if (!(dis <= max_distance))
					{
						UnityEngine.Object.Destroy(springs1[i].gameObject);
						springs1[i] = null;
						collider1[i] = null;
					}
					else
					{
						spr_to_pos = (springs1[i].position - angles[i].position) * force;
						if (collider1[i].rigidbody)
						{
							vector3buffer.Set(spr_to_pos.x * -1, spr_to_pos.y * -1f, 0);
							collider1[i].rigidbody.AddForceAtPosition(vector3buffer, springs1[i].position);
						}
						this.rigidbody.AddForceAtPosition(spr_to_pos, angles[i].position);
					}
				}
				else
				{
					// This slot passes cl 0 and is compared with collider0. Together with the
					// check above, a corner's two held anchors never sit on the same collider.
					if (Physics.Raycast(this.transform.position, angles[i].forward, out hit, 1, Masks.ti[0]) && CollidTest(hit, 0, i))
					{
						springs1[i] = new GameObject("spr").transform;
						springs1[i].parent = hit.transform;
						springs1[i].position = hit.point;
						collider1[i] = hit.collider;
						if ((Conveyor)collider1[i].GetComponent(typeof(Conveyor)))
						{
							speed1[i] = ((Conveyor)collider1[i].GetComponent(typeof(Conveyor))).speed;
						}
						else
						{
							speed1[i] = vector3zero;
						}
					}
				}
			}
		}
	}

	/// <summary>
	/// Returns true when the chosen set holds no collider at corner nb, or holds one other than the
	/// hit's. cl 0 reads collider0; any other value reads collider1.
	/// </summary>
	public virtual bool CollidTest(RaycastHit ht, int cl, int nb)
	{
		bool can = false;
		if (cl == 0)
		{
			if (collider0[nb])
			{
				if (collider0[nb] != ht.collider)
				{
					can = true;
				}
			}
			else
			{
				can = true;
			}
		}
		else
		{
			if (collider1[nb])
			{
				if (collider1[nb] != ht.collider)
				{
					can = true;
				}
			}
			else
			{
				can = true;
			}
		}
		return can;
	}
}
