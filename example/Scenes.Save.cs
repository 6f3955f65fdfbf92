// The save menu prefab ("Prefabs/GUI/SaveMenu", opened by the menu's "edit_save" command) and the world map menu
// (GUI_worldmap), composed in code as the prefab and the scene would hold them.
using UnityEngine;

public static partial class Scenes
{
	/// <summary>Registers the save menu; called from Install.</summary>
	public static void InstallSave()
	{
		EngineHost.Register("Prefabs/GUI/SaveMenu", SaveMenu());
	}

	/// <summary>The save menu: three slots side by side in the 800x600 panel, each with its delete button under it,
	/// the intro cinematic and the tutorial, and "return".</summary>
	public static GameObject SaveMenu()
	{
		var go = new GameObject("SaveMenu");
		go.SetActive(false);
		PanelBackground(go);
		var save = go.AddComponent<GuiSave>();
		save.skin = MenuSkin();
		save.title = new Rect(250, 20, 300, 40);
		save.save_button = new Button[3];
		save.delete_button = new Button[3];
		for (int i = 0; i < 3; i++)
		{
			save.save_button[i] = Btn(40 + i * 250, 120, 220, 200, 0);
			save.delete_button[i] = Btn(90 + i * 250, 340, 120, 40, 0);
		}
		save.tree = Btn(0, 400, 120, 200, 0);
		save.lamp = Btn(680, 0, 120, 100, 0);
		save.chain = new[] { Btn(140, 0, 20, 120, 0), Btn(640, 0, 20, 120, 0) };
		save.cinematic_but = Btn(40, 440, 220, 50, 0);
		save.tutorial_but = Btn(290, 440, 220, 50, 0);
		save.retour = Btn(540, 520, 220, 50, 0);
		return EngineHost.MakeAsset(go);
	}

	/// <summary>The world map menu (under a camera with Nav_Menu). "Atlas map" no longer holds it: it is the walkable map, a
	/// level whose Escape opens the pause, while this menu's Escape leaves for "menu".</summary>
	public static GameObject AtlasMap()
	{
		var go = new GameObject("Worldmap");
		go.SetActive(false);
		var map = go.AddComponent<GUI_worldmap>();
		map.skin = new GUISkin { name = "worldmap", customStyles = new[] { new GUIStyle { name = "Infos" }, new GUIStyle { name = "Announcement" } } };
		map.worldmap = new Texture2D(700, 600);
		map.icon_leg = map.icon_search = map.icon_time = map.icon_new = map.icon_last = new Texture2D(50, 50);
		map.scenes_images = new Texture2D[8];
		map.legs_max = new[] { 11, 11, 11, 11, 11, 11, 11 };
		map.map_selection_rect = new Rect[8];
		map.icon_new_position = new Rect[8];
		for (int i = 0; i < 8; i++)
		{
			map.map_selection_rect[i] = new Rect(40 + (i % 4) * 160, 100 + (i / 4) * 200, 150, 60);
			map.icon_new_position[i] = new Rect(170 + (i % 4) * 160, 90 + (i / 4) * 200, 30, 30);
		}
		go.SetActive(true);
		return go;
	}
}
