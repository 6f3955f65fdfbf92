using UnityEngine;
using Xunit;

// J08: Input_Relay on the level's Ent_Base (tests/Level.cs) turns keys, pads and touches into the
// per-player arrays; bindings come from PlayerPrefs "key_*_p{n}" / "xbox_controler_p{n}".
public class J08_InputMapping : LevelTest
{
	public J08_InputMapping() { Input_Relay.is_intuitive_mod = false; Input_Relay.freeze_time = 0; Input_Relay.touch_freeze_id = -1; }

	// The hero's own sounds are not composed in the level here: only the relay's and the menu's errors count.
	static void NoRelayErrors() { Assert.DoesNotContain(EngineHost.Errors, e => e.StackTrace.Contains("Input_Relay") || e.StackTrace.Contains("Nav_Menu")); }

	static void Frame(string key = null) { if (key != null) EngineHost.Key(key); EngineHost.Step(); }

	[Fact]
	public void J08_Keyboard_DefaultBindingsBecomePlayerZeroInput()
	{
		LoadLevel();
		Assert.Equal((int)KeyCode.D, PlayerPrefs.GetInt("key_right_p0"));
		Assert.Equal((int)KeyCode.E, PlayerPrefs.GetInt("key_aspire_p0"));
		Assert.False(PlayerPrefs.HasKey("key_jump_p1"));

		EngineHost.Hold("d", true);
		EngineHost.Hold("z", true);
		Frame();
		Assert.Equal(1f, Input_Relay.horizontal[0]);
		Assert.Equal(2, Input_Relay.jump[0]);
		Frame();
		Assert.Equal(1, Input_Relay.jump[0]);
		EngineHost.Hold("z", false);
		EngineHost.Hold("d", false);
		Frame();
		Assert.Equal(0, Input_Relay.jump[0]);
		Assert.Equal(0f, Input_Relay.horizontal[0]);

		EngineHost.Hold("e", true);                 // the keyboard aspire key
		Frame();
		Assert.True(Input_Relay.aspire[0]);
		EngineHost.Hold("e", false);
		EngineHost.Hold("mouse 1", true);           // parry alone is no aspire out of intuitive mode
		Frame();
		Assert.Equal(2, Input_Relay.parry[0]);
		Assert.False(Input_Relay.aspire[0]);
		EngineHost.Hold("mouse 0", true);           // attack + parry aspire
		Frame();
		Assert.True(Input_Relay.aspire[0]);
		Assert.Equal(1, Input_Relay.parry[0]);
		EngineHost.Hold("a", true);                 // box menu: state change starts its charge
		Frame();
		Assert.True(Input_Relay.box_menu[0]);
		Assert.True(Input_Relay.box_menu_charge[0] > Time.time);

		// A level command gives the relay its fifth slot: the keyboard is still read, slot 0 included.
		game.gameObject.SendMessage("Boos4");
		EngineHost.Hold("d", true);
		Frame();
		Assert.Equal(1f, Input_Relay.horizontal[0]);
		NoRelayErrors();
	}

	// need_update reloads every binding: a rebound key, a pad (buttons 350 + 20 per pad, axes "Xbox{n}x"),
	// and a pad given back to the keyboard.
	[Fact]
	public void J08_NeedUpdate_ReloadsKeysAndPads()
	{
		LoadLevel();
		PlayerPrefs.SetInt("key_jump_p0", (int)KeyCode.Space);
		PlayerPrefs.SetInt("key_aspire_p0", (int)KeyCode.R);
		PlayerPrefs.SetInt("xbox_controler_p1", 2);
		Input_Relay.need_update = true;
		EngineHost.Axis("Xbox2x", -1f);
		Frame();
		Assert.False(Input_Relay.need_update);
		Assert.Equal(KeyCode.Space, Input_Relay.key_jump[0]);
		Assert.Equal(KeyCode.R, Input_Relay.key_aspire[0]);
		Assert.Equal(KeyCode.Joystick2Button0, Input_Relay.key_jump[1]);
		Assert.Equal(KeyCode.Joystick2Button2, Input_Relay.key_attack[1]);
		Assert.Equal(KeyCode.Joystick2Button1, Input_Relay.key_parry[1]);
		Assert.Equal(KeyCode.Joystick2Button3, Input_Relay.key_aspire[1]);
		Assert.Equal(KeyCode.None, Input_Relay.key_box[1]);
		Assert.Equal(-1f, Input_Relay.horizontal[1]);
		Frame("joystick 2 button 0");
		Assert.Equal(2, Input_Relay.jump[1]);
		Frame("z");
		Assert.Equal(0, Input_Relay.jump[0]);

		PlayerPrefs.DeleteKey("xbox_controler_p1");
		Input_Relay.need_update = true;
		Frame();
		Assert.Equal(KeyCode.None, Input_Relay.key_jump[1]);
		Assert.Equal(0f, Input_Relay.horizontal[1]);
	}

	static Touch Finger(int id, float x, float y) { return new Touch { fingerId = id, position = new Vector2(x, y) }; }

	// Touch layout (screen pixels, bottom-left origin): 0 left, 1 right, 3 and 4 the jumps, 2 the drag zone
	// between them up to the top, 5 attack, 6 parry, 7 aspire, 8 the pause handle.
	static readonly Rect[] Pads =
	{
		new Rect(20, 20, 100, 100), new Rect(140, 20, 100, 100), new Rect(0, 0, 0, 0), new Rect(300, 20, 100, 100),
		new Rect(900, 20, 100, 100), new Rect(1040, 20, 100, 100), new Rect(1160, 20, 100, 100),
		new Rect(1160, 140, 100, 100), new Rect(1160, 650, 80, 40),
	};

