using UnityEngine;
using Xunit;

/// <summary>J25: hits and hard collisions wear a breakable down; broken, it frees its parts, plays its effect,
/// sends its commands and keeps its key; a leg tank gives its leg once.</summary>
public class J25_Breakables : LevelTest
{
	Breakable_Object crate, tank;
	Cadeau gift;
	Door_move door;
	GameObject effect;

	void ComposeLevel(Game g)
	{
		door = new GameObject("door").AddComponent<Door_move>();
		effect = Template("crate_dust");
		effect.AddComponent<ParticleEmitter>();
		effect.AddComponent<Effect>();
		EngineHost.MakeAsset(effect);

		crate = new GameObject("crate").AddComponent<Breakable_Object>();
		crate.transform.position = new Vector3(30, 5, 0);
		crate.gameObject.AddComponent<BoxCollider>();
		crate.max_resist_point = 50;
		crate.hit_protection = 10;
		crate.uniq = "#crate_1";
		crate.break_effect = effect;
		crate.break_SendComand = new[] { new SendCmd { target = door.gameObject, comand = "On" } };
		GameObject debris = Template("plank_debris");
		debris.AddComponent<Rigidbody>();
		EngineHost.MakeAsset(debris);
		Child(crate.gameObject, "plank").AddComponent<Part>().part = new[] { debris };

		// The leg tank: closed tank breakable, open tank and its loose lid shown when collected.
		gift = new GameObject("gift").AddComponent<Cadeau>();
		gift.transform.position = new Vector3(40, 5, 0);
		tank = Child(gift.gameObject, "tank_close").AddComponent<Breakable_Object>();
		tank.gameObject.AddComponent<BoxCollider>();
		tank.max_resist_point = 10;
		tank.break_trigger = new[] { gift.gameObject };
		gift.tank_close = tank.gameObject;
		gift.tank_open = Child(gift.gameObject, "tank_open");
		gift.tank_open.SetActive(false);
		gift.tank_phys = Child(gift.gameObject, "lid").AddComponent<Rigidbody>();
		gift.tank_phys.gameObject.SetActive(false);
		gift.effect = Child(gift.gameObject, "sparks").AddComponent<ParticleSystem>();
	}

	[Fact]
	public void J25_HitsWearCrateDown_BrokenItFreesPartsPlaysEffectSendsAndSaves_TankGivesLegOnce()
	{
		Game.uniq = null;
		Game.cadeaux = 0;
		LoadLevel(beforeStart: ComposeLevel);
		var receiver = crate.GetComponent<Hit_Receiver>();

		Assert.Equal("hit", receiver.Hit(false, new Vector3(30, 0, 0), crate.transform.position, hero.gameObject));
		Step(2);
		Assert.True(crate);                                   // 50 - (30 - 10) = 30 left
		receiver.Hit(false, new Vector3(0, 35, 0), crate.transform.position, hero.gameObject);
		Step(2);
		Assert.True(crate);                                   // 5 left
		receiver.Hit(false, new Vector3(20, 0, 0), crate.transform.position, hero.gameObject);
		Step(3);
		Assert.False(crate);
		var plank = GameObject.Find("plank_debris(Clone)");   // the plank's part, thrown by the last hit
		Assert.Equal(20f, plank.rigidbody.velocity.x);
		var dust = GameObject.Find("crate_dust(Clone)");
		Assert.True(dust.particleEmitter.emit);
		Assert.True(game.TestUniq("#crate_1"));
		EngineHost.RunFor(0.6f);
		Assert.Equal(2f, door.transform.position.x, 3);     // its break command opened the door

		tank.GetComponent<Hit_Receiver>().Hit(false, new Vector3(0, 0, 15), tank.transform.position, hero.gameObject);
		Step(3);
		Assert.Equal(1, Game.cadeaux);
		Assert.True(gift.tank_open.activeSelf);
		Assert.True(gift.tank_phys.gameObject.activeSelf);

		Application.LoadLevel(Application.loadedLevel);      // next start: crate stays broken, tank stays open
		Step(3);
		Assert.False(crate);
		Assert.False(gift.tank_close.activeSelf);
		Assert.True(gift.tank_open.activeSelf);
		Assert.Equal(1, Game.cadeaux);
		Assert.Empty(EngineHost.Errors);
	}

	[Fact]
	public void J25_HardCollisionsHurtByHardnessAndMass_OnlyTheExcessCounts()
	{
		Game.uniq = null;
		LoadLevel(beforeStart: ComposeLevel);
		crate.collisions_protection = 2;
		GameObject Rock(float mass, float hardness, float speed)
		{
			var rock = new GameObject("rock");
			rock.AddComponent<BoxCollider>();
			rock.AddComponent<Hardness>().hardness = hardness;
			var body = rock.AddComponent<Rigidbody>();
			body.mass = mass;
			body.useGravity = false;
			body.velocity = new Vector3(speed, 0, 0);
			rock.transform.position = crate.transform.position - new Vector3(1.05f, 0, 0);
			return rock;
		}
		Rock(0.5f, 10, 20);                                   // light body: 20 * 0.5, hardness ignored: 3 over, under hit_protection
		Rock(2, 1, 6);                                        // 6 < 5 + 2: ignored
		Step(4);
		Assert.True(crate);
		Rock(2, 4, 20);                                       // 80: 73 over, past what is left
		Step(4);
		Assert.False(crate);
	}
}
