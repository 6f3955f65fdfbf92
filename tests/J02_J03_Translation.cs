/*
 * These tests check the two translation lookups. The menu's Language_Manager picks its language
 * from the saved "language" preference, and LanguageMgr picks it from the device's UI culture.
 * Each looks a key up in that language, then in English, and otherwise gives back the key itself.
 */
using System.Globalization;
using UnityEngine;
using Xunit;

/// <summary>J02: Language_Manager and Language_Group in the menu scene. J03: the other part's LanguageMgr, by device language.</summary>
public class J02_J03_Translation : EngineTest
{
	/// <summary>
	/// Clearing game_Initialize and current_language makes the menu's start-up read the preference
	/// again, as in a new process; otherwise the language read by the earlier load would stay.
	/// </summary>
	static void Menu(string language)
	{
		Game_Initialize.game_Initialize = false;
		Language_Manager.current_language = null;
		PlayerPrefs.SetString("language", language);
		Scenes.Install();
		Application.LoadLevel("menu");
		Step(2);
	}

	[Fact]
	public void J02_Key_in_current_language_then_English_then_the_key_and_groups_follow_the_language()
	{
		// "{$PLP59B}" is expected in English even though French is chosen, so French lacks that
		// key and the English fallback is used.
		Menu("French");
		Assert.Equal("Jouer", Language_Manager.GetTranslation("{$CINE}"));
		Assert.Equal("Spotted!", Language_Manager.GetTranslation("{$PLP59B}"));
		Assert.Equal("{$NO_SUCH_KEY}", Language_Manager.GetTranslation("{$NO_SUCH_KEY}"));
		Assert.True(GameObject.Find("Menu_fr").activeSelf);
		Assert.False(Language_Group.eng_group.activeSelf);

		// With no German text, {$CINE} falls back to English and the English group is shown in
		// place of the French one.
		Menu("German");
		Assert.Equal("Play", Language_Manager.GetTranslation("{$CINE}"));
		Assert.False(Language_Group.fr_group.activeSelf);
		Assert.True(Language_Group.eng_group.activeSelf);
		Assert.Empty(EngineHost.Errors);
	}

	[Theory]
	[InlineData("fr-FR", "{$BUY}", "Acheter")]
	[InlineData("de-DE", "{$BUY}", "Buy")]
	[InlineData("en-US", "{$BUY}", "Buy")]
	[InlineData("fr-FR", "{$NO_SUCH_KEY}", "{$NO_SUCH_KEY}")]
	public void J03_Device_language_then_English_then_the_key(string device, string key, string expected)
	{
		// The base class's Dispose restores the UI culture, so this change does not leak into
		// later tests.
		CultureInfo.CurrentUICulture = new CultureInfo(device);
		new GameObject("LanguageMgr").AddComponent<LanguageMgr>();
		Step();
		Assert.Equal(expected, LanguageMgr.GetTranslation(key));
	}
}
