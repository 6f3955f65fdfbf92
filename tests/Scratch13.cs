using UnityEngine;
using Xunit;
using Xunit.Abstractions;

public class Scratch13 : LevelTest
{
	readonly ITestOutputHelper o;
	public Scratch13(ITestOutputHelper o) { this.o = o; }

	[Fact]
	public void S13_throw()
	{
		LoadLevel(beforeStart: g =>
		{
			var rock = Template("Box");
			rock.AddComponent<Rigidbody>();
			rock.AddComponent<BoxCollider>();
			EngineHost.Register("Prefabs/Physics/Box", rock);
			Game.boxs = new int[12];
			Game.boxs[0] = 2;
		});
		Step(30);
		EngineHost.Hold("mouse 2", true);
		Step(40);
		EngineHost.Hold("mouse 2", false);
		for (int k = 0; k < 10; k++) {
		Step(1);
		var b = GameObject.Find("Box(Clone)");
		o.WriteLine("boxs0=" + Game.boxs[0] + " box " + (b ? b.transform.position + " v=" + b.rigidbody.velocity : "none") + " dir=" + Input_Relay.box_direction);
		}
		foreach (var e in EngineHost.Errors) o.WriteLine("ERR " + e);
	}

	[Fact]
	public void S13_aspire()
	{
		GameObject matter = null;
		LoadLevel(beforeStart: g =>
		{
			matter = new GameObject("matter");
			matter.AddComponent<Rigidbody>().useGravity = false;
			matter.AddComponent<BoxCollider>();
			matter.AddComponent<Matter_type>().matter_type = 1;
			matter.transform.position = new Vector3(1.5f, 1f, 0f);
		});
		o.WriteLine("hero at " + hero.transform.position + " boxs1=" + Game.boxs[1]);
		EngineHost.Hold("e", true);
		Step(20);
		o.WriteLine("boxs1=" + Game.boxs[1] + " hero " + hero.transform.position + " matter " + (matter ? matter.transform.position.ToString() : "gone") + " mt=" + (matter ? (object)matter.GetComponent<Move_Transition>() : null));
		Step(30);
		o.WriteLine("boxs1=" + Game.boxs[1] + " matter " + (matter ? "alive" : "gone"));
		foreach (var e in EngineHost.Errors) o.WriteLine("ERR " + e);
		foreach (var l in log) o.WriteLine("LOG " + l);
	}
}
