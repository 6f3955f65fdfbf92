using UnityEngine;
using Xunit;
using Xunit.Abstractions;

public class Scratch13d : LevelTest
{
	readonly ITestOutputHelper o;
	public Scratch13d(ITestOutputHelper o) { this.o = o; }

	[Fact]
	public void S13_robox()
	{
		PlayerPrefs.SetInt("key_aspire_p1", (int)KeyCode.K);
		GameObject matter = null;
		LoadLevel(beforeStart: g =>
		{
			var rock = Template("Box");
			rock.AddComponent<Rigidbody>();
			rock.AddComponent<BoxCollider>();
			EngineHost.Register("Prefabs/Physics/Box", rock);
			matter = new GameObject("matter");
			matter.AddComponent<Rigidbody>().useGravity = false;
			matter.AddComponent<BoxCollider>();
			matter.AddComponent<Matter_type>().matter_type = 0;
			matter.transform.position = new Vector3(11.5f, 1f, 0f);
		});
		game.AddPlayer(1, new Vector3(10, 1, 0));
		Step(5);
		var robox = game.players[1].GetComponent<Character_Control>();
		EngineHost.Hold("k", true);
		for (int k = 0; k < 8; k++) { Step(10); o.WriteLine($"t={Time.time:F2} rb={Game.robox_box[1]} cur0={Game.box_current[0]} matter={(matter?"y":"n")} robox={robox.transform.position} box={GameObject.Find("Box(Clone)")}"); }
		EngineHost.Hold("k", false);
		for (int k = 0; k < 8; k++) { Step(5); var b = GameObject.Find("Box(Clone)"); o.WriteLine($"t={Time.time:F2} rb={Game.robox_box[1]} box={(b ? b.transform.position + " v=" + b.rigidbody.velocity : "none")}"); }
		foreach (var e in EngineHost.Errors) o.WriteLine("ERR " + e);
	}
}
