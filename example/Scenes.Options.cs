// The prefabs the menu opens for the settings and the records, composed in code as the prefab files would hold
// them: "Prefabs/GUI/Options" (Nav_Menu.Consol("edit_key")), "Prefabs/GUI/GUI_Score" (Consol("score")), and the
// new-record entry GUI_New_Score, which no code of the game loads by a path (tests compose it from here).
using UnityEngine;

public static partial class Scenes
{
	static void InstallOptions()
	{
		EngineHost.Register("Prefabs/GUI/Options", Options());
		EngineHost.Register("Prefabs/GUI/GUI_Score", Score());
	}

	/// <summary>The menus' skin: custom styles 0 button, 1 more, 2 less, 3 help, 4 bubble, 5 score.</summary>
	static GUISkin MenuSkin()
	{
		var skin = new GUISkin { name = "menu" };
		skin.customStyles = System.Array.ConvertAll(new[] { "button", "more", "less", "help", "bubble", "score" }, n => new GUIStyle { name = n });
		return skin;
	}

	/// <summary>The plain screen-wide background GUITexture of a menu panel prefab: a click on the panel is the panel's, not
	/// the 3D menu's behind it.</summary>
	static void PanelBackground(GameObject panel)
	{
		panel.AddComponent<GUITexture>().pixelInset = new Rect(0f, 0f, Screen.width, Screen.height);
	}

	static Button Btn(float x, float y, float w, float h, int style)
	{
		return new Button { rect_position = new Rect(x, y, w, h), customStyles_number = style };
	}

	/// <summary>The settings panel (800x600, centred): the audio page with its volumes, languages, intuitive mode and help.</summary>
	public static GameObject Options()
	{
		var go = new GameObject("Options");
		go.SetActive(false);
		PanelBackground(go);
		var o = (GuiOption_v2)go.AddComponent(typeof(GuiOption_v2));
		o.skin = MenuSkin();
		o.sound_label = new[]
		{
			new Label { code = "MENU24", position = new Rect(300, 20, 200, 50) },
			new Label { code = "MENU25", position = new Rect(40, 110, 150, 40) },
			new Label { code = "MENU26", position = new Rect(40, 170, 150, 40) },
			new Label { code = "MENU27", position = new Rect(40, 230, 150, 40) },
		};
		o.sound_slider = new[] { new Rect(260, 120, 300, 30), new Rect(260, 180, 300, 30), new Rect(260, 240, 300, 30) };
		o.sound_less = new[] { Btn(200, 115, 40, 40, 2), Btn(200, 175, 40, 40, 2), Btn(200, 235, 40, 40, 2) };
		o.sound_more = new[] { Btn(580, 115, 40, 40, 1), Btn(580, 175, 40, 40, 1), Btn(580, 235, 40, 40, 1) };
		o.eng_box = Btn(260, 300, 120, 60, 0);
		o.fr_box = Btn(420, 300, 120, 60, 0);
		o.intuitive_but = Btn(260, 380, 280, 50, 0);
		o.intuitive_info = Btn(560, 380, 50, 50, 3);
		o.intuitive_info_text = Btn(150, 150, 500, 300, 4);
		o.confirm_text = Btn(200, 150, 400, 180, 4);
		o.confirm = Btn(220, 350, 160, 50, 0);
		o.cancel = Btn(420, 350, 160, 50, 0);
		o.retour = Btn(20, 530, 150, 50, 0);
		o.help_button_audio = new[] { new HelpButton { text = "Volume général, musique et voix des personnages.", position = new Vector2(700, 180), bubble_position = BubblePosition.left } };
		return go;
	}

	/// <summary>The records table: ten blocks of three, one per level time, battle, wave and boxball.</summary>
	public static GameObject Score()
	{
		var go = new GameObject("GUI_Score");
		go.SetActive(false);
		PanelBackground(go);
		var s = (GUI_Score)go.AddComponent(typeof(GUI_Score));
		s.skin = MenuSkin();
		Rect Block(int i) { return new Rect(15 + i % 5 * 155, 60 + i / 5 * 220, 150, 200); }
		s.rect_a = Block(0); s.rect_b = Block(1); s.rect_c = Block(2); s.rect_d = Block(3); s.rect_e = Block(4);
		s.rect_f = Block(5); s.rect_g = Block(6); s.rect_h = Block(7); s.rect_i = Block(8); s.rect_j = Block(9);
		return go;
	}

	/// <summary>The new-record entry: the record's type, then its three podium lines.</summary>
	public static GameObject NewScore()
	{
		var go = new GameObject("GUI_New_Score");
		go.SetActive(false);
		var s = (GUI_New_Score)go.AddComponent(typeof(GUI_New_Score));
		s.skin = MenuSkin();
		s.rect_a = new Rect(50, 80, 300, 120);
		s.rect_at = new Rect(50, 220, 500, 40);
		s.rect_bt = new Rect(50, 270, 500, 40);
		s.rect_ct = new Rect(50, 320, 500, 40);
		return go;
	}
}
