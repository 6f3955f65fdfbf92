// Stand-in for UnityEngine's ParticleSystem and legacy ParticleEmitter (the engine can't be had here): they keep their settings, play state and clock; nothing is drawn.
namespace UnityEngine
{
	public class ParticleSystem : Component
	{
		// Unity's particle systems play on awake by default.
		bool playing = true;

		public float startLifetime = 5f;
		public float startSize = 1f;
		public float startSpeed = 5f;
		public float emissionRate = 10f;

		/// <summary>Seconds played since the last Play.</summary>
		public float time { get; private set; }

		/// <summary>Particles emitted by Emit, counted.</summary>
		internal int emitted;

		public bool isPlaying { get { return playing; } }

		public void Play() { if (!playing) time = 0f; playing = true; }

		public void Stop() { playing = false; }

		public void Emit(int count) { emitted += count; }

		protected internal override void Tick(float dt) { if (playing) time += dt; }
	}

	/// <summary>The legacy emitter: settings kept, emit switched on and off.</summary>
	public class ParticleEmitter : Component
	{
		public bool emit = true;
		public float minSize = 0.1f, maxSize = 0.1f;
		public float minEnergy = 3f, maxEnergy = 3f;
		public float minEmission = 50f, maxEmission = 50f;
		public Vector3 worldVelocity, rndVelocity;
	}
}
