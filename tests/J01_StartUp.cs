using System.Globalization;
using UnityEngine;
using Xunit;

/// <summary>J01: the menu's Game_Initialize (with Game.SoundInitialize) on a first and a second run.</summary>
public class J01_StartUp : EngineTest
{
	/// <summary>A new process: the statics start blank, the menu scene loads.</summary>
	static void Run()
	{
		Game_Initialize.game_Initialize = false;
		Game.music_initialize = false;
		Language_Manager.current_language = null;
		EngineHost.Reset();
		Scenes.Install();
		Application.LoadLevel("menu");
		Step(2);
	}

	[Fact]
	public void J01_First_run_writes_language_and_resolution_and_keeps_volume_defaults_then_a_second_run_reads_them_back()
	{
		CultureInfo.CurrentUICulture = new CultureInfo("fr-FR");
		AudioListener.volume = 1f;
		Run();
		Assert.Equal("French", PlayerPrefs.GetString("language"));
		Assert.Equal("French", Language_Manager.current_language);
		Assert.Equal(Screen.resolutions.Length - 1, PlayerPrefs.GetInt("resolution"));
		Assert.Equal(2, QualitySettings.GetQualityLevel());
		Assert.Equal(0.07f, Game.music_volume);
		Assert.Equal(0.2f, Game.voice_volume);
		Assert.Equal(1f, AudioListener.volume);
		Assert.False(PlayerPrefs.HasKey("music_volume") || PlayerPrefs.HasKey("sound_volume"));

		// What the options saved last time is read back, whatever the system language.
		PlayerPrefs.SetString("language", "English");
		PlayerPrefs.SetInt("resolution", 1);
		PlayerPrefs.SetFloat("sound_volume", 0.3f);
		PlayerPrefs.SetFloat("music_volume", 0.1f);
		PlayerPrefs.SetFloat("voice_volume", 0.5f);
		Run();
		Assert.Equal("English", Language_Manager.current_language);
		Assert.Equal(new[] { 800, 600 }, new[] { Screen.width, Screen.height });
		Assert.Equal(new[] { 0.3f, 0.1f, 0.5f }, new[] { AudioListener.volume, Game.music_volume, Game.voice_volume });

		// Later scenes of the same run keep what was read.
		PlayerPrefs.SetString("language", "French");
		PlayerPrefs.SetFloat("music_volume", 0f);
		Application.LoadLevel("menu");
		Step(2);
		Assert.Equal("English", Language_Manager.current_language);
		Assert.Equal(0.1f, Game.music_volume);
		Assert.Empty(EngineHost.Errors);

		// A saved mode past the end of this display's list is taken as a first run; the language is still read.
		PlayerPrefs.SetInt("resolution", Screen.resolutions.Length + 2);
		Run();
		Assert.Equal(Screen.resolutions.Length - 1, PlayerPrefs.GetInt("resolution"));
		Assert.Equal("French", Language_Manager.current_language);
		Assert.Empty(EngineHost.Errors);
	}
}
