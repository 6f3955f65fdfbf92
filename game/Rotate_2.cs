/*
 * Rotates the transform's local Euler angles at RotX/RotY/RotZ degrees per second while visible.
 * When off it keeps turning at off_scale speed, and it can stop on its own after duration seconds.
 * With exactly four clips in sound, it plays clip 0 as the running sound, 1 as the stopped sound,
 * 2 as the start one-shot and 3 as the stop one-shot. sound_state tracks which one was last used,
 * and wait_to_play holds the looping sounds back until a one-shot ends.
 */
using System;
using UnityEngine;
using UnityScript.Lang;

[Serializable]
public class Rotate_2 : MonoBehaviour
{
	public float RotX;

	public float RotY;

	public float RotZ;

	public bool is_on;

	public float off_scale;

	public float duration;

	public bool physic_force;

	private float duration_time;

	private Vector3 angle;

	private Vector3 start_angle;

	private AudioSource listener;

	public AudioClip[] sound;

	private float wait_to_play;

	private int sound_state;

	public Rotate_2()
	{
		this.is_on = true;
		this.off_scale = 0.2f;
		this.duration = -1f;
	}

	public virtual void Start()
	{
		if (this.audio)
		{
			this.listener = this.audio;
		}
		this.angle = this.transform.localEulerAngles;
		this.start_angle = this.transform.localEulerAngles;
		// A timed run happens only when duration is positive; the default -1 spins without end.
		if (this.is_on && !(this.duration <= 0f))
		{
			this.duration_time = Time.time + this.duration;
		}
		if (this.audio && Extensions.get_length(this.sound) == 4 && this.is_on)
		{
			this.audio.clip = this.sound[0];
			this.audio.Play();
		}
		else if (this.audio && Extensions.get_length(this.sound) == 4)
		{
			this.audio.clip = this.sound[1];
			this.audio.Play();
		}
	}

	public virtual void Update()
	{
		// Objects without a renderer always update; objects with one update only while seen, so
		// their angle and sounds pause off screen.
		if (!this.renderer || this.renderer.isVisible)
		{
			if (this.is_on)
			{
				if (this.listener && Extensions.get_length(this.sound) == 4 && this.sound_state != 0 && !(this.wait_to_play >= Time.time))
				{
					this.listener.clip = this.sound[0];
					this.listener.Play();
					this.sound_state = 0;
				}
				if (!(this.duration <= 0f))
				{
					// A timed run adds to the current angle each frame, so it carries on from
					// where it is.
					this.angle.Set(this.angle.x + this.RotX * Time.deltaTime, this.angle.y + this.RotY * Time.deltaTime, this.angle.z + this.RotZ * Time.deltaTime);
				}
				else
				{
					// An untimed run is an absolute function of Time.time from start_angle, so
					// after an off period the angle jumps to match elapsed time.
					this.angle.Set(Time.time * this.RotX + this.start_angle.x, Time.time * this.RotY + this.start_angle.y, Time.time * this.RotZ + this.start_angle.z);
				}
				if (!(this.duration <= 0f) && !(Time.time <= this.duration_time))
				{
					this.is_on = false;
				}
				// physic_force also sets the body's angular velocity to each Rot value × 0.02.
				if (this.physic_force)
				{
					Vector3 angularVelocity = this.rigidbody.angularVelocity;
					angularVelocity.x = this.RotX * 0.02f;
					this.rigidbody.angularVelocity = angularVelocity;
					angularVelocity = this.rigidbody.angularVelocity;
					angularVelocity.y = this.RotY * 0.02f;
					this.rigidbody.angularVelocity = angularVelocity;
					angularVelocity = this.rigidbody.angularVelocity;
					angularVelocity.z = this.RotZ * 0.02f;
					this.rigidbody.angularVelocity = angularVelocity;
				}
			}
			else
			{
				if (this.audio && Extensions.get_length(this.sound) == 4 && this.sound_state != 1 && !(this.wait_to_play >= Time.time))
				{
					this.audio.clip = this.sound[1];
					this.audio.Play();
					this.sound_state = 1;
				}
				// Off rotation is also tied to absolute time, scaled by off_scale; at 0.2 it turns
				// at one fifth speed.
				this.angle.Set(Time.time * this.RotX * this.off_scale + this.start_angle.x, Time.time * this.RotY * this.off_scale + this.start_angle.y, Time.time * this.RotZ * this.off_scale + this.start_angle.z);
			}
			this.transform.localEulerAngles = this.angle;
		}
	}

	public virtual void On()
	{
		this.is_on = true;
		if (!(this.duration <= 0f))
		{
			this.duration_time = Time.time + this.duration;
		}
		// The start one-shot plays only when coming from the stopped sound (state 1), and the
		// running sound waits until it ends.
		if (this.audio && Extensions.get_length(this.sound) == 4 && this.sound_state == 1)
		{
			this.audio.PlayOneShot(this.sound[2]);
			this.sound_state = 2;
			this.wait_to_play = Time.time + this.sound[2].length;
		}
	}

	public virtual void Off()
	{
		this.is_on = false;
		// The stop one-shot plays only from the running sound (state 0).
		if (this.audio && Extensions.get_length(this.sound) == 4 && this.sound_state == 0)
		{
			this.audio.PlayOneShot(this.sound[3]);
			this.sound_state = 3;
			this.wait_to_play = Time.time + this.sound[3].length;
		}
	}

	public virtual void Trigger()
	{
		if (this.is_on)
		{
			this.Off();
		}
		else
		{
			this.On();
		}
	}
}
