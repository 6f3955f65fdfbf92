// Stand-in for UnityEngine's Application (the engine can't be had here): a desktop player whose scene loads go
// through the host's composer.
using System.Globalization;

namespace UnityEngine
{
	public static class Application
	{
		static string levelName = "";
		static int levelIndex;
		internal static bool quit;

		internal static RuntimePlatform runtimePlatform = RuntimePlatform.WindowsPlayer;

		internal static void Reset() { levelName = ""; levelIndex = 0; quit = false; runtimePlatform = RuntimePlatform.WindowsPlayer; }

		internal static void SetLoaded(string name, int index) { levelName = name; levelIndex = index; }

		public static RuntimePlatform platform { get { return runtimePlatform; } }
		/// <summary>
		/// A fixed true in this stub, unlike Unity, which gives false in the editor outside play
		/// mode.
		/// </summary>
		public static bool isPlaying { get { return true; } }
		public static string loadedLevelName { get { return levelName; } }
		public static int loadedLevel { get { return levelIndex; } }

		public static SystemLanguage systemLanguage
		{
			get
			{
				switch (CultureInfo.CurrentUICulture.TwoLetterISOLanguageName)
				{
					case "fr": return SystemLanguage.French;
					case "de": return SystemLanguage.German;
					case "es": return SystemLanguage.Spanish;
					case "it": return SystemLanguage.Italian;
					case "pt": return SystemLanguage.Portuguese;
					case "ru": return SystemLanguage.Russian;
					case "ja": return SystemLanguage.Japanese;
					case "zh": return SystemLanguage.Chinese;
					case "ko": return SystemLanguage.Korean;
					case "nl": return SystemLanguage.Dutch;
					case "pl": return SystemLanguage.Polish;
					case "en": return SystemLanguage.English;
					default: return SystemLanguage.Unknown;
				}
			}
		}

		public static void LoadLevel(string name) { EngineHost.RequestLoad(name); }

		public static void LoadLevel(int index)
		{
			if (index >= 0 && index < EngineHost.Scenes.Length) EngineHost.RequestLoad(EngineHost.Scenes[index]);
			else Debug.LogError("Level " + index + " is not in the build list");
		}

		/// <summary>
		/// Here this only sets a flag that stops EngineHost.Step and prints a line, unlike Unity,
		/// which closes the player.
		/// </summary>
		public static void Quit() { quit = true; EngineHost.Output("[quit]"); }

		public static void OpenURL(string url) { EngineHost.Output("[url] " + url); }
	}
}
