/*
 * These tests run the menu's intro: two splash screens, each ended by 2 s of game time or by a
 * key, after which the Intro object is gone. A new-controls notice is drawn only for a player with
 * a save (save0_lvl). Either way ctrlalerte ends at 1, and a later menu load shows neither the
 * intro nor the notice.
 */
using UnityEngine;
using Xunit;

/// <summary>J04: the menu scene's Intro (two splash screens of 2 s) and its new-controls notice (NewControlAlerte).</summary>
public class J04_Intro : EngineTest
{
	static void Menu()
	{
		Scenes.Install();
		Application.LoadLevel("menu");
		Step(2);
	}

	/// <summary>
	/// intro_initialize is static and is set once the intro has run; clearing it lets each test see
	/// the intro that a later menu load skips.
	/// </summary>
	public J04_Intro() { Intro.intro_initialize = false; }

	static bool Shown(string name) { return GameObject.Find(name) != null; }

	[Fact]
	public void J04_Splash_screens_end_on_time_and_the_notice_shows_once_to_a_player_with_a_save()
	{
		PlayerPrefs.SetInt("save0_lvl", 2);
		Menu();
		Assert.True(Shown("splash_studio"));
		EngineHost.RunFor(2.1f);
		Assert.False(Shown("splash_studio"));
		Assert.True(Shown("splash_engine"));
		// The 2.6 s wait covers the second 2 s screen, with slack, before the Intro object is
		// checked to be gone.
		EngineHost.RunFor(2.6f);
		Assert.False((Object.FindObjectOfType(typeof(Intro)) != null));
		Assert.True(Intro.intro_initialize);
		Assert.Contains(Language_Manager.GetTranslation("{$INTALERT}"), EngineHost.Drawn);
		Assert.Equal(1, PlayerPrefs.GetInt("ctrlalerte"));

		// Back to the menu: no intro, no notice.
		Application.LoadLevel("menu");
		Step(3);
		Assert.False((Object.FindObjectOfType(typeof(Intro)) != null) || Shown("NewControlAlerte"));
		Assert.Empty(EngineHost.Errors);
	}

	[Fact]
	public void J04_A_key_skips_each_screen_and_a_new_player_gets_no_notice()
	{
		Menu();
		EngineHost.Key("space");
		Step();
		Assert.False(Shown("splash_studio"));
		Assert.True(Shown("splash_engine"));
		EngineHost.Key("return");
		Step();
		Assert.False((Object.FindObjectOfType(typeof(Intro)) != null));
		Assert.False(Shown("NewControlAlerte"));
		Assert.Equal(1, PlayerPrefs.GetInt("ctrlalerte"));
		Assert.Empty(EngineHost.Errors);
	}
}
