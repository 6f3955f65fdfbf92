using UnityEngine;
using Xunit;

// J07: the Options prefab (example's Scenes.Options(), as "Prefabs/GUI/Options") opened by the menu's
// Nav_Menu.Consol("edit_key"); its panel is 800x600, centred on 1280x720, so its corner is at (240, 60).
public class J07_Options : EngineTest
{
	const float X = 240, Y = 60;
	Nav_Menu nav;

	public J07_Options()
	{
		PlayerPrefs.SetFloat("sound_volume", 0.5f);
		PlayerPrefs.SetFloat("music_volume", 0.1f);
		PlayerPrefs.SetFloat("voice_volume", 0.1f);
		AudioListener.volume = 0.5f;
		Game.music_volume = Game.voice_volume = 0.1f;
		Input_Relay.is_intuitive_mod = true;
		Language_Manager.current_language = "French";
		var cam = new GameObject("Main Camera");
		cam.tag = "MainCamera";
		cam.AddComponent<Camera>();
		nav = cam.AddComponent<Nav_Menu>();
		new GameObject("Language_Manager").AddComponent<Language_Manager>();
		EngineHost.Register("Prefabs/GUI/Options", Scenes.Options());
		Step();
		nav.Consol("edit_key");
		Step(61);
	}

	static void Click(float x, float y) { EngineHost.Click(X + x, Y + y); Step(2); }
	static bool Open => GameObject.Find("Options(Clone)") != null;

	[Fact]
	public void J07_Options_AudioPageChangesAreSavedByBack()
	{
		Click(600, 135);            // master volume +
		Click(260 + 225, 195);      // music slider at three quarters of 0..0.2
		Click(220, 255);            // voices -
		Click(320, 330);            // English
		Click(400, 405);            // intuitive mode: on, so it asks first
		Assert.Contains(Language_Manager.GetTranslation("{$INTEXT}"), EngineHost.Drawn);
		Click(300, 375);            // confirm
		Assert.False(Input_Relay.is_intuitive_mod);
		Assert.Equal(0, PlayerPrefs.GetInt("intuitive", -1));
		Assert.Equal("English", PlayerPrefs.GetString("language"));
		Assert.Equal("English", Language_Manager.current_language);

		Click(95, 555);             // Back
		Step();
		Assert.False(Open);
		Assert.Equal(0.55f, PlayerPrefs.GetFloat("sound_volume"), 3);
		Assert.Equal(0.15f, PlayerPrefs.GetFloat("music_volume"), 3);
		Assert.Equal(0.09f, PlayerPrefs.GetFloat("voice_volume"), 3);
		Assert.Equal(3, PlayerPrefs.GetInt("resolution", -1));
		Assert.Empty(EngineHost.Errors);
	}

	[Fact]
	public void J07_Options_HelpButtonShowsItsHelpForAWhile()
	{
		Rect help = EngineHost.RectOf("?");
		Assert.True(help.width > 0, "the audio page draws its help button");
		EngineHost.Click(help.center.x, help.center.y);
		Step();
		string text = Scenes.Options().GetComponent<GuiOption_v2>().help_button_audio[0].text;
		Assert.Contains(text, EngineHost.Drawn);
		EngineHost.RunFor(text.Length * 0.25f - 0.5f);
		Assert.Contains(text, EngineHost.Drawn);
		EngineHost.RunFor(1f);
		Assert.DoesNotContain(text, EngineHost.Drawn);
	}

	// Volume buttons step past the ends, the slider keeps the value in range; escape saves and closes too.
	[Fact]
	public void J07_Options_VolumeStaysInRangeAndEscapeSaves()
	{
		for (int i = 0; i < 12; i++) Click(600, 135);
		for (int i = 0; i < 25; i++) Click(220, 195);
		EngineHost.Key("escape");
		Step(2);
		Assert.False(Open);
		Assert.Equal(1f, PlayerPrefs.GetFloat("sound_volume"));
		Assert.Equal(0f, PlayerPrefs.GetFloat("music_volume"));
		Assert.Equal(1f, AudioListener.volume);
	}

	// Turning intuitive mode off must be confirmed: cancel or 15 s without an answer keep it on;
	// turning it on is at once. While paused, neither language nor mode can change.
	[Theory]
	[InlineData("cancel")]
	[InlineData("timeout")]
	[InlineData("paused")]
	public void J07_Options_IntuitiveModeStaysOnUnlessConfirmed(string how)
	{
		if (how == "paused") Time.timeScale = 0;
		Click(400, 405);
		if (how == "cancel") Click(500, 375);
		if (how == "timeout") EngineHost.RunFor(15.5f);
		if (how == "paused") Click(320, 330);
		Step();
		Assert.True(Input_Relay.is_intuitive_mod);
		Assert.False(PlayerPrefs.HasKey("intuitive"));
		Assert.False(PlayerPrefs.HasKey("language"));
		Assert.DoesNotContain(Language_Manager.GetTranslation("{$INTEXT}"), EngineHost.Drawn);
		if (how == "paused") return;
		Input_Relay.is_intuitive_mod = false;
		Click(400, 405);
		Assert.True(Input_Relay.is_intuitive_mod);
		Assert.Equal(1, PlayerPrefs.GetInt("intuitive"));
	}
}
