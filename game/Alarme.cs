/*
 * Flashes the light and plays the attached audio while the alarm is on. On, Off and Trigger switch
 * it from outside, and a positive duration makes it switch itself off.
 */
using UnityEngine;

public class Alarme : MonoBehaviour
{
	public bool	is_on;
	public float duration = -1;
	private float start_time;

	void Start()
	{
		light.intensity = 0;
		if (is_on)
			On();
	}

	void Update()
	{
		if (is_on)
		{
			// PingPong makes the intensity rise from 0 to 8 and fall back, moving 20 units per
			// second.
			light.intensity = Mathf.PingPong(Time.time * 20, 8);
			// start_time holds the switch-off moment set by On, so only a positive duration ever
			// ends the alarm here.
			if (duration > 0 && !(start_time >= Time.time))
				Off();
		}
	}

	public void On()	
	{	
		is_on = true;
		if (duration > 0)
			start_time = Time.time + duration;
		if (audio)
			audio.Play();
	}

	public void Off()	
	{
		is_on = false;
		light.intensity = 0;
		if (audio)
			audio.Stop();
	}

	public void Trigger() { On(); }
}
