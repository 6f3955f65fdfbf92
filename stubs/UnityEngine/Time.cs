// Stand-in for UnityEngine's Time (the engine can't be had here): a fixed step a frame, so runs repeat exactly.
namespace UnityEngine
{
	public static class Time
	{
		internal const float frameStep = 1f / 60f;
		static float now, fixedNow, scale = 1f, fixedStep = 0.02f, frameDelta;
		static int frames;
		static bool inFixed;

		internal static void Reset() { now = fixedNow = frameDelta = 0; scale = 1f; fixedStep = 0.02f; frames = 0; inFixed = false; }

		internal static void BeginFrame()
		{
			frames++;
			frameDelta = frameStep * scale;
			now += frameDelta;
		}

		internal static bool NextFixedStep()
		{
			if (scale <= 0 || fixedNow + fixedStep > now + 1e-6f) return false;
			fixedNow += fixedStep;
			inFixed = true;
			return true;
		}

		internal static void EndFixedStep() { inFixed = false; }

		public static float time { get { return inFixed ? fixedNow : now; } }
		public static float deltaTime { get { return inFixed ? fixedStep : frameDelta; } }
		public static float fixedDeltaTime { get { return fixedStep; } set { fixedStep = value; } }
		/// <summary>
		/// Any value is stored here, whereas Unity rejects a timeScale outside 0 to 100 with an
		/// error.
		/// </summary>
		public static float timeScale { get { return scale; } set { scale = value; } }
		public static int frameCount { get { return frames; } }
	}
}
