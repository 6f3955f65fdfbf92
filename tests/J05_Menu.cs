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
		Assert.Empty(EngineHost.Errors);
	}

	[Fact]
	public void J05_Quit_quits()
	{
		ClickButton("Quit");
		Assert.True(Application.isQuitting);
	}
}