	void TouchLevel()
	{
		EngineHost.Platform = RuntimePlatform.Android;
		LoadLevel(beforeStart: g =>
		{
			var relay = g.GetComponent<Input_Relay>();
			relay.button = new TouchButton[Pads.Length];
			for (int i = 0; i < Pads.Length; i++)
			{
				var pad = new GameObject("touch_" + i);
				var tex = pad.AddComponent<GUITexture>();
				tex.pixelInset = Pads[i];
				pad.AddComponent<Touch_Effect>();
				relay.button[i] = new TouchButton { guitexture = tex };
			}
			Scenes.BoxMenu(g);
		});
	}

	[Fact]
	public void J08_Touch_ButtonsDragAndPauseSlide()
	{
		TouchLevel();
		Assert.True(Input_Relay.is_touch_control);
		EngineHost.Touches(Finger(1, 70, 70), Finger(2, 350, 70), Finger(3, 1090, 70));
		Frame();
		Assert.Equal(-1f, Input_Relay.horizontal[0]);
		Assert.Equal(2, Input_Relay.jump[0]);
		Assert.Equal(2, Input_Relay.attack[0]);
		Frame();
		Assert.Equal(1, Input_Relay.jump[0]);
		Assert.Equal(1, Input_Relay.attack[0]);
		EngineHost.Touches(Finger(3, 1100, 400));  // the attack finger slid off: still held
		Frame();
		Assert.Equal(1, Input_Relay.attack[0]);
		Assert.Equal(0, Input_Relay.jump[0]);
		Assert.Equal(0f, Input_Relay.horizontal[0]);

		// A drag in the drag zone aims the box; its force is the drag over the screen height, full past 0.4.
		EngineHost.Touches(Finger(4, 600, 300));
		Frame();
		EngineHost.Touches(Finger(4, 600, 300 + 0.3f * Screen.height));
		Frame();
		Assert.True(Input_Relay.box[0]);
		Assert.Equal(0.3f, Input_Relay.box_force, 3);
		Assert.Equal(Vector3.up, Input_Relay.box_direction);
		EngineHost.Touches(Finger(4, 600, 300 + 0.5f * Screen.height));
		Frame();
		Assert.Equal(1f, Input_Relay.box_force);
		EngineHost.Touches();
		Frame();
		Assert.False(Input_Relay.box[0]);

		// Parry pressed, released, then pressed again by another finger.
		EngineHost.Touches(Finger(6, 1210, 70));
		Frame();
		Assert.Equal(2, Input_Relay.parry[0]);
		EngineHost.Touches();
		Frame();
		Assert.Equal(0, Input_Relay.parry[0]);
		EngineHost.Touches(Finger(7, 1210, 70));
		Frame();
		Assert.Equal(2, Input_Relay.parry[0]);
		EngineHost.Touches();
		Frame();

		// The pause handle follows the finger up and opens the pause menu past 60 px.
		EngineHost.Touches(Finger(5, 1200, 655));
		Frame();
		EngineHost.Touches(Finger(5, 1200, 714));
		Frame();
		Assert.Equal(1f, Time.timeScale);
		EngineHost.Touches(Finger(5, 1200, 716));
		Frame();
		Assert.Equal(0f, Time.timeScale);
		Assert.NotNull(GameObject.Find("Pause(Clone)"));
		Assert.False(game.gui_menu.activeSelf);
		Assert.True(game.gui_info.activeSelf);
		NoRelayErrors();
	}

	// A finger that starts on the box menu's zone and is dragged up steps one box per 30 px, as long as it is held.
	[Fact]
	public void J08_Touch_DragFromTheBoxZoneStepsSeveralBoxes()
	{
		TouchLevel();
		Game.boxs = new[] { 1, 1, 1, 1, 1, 1, 1, 1, 1, 1, 1, 1 };
		Game.box_current[0] = 0;
		var menu = Object.FindObjectOfType<Gui_BoxMenu>();
		menu.touch_zone.pixelInset = new Rect(20, 300, 100, 100);
		menu.UpdateBoxMenu();
		Frame();
		EngineHost.Touches(Finger(1, 70, 350));
		Frame();
		EngineHost.Touches(Finger(1, 70, 445));
		for (int f = 0; f < 10; f++) Frame();
		Assert.Equal(9, Game.box_current[0]);
		NoRelayErrors();
	}

	// NGUI touch buttons write player 0's input directly: a press is 2, a release 0; leaving a direction
	// clears it only if it is still that direction.
	[Fact]
	public void J08_NguiButtons_PressAndHover()
	{
		var attack = new GameObject("attack").AddComponent<NGUI_Button_Listener>();
		var left = new GameObject("left").AddComponent<NGUI_Button_Listener>();
		left.button_type = ButtonType.left;
		var right = new GameObject("right").AddComponent<NGUI_Button_Listener>();
		right.button_type = ButtonType.right;
		attack.SendMessage("OnPress", true);
		Assert.Equal(2, Input_Relay.attack[0]);
		attack.SendMessage("OnPress", false);
		Assert.Equal(0, Input_Relay.attack[0]);
		left.SendMessage("OnHover", true);
		Assert.Equal(-1f, Input_Relay.horizontal[0]);
		right.SendMessage("OnHover", true);
		left.SendMessage("OnHover", false);
		Assert.Equal(1f, Input_Relay.horizontal[0]);
		right.SendMessage("OnHover", false);
		Assert.Equal(0f, Input_Relay.horizontal[0]);
	}
}
