/*
 * Scales a spawned effect by impact force. PlayForce destroys the object for forces under
 * start_force. Otherwise it maps the excess force to a factor that sets sound, model scale and
 * lifetime, and particle size, speed, lifetime and count from min/max ranges.
 */
using System;
using UnityEngine;
using UnityScript.Lang;

[Serializable]
public class particles_systeme_force : MonoBehaviour
{
	public float max_force = 30;

	public float start_force;

	public bool is_particle = true;

	public Vector2 size;

	public Vector2 count;

	public Vector2 speed;

	public Vector2 lifetime;

	public bool is_model;

	public bool is_sound;

	public Vector2 volume;

	public Vector2 pitch;

	public AudioClip[] random_clip;

	public virtual void PlayForce(float force)
	{
		if (!(force >= start_force))
		{
			Destroy(base.gameObject);
			return;
		}
		// max_force is a field, so each call lowers it by start_force again. With start_force 10,
		// a force of 20 gives (20-10)·0.05 = 0.5, and Lerp clamps the factor to the range 0 to 1.
		force -= start_force;
		max_force -= start_force;
		force = Mathf.Min(force * 0.05f, max_force);
		if (is_sound)
		{
			if (random_clip.Length != 0)
			{
				base.audio.clip = random_clip[UnityEngine.Random.Range(0, Extensions.get_length(random_clip))];
			}
			// A range whose x and y sum to zero counts as unset.
			if (volume.y + volume.x != 0)
			{
				base.audio.volume = Mathf.Lerp(volume.x, volume.y, force);
			}
			if (pitch.y + pitch.x != 0)
			{
				base.audio.pitch = Mathf.Lerp(pitch.x, pitch.y, force);
			}
			base.audio.Play();
		}
		if (is_model)
		{
			if (size.y + size.x != 0)
			{
				float scale = Mathf.Lerp(size.x, size.y, force);
				base.transform.localScale = new Vector3(scale, scale, scale);
			}
			if (lifetime.y + lifetime.x != 0)
			{
				Destroy(base.gameObject, Mathf.Lerp(lifetime.x, lifetime.y, force));
			}
		}
		if (!is_particle)
		{
			return;
		}
		if (size.y + size.x != 0)
		{
			base.particleSystem.startSize = Mathf.Lerp(size.x, size.y, force);
		}
		if (speed.y + speed.x != 0)
		{
			base.particleSystem.startSpeed = Mathf.Lerp(speed.x, speed.y, force);
		}
		if (lifetime.y + lifetime.x != 0)
		{
			base.particleSystem.startLifetime = Mathf.Lerp(lifetime.x, lifetime.y, force);
		}
		if (count.y + count.x != 0)
		{
			// Quality level 0 keeps 30% of the factor, so a (0,100) range at factor 1 emits 30
			// particles.
			if (QualitySettings.GetQualityLevel() == 1f)
			{
				force *= 0.7f;
			}
			else if (QualitySettings.GetQualityLevel() == 0f)
			{
				force *= 0.3f;
			}
			base.particleSystem.Emit((int)Mathf.Lerp(count.x, count.y, force));
		}
		else
		{
			base.particleSystem.Emit(1);
		}
	}

	public virtual void Play()
	{
		base.particleSystem.Emit(1);
	}
}
