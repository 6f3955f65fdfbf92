using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>J05: the menu scene's 3D buttons (Button_GUI_v2, Menu, Quit), Nav_Menu.LoadLevel through "LoadLevelScene"
/// (Load_Screen and its tip), and Escape on the topmost "Return".</summary>
public class J05_Menu : EngineTest
{
	public J05_Menu()
	{
		Intro.intro_initialize = true;		// the intro was seen: the menu's buttons take the clicks
		PlayerPrefs.SetInt("ctrlalerte", 1);
		Language_Manager.current_language = null;
		Game_Initialize.game_Initialize = false;
		PlayerPrefs.SetString("language", "English");
		Scenes.Install();
		Application.LoadLevel("menu");
		Step(2);
	}

	/// <summary>A click on the shown button of that name, where the main camera projects it.</summary>
	static void ClickButton(string name)
	{
		GameObject button = GameObject.FindGameObjectsWithTag("Button").First(b => b.name == name);
		Vector3 p = Camera.main.WorldToScreenPoint(button.transform.position);
		EngineHost.Click(p.x, Screen.height - p.y);
		Step(2);
	}

	[Fact]
	public void J05_A_button_runs_its_command_and_the_map_button_loads_through_the_load_screen()
	{
		ClickButton("Options");
		Assert.NotNull(GameObject.Find("Options(Clone)"));
		EngineHost.Click(640f, 485f);	// on the panel, over the 3D "Intro" button: the panel's background takes it
		Step(2);
		Assert.Equal("menu", Application.loadedLevelName);
		Object.Destroy(GameObject.Find("Options(Clone)"));
		Step();

		ClickButton("Map");
		Assert.Equal("LoadLevelScene", Application.loadedLevelName);
		Assert.Equal("Atlas map", Load_Screen.current_load_level);
		Step();
		string tip = ((GUIText)GameObject.Find("tip").GetComponent(typeof(GUIText))).text;
		Assert.Contains(tip, Enumerable.Range(0, 32).Select(i => Language_Manager.GetTranslation("{$LOADHELP" + i + "}")));
		Assert.Contains(tip, EngineHost.Drawn);
		EngineHost.RunFor(0.6f);
		Assert.Equal("Atlas map", Application.loadedLevelName);

		// Running and jumping leave the map running (the HUD's pause button takes no keys); Escape pauses.
		EngineHost.Key("d");
		Step(3);
		EngineHost.Key("z");
		Step(5);
		Assert.Equal(1f, Time.timeScale);
		EngineHost.Key("escape");
		Step(2);
		Assert.Equal(0f, Time.timeScale);
		Assert.Empty(EngineHost.Errors);
	}

	[Fact]
	public void J05_Keys_move_the_focus_to_the_first_entry_and_act_on_it()
	{
		Step(5);	// the menu takes its first focus
		EngineHost.Key("d");
		Step(3);
		EngineHost.Key("z");
		Step(5);
		Assert.NotNull(GameObject.Find("SaveMenu(Clone)"));	// "Play"
	}

	[Fact]
	public void J05_Quit_quits()
	{
		ClickButton("Quit");
		Assert.True(EngineHost.IsQuitting);
	}
	[Fact]
	public void J05_Old_3D_navigator_moves_one_button_a_push_and_the_mouse_triggers_the_shown_one()
	{
		EngineHost.Hold("mouse 0", true);		// Load_Atlas's Menu (clic_to_load off) loads only through Trigger
		Step(2);
		EngineHost.Hold("mouse 0", false);
		Assert.Equal("menu", Application.loadedLevelName);
		GameObject[] buttons = GameObject.FindGameObjectsWithTag("Button");
		new GameObject("Buttons").AddComponent<Buttons>().start_button = System.Array.FindIndex(buttons, b => b.name == "Options");
		EngineHost.Hold("mouse 0", true);		// a click held for some frames triggers the shown button once
		Step(3);
		EngineHost.Hold("mouse 0", false);
		Assert.Single(Object.FindObjectsOfType<GuiOption_v2>());
		Object.Destroy(GameObject.Find("Options(Clone)"));
		for (int push = 0; push < 2; push++)
		{
			EngineHost.Hold("up", true);
			Step(2);
			EngineHost.Hold("up", false);
			Step();
		}
		Assert.Equal(new[] { "Map" }, buttons.Where(b => b.renderer.enabled).Select(b => b.name));
		EngineHost.Hold("mouse 0", true);
		Step(2);
		Assert.Equal("LoadLevelScene", Application.loadedLevelName);
		Assert.Equal("Atlas map", Load_Screen.current_load_level);
		Assert.True(Game.music_time > 0f);		// the menu music goes on where it was
		Assert.Empty(EngineHost.Errors);
	}
}

/// <summary>J05: a level's debug buttons (Button_GUI_CheckPoint, Button_GUI_states) walk the "CheckPoint" objects.</summary>
public class J05_CheckPointButtons : LevelTest
{
	[Theory]
	[InlineData(typeof(Button_GUI_CheckPoint))]
	[InlineData(typeof(Button_GUI_states))]
	public void J05_Debug_button_sends_the_hero_to_each_checkpoint_in_turn_then_back_to_the_first(System.Type type)
	{
		var cps = new GameObject[2];
		LoadLevel(beforeStart: g =>
		{
			for (int i = 0; i < 2; i++)
			{
				cps[i] = new GameObject("cp" + i, typeof(MeshRenderer), typeof(CheckPoint)) { tag = "CheckPoint" };
				cps[i].transform.position = new Vector3(30f + 20f * i, 5f, 0f);
			}
			// In front of the camera, at the middle of the screen.
			var button = new GameObject("cp_button", typeof(BoxCollider), type);
			button.transform.parent = Camera.main.transform;
			button.transform.localPosition = new Vector3(0f, 0f, 5f);
		});
		hero.rigidbody.isKinematic = true;
		foreach (int i in new[] { 0, 1, 0 })
		{
			EngineHost.Click(640f, 360f);
			Step(2);
			Assert.True(Vector3.Distance(cps[i].transform.position, hero.transform.position) < 0.01f);
		}
		Assert.Empty(EngineHost.Errors);
	}
}
