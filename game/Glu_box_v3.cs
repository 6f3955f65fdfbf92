using System;
using UnityEngine;

[Serializable]
public class Glu_box_v3 : MonoBehaviour
{
	private Transform[] springs0;

	private Transform[] springs1;

	private Vector3[] speed0;

	private Vector3[] speed1;

	private Collider[] collider0;

	private Collider[] collider1;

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
		springs0 = (Transform[])new Transform[4];
		springs1 = (Transform[])new Transform[4];
		collider0 = (Collider[])new Collider[4];
		collider1 = (Collider[])new Collider[4];
		speed0 = (Vector3[])new Vector3[4];
		speed1 = (Vector3[])new Vector3[4];
	}

	public virtual void FixedUpdate()
	{
		// A kinematic box neither grabs nor pulls.
		if (!((bool)((Component)this).rigidbody.isKinematic))
		{
			Vector3 pos_to_angle = default(Vector3);
			pos_to_angle = default(Vector3);
			RaycastHit hit = default(RaycastHit);
			hit = default(RaycastHit);
			Vector3 spr_to_pos = default(Vector3);
			spr_to_pos = default(Vector3);
			float dis = default(float);
			dis = default(float);
			i = (int)0;
			for (; i < 4; i++)
			{
				if ((bool)((UnityEngine.Object)springs0[i]))
				{
					// An anchor on a conveyor slides with the conveyor's speed so the box is
					// carried along.
					if (speed0[i] != vector3zero)
					{
						springs0[i].position = springs0[i].position + speed0[i] * Time.deltaTime;
					}
					Debug.DrawLine(springs0[i].position, angles[i].position, Color.yellow);
					// Depth is weighted eight times, so a small z gap breaks the spring sooner
					// than the same gap in x or y.
					vector3buffer.Set(springs0[i].position.x, springs0[i].position.y, springs0[i].position.z * 8);
					vector3buffer2.Set(angles[i].position.x, angles[i].position.y, angles[i].position.z * 8);
					dis = (float)Vector3.Distance(vector3buffer, vector3buffer2);
					if (!((double)dis <= (double)max_distance))
					{
						UnityEngine.Object.Destroy((UnityEngine.Object)((Component)springs0[i]).gameObject);
						springs0[i] = (Transform)null;
						collider0[i] = (Collider)null;
					}
					else
					{
						// Pull on the box grows with stretch times force; the surface gets the
						// opposite pull only in x and y.
						spr_to_pos = (Vector3)(springs0[i].position - angles[i].position) * force;
						if ((bool)((UnityEngine.Object)((Component)collider0[i]).rigidbody))
						{
							vector3buffer.Set(spr_to_pos.x * -1f, spr_to_pos.y * -1f, (float)0);
							((Component)collider0[i]).rigidbody.AddForceAtPosition(vector3buffer, springs0[i].position);
						}
						((Component)this).rigidbody.AddForceAtPosition(spr_to_pos, angles[i].position);
					}
				}
				else
				{
					// Empty slot: cast 1 unit along this angle; CollidTest with 1 checks the other
					// slot so both anchors of one angle don't take the same collider.
					if ((bool)(Physics.Raycast(((Component)this).transform.position, angles[i].forward, out hit, (float)1, (int)Masks.ti[0])) && (bool)(CollidTest(hit, 1, i)))
					{
						springs0[i] = (Transform)((GameObject)new GameObject("spr")).transform;
						springs0[i].parent = (Transform)hit.transform;
						springs0[i].position = (Vector3)hit.point;
						collider0[i] = (Collider)hit.collider;
						if ((bool)((UnityEngine.Object)(Conveyor)(object)((Component)collider0[i]).GetComponent(typeof(Conveyor))))
						{
							speed0[i] = (Vector3)((Conveyor)(object)((Component)collider0[i]).GetComponent(typeof(Conveyor))).speed;
						}
						else
						{
							speed0[i] = (Vector3)vector3zero;
						}
					}
				}
				if ((bool)((UnityEngine.Object)springs1[i]))
				{
					if (speed1[i] != vector3zero)
					{
						springs1[i].position = springs1[i].position + speed1[i] * Time.deltaTime;
					}
					Debug.DrawLine(springs1[i].position, angles[i].position, Color.yellow);
					vector3buffer.Set(springs1[i].position.x, springs1[i].position.y, springs1[i].position.z * 8);
					vector3buffer2.Set(angles[i].position.x, angles[i].position.y, angles[i].position.z * 8);
					dis = (float)Vector3.Distance(vector3buffer, vector3buffer2);
					if (!((double)dis <= (double)max_distance))
					{
						UnityEngine.Object.Destroy((UnityEngine.Object)((Component)springs1[i]).gameObject);
						springs1[i] = (Transform)null;
						collider1[i] = (Collider)null;
					}
					else
					{
						spr_to_pos = (Vector3)(springs1[i].position - angles[i].position) * force;
						if ((bool)((UnityEngine.Object)((Component)collider1[i]).rigidbody))
						{
							vector3buffer.Set(spr_to_pos.x * -1, spr_to_pos.y * -1f, (float)0);
							((Component)collider1[i]).rigidbody.AddForceAtPosition(vector3buffer, springs1[i].position);
						}
						((Component)this).rigidbody.AddForceAtPosition(spr_to_pos, angles[i].position);
					}
				}
				else
				{
					// Mirror of the first slot: CollidTest with 0 compares against collider0.
					if ((bool)(Physics.Raycast(((Component)this).transform.position, angles[i].forward, out hit, (float)1, (int)Masks.ti[0])) && (bool)(CollidTest(hit, 0, i)))
					{
						springs1[i] = (Transform)((GameObject)new GameObject("spr")).transform;
						springs1[i].parent = (Transform)hit.transform;
						springs1[i].position = (Vector3)hit.point;
						collider1[i] = (Collider)hit.collider;
						if ((bool)((UnityEngine.Object)(Conveyor)(object)((Component)collider1[i]).GetComponent(typeof(Conveyor))))
						{
							speed1[i] = (Vector3)((Conveyor)(object)((Component)collider1[i]).GetComponent(typeof(Conveyor))).speed;
						}
						else
						{
							speed1[i] = (Vector3)vector3zero;
						}
					}
				}
			}
		}
	}

	/// <summary>
	/// cl 0 tests collider0, any other value tests collider1; returns true if that slot is empty or
	/// holds a different collider.
	/// </summary>
	public virtual bool CollidTest(RaycastHit ht, int cl, int nb)
	{
		bool can = (bool)false;
		if (cl == 0)
		{
			if ((bool)((UnityEngine.Object)collider0[nb]))
			{
				if ((UnityEngine.Object)collider0[nb] != (UnityEngine.Object)ht.collider)
				{
					can = (bool)true;
				}
			}
			else
			{
				can = (bool)true;
			}
		}
		else
		{
			if ((bool)((UnityEngine.Object)collider1[nb]))
			{
				if ((UnityEngine.Object)collider1[nb] != (UnityEngine.Object)ht.collider)
				{
					can = (bool)true;
				}
			}
			else
			{
				can = (bool)true;
			}
		}
		return can;
	}
}
