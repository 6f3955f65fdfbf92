using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>J28: the codex (example's "Prefabs/GUI/Codex", Scenes.Codex) opened in a level by Nav_Menu "codex_on" or by
/// a help trigger. Its panel is the screen's centred 90% (corner 64, 36).</summary>
public class J28_Codex : LevelTest
{
	Game Load(int save)
	{
		Game.current_save = save;
		Game.uniq = new string[0];
		Game.search_levels = new float[8];
		Input_Relay.is_touch_control = false;
		Codex.select_category = Codex.select_trophy = 0;
		PlayerPrefs.SetInt("save" + save + "_codex_news", 1);
		return LoadLevel(beforeStart: g =>
		{
			new GameObject("Language_Manager").AddComponent<Language_Manager>();
			Scenes.InstallCodex();
			EngineHost.Register("Prefabs/GUI/Pause", Scenes.Pause(false));
			Scenes.LevelHud(g);
		});
	}

	static Transform Turntable() { return GameObject.Find("Codex(Clone)").GetComponent<Codex>().trophy_center; }

	[Fact]
	public void J28_Codex_lists_unlocked_entries_shows_text_marks_seen_and_runs_command()
	{
		Load(1);
		game.SaveUniq("#_rock");
		game.SaveUniq("#_Cgod");
		// Escape opens the pause menu, whose "Codex" button opens the codex.
		EngineHost.Key("escape");
		Step(2);
		ClickOn("Codex", 2);
		Assert.Null(GameObject.Find("Pause(Clone)"));
		Assert.Equal(0f, Time.timeScale);
		Assert.Equal(0, PlayerPrefs.GetInt("save1_codex_news"));
		Assert.False(Game.codex_news);
		// The help category: moving, fighting and the pads' box help (the touch one is left out), the first one shown.
		Assert.Contains("new !\nmoving", EngineHost.Drawn);
		Assert.Contains("new !\nboxes", EngineHost.Drawn);
		Assert.Single(EngineHost.Drawn, t => t.EndsWith("boxes"));
		Assert.Contains(Language_Manager.GetTranslation("{$CODEX77}"), EngineHost.Drawn);
		Assert.True(game.TestUniq("##New_0_0"));

		// Boxes: only the unlocked rock box is listed; its model turns on the turntable.
		ClickOn("box", 2);
		Assert.Contains("new !\nrock box", EngineHost.Drawn);
		Assert.DoesNotContain(EngineHost.Drawn, t => t.Contains("boing"));
		Assert.Equal("rock box(Clone)", Turntable().GetChild(0).name);
		Assert.Contains(Language_Manager.GetTranslation("{$CODEX60}"), EngineHost.Drawn);
		Assert.True(game.TestUniq("##New_1_0"));

		// Cheats: the unlocked invincibility, index 2 of its category, runs its command.
		ClickOn("cheat", 2);
		Assert.Contains("new !\ninvincible", EngineHost.Drawn);
		Assert.DoesNotContain(EngineHost.Drawn, t => t.EndsWith("infinite rock box"));
		Assert.True(game.TestUniq("##New_2_2"));
		Assert.False(game.TestUniq("##New_2_0"));
		ClickOn("Active Cheat", 2);
		Assert.True(Game.god_tod);
		Assert.Equal("Cheater !", Nav_Menu.relay.last_cheat_info.text);
		Game.god_tod = false;

		// Its "return" goes back to the pause menu; reopened, it shows the seen entries no longer new.
		ClickOn("return", 2);
		Assert.False(GameObject.Find("Codex(Clone)"));
		Assert.Contains("Reprendre", EngineHost.Drawn);
		ClickOn("Codex", 2);
		Assert.Contains("invincible", EngineHost.Drawn);
		Assert.Empty(EngineHost.Errors);
	}

	[Fact]
	public void J28_Help_trigger_opens_codex_at_its_category_and_entry_once_per_group()
	{
		Load(0);
		GameObject Help(float x, float time_max)
		{
			var go = new GameObject("help");
			go.transform.position = new Vector3(x, 1f, 0f);
			go.AddComponent<MeshRenderer>();
			go.AddComponent<BoxCollider>().isTrigger = true;
			var help = go.AddComponent<Trigger_codex_help>();
			help.group = 1;
			help.must_move = false;
			help.time_max = time_max;
			help.codex_select_category = 3;
			help.codex_select_trophy = 1;
			return go;
		}
		GameObject first = Help(hero.transform.position.x, 0.5f), second = Help(hero.transform.position.x + 10f, 0.5f);
		EngineHost.RunFor(1f);
		Assert.Equal(0f, Time.timeScale);
		Assert.Equal("leg(Clone)", Turntable().GetChild(0).name);
		Assert.Contains(Language_Manager.GetTranslation("{$CODEX30}"), EngineHost.Drawn);
		Assert.False(first.GetComponent<Collider>().enabled);

		// Another help of the same group stays off once the first has opened the codex.
		Nav_Menu.relay.Consol("codex_off");
		Nav_Menu.relay.Consol("pause_off");
		hero.transform.position = second.transform.position;
		EngineHost.RunFor(1.5f);
		Assert.False(GameObject.Find("Codex(Clone)"));
		Assert.False(second.GetComponent<Trigger_codex_help>().is_on);
		Assert.Empty(EngineHost.Errors);
	}
}
