// The first scene ("menu"), the load screen scene ("LoadLevelScene"), the world map ("Atlas map"), the intro cinematic
// ("cinematique_intro_") and the tutorial ("salle d'entrainement"), and the prefabs of the load screen, the pause
// menus and the cheat line, composed in code as the scene and prefab files would hold them.
// Scene objects are composed inactive and woken together at the end, as a scene loads.
// Menu buttons (3D, camera at z -10 looking at z 0; screen point of a button at height y: x 640, y 360 - 62.35 * y):
// Play 3 (y 173), Map 2 (235), Multiplayer 1 (298), Options 0 (360), Scores -1 (422), Intro -2 (485), Donate -3 (547),
// Quit -4 (609). Another menu button is one MenuButton(...) line in Menu().
using System;
using System.Collections.Generic;
using UnityEngine;

public static partial class Scenes
{
	static GameObject menu_fr, menu_eng;

	/// <summary>Registers the load screen, pause and cheat-line prefabs; called from Install.</summary>
	static void InstallMenu()
	{
		EngineHost.Register("Prefabs/GUI/load_screen_1", LoadScreen("load_screen_1", false));
		EngineHost.Register("Prefabs/GUI/Pause", Pause(false));
		EngineHost.Register("Prefabs/GUI/Pause_Battle", Pause(true));
		EngineHost.Register("Prefabs/GUI/cheat_info", CheatInfo());
		EngineHost.Register("Prefabs/GUI/End_Battle", EndScreen("End_Battle", "Fin de la bataille"));
		EngineHost.Register("Prefabs/GUI/End_Chrono", EndScreen("End_Chrono", "Pas de nouveau record"));
	}

	// ---- helpers ----

	/// <summary>An object under `parent` (composed inactive: nothing wakes before its fields are set), with its components.</summary>
	static GameObject Go(string name, GameObject parent, params Type[] types)
	{
		var go = new GameObject(name);
		if (parent != null) go.transform.parent = parent.transform;
		else go.SetActive(false);
		foreach (Type t in types) go.AddComponent(t);
		return go;
	}

	static void Wake(params GameObject[] roots) { foreach (GameObject go in roots) go.SetActive(true); }

	static GameObject MainCamera(bool nav_menu)
	{
		GameObject cam = nav_menu ? Go("Main Camera", null, typeof(Camera), typeof(AudioSource), typeof(Nav_Menu), typeof(Music)) : Go("Main Camera", null, typeof(Camera));
		cam.tag = "MainCamera";
		cam.transform.position = new Vector3(0f, 0f, -10f);
		if (nav_menu) cam.GetComponent<Music>().music = new AudioClip { name = "menu_music" };
		return cam;
	}

	static GameObject MasksObject()
	{
		GameObject go = Go("Masks", null, typeof(Masks));
		var masks = go.GetComponent<Masks>().mask = new LayerMask[12];
		for (int i = 0; i < masks.Length; i++) masks[i] = ~(1 << 2);
		return go;
	}

	/// <summary>A GUIText at a viewport point (z orders the elements: the higher, the more in front).</summary>
	static GUIText Text(GameObject parent, string name, string text, float x, float y, float z = 1f)
	{
		GUIText t = Go(name, parent, typeof(GUIText)).GetComponent<GUIText>();
		t.text = text;
		t.fontSize = 24;
		t.transform.localPosition = new Vector3(x, y, z);
		return t;
	}

	/// <summary>A GUIText button of a prefab menu, screen-anchored focus for the pads' navigation.</summary>
	static GameObject TextButton(GameObject parent, string name, string text, float y, string comand)
	{
		GameObject go = Text(parent, name, text, 0.45f, y, 2f).gameObject;
		go.tag = "Button";
		var b = go.AddComponent<Button_GUI_v2>();
		b.comand = comand;
		b.focus = new Rect(-60f, 720f * (1f - y) - 360f, 200f, 30f);
		b.focus_center = new Vector2(0.5f, 0.5f);
		return go;
	}

	// ---- "menu" ----

