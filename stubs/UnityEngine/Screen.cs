// Stand-in for UnityEngine's Screen (the engine can't be had here): a 1280x720 window whose size, mode list and settings are only kept.
namespace UnityEngine
{
	public static class Screen
	{
		static int w = 1280, h = 720;

		public static int width { get { return w; } }
		public static int height { get { return h; } }
		public static bool fullScreen { get; set; }
		public static bool showCursor { get; set; } = true;
		public static int sleepTimeout { get; set; } = SleepTimeout.SystemSetting;

		/// <summary>The modes offered, smallest first; the last one is the default size, which the game picks on a first run.</summary>
		public static Resolution[] resolutions
		{
			get
			{
				return new[] { new Resolution(640, 480), new Resolution(800, 600), new Resolution(1024, 768), new Resolution(1280, 720) };
			}
		}

		public static Resolution currentResolution { get { return new Resolution(w, h); } }

		public static void SetResolution(int width, int height, bool full) { w = width; h = height; fullScreen = full; }

		internal static void Reset() { w = 1280; h = 720; fullScreen = false; showCursor = true; sleepTimeout = SleepTimeout.SystemSetting; }
	}

	public struct Resolution
	{
		public int width, height;

		internal Resolution(int width, int height) { this.width = width; this.height = height; }
	}

	public static class SleepTimeout
	{
		public const int NeverSleep = -1;
		public const int SystemSetting = -2;
	}
}
