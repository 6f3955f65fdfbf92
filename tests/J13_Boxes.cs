/*
 * Box tests. Each loads a level and, inside beforeStart, registers template prefabs and seeds
 * Game.boxs, a 12-entry stock indexed by box type, so these exist when the level starts. Keys and
 * mouse buttons are then driven through EngineHost, and the tests check stock counts, spawned
 * clones and physics state. Holding e aspires, and mouse 2 creates or throws the selected box.
 * Body builds the loose rigidbodies used as matter, targets and projectiles.
 */
using UnityEngine;
using Xunit;

public class J13_Boxes : LevelTest
{
	[Fact]
	public void J13_Box_menu_picks_a_type_and_creating_spends_the_stock_and_spawns_that_box()
	{
		// Both the plain Box and the Boing_Box are registered, so the clone names show which type
		// was spawned.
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
			// The stock holds one box of type 0 and two of type 1, and the first selection entry
			// starts on type 0.
			Scenes.BoxMenu(g);
			Game.boxs = new int[12];
			Game.boxs[0] = 1;
			Game.boxs[1] = 2;
			Game.box_current[0] = 0;
		});
		Step(30);
		EngineHost.Key("a");    // a quick tap steps to the next box
		Step(30);
		Assert.Equal(1, Game.box_current[0]);
		// Holding mouse 2 for 10 frames creates the selected type 1. Its stock drops from 2 to 1
		// and a Boing_Box clone appears, with no plain Box.
		EngineHost.Hold("mouse 2", true);
		Step(10);
		EngineHost.Hold("mouse 2", false);
		Step(3);
		Assert.Equal(1, Game.boxs[1]);
		Assert.NotNull(GameObject.Find("Boing_Box(Clone)"));
		Assert.Null(GameObject.Find("Box(Clone)"));
		Assert.Empty(EngineHost.Errors);
	}
	/// <summary>A free body (rigidbody and box collider) at a point, as the box prefabs hold one.</summary>
	static GameObject Body(string name, Vector3 at, bool gravity = false)
	{
		// Gravity is off by default, so these bodies stay where they are placed until a component
		// moves them.
		var go = new GameObject(name, typeof(Rigidbody), typeof(BoxCollider));
		go.transform.position = at;
		go.rigidbody.useGravity = gravity;
		return go;
	}

	[Fact]
	public void J13_Aspired_matter_becomes_stock_of_its_type_until_the_stock_is_full()
	{
		// Type 1 starts with 4 in stock, and two matters of type 1 lie at x 1.5 and x -1.5.
		LoadLevel(beforeStart: g => { Game.boxs = new int[12]; Game.boxs[1] = 4; });
		GameObject first = Body("matter", new Vector3(1.5f, 1f, 0f)), second = Body("matter", new Vector3(-1.5f, 1f, 0f));
		first.AddComponent<Matter_type>().matter_type = 1;
		second.AddComponent<Matter_type>().matter_type = 1;
		Step(5);
		Assert.Equal(4, Game.boxs[1]);  // nothing without the aspire key
		EngineHost.Hold("e", true);
		// Forty frames of aspiring draw in one matter, taking the stock from 4 to 5, where it is
		// full. The second matter is left with no Move_Transition.
		Step(40);
		Assert.Equal(5, Game.boxs[1]);
		Assert.True(game.TestUniq("#_boing"));  // the codex learns the box
		Assert.False(first);                   // drawn in and gone
		Assert.True(second && !second.GetComponent<Move_Transition>());  // the full stock leaves it
		Assert.Empty(EngineHost.Errors);
	}

	[Fact]
	public void J13_A_box_held_past_its_charge_is_punched_along_the_aim_and_a_tap_only_sets_it_down()
	{
		LoadLevel(beforeStart: g =>
		{
			var rock = Template("Box");
			rock.AddComponent<Rigidbody>();
			rock.AddComponent<BoxCollider>();
			EngineHost.Register("Prefabs/Physics/Box", rock);
			Game.boxs = new int[12];
			// Two plain boxes of type 0 are in stock.
			Game.boxs[0] = 2;
		});
		Step(20);
		// A 40-frame hold is past the charge, so on release the new box is thrown with an x
		// velocity above 5, within 10° of Input_Relay.box_direction.
		EngineHost.Hold("mouse 2", true);
		Step(40);
		EngineHost.Hold("mouse 2", false);
		Step(5);
		GameObject thrown = GameObject.Find("Box(Clone)");
		// Renamed so the later Find for Box(Clone) returns the second box, not this one.
		thrown.name = "thrown";
		Assert.True(thrown.rigidbody.velocity.x > 5f, "thrown");
		Assert.InRange(Vector3.Angle(thrown.rigidbody.velocity, Input_Relay.box_direction), 0f, 10f);
		Step(80);  // the 1.3 s cooldown
		// A 5-frame tap only sets the second box down: its x velocity stays within ±1, and the
		// type-0 stock reaches 0.
		EngineHost.Hold("mouse 2", true);
		Step(5);
		EngineHost.Hold("mouse 2", false);
		Step(5);
		Assert.InRange(GameObject.Find("Box(Clone)").rigidbody.velocity.x, -1f, 1f);
		Assert.Equal(0, Game.boxs[0]);
		Assert.Empty(EngineHost.Errors);
	}

	[Fact]
	public void J13_An_absent_player_holding_attack_makes_the_hero_throw_a_robox_box_from_the_stock()
	{
		// Binding key_attack_p1 to K lets the test hold that player's attack key while the player
		// is absent.
		PlayerPrefs.SetInt("key_attack_p1", (int)KeyCode.K);
		LoadLevel(beforeStart: g =>
		{
			// This is the robox box the hero throws, registered under its physics path, with one
			// of type 6 in stock.
			var wait = Template("Robox_wait_player");
			wait.tag = "robox_wait";
			wait.AddComponent<BoxCollider>();
			wait.AddComponent<Rigidbody>();
			EngineHost.Register("Prefabs/Physics/Robox_wait_player", wait);
			Game.boxs = new int[12];
			Game.boxs[6] = 1;
		});
		EngineHost.Hold("k", true);
		Step(50);
		Assert.Equal(1, Game.boxs[6]);  // under a second of holding: nothing yet
		// After 80 frames in all, the type-6 box is spent and the spawned box lies more than 1
		// unit right of the hero.
		Step(30);
		Assert.Equal(0, Game.boxs[6]);
		Assert.True(GameObject.Find("Robox_wait_player(Clone)").transform.position.x > hero.transform.position.x + 1f);
		Assert.Empty(EngineHost.Errors);
	}

	[Fact]
	public void J13_Box_zone_and_a_firefly_give_boxes_to_the_hero_while_it_aspires()
	{
		LoadLevel(beforeStart: g => Game.boxs = new int[12]);
		// A trigger zone of box type 3 is placed on the hero. A firefly floats half a unit above
		// him with a small trigger sphere and an aspire clip on its model's Animation.
		var zone = new GameObject("Box_zone", typeof(MeshRenderer), typeof(BoxCollider));
		zone.GetComponent<BoxCollider>().isTrigger = true;
		zone.AddComponent<Box_zone>().box_type = 3;
		zone.transform.position = hero.transform.position;
		GameObject firefly = Template("Luciole");
		var sphere = firefly.AddComponent<SphereCollider>();
		sphere.isTrigger = true;
		sphere.radius = 0.2f;
		var luciole = firefly.AddComponent<Luciole>();
		luciole.anime_model = Child(firefly, "model").AddComponent<Animation>();
		luciole.anime_model.AddClip(new AnimationClip(), "aspire");
		firefly.transform.position = hero.transform.position + new Vector3(0f, 0.5f, 0f);
		// The firefly template is activated only after its fields are filled in.
		firefly.SetActive(true);
		Step(20);
		Assert.Equal(0, Game.boxs[3] + Game.boxs[9]);  // nothing without the aspire key
		EngineHost.Hold("e", true);
		Step(60);
		Assert.InRange(Game.boxs[3], 1, 2);  // one box each half second in the zone
		Assert.Equal(20, Game.boxs[9]);      // a firefly fills a fifth of the gauge
		Assert.False(firefly);               // and is gone
		Assert.Empty(EngineHost.Errors);
	}

	[Fact]
	public void J13_Box_behaviours_grow_bounce_carry_stick_pull_and_vanish()
	{
		LoadLevel();
		// Box_creation goes on an object whose target scale is 1.5. It starts small, grows to that
		// scale and then removes itself.
		GameObject grow = new GameObject("Box", typeof(Box_creation));
		grow.transform.localScale = new Vector3(1.5f, 1.5f, 1.5f);
		GameObject boing = Template("Boing_Box");
		boing.AddComponent<Rigidbody>().useGravity = false;
		boing.AddComponent<BoxCollider>();
		var spring = boing.AddComponent<Boing_box>();
		spring.reference = Child(boing, "model").transform;
		spring.sound = new AudioClip();
		// The boing box floats at (20, 5). The ball falls onto it from y 12 at 10 units/s and must
		// rebound.
		boing.transform.position = new Vector3(20f, 5f, 0f);
		boing.SetActive(true);
		GameObject ball = Body("ball", new Vector3(20f, 12f, 0f));
		ball.rigidbody.velocity = new Vector3(0f, -10f, 0f);
		GameObject beast = Body("Beast_box", Vector3.zero, true);
		var beast_box = beast.AddComponent<Beast_Box>();
		beast_box.ropeposition = Child(beast, "rope").transform;
		beast_box.anime_model = Child(beast, "model").AddComponent<Animation>();
		beast_box.anime_model.AddClip(new AnimationClip(), "idle");
		// Placed 3 units above the hero, the beast box becomes his box_grab within 10 frames.
		beast.transform.position = hero.transform.position + new Vector3(0f, 3f, 0f);
		// Imbed goes on two bodies with gravity. stuck starts at y 0.2 and turns kinematic in
		// place. falling starts 3 units up and must stay dynamic and lose its Imbed.
		GameObject stuck = Body("stuck", new Vector3(-30f, 0.2f, 0f), true), falling = Body("falling", new Vector3(-40f, 3f, 0f), true);
		stuck.AddComponent<Imbed>();
		falling.AddComponent<Imbed>();
		GameObject aspi = Template("Aspi_box");
		aspi.AddComponent<Rigidbody>().useGravity = false;
		aspi.AddComponent<BoxCollider>();
		aspi.AddComponent<AspiBox>().model = Child(aspi, "model").transform;
		// The aspi box sits at x 100 with a free body 10 units to its right, which it must pull
		// toward negative x.
		aspi.transform.position = new Vector3(100f, 5f, 0f);
		aspi.SetActive(true);
		GameObject pulled = Body("pulled", new Vector3(110f, 5f, 0f));
		// Scale_Destroy with a 0.5 time scale and AutoKill after 0.5 s: both objects must be gone
		// after 60 frames.
		GameObject shrink = new GameObject("shrink", typeof(Scale_Destroy)), killed = new GameObject("killed", typeof(AutoKill));
		shrink.GetComponent<Scale_Destroy>().start_on = true;
		shrink.GetComponent<Scale_Destroy>().time_scale = 0.5f;
		killed.GetComponent<AutoKill>().auto_kill_in_seconde = 0.5f;
		Step(10);
		Assert.InRange(grow.transform.localScale.x, 0.2f, 1.4f);  // grows from 0.1
		Assert.Same(beast_box, hero.box_grab);                    // the rope near the hero's hands
		Assert.True(stuck.rigidbody.isKinematic && stuck.transform.position.y == 0.2f, "stuck where it spawned");
		Step(50);
		Assert.Equal(1.5f, grow.transform.localScale.y);
		Assert.Null(grow.GetComponent<Box_creation>());
		Assert.True(ball.rigidbody.velocity.y > 0f, "bounced");
		Assert.True(!falling.rigidbody.isKinematic && !falling.GetComponent<Imbed>(), "only a first-frame hit sticks");
		Assert.True(pulled.rigidbody.velocity.x < 0f, "pulled in");
		Assert.False(shrink || killed);
		EngineHost.Platform = RuntimePlatform.Android;   // on a phone it shrinks before it goes
		shrink = new GameObject("shrink", typeof(Scale_Destroy));
		shrink.GetComponent<Scale_Destroy>().start_on = true;
		shrink.GetComponent<Scale_Destroy>().time_scale = 0.5f;
		// Ten frames on Android leave the new shrinking object below scale 1 on x.
		Step(10);
		Assert.True(shrink.transform.localScale.x < 1f, shrink.transform.localScale.ToString());
		Assert.Empty(EngineHost.Errors);
	}
}