	/// <summary>A 3D button (collider tagged "Button", Button_GUI_v2) in each language group, at height y.</summary>
	static void MenuButton(string name, string fr, string eng, float y, string comand = "", string levelToLoad = "", params GameObject[] trigger)
	{
		foreach (var (group, label) in new[] { (menu_fr, fr), (menu_eng, eng) })
		{
			GameObject go = Button3D(group, name, label, y);
			var b = go.AddComponent<Button_GUI_v2>();
			b.comand = comand;
			b.levelToLoad = levelToLoad;
			b.trigger = trigger;
			// World-anchored focus box (pads' navigation) around the button's projection.
			b.focus = new Rect(-100f, -20f, 0.28f, 0.06f);
			b.focus_3d_position = new Vector3(0f, 0f, -0.1f);
		}
	}

	static GameObject Button3D(GameObject group, string name, string label, float y)
	{
		GameObject go = Go(name, group, typeof(MeshRenderer), typeof(BoxCollider), typeof(TextMesh));
		go.tag = "Button";
		go.transform.localPosition = new Vector3(0f, y, 0f);
		go.GetComponent<BoxCollider>().size = new Vector3(4f, 0.8f, 0.2f);
		go.GetComponent<TextMesh>().text = label;
		return go;
	}

	static GameObject LanguageGroup(string name, bool french)
	{
		GameObject go = Go(name, null, typeof(Language_Group));
		var g = go.GetComponent<Language_Group>();
		g.language = "French";
		g.is_active = french;		// the English group shows for every language but French
		g.is_fr_group = french;
		g.is_eng_group = !french;
		return go;
	}

	static GameObject NewControlAlerteObject()
	{
		GameObject go = Go("NewControlAlerte", null, typeof(NewControlAlerte));
		var n = go.GetComponent<NewControlAlerte>();
		n.skin = MenuSkin();
		n.intuitive_info_text = new Button { rect_position = new Rect(100f, 150f, 600f, 300f), customStyles_number = 4 };
		n.intuitive_timer = new Button { rect_position = new Rect(650f, 400f, 100f, 50f), customStyles_number = 0 };
		return go;
	}

	/// <summary>The splash screens, each timed 2 s, behind a black plane that fades in and out with each.</summary>
	static GameObject IntroObject(Nav_Menu nav_menu, GameObject new_control_alerte)
	{
		GameObject go = Go("Intro", null, typeof(Intro));
		var intro = go.GetComponent<Intro>();
		var splashes = new List<GameObject>();
		foreach (string name in new[] { "splash_studio", "splash_engine" })
		{
			GameObject s = Go(name, go, typeof(GUITexture));
			s.transform.localPosition = new Vector3(0.5f, 0.5f, 5f);
			s.GetComponent<GUITexture>().texture = new Texture2D(512, 256) { name = name };
			s.GetComponent<GUITexture>().pixelInset = new Rect(-256f, -128f, 512f, 256f);
			splashes.Add(s);
		}
		intro.intro = splashes.ToArray();
		intro.intro_time = new[] { 2f, 2f };
		intro.intro_curve = new AnimationCurve(new Keyframe(0f, 0f), new Keyframe(0.2f, 1f), new Keyframe(0.8f, 1f), new Keyframe(1f, 0f));
		GameObject plane = Go("black_plane", go, typeof(MeshRenderer));
		plane.transform.position = new Vector3(0f, 0f, -9f);
		intro.black_plane = plane.GetComponent<MeshRenderer>();
		intro.transparent = new Color(0f, 0f, 0f, 0f);
		intro.opaque = Color.black;
		intro.nav_menu = nav_menu;
		intro.new_control_alerte = new_control_alerte;
		return go;
	}

