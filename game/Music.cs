/*
 * Plays level music with an optional intro clip and resumes the same track across levels using
 * Game statics. It crossfades to a looping combat track while Game.music_boss_time is in the
 * future, and a click toggles mute. Start sets relay for static access.
 */
using System;
using System.Collections;
using UnityEngine;

[Serializable]
public class Music : MonoBehaviour
{
	[NonSerialized]
	public static Music relay;

	public AudioClip intro;

    public float intro_time;

	public AudioClip music;

	public AudioClip music_combat;

	private float music_combat_fade;

	public AudioSource combat_clip;

    public AudioSource self_audio;

	public bool test;

	[NonSerialized]
	public static float music_volume_reduce_timer;

	private float fixedtime;

	private float music_volume_reduce;

	public Music() {
        intro_time = 1.0f;
    }

    public void speedup()
    {
        audio.pitch = 1.2f;
    }

    public void Start()
    {
		relay = this;

        if (!self_audio) self_audio = audio;
		if (intro) {
			self_audio.clip = intro;
			StartCoroutine(IntroTimer());
		} else {
			self_audio.clip = music;
		}

		Game.music_source = gameObject;

		if (Game.music_volume != 0) {
			// Resumes at the saved time only when the previous level used the same clip.
			if (Game.last_music == music)
                self_audio.time = Game.music_time;
            self_audio.Play();
		}

		Game.last_music = music;

		if (music_combat) {
			combat_clip.clip = music_combat;
			combat_clip.loop = true;
			// Syncing the combat clip's start time keeps the two tracks aligned for the crossfade.
			combat_clip.time = self_audio.time;
		}
	}

	public IEnumerator IntroTimer() {
        yield return new WaitForSeconds(intro_time);
        self_audio.clip = music;
        self_audio.Play();
	}

    public void OnMouseUp()
    {
        if (Game.music_volume != 0)
        {
            self_audio.Pause();
            Game.music_volume = 0;
        }
        else
        {
            self_audio.Play();
			// With no stored volume, music_volume stays 0 and the periodic check in Update pauses
			// playback again.
			if (PlayerPrefs.HasKey("music_volume"))
				Game.music_volume = PlayerPrefs.GetFloat("music_volume");
        }
    }

    public void Trigger()
    {
        self_audio.Pause();
        Game.music_volume = 0;
    }

    public void Update()
    {
		if (music_combat) {
			if (Game.music_boss_time > Time.time) {
                // The fade moves between 0 and 1 over one second in either direction.
                music_combat_fade = Mathf.Min(1, music_combat_fade + Time.deltaTime);
				if (!combat_clip.isPlaying)
                    combat_clip.Play();
			} else {
                music_combat_fade = Mathf.Max(0, music_combat_fade - Time.deltaTime);
			}

            // Right after music_volume_reduce_timer is set to the current time, the main track
            // drops to 30% and returns to full over one second; Lerp clamps the value afterward.
            music_volume_reduce = Mathf.Lerp(0.3f, 1f, Time.time - music_volume_reduce_timer);

            self_audio.volume = Game.music_volume*(1 - music_combat_fade) * music_volume_reduce;
			combat_clip.volume = Game.music_volume*music_combat_fade;
		}


		// Runs every 0.3 s, or every frame while the time scale is 0.
		if (fixedtime < Time.time || Time.timeScale == 0) {
			fixedtime = Time.time + 0.3f;
			if (!music_combat) self_audio.volume = Game.music_volume;
			if (self_audio.isPlaying && Game.music_volume == 0) self_audio.Pause();
			else if (!self_audio.isPlaying && Game.music_volume != 0) self_audio.Play();
		}


		// Setting test in the inspector starts five seconds of combat music.
		if (test) {
			test = false;
			Game.music_boss_time = Time.time + 5.0f;
		}

	}
}
