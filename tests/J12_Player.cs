using UnityEngine;
using Xunit;

public class J12_Player : LevelTest
{
	[Fact]
	public void J12_Hero_runs_jumps_punches_dies_and_respawns_at_the_checkpoint()
	{
		LoadLevel();
		Step(30);
		Assert.Empty(EngineHost.Errors);
		Assert.Contains(hero.transform, game.team[hero.team].list);
		// A robox stands in front; a charged punch hurts it and throws it.
		game.AddPlayer(1, hero.transform.position + new Vector3(2.5f, 0f, 0f));
		Step(2);
		var robox = game.players[1].GetComponent<Character_Control>();
		EngineHost.Hold("mouse 0", true);
		Step(20);
		EngineHost.Hold("mouse 0", false);
		Step(10);
		Assert.True(robox.resist_point < robox.max_resist_point && robox.rigidbody.velocity.x > 1f, "punched");
		Assert.InRange(Reach(hero), 1.9f, 2.41f); // the punching hand, held at the robox it hit

		Step(30);
		Assert.InRange(Reach(hero), 0f, 0.6f); // both hands back
		EngineHost.Key("z");
		Step(4);
		Assert.True(hero.rigidbody.velocity.y > 10f, "jump");
		EngineHost.RunFor(3f);
		Assert.Equal(1f, hero.transform.position.y, 2);	// landed back on the ground, standing still
		Assert.Equal(Vector3.zero, hero.rigidbody.velocity);
		EngineHost.Hold("d", true);
		Step(15);
		EngineHost.Hold("d", false);
		Assert.True(hero.rigidbody.velocity.x > 5f && hero.look_side == 1, "run right");

		game.CheckPoint(new Vector3(-3f, 1f, 0f));
		hero.Hurt(100f);
		Step();
		Assert.False(hero.is_alive);
		Assert.Equal(new Vector3(-3f, 1f, 0f), hero.transform.position);
		EngineHost.RunFor(6f);
		Assert.True(hero.is_alive);
		Assert.Equal(hero.max_resist_point, hero.resist_point);
		Assert.Empty(EngineHost.Errors);
	}

	static float Reach(Character_Control cc)
	{
		float reach = 0f;
		foreach (Ik_v2 ik in cc.ik) reach = Mathf.Max(reach, Vector3.Distance(ik.transform.position, ik.shoulder.position));
		return reach;
	}

	static string HitFrom(Character_Control cc, float x) { return cc.GetComponent<Hit_Receiver>().Hit(false, new Vector3(x, 0f, 0f), cc.transform.position, cc.gameObject); }

	[Fact]
	public void J12_Parry_after_a_punch_blocks_a_blow_from_the_front_a_blow_from_behind_hurts_a_wall_jumps_back()
	{
		LoadLevel();
		Step(30);
		EngineHost.Key("mouse 0");
		Step(8);
		Assert.Equal("active_parry", HitFrom(hero, -20f));
		Assert.Equal(hero.max_resist_point, hero.resist_point);
		EngineHost.RunFor(1f);
		Assert.Equal("hit", HitFrom(hero, 20f));
		Assert.Equal(hero.max_resist_point - 1f, hero.resist_point, 3);

		// Knocked off balance through its Hit_Receiver (bombs, turrets, the robox wind).
		EngineHost.RunFor(2f);
		hero.StartCoroutine(hero.GetComponent<Hit_Receiver>().Imbalance(40f));
		Step(2);
		Assert.True(hero.imbalance);

		// In the air against a wall in front: the jump pushes away from it.
		EngineHost.RunFor(3f);
		var wall = new GameObject("wall");
		wall.AddComponent<BoxCollider>().size = new Vector3(1f, 20f, 4f);
		hero.transform.position = new Vector3(0f, 6f, 0f);
		hero.rigidbody.velocity = Vector3.zero;
		wall.transform.position = new Vector3(1.5f, 6f, 0f);
		Step(15);	// past the 0.2 s after leaving the ground in which a jump is still a ground jump
		EngineHost.Key("z");
		Step(3);
		Assert.True(hero.rigidbody.velocity.x < -3f && hero.rigidbody.velocity.y > 3f && hero.look_side == -1, "wall jump " + hero.rigidbody.velocity);

		// At half its points the damage effect shows, and stays while it is hurt.
		hero.resist_point = hero.max_resist_point * 0.5f;
		Step(2);
		GameObject damages = GameObject.Find("damages(Clone)");
		Assert.True(damages);
		Step(5);
		Assert.True(damages);
		Assert.Empty(EngineHost.Errors);
	}
}