	/// <summary>The first scene: camera (Nav_Menu, Music), start-up settings, translations, masks, intro, the menu's buttons.</summary>
	public static void Menu()
	{
		GameObject cam = MainCamera(true);
		GameObject init = Go("Game_Initialize", null, typeof(Game_Initialize));
		GameObject lang = Go("Language_Manager", null, typeof(Language_Manager));
		GameObject masks = MasksObject();
		masks.AddComponent<Input_Relay>();	// the keys the menu's navigation reads, as a level's Ent_Base holds it
		GameObject alert = NewControlAlerteObject();
		GameObject intro = IntroObject(cam.GetComponent<Nav_Menu>(), alert);
		GameObject to_atlas = Go("Load_Atlas", null, typeof(Menu));
		to_atlas.GetComponent<Menu>().levelToLoad = "Atlas map";
		to_atlas.GetComponent<Menu>().clic_to_load = false;
		menu_fr = LanguageGroup("Menu_fr", true);
		menu_eng = LanguageGroup("Menu_eng", false);
		MenuButton("Play", "Jouer", "Play", 3f, comand: "edit_save");
		MenuButton("Map", "Carte", "Map", 2f, trigger: to_atlas);
		MenuButton("Multiplayer", "Multijoueur", "Multiplayer", 1f, comand: "edit_multiplayer");
		MenuButton("Options", "Options", "Options", 0f, comand: "edit_key");
		MenuButton("Scores", "Classement", "Scores", -1f, comand: "score");
		MenuButton("Intro", "Introduction", "Intro", -2f, comand: "cinematic");
		MenuButton("Donate", "Soutenir", "Donate", -3f, comand: "donation");
		foreach (GameObject group in new[] { menu_fr, menu_eng })
			Button3D(group, "Quit", group == menu_fr ? "Quitter" : "Quit", -4f).AddComponent<Quit>();
		Wake(cam, init, lang, masks, alert, intro, to_atlas, menu_fr, menu_eng);
	}

	// ---- "LoadLevelScene" and the load screen prefab ----

	/// <summary>A picture of a character and a translated tip; with load_level it then loads Load_Screen.current_load_level.</summary>
	static GameObject LoadScreen(string name, bool load_level)
	{
		GameObject go = Go(name, null, typeof(Load_Screen));
		var ls = go.GetComponent<Load_Screen>();
		ls.characters = new[] { new Texture2D(256, 256) { name = "tod" }, new Texture2D(256, 256) { name = "robox" }, new Texture2D(256, 256) { name = "poulpe" } };
		ls.gui_texture = Go("picture", go, typeof(GUITexture)).GetComponent<GUITexture>();
		ls.gui_texture.transform.localPosition = new Vector3(0.8f, 0.3f, 1f);
		ls.gui_text = Text(go, "tip", "", 0.1f, 0.2f);
		ls.load_level = load_level;
		return go;
	}

	public static void LoadLevelScene()
	{
		Wake(MainCamera(false), Go("Language_Manager", null, typeof(Language_Manager)), LoadScreen("Load_Screen", true));
	}

	// ---- "Atlas map" ----

	/// <summary>The walkable world map, a level (Level.Compose: camera with Nav_Menu, Game on "Ent_Base" with the hero and
	/// the HUD): the translations, the HUD's pause button and box menu (LevelHud), and an Atlas_spawner at each level's
	/// entrance (scene_number 0..7): the hero starts at the one after the last level played, or at the level in progress.</summary>
	public static void AtlasMapScene()
	{
		Wake(Go("Language_Manager", null, typeof(Language_Manager)));
		for (int i = 0; i < 8; i++)
		{
			GameObject at = Go("spawner_level" + i, null, typeof(Atlas_spawner));
			at.transform.position = new Vector3(12f * i, 1f, 0f);
			at.GetComponent<Atlas_spawner>().scene_number = i;
			Wake(at);
		}
		LevelHud(Level.Compose());
	}

	/// <summary>A level's HUD parts that Nav_Menu needs: the pause button (the "Return" that Escape triggers) in
	/// Game.gui_menu, and the box menu that the pause freezes.</summary>
	public static void LevelHud(Game game)
	{
		TextButton(game.gui_menu, "Return", "II", 0.95f, "pause_on").GetComponent<Button_GUI_v2>().focus = new Rect();	// no keyboard focus
		BoxMenu(game);
	}

