/*
 * Fades an image out after On, then calls On on its child named suite, so cinematics play as a
 * chain starting from the one marked first.
 */
using UnityEngine;

[System.Serializable]
public class Cinematic : MonoBehaviour {

	public bool first;
	private bool on;
	public float stay_time=2;
	private float current_time;

	public virtual void Start () {


	if (first) On();

	}

	public virtual void Update () {

		if (on == true)
		{
			

			Color restore_color = renderer.material.color;
			// Lerp clamps its third argument. With stay_time 2 and On at t=10, alpha is 1 until
			// t=12, 0.5 at 12.5 and exactly 0 from 13.
			restore_color.a = Mathf.Lerp(0,1,(current_time-Time.time));

			renderer.material.color=restore_color;


		}

		if (on == true)
		if (renderer.material.color.a == 0)
		{
			on = false;
			
			transform.FindChild("suite").SendMessage("On",SendMessageOptions.DontRequireReceiver);
		}

	
	}

	public virtual void On () {

		on = true;
		current_time = Time.time + stay_time + 1;

		

		Color restore_color = renderer.material.color;
			restore_color.a = 1;

			renderer.material.color=restore_color;


	}
}
