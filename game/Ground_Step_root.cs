using System;
using UnityEngine;

[Serializable]
public class Ground_Step_root : MonoBehaviour
{
	private int i;

	private Ground_Step[] leg;

	public virtual void Start()
	{
		// Takes every Ground_Step in the scene, not only the children, so one root per scene is
		// assumed.
		leg = (Ground_Step[])((Ground_Step[])UnityEngine.Object.FindObjectsOfType(typeof(Ground_Step)));
		i = 0;
		for (; i < leg.Length; i++)
		{
			leg[i].ground_step_root = (Ground_Step_root)((Ground_Step_root)((Component)this).gameObject.GetComponent(typeof(Ground_Step_root)));
		}
	}

	public virtual void Step(int group)
	{
		i = (int)0;
		for (; i < leg.Length; i++)
		{
			// Legs with a negative group neither step nor wait.
			if ((int)leg[i].group >= 0)
			{
				if ((int)leg[i].group == (int)group)
				{
					leg[i].stage = (int)2;
					leg[i].step_timer = (float)0;
				}
				else
				{
					// Legs already stepping keep going; idle legs wait 0.3 s.
					if ((int)leg[i].stage < 2)
					{
						leg[i].step_timer = (float)(Time.time + 0.3f);
					}
				}
			}
		}
	}

	/// <summary>
	/// Gives the legs over to physics: turns on colliders and rigidbodies, sets springs to 10, then
	/// removes the stepping scripts and this root.
	/// </summary>
	public virtual void IsPhys()
	{
		i = (int)0;
		for (; i < leg.Length; i++)
		{
			((Component)leg[i]).collider.enabled = (bool)true;
			((Component)leg[i]).rigidbody.isKinematic = (bool)false;
			((SpringJoint)(SpringJoint)((Component)leg[i]).GetComponent(typeof(SpringJoint))).spring = (float)10;
			UnityEngine.Object.Destroy((UnityEngine.Object)(Ground_Step)((Ground_Step)((Component)leg[i]).GetComponent(typeof(Ground_Step))));
		}
		UnityEngine.Object.Destroy((UnityEngine.Object)(Ground_Step_root)((Ground_Step_root)((Component)this).gameObject.GetComponent(typeof(Ground_Step_root))));
	}
}
