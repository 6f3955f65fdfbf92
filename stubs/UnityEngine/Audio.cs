// Stand-in for UnityEngine's AudioSource, AudioClip and AudioListener (the engine can't be had here): they keep their state and clocks; nothing is heard.
namespace UnityEngine
{
	public class AudioClip : Object
	{
		/// <summary>Length in seconds; a blank clip lasts one second.</summary>
		public float length { get; internal set; } = 1f;
	}

	public static class AudioListener
	{
		public static float volume = 1f;
	}

	public class AudioSource : Behaviour
	{
		bool playing;
		float oneShotLeft;

		public AudioClip clip;
		public float volume = 1f;
		public float pitch = 1f;
		public bool loop;
		public float panLevel = 1f;
		public int priority = 128;
		public float minDistance = 1f;
		/// <summary>Playing position in seconds in the clip.</summary>
		public float time;

		/// <summary>True while the clip or a one-shot is playing.</summary>
		public bool isPlaying { get { return (playing && clip != null) || oneShotLeft > 0f; } }

		public void Play() { playing = true; }

		public void Stop() { playing = false; time = 0f; oneShotLeft = 0f; }

		public void Pause() { playing = false; }

		public void PlayOneShot(AudioClip one) { PlayOneShot(one, 1f); }

		public void PlayOneShot(AudioClip one, float volumeScale)
		{
			if (one == null) return;
			oneShotLeft = Mathf.Max(oneShotLeft, one.length / Speed);
		}

		float Speed { get { return Mathf.Max(Mathf.Abs(pitch), 0.01f); } }

		protected internal override void Tick(float dt)
		{
			if (oneShotLeft > 0f) oneShotLeft -= dt;
			if (!playing || clip == null) return;
			time += dt * Speed;
			if (time < clip.length) return;
			if (loop && clip.length > 0f) time %= clip.length;
			else { playing = false; time = 0f; }
		}
	}
}
