/*
 * Runs one-time start-up for the game from whichever scene first calls it. It sets up sound, keeps
 * the screen awake, picks a screen resolution from the platform and any saved preference, and
 * loads or defaults the interface language. Start on any object calls the static GameInitialize,
 * and the static flag makes every later call do nothing.
 */
using System;
using UnityEngine;

[Serializable]
public class Game_Initialize : MonoBehaviour
{
	[NonSerialized]
	public static bool game_Initialize = false;

	public virtual void Start()
	{
		GameInitialize();
	}

	public static void GameInitialize()
	{
		if (!game_Initialize)
		{
			game_Initialize = true;
			Game.SoundInitialize();
			Screen.sleepTimeout = SleepTimeout.NeverSleep;
			bool isMobilePlatform = default(bool);
			isMobilePlatform = false;
			// These platforms count as mobile, and on them the desktop resolution branches below
			// are skipped.
			if (Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.BB10Player || Application.platform == RuntimePlatform.IPhonePlayer || Application.platform == RuntimePlatform.WP8Player || Application.platform == RuntimePlatform.MetroPlayerARM || Application.platform == RuntimePlatform.MetroPlayerX64 || Application.platform == RuntimePlatform.MetroPlayerX86)
			{
				isMobilePlatform = true;
			}
			if (OuyaSDK.IsOUYA())
			{
				// On OUYA the resolution is fixed at 1280x720 fullscreen, ahead of every other
				// rule.
				Screen.SetResolution(1280, 720, true);
			}
			else
			{
				if (isMobilePlatform && Screen.height > 800)
				{
					// Mobile screens taller than 800 pixels run at 70% of native size, so
					// 1920x1080 becomes 1344x756.
					Vector2 resolution = new Vector2(Screen.width * 0.7f, Screen.height * 0.7f);
					Screen.SetResolution((int)resolution.x, (int)resolution.y, true);
				}
				else
				{
					// The saved value is an index into Screen.resolutions, so it only holds while
					// that list keeps the same order; an index past its end is taken as a first run.
					if (!isMobilePlatform && Screen.resolutions.Length != 1 && PlayerPrefs.HasKey("resolution") && PlayerPrefs.GetInt("resolution") < Screen.resolutions.Length)
					{
						Screen.SetResolution(Screen.resolutions[PlayerPrefs.GetInt("resolution")].width, Screen.resolutions[PlayerPrefs.GetInt("resolution")].height, Screen.fullScreen);
					}
					else
					{
						// On a first run, or when the saved index is out of range, this sets
						// quality level 2, takes the last entry of Screen.resolutions and saves
						// that index. A list with exactly one entry is left untouched.
						if (!isMobilePlatform && Screen.resolutions.Length != 1)
						{
							QualitySettings.SetQualityLevel(2, true);
							Screen.SetResolution(Screen.resolutions[Screen.resolutions.Length - 1].width, Screen.resolutions[Screen.resolutions.Length - 1].height, Screen.fullScreen);
							PlayerPrefs.SetInt("resolution", Screen.resolutions.Length - 1);
						}
					}
				}
			}
			// A saved language wins. Otherwise the system language's enum name is used and stored
			// for the next start.
			if (PlayerPrefs.HasKey("language"))
			{
				Language_Manager.current_language = PlayerPrefs.GetString("language");
				print(" language : " + Language_Manager.current_language);
			}
			else
			{
				string currentLanguage = Application.systemLanguage.ToString();
				Language_Manager.current_language = currentLanguage;
				PlayerPrefs.SetString("language", Application.systemLanguage.ToString());
			}
		}
	}
}
