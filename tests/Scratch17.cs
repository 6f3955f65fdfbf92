using UnityEngine;
using Xunit;
using Xunit.Abstractions;
public class Scratch17 : LevelTest
{
	readonly ITestOutputHelper o; public Scratch17(ITestOutputHelper o) { this.o = o; }
	[Fact]
	public void S()
	{
		Game.uniq = null; Game.search_levels = new float[8];
		LoadLevel(beforeStart: Poulpes.Install);
		PoulpeIA guard = Poulpes.Spawn(Poulpes.Truncheon, 40f);
		guard.team = 2;
		guard.transform.forward = Vector3.right;
		guard.GetComponent<Truncheon_Poulpe>().enabled = false;   // it only holds its guard
		PoulpeIA striker = Poulpes.Spawn(Poulpes.Truncheon, 41.3f);
		Step(3);
		var guard_hit = guard.GetComponent<PoulpeHit>();
		var receiver = guard.GetComponent<Hit_Receiver>();
		guard.state = 1;
		o.WriteLine("bal " + guard_hit.balance + " " + guard.look_side);
		o.WriteLine(receiver.Hit(false, new Vector3(-4f, 0f, 0f), guard.transform.position, striker.gameObject));
		o.WriteLine("bal " + guard_hit.balance + " " + guard.look_side);
		o.WriteLine(receiver.Hit(false, new Vector3(-12f, 0f, 0f), guard.transform.position, striker.gameObject));
		o.WriteLine("bal " + guard_hit.balance + " " + guard.look_side+ " " + guard_hit.resist_point);
		for (int k=0;k<15;k++){ EngineHost.RunFor(0.1f);
		o.WriteLine(Time.time+" g " + guard.transform.position + " ls " + guard.look_side + " imb " + guard_hit.imbalance + " st " + striker.transform.position + " sls " + striker.look_side + " simb " + striker.GetComponent<PoulpeHit>().imbalance+ " bal " + striker.GetComponent<PoulpeHit>().balance + " gtgt " + (guard.current_target? guard.current_target.name : "-") + " fwd " + guard.transform.forward);}
		foreach (var e in EngineHost.Errors) o.WriteLine(e.ToString());
	}
}
