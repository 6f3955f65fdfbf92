using UnityEngine;
using Xunit;
using Xunit.Abstractions;

public class Scratch13b : LevelTest
{
	readonly ITestOutputHelper o;
	public Scratch13b(ITestOutputHelper o) { this.o = o; }

	[Fact]
	public void S13_behaviours()
	{
		GameObject fly = null, beast = null, zone = null, fire = null, aspi = null, pulled = null, grow = null, imbed = null, keep = null, bullet = null;
		LoadLevel(beforeStart: g =>
		{
			fly = new GameObject("fly"); fly.AddComponent<Rigidbody>(); fly.AddComponent<BoxCollider>(); fly.AddComponent<Fly_Box>();
			fly.transform.position = new Vector3(-20, 3, 0);
			beast = new GameObject("beast"); beast.AddComponent<Rigidbody>(); beast.AddComponent<BoxCollider>();
			var bb = beast.AddComponent<Beast_Box>(); bb.ropeposition = Child(beast, "rope").transform; bb.constante_force = new Vector3(0, 9.81f, 0);
			bb.anime_model = Child(beast, "model").AddComponent<Animation>(); bb.anime_model.AddClip(new AnimationClip(), "idle");
			beast.transform.position = new Vector3(0.5f, 4f, 0);
			aspi = new GameObject("aspi"); aspi.AddComponent<Rigidbody>().useGravity = false; aspi.AddComponent<BoxCollider>();
			aspi.AddComponent<AspiBox>().model = Child(aspi, "model").transform;
			aspi.transform.position = new Vector3(30, 5, 0);
			pulled = new GameObject("pulled"); pulled.AddComponent<Rigidbody>().useGravity = false; pulled.AddComponent<BoxCollider>();
			pulled.transform.position = new Vector3(40, 5, 0);
			grow = new GameObject("grow"); grow.AddComponent<Box_creation>(); grow.transform.localScale = Vector3.one * 2; grow.transform.position = new Vector3(60, 5, 0);
			imbed = new GameObject("imbed"); imbed.AddComponent<Rigidbody>(); imbed.AddComponent<BoxCollider>(); imbed.AddComponent<Imbed>(); imbed.transform.position = new Vector3(-40, 0.2f, 0);
			keep = new GameObject("keep"); keep.AddComponent<Rigidbody>().useGravity = false; keep.AddComponent<BoxCollider>(); keep.AddComponent<KeepUpRight>(); keep.transform.position = new Vector3(-60, 5, 0); keep.transform.eulerAngles = new Vector3(0,0,40);
			bullet = new GameObject("bullet"); bullet.AddComponent<Rigidbody>().useGravity = false; bullet.AddComponent<Bullet_Mod>(); bullet.rigidbody.velocity = new Vector3(40,0,0); bullet.transform.position = new Vector3(-80, 30, 0);
		});
		for (int k = 0; k < 6; k++)
		{
			Step(10);
			o.WriteLine($"t={Time.time:F2} fly={fly.transform.position} rot={fly.transform.eulerAngles} beast={beast.transform.position} grab={(hero.box_grab ? "yes" : "no")} aspiscale={aspi.transform.Find("model").localScale} pulledv={pulled.rigidbody.velocity} grow={grow.transform.localScale} gc={(grow.GetComponent<Box_creation>()?"y":"n")} imbed={imbed.rigidbody.isKinematic}/{imbed.transform.position} keep={keep.transform.eulerAngles} bullet={bullet.rigidbody.collisionDetectionMode}");
		}
		foreach (var e in EngineHost.Errors) o.WriteLine("ERR " + e);
	}
}
