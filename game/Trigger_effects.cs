/*
 * Plays this object's particle system, a one-shot sound and any listed animations each time
 * Trigger, or its alias On, is called.
 */
using UnityEngine;

[System.Serializable]
public class Trigger_effects : MonoBehaviour {

	public PlayAnime [] PlayAnimation;

	public AudioClip sound;

	public void Trigger () {
        if (GetComponent(typeof(ParticleSystem)))
            (GetComponent(typeof(ParticleSystem)) as ParticleSystem).Play();
		if (sound)
			audio.PlayOneShot (sound);
		if (PlayAnimation != null)
			Game.PlayAnm (PlayAnimation);
	}

	public void On () {
		Trigger ();
	}
}
