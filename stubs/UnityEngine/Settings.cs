// Stand-in for UnityEngine's QualitySettings, RenderSettings, RuntimePlatform and SystemLanguage (the engine can't be had here): settings kept as plain values.
namespace UnityEngine
{
	public static class QualitySettings
	{
		static int level = 1;

		/// <summary>The quality levels offered (the game's own list isn't known here).</summary>
		public static string[] names { get { return new[] { "Low", "Medium", "High" }; } }

		public static int GetQualityLevel() { return level; }

		public static void SetQualityLevel(int index, bool applyExpensiveChanges)
		{
			level = Mathf.Clamp(index, 0, names.Length - 1);
		}
	}

	public static class RenderSettings
	{
		public static Color fogColor = Color.gray;
		public static Color ambientLight = new Color(0.2f, 0.2f, 0.2f, 1f);
		public static float fogStartDistance = 0f;
		public static float fogEndDistance = 300f;
	}

	public enum RuntimePlatform
	{
		OSXEditor, OSXPlayer, WindowsPlayer, WindowsEditor, LinuxPlayer,
		IPhonePlayer, Android, BB10Player, BlackBerryPlayer, WP8Player,
		MetroPlayerARM, MetroPlayerX64, MetroPlayerX86
	}

	public enum SystemLanguage
	{
		Afrikaans, Arabic, Basque, Belarusian, Bulgarian, Catalan, Chinese, Czech, Danish, Dutch,
		English, Estonian, Faroese, Finnish, French, German, Greek, Hebrew, Hungarian, Icelandic,
		Indonesian, Italian, Japanese, Korean, Latvian, Lithuanian, Norwegian, Polish, Portuguese,
		Romanian, Russian, SerboCroatian, Slovak, Slovenian, Spanish, Swedish, Thai, Turkish,
		Ukrainian, Vietnamese, Unknown
	}
}
