using UnityEngine;
using Xunit;

/// <summary>J24: moving scenery moves by its settings, answers On/Off/Trigger and sends its commands.</summary>
public class J24_MovingScenery : EngineTest
{
	static Door_move Door(string name)
	{
		var door = new GameObject(name).AddComponent<Door_move>();
		door.direction_move = new Vector3(2, 0, 0);
		door.distance = 2;
		return door;
	}

	static linear_path_info Waypoint(Vector3 at, params SendCmd[] cmd)
	{
		var p = new GameObject("wp").AddComponent<linear_path_info>();
		p.transform.position = at;
		p.SendComand = cmd;
		return p;
	}

	[Fact]
	public void J24_PathCarriesPlatformAndOpensDoorAtWaypoint_DoorAnswersItsMessages()
	{
		Door_move door = Door("door");
		var lift = new GameObject("lift").AddComponent<linear_path>();
		lift.paths = new[] {
			Waypoint(Vector3.zero),
			Waypoint(new Vector3(4, 0, 0), new SendCmd { target = door.gameObject, comand = "On" }),
			Waypoint(new Vector3(4, 4, 0)) };

		EngineHost.RunFor(0.5f);
		Assert.InRange(lift.transform.position.x, 1.8f, 2.2f);
		Assert.Equal(0f, door.transform.position.x);

		EngineHost.RunFor(1.2f);                       // second waypoint passed: its command opened the door
		Assert.Contains("send : On to door", log);
		Assert.Equal(2f, door.transform.position.x, 3);
		Assert.InRange(lift.transform.position.y, 1f, 3.5f);

		EngineHost.RunFor(0.6f);                       // last waypoint: the path stops there
		Assert.False(lift.is_on);
		Assert.InRange(lift.transform.position.y, 3.8f, 4.1f);

		door.gameObject.SendMessage("Trigger");        // reverses: back to where it was placed
		EngineHost.RunFor(0.6f);
		Assert.Equal(0f, door.transform.position.x, 3);

		var single = new GameObject("single").AddComponent<linear_path>();   // one waypoint: it goes there and stays
		single.paths = new[] { Waypoint(new Vector3(-3, 0, 0)) };
		EngineHost.RunFor(0.5f);
		Assert.Equal(-3f, single.transform.position.x, 1);
		Assert.Empty(EngineHost.Errors);
	}

	[Fact]
	public void J24_MoveLoopsOnItsTimeLimitAndSendsOnePerLoop_WithoutLoopItIsRemoved()
	{
		Door_move door = Door("door");
		var belt = new GameObject("belt").AddComponent<Move>();
		belt.speed = new Vector3(10, 0, 0);
		belt.time_max = 1;
		belt.loop = true;
		belt.SendComand = new[] { new SendCmd { target = door.gameObject, comand = "Trigger" } };

		EngineHost.RunFor(1.6f);                       // looped once at ~1.05 s, travelled ~0.5 s since
		Assert.Single(log.FindAll(l => l == "send : Trigger to door"));
		Assert.InRange(belt.transform.position.x, 3f, 7f);

		var shot = new GameObject("shot").AddComponent<Move>();
		shot.distance = 3;                             // default speed (0, 0, 10): past 3 units it is gone
		EngineHost.RunFor(0.5f);
		Assert.False(shot);
	}
}
