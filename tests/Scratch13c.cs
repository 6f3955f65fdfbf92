using UnityEngine;
using Xunit;
using Xunit.Abstractions;

public class Scratch13c : LevelTest
{
	readonly ITestOutputHelper o;
	public Scratch13c(ITestOutputHelper o) { this.o = o; }

	[Fact]
	public void S13_zone()
	{
		GameObject zone = null, fire = null, fire2 = null, boing = null, ball = null, glu = null;
		LoadLevel(beforeStart: g =>
		{
			zone = new GameObject("zone"); zone.AddComponent<MeshRenderer>(); var c = zone.AddComponent<BoxCollider>(); c.isTrigger = true; c.size = new Vector3(1, 1, 1);
			zone.AddComponent<Box_zone>().box_type = 3; zone.transform.position = new Vector3(0, 1, 0);
			fire = Template("firefly"); var sc = fire.AddComponent<SphereCollider>(); sc.isTrigger = true; sc.radius = 0.2f;
			var l = fire.AddComponent<Luciole>(); l.anime_model = Child(fire, "model").AddComponent<Animation>(); l.anime_model.AddClip(new AnimationClip(), "aspire");
			fire.transform.position = new Vector3(0, 1.5f, 0);
			fire.SetActive(true);
			boing = Template("boing"); boing.AddComponent<Rigidbody>().useGravity = false; boing.AddComponent<BoxCollider>();
			var bb = boing.AddComponent<Boing_box>(); bb.reference = Child(boing, "model").transform; bb.sound = new AudioClip();
			boing.transform.position = new Vector3(20, 5, 0); boing.SetActive(true);
			ball = new GameObject("ball"); ball.AddComponent<Rigidbody>().useGravity = false; ball.AddComponent<BoxCollider>(); ball.transform.position = new Vector3(20, 12, 0); ball.rigidbody.velocity = new Vector3(0, -10, 0);
			glu = Template("glu"); glu.AddComponent<Rigidbody>(); glu.AddComponent<BoxCollider>(); var gb = glu.AddComponent<Glu_box_v3>();
			gb.angles = new Transform[4]; for (int i = 0; i < 4; i++) { gb.angles[i] = Child(glu, "angle" + i).transform; gb.angles[i].localPosition = new Vector3(i < 2 ? -0.5f : 0.5f, -0.5f, 0); gb.angles[i].forward = Vector3.down; }
			glu.transform.position = new Vector3(40, 0.8f, 0); glu.SetActive(true);
		});
		EngineHost.Hold("e", true);
		for (int k = 0; k < 30; k++)
		{
			Step(2);
			o.WriteLine($"t={Time.time:F2} hero={hero.transform.position} boxs3={Game.boxs[3]} boxs9={Game.boxs[9]} fire={(fire ? fire.transform.position.ToString() : "gone")} boing={boing.transform.position}/{boing.rigidbody.velocity} ball={ball.rigidbody.velocity} glu={glu.transform.position} spr={GameObject.Find("spr")}");
		}
		foreach (var e in EngineHost.Errors) o.WriteLine("ERR " + e);
	}
}