	/// <summary>The intro cinematic: its camera (Nav_Menu) and its cinematic_script, which Escape ends (the tutorial
	/// offer first, or scene_after_cinematic).</summary>
	public static void CinematicScene()
	{
		GameObject cam = MainCamera(false);
		cam.AddComponent<Nav_Menu>();
		GameObject script = Go("cinematic_script", null, typeof(cinematic_script));
		script.GetComponent<cinematic_script>().skin = MenuSkin();
		Wake(cam, Go("Language_Manager", null, typeof(Language_Manager)), script);
	}

	/// <summary>The tutorial, a level (Level.Compose, LevelHud) whose exit ahead of the hero takes the player on to tutorial.end_map.</summary>
	public static void TutorialScene()
	{
		Wake(Go("Language_Manager", null, typeof(Language_Manager)));
		LevelHud(Level.Compose());
		GameObject exit = Go("tutorial_exit", null, typeof(BoxCollider), typeof(tutorial));
		exit.GetComponent<BoxCollider>().isTrigger = true;
		exit.transform.position = new Vector3(30f, 1f, 0f);
		Wake(exit);
	}

	/// <summary>The level's box menu, handed to the Input_Relay on "Ent_Base" that opens it.</summary>
	public static Gui_BoxMenu BoxMenu(Game game)
	{
		GameObject box = Go("Gui_BoxMenu", null, typeof(Gui_BoxMenu));
		var menu = box.GetComponent<Gui_BoxMenu>();
		menu.touch_zone = Go("touch_zone", box, typeof(GUITexture)).GetComponent<GUITexture>();
		menu.icon_scale = new[] { 64, 64 };
		menu.ank_position = new[] { new Vector3(0.5f, 0.5f, 0f), new Vector3(0.5f, 0.5f, 0f) };
		menu.first_open_position = menu.current_box_position = menu.prev_box_position = menu.next_box_position = menu.out_prev_box_position = menu.out_next_box_position = menu.position_increment = new Vector2[2];
		menu.icons_fyrefly = new Texture2D[2];
		menu.grow_curve = AnimationCurve.Linear(0f, 0f, 1f, 1f);
		game.GetComponent<Input_Relay>().gui_box_menu = menu;
		Wake(box);
		return menu;
	}

	// ---- prefabs: pause menus, cheat line, end screens ----

	/// <summary>The pause menu (GUIText buttons): "Return" (pause_off, the topmost Return while it is open), retry
	/// (chrono only), checkpoint, codex, options, menu, quit; in battle: Return, reload, menu, quit.</summary>
	public static GameObject Pause(bool battle)
	{
		GameObject go = Go(battle ? "Pause_Battle" : "Pause", null);
		Text(go, "title", "Pause", 0.45f, 0.85f);
		TextButton(go, "Return", "Reprendre", 0.7f, "pause_off");
		if (battle)
			TextButton(go, "Reload", "Recommencer", 0.6f, "reload");
		else
		{
			TextButton(go, "Retry", "Recommencer le chrono", 0.6f, "retry").AddComponent<pause_retry>();
			TextButton(go, "Checkpoint", "Dernier checkpoint", 0.5f, "checkpoint");
			TextButton(go, "Codex", "Codex", 0.4f, "codex_on");
			TextButton(go, "Options", "Options", 0.3f, "edit_key");
		}
		TextButton(go, "Menu", "Menu", 0.2f, "menu");
		Text(go, "Quit", "Quitter", 0.45f, 0.1f, 2f).gameObject.AddComponent<Quit>();
		return go;
	}

	/// <summary>The cheat line that Nav_Menu.CheatInfo fills: fades in and goes away by itself.</summary>
	public static GameObject CheatInfo()
	{
		GameObject go = Go("cheat_info", null, typeof(GUIText), typeof(GuiText_Fade));
		go.transform.position = new Vector3(0.5f, 0.15f, 3f);
		go.GetComponent<GuiText_Fade>().autokill_in_second = 3f;
		return go;
	}

	/// <summary>End of a battle or of a chrono run: its title and a button back to the menu.</summary>
	static GameObject EndScreen(string name, string title)
	{
		GameObject go = Go(name, null);
		Text(go, "title", title, 0.4f, 0.6f);
		TextButton(go, "Return", "Continuer", 0.4f, "menu");
		return go;
	}
}
