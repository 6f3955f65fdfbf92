/*
 * Coordinates the Ground_Step legs. Start collects every Ground_Step in the scene and gives each
 * one this component. Step lifts one group at once while holding the others back. IsPhys turns the
 * legs into loose physics bodies and removes the stepping scripts, this one included.
 */
using System;
using UnityEngine;

[Serializable]
public class Ground_Step_root : MonoBehaviour
{
	private int i;

	private Ground_Step[] leg;

	public virtual void Start()
	{
		leg = (Ground_Step[])UnityEngine.Object.FindObjectsOfType(typeof(Ground_Step));
		i = 0;
		for (; i < leg.Length; i++)
		{
			leg[i].ground_step_root = (Ground_Step_root)gameObject.GetComponent(typeof(Ground_Step_root));
		}
	}

	public virtual void Step(int group)
	{
		i = 0;
		for (; i < leg.Length; i++)
		{
			if (leg[i].group >= 0)
			{
				if (leg[i].group == group)
				{
					leg[i].stage = 2;
					leg[i].step_timer = 0;
				}
				else
				{
					if (leg[i].stage < 2)
					{
						// Legs of other groups still in stage 0 or 1 must wait 0.3 seconds before
						// stepping, so the groups alternate.
						leg[i].step_timer = Time.time + 0.3f;
					}
				}
			}
		}
	}

	public virtual void IsPhys()
	{
		i = 0;
		for (; i < leg.Length; i++)
		{
			leg[i].collider.enabled = true;
			leg[i].rigidbody.isKinematic = false;
			((SpringJoint)leg[i].GetComponent(typeof(SpringJoint))).spring = 10;
			UnityEngine.Object.Destroy((Ground_Step)leg[i].GetComponent(typeof(Ground_Step)));
		}
		UnityEngine.Object.Destroy((Ground_Step_root)gameObject.GetComponent(typeof(Ground_Step_root)));
	}
}
