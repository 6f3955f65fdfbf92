using UnityEngine;
using Xunit;

public class J13_Boxes : LevelTest
{
	static Gui_BoxMenu BoxMenu(Game game)
	{
		var go = new GameObject("Gui_BoxMenu");
		go.SetActive(false);
		var menu = go.AddComponent<Gui_BoxMenu>();
		menu.touch_zone = new GameObject("touch_zone").AddComponent<GUITexture>();
		menu.icon_scale = new[] { 64, 64 };
		menu.ank_position = new[] { new Vector3(0.5f, 0.5f, 0f), new Vector3(0.5f, 0.5f, 0f) };
		menu.first_open_position = menu.current_box_position = menu.prev_box_position = menu.next_box_position = menu.out_prev_box_position = menu.out_next_box_position = menu.position_increment = new Vector2[2];
		menu.icons_fyrefly = new Texture2D[2];
		menu.grow_curve = AnimationCurve.Linear(0f, 0f, 1f, 1f);
		go.SetActive(true);
		game.GetComponent<Input_Relay>().gui_box_menu = menu;
		return menu;
	}

	[Fact]
	public void J13_Box_menu_picks_a_type_and_creating_spends_the_stock_and_spawns_that_box()
	{
		LoadLevel(beforeStart: g =>
		{
			var rock = Template("Box");
			rock.AddComponent<Rigidbody>();
			rock.AddComponent<BoxCollider>();
			var boing = Template("Boing_Box");
			boing.AddComponent<Rigidbody>();
			boing.AddComponent<BoxCollider>();
			boing.AddComponent<Boing_box>().reference = Child(boing, "model").transform;
			EngineHost.Register("Prefabs/Physics/Box", rock);
			EngineHost.Register("Prefabs/Physics/Boing_Box", boing);
			BoxMenu(g);
			Game.boxs = new int[12];
			Game.boxs[0] = 1;
			Game.boxs[1] = 2;
			Game.box_current[0] = 0;
		});
		Step(30);
		EngineHost.Key("a");    // a quick tap steps to the next box
		Step(30);
		Assert.Equal(1, Game.box_current[0]);
		EngineHost.Hold("mouse 2", true);
		Step(10);
		EngineHost.Hold("mouse 2", false);
		Step(3);
		Assert.Equal(1, Game.boxs[1]);
		Assert.NotNull(GameObject.Find("Boing_Box(Clone)"));
		Assert.Null(GameObject.Find("Box(Clone)"));
		Assert.Empty(EngineHost.Errors);
	}
}
