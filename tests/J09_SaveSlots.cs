using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>J09: the save menu (example's SaveMenu prefab) opened from the menu: slots from "save{n}_*", a slot loads
/// its progress into Game and Game.SaveGame writes it back, delete clears it.</summary>
public class J09_SaveSlots : EngineTest
{
	static readonly string uniq = "#_price12\n&leg3.5-2\n#search1";

	/// <summary>A slot as Game.SaveGame leaves it.</summary>
	static void WriteSlot(int n)
	{
		string s = "save" + n;
		PlayerPrefs.SetInt(s + "_lvl", 3);
		PlayerPrefs.SetInt(s + "_leg", 42);
		for (int i = 0; i < 8; i++) PlayerPrefs.SetFloat(s + "_search" + i, i * 0.5f);
		PlayerPrefs.SetString(s + "_uniq", uniq);
		for (int i = 0; i < 12; i++) PlayerPrefs.SetInt(s + "_b" + i, i % 3);
		for (int i = 0; i < 7; i++)
		{
			PlayerPrefs.SetFloat(s + "_Tfirst" + i, 50 + i);
			PlayerPrefs.SetFloat(s + "_Tsecond" + i, 60 + i);
			PlayerPrefs.SetFloat(s + "_Tthird" + i, 70 + i);
			PlayerPrefs.SetFloat(s + "_Tbest" + i, i == 2 ? 55f : -1f);
			PlayerPrefs.SetFloat(s + "_Tlast" + i, i == 2 ? 58f : -1f);
		}
		PlayerPrefs.SetInt(s + "_reply", 2);
		PlayerPrefs.SetInt(s + "_death", 7);
	}

	static string[] Keys(int n)
	{
		string s = "save" + n;
		return new[] { "_lvl", "_leg", "_uniq", "_reply", "_death" }
			.Concat(Enumerable.Range(0, 8).Select(i => "_search" + i))
			.Concat(Enumerable.Range(0, 12).Select(i => "_b" + i))
			.Concat(Enumerable.Range(0, 7).SelectMany(i => new[] { "_Tfirst" + i, "_Tsecond" + i, "_Tthird" + i, "_Tbest" + i, "_Tlast" + i }))
			.Select(k => s + k).ToArray();
	}

	static string Value(string key)
	{
		return PlayerPrefs.GetInt(key, int.MinValue) + "|" + PlayerPrefs.GetFloat(key, float.NaN) + "|" + PlayerPrefs.GetString(key, "?");
	}

	/// <summary>The example's menu scene, its intro skipped by keys, then its "Play" button; returns once the panel has slid in.</summary>
	static void OpenSaveMenu()
	{
		Scenes.Install();
		Application.LoadLevel("menu");
		Step(5);
		EngineHost.Key("a");
		Step(5);
		EngineHost.Key("a");
		EngineHost.RunFor(1f);
		EngineHost.Click(640, 173);
		EngineHost.RunFor(1.2f);
	}

	static string Slot(int n) { return EngineHost.Drawn.First(t => t.StartsWith(Language_Manager.GetTranslation("{$MENU2}") + " " + n + "\n")); }

	[Fact]
	public void J09_Slot_loads_progress_into_Game_and_SaveGame_writes_it_back()
	{
		WriteSlot(1);
		string[] keys = Keys(1);
		string[] saved = keys.Select(Value).ToArray();
		OpenSaveMenu();
		Assert.Contains(": 3/8", Slot(2));
		Assert.Contains(": 42/150", Slot(2));
		Assert.EndsWith(Language_Manager.GetTranslation("{$MENU1}"), Slot(1));

		ClickOn(Slot(2));
		Assert.Equal(1, Game.current_save);
		Assert.Equal(3, Game.level_in_progress);
		Assert.Equal(42, Game.cadeaux);
		Assert.Equal(3.5f, Game.search_levels[7]);
		Assert.Equal(uniq.Split('\n'), Game.uniq);
		Assert.Equal(2, Game.boxs[5]);
		Assert.Equal(new[] { 52f, 62f, 72f, 55f, 58f }, new[] { Game.time_first[2], Game.time_second[2], Game.time_third[2], Game.time_best[2], Game.time_last[2] });
		Assert.Equal(7, Game.tod_death_number);
		Assert.Equal("Atlas map", Load_Screen.current_load_level);
		Assert.Null(Object.FindObjectOfType(typeof(GuiSave)));

		// Game.SaveGame writes the same keys and values back.
		foreach (string k in keys) PlayerPrefs.DeleteKey(k);
		var ent = new GameObject("Ent_Base");
		ent.SetActive(false);
		ent.AddComponent<Game>().SaveGame();
		Assert.Equal(saved, keys.Select(Value).ToArray());
		Assert.Empty(EngineHost.Errors);
	}

	[Fact]
	public void J09_Delete_clears_the_slot_which_then_starts_a_new_game()
	{
		WriteSlot(0);
		OpenSaveMenu();
		Rect del = EngineHost.RectOf(Language_Manager.GetTranslation("{$MENU42}"));
		EngineHost.Click(del.center.x, del.center.y);
		Step(2);
		Assert.All(Keys(0), k => Assert.False(PlayerPrefs.HasKey(k), k));
		Assert.EndsWith(Language_Manager.GetTranslation("{$MENU1}"), Slot(1));

		// A new slot: a new game's values (the developers' podium times), through the intro cinematic to the map.
		Game.level_in_progress = 5;
		Game.time_first[0] = 1f;
		ClickOn(Slot(1));
		Assert.Equal(0, Game.level_in_progress);
		Assert.Equal(0, Game.cadeaux);
		Assert.Empty(Game.uniq);
		Assert.Equal(65f, Game.time_first[0]);
		Assert.Equal(-1f, Game.time_best[0]);
		Assert.Equal("Atlas map", cinematic_script.scene_after_cinematic);
		Assert.True(cinematic_script.suggest_tuto);
		Assert.Equal("cinematique_intro_", Load_Screen.current_load_level);
		// Escape ends the cinematic: the tutorial is offered first, and "Play" goes on to the map and its hero.
		EngineHost.RunFor(1f);
		Assert.Equal("cinematique_intro_", Application.loadedLevelName);
		EngineHost.Key("escape");
		Step();
		Assert.Contains(Language_Manager.GetTranslation("{$TUTOCINE_A}"), EngineHost.Drawn);
		ClickOn(Language_Manager.GetTranslation("{$CINE}"));
		EngineHost.RunFor(1f);
		Assert.Equal("Atlas map", Application.loadedLevelName);
		Assert.NotNull(Game.relay.players[0]);
		Assert.Empty(EngineHost.Errors);
	}
}
