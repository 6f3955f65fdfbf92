/*
 * Tests the pause menu, cheats and pause buttons inside a level. Level loads level 2, normal or
 * battle, and registers the two pause prefabs, the cheat info prefab and the HUD before the level
 * starts. Escape or Nav_Menu.relay.Consol("pause_on") opens a pause: time stops and the HUD menu
 * and info objects are hidden. A second Escape closes it, restarts time and shows them again.
 * Cheat commands set static flags on Game and draw a notice. A pause button sets
 * Load_Screen.current_load_level and switches to "LoadLevelScene".
 */
using UnityEngine;
using Xunit;

/// <summary>J06: Nav_Menu.Consol in a level: the pause menus (the example's Scenes.Pause prefabs) opened and closed by
/// Escape on the topmost "Return", their buttons' commands, and the cheats.</summary>
public class J06_Pause : LevelTest
{
	/// <summary>A level with the example's HUD (Scenes.LevelHud): the pause button, a "Return" behind the pause menu's own.</summary>
	Game Level(bool battle = false)
	{
		Input_Relay.is_touch_control = false;
		return LoadLevel(2, battle, g =>
		{
			// These are registered inside beforeStart, so they exist before the level's scripts
			// run.
			EngineHost.Register("Prefabs/GUI/Pause", Scenes.Pause(false));
			EngineHost.Register("Prefabs/GUI/Pause_Battle", Scenes.Pause(true));
			EngineHost.Register("Prefabs/GUI/cheat_info", Scenes.CheatInfo());
			Scenes.LevelHud(g);
		});
	}

	[Fact]
	public void J06_Escape_opens_the_pause_freezing_time_and_closes_it_restoring_time()
	{
		Level();
		EngineHost.Key("escape");
		Step(2);
		Assert.Equal(0f, Time.timeScale);
		Assert.False(game.gui_menu.activeSelf || game.gui_info.activeSelf);
		Assert.Contains("Reprendre", EngineHost.Drawn);
		Assert.DoesNotContain("Recommencer le chrono", EngineHost.Drawn);	// retry: chrono mode only
		EngineHost.Key("escape");
		Step(2);
		Assert.Equal(1f, Time.timeScale);
		Assert.Null(GameObject.Find("Pause(Clone)"));
		Assert.True(game.gui_menu.activeSelf && game.gui_info.activeSelf);
		Assert.Empty(EngineHost.Errors);
	}

	[Fact]
	public void J06_Cheats_apply_and_announce_then_turn_off()
	{
		Level();
		// "Cgod" toggles the flag, so it is cleared first for the first call to turn it on.
		Game.god_tod = false;
		Game.god_poulpe = Game.infinite_waves = false;
		Nav_Menu.relay.Consol("Cgod");
		Step();
		Assert.True(Game.god_tod);
		Assert.Contains("Cheater !", EngineHost.Drawn);
		Nav_Menu.relay.Consol("Cgod");
		Step(2);
		Assert.False(Game.god_tod);
		Assert.Contains("Fat cheat Disabled", EngineHost.Drawn);
		Assert.DoesNotContain("Cheater !", EngineHost.Drawn);
		Nav_Menu.relay.Consol("Chard");
		Nav_Menu.relay.Consol("infinitewave");
		Assert.True(Game.god_poulpe && Game.infinite_waves);
		Game.god_poulpe = Game.infinite_waves = false;
		Assert.Empty(EngineHost.Errors);
	}

	/// <summary>
	/// The target scene depends on the prefab: the normal pause's Menu goes to the map, and the
	/// battle pause's Menu goes to the menu.
	/// </summary>
	[Theory]
	[InlineData(false, "Menu", "Atlas map")]
	[InlineData(true, "Menu", "menu")]
	[InlineData(true, "Recommencer", "centre des tris des ordures partie 2")]
	public void J06_Pause_buttons_save_and_load_their_scene(bool battle, string button, string scene)
	{
		Level(battle);
		// This opens the pause without Escape, and one Step lets the prefab appear.
		Nav_Menu.relay.Consol("pause_on");
		Step();
		Assert.NotNull(GameObject.Find(battle ? "Pause_Battle(Clone)" : "Pause(Clone)"));
		ClickOn(button, 2);
		Assert.Equal(scene, Load_Screen.current_load_level);
		Assert.Equal("LoadLevelScene", Application.loadedLevelName);
		Assert.Empty(EngineHost.Errors);
	}
}
