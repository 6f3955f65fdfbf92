// The prefab the menu's multiplayer entry opens (Nav_Menu.Consol("edit_multiplayer")), composed in code as the
// prefab file would hold it: "Prefabs/GUI/MultiMenu", the map and mode choice of a battle.
using UnityEngine;

public static partial class Scenes
{
	static void InstallBattle()
	{
		EngineHost.Register("Prefabs/GUI/MultiMenu", MultiMenu());
	}

	/// <summary>The battle menu: two maps, the second opened after two games ("game_progression"), and its help.</summary>
	public static GameObject MultiMenu()
	{
		var go = new GameObject("MultiMenu");
		go.SetActive(false);
		PanelBackground(go);
		var m = (GuiMultiplayer)go.AddComponent(typeof(GuiMultiplayer));
		m.skin = MenuSkin();
		m.icon_map_disable = new Texture2D(490, 300);
		m.map_list = new[]
		{
			new Map { name = "Arène", map_name = "battle", point_needed = 0 },
			new Map { name = "Entrepôt", map_name = "battle_2", point_needed = 2 },
		};
		m.help_button = new[] { new HelpButton { text = "Baston : le plus de points à la fin du chrono gagne.", position = new Vector2(770, 430), bubble_position = BubblePosition.left } };
		m.help_button_points = new HelpButton { text = "Chaque partie jouée rapproche de la prochaine arène.", position = new Vector2(730, 555), bubble_position = BubblePosition.left };
		return go;
	}
}
