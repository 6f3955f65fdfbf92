using UnityEngine;
using Xunit;

/// <summary>J17: a poulpe sees a foe in its cone, alerts its allies, fires; hits wear its balance and resistance
/// down; at zero it dies, keeps its uniq key and raises the search level.</summary>
public class J17_EnemyAI : LevelTest
{
	PoulpeIA Load(string path, float at)
	{
		Game.uniq = null;
		Game.search_levels = new float[8];
		LoadLevel(beforeStart: Poulpes.Install);
		PoulpeIA ia = Poulpes.Spawn(path, at);
		ia.uniq = "#poulpe_1";
		return ia;
	}

	[Fact]
	public void J17_GunPoulpe_SeesAlertsFires_IsHitOffBalance_DiesSavesAndRewards()
	{
		PoulpeIA gun = Load(Poulpes.Gun, 8f);
		PoulpeIA ally = Poulpes.Spawn(Poulpes.Gun, 16f);
		ally.transform.forward = Vector3.right;             // looks away: it only learns from the warning
		EngineHost.RunFor(1.2f);
		Assert.Empty(EngineHost.Errors);
		Assert.Equal(hero.transform, gun.current_target);
		Assert.Equal(1f, gun.state);
		Assert.Equal(1f, ally.state);                       // warned, it turned and found the hero too
		Assert.Equal(hero.transform, ally.current_target);
		float life = hero.resist_point;
		EngineHost.RunFor(4f);
		Assert.True(hero.resist_point < life, "laser hit the hero");

		var hit = gun.GetComponent<PoulpeHit>();
		var receiver = gun.GetComponent<Hit_Receiver>();
		Assert.Equal(10f, hit.resist_point);
		Assert.Equal("hit", receiver.Hit(false, new Vector3(-6f, 0f, 0f), gun.transform.position, hero.gameObject));
		Assert.Equal(10f - 6f * 0.3f, hit.resist_point, 3);    // on its feet it takes a third
		Step();
		Assert.True(hit.imbalance);
		receiver.Hit(false, new Vector3(-10f, 0f, 0f), gun.transform.position, hero.gameObject);
		Step(2);
		Assert.False(hit.isalive);
		Assert.True(game.TestUniq("#poulpe_1"));
		Assert.True(Game.search_level > 0f);
		Assert.Equal(14, gun.gameObject.layer);
		EngineHost.RunFor(7f);
		Assert.False(gun);
		Assert.Empty(EngineHost.Errors);
	}

	[Fact]
	public void J17_SightNeedsConeAndClearLine_GuardParriesTheFront_AParryRecoilsTheStriker_SavedPoulpeStaysDead()
	{
		PoulpeIA back = Load(Poulpes.Gun, 8f);
		back.transform.forward = Vector3.right;              // the hero is behind it
		PoulpeIA walled = Poulpes.Spawn(Poulpes.Gun, -8f);
		walled.transform.forward = Vector3.right;
		var wall = new GameObject("wall");
		wall.AddComponent<BoxCollider>().size = new Vector3(1f, 10f, 4f);
		wall.transform.position = new Vector3(-4f, 2f, 0f);
		var noise = new GameObject("noise").AddComponent<Noise>();   // a noise source switched off stays silent
		noise.transform.position = back.transform.position;
		noise.is_on = false;
		noise.repeat = 0.5f;
		noise.suspect = 0.5f;
		EngineHost.RunFor(1.2f);
		Assert.Null(back.current_target);
		Assert.Null(walled.current_target);
		Assert.Equal(0f, back.state);

		// A guard of team 2 faces a truncheon poulpe. Alert, it parries blows from the front: the striker's blow,
		// parried, throws the striker back off balance.
		PoulpeIA guard = Poulpes.Spawn(Poulpes.Truncheon, 40f);
		guard.team = 2;
		guard.transform.forward = Vector3.right;
		guard.GetComponent<Truncheon_Poulpe>().enabled = false;   // it only holds its guard
		PoulpeIA striker = Poulpes.Spawn(Poulpes.Truncheon, 41.3f);
		striker.GetComponent<Truncheon_Poulpe>().mask = 3;        // its blows reach enemies too (Masks.ti[3]: all)
		Step(2);
		var striker_hit = striker.GetComponent<PoulpeHit>();
		for (int i = 0; i < 300 && !striker_hit.imbalance; i++) Step();
		Assert.True(striker_hit.imbalance, "recoiled off balance");
		Assert.True(striker.rigidbody.velocity.x > 1f);
		var guard_hit = guard.GetComponent<PoulpeHit>();
		Assert.Equal(10f, guard_hit.resist_point);

		// Beyond parry_resist a parried blow costs balance; past its balance the guard breaks, without damage.
		// From behind, a blow hurts.
		var receiver = guard.GetComponent<Hit_Receiver>();
		Assert.Equal("active_parry", receiver.Hit(false, new Vector3(-4f, 0f, 0f), guard.transform.position, striker.gameObject));
		Assert.Equal("hit", receiver.Hit(false, new Vector3(-12f, 0f, 0f), guard.transform.position, striker.gameObject));
		Assert.Equal(10f, guard_hit.resist_point);
		Step();
		Assert.True(guard_hit.imbalance);
		EngineHost.RunFor(1.5f);
		Assert.False(guard_hit.imbalance);
		Assert.Equal("hit", receiver.Hit(false, new Vector3(4f, 0f, 0f), guard.transform.position, striker.gameObject));
		Assert.Equal(10f - 4f * 0.3f, guard_hit.resist_point, 3);

		// Killed once (its uniq key saved), a poulpe removes itself as it starts.
		game.SaveUniq("#poulpe_2");
		PoulpeIA again = Poulpes.Spawn(Poulpes.Gun, 8f);
		again.uniq = "#poulpe_2";
		Step(2);
		Assert.False(again);
		Assert.Empty(EngineHost.Errors);
	}

	[Fact]
	public void J17_CanonPoulpeBombsBlastTheHeroOffBalance_ShieldUpWhileOnItsFeet_JetpackRisesOverItsTarget()
	{
		PoulpeIA canon = Load(Poulpes.Canon, 6f);
		PoulpeIA jet = Poulpes.Spawn(Poulpes.Jetpack, -6f);
		jet.transform.forward = Vector3.right;
		Step(2);
		Assert.True(canon.GetComponent<Canon_Poulpe>().shield_collid.enabled);
		float life = hero.resist_point;
		bool blasted = false;
		for (int i = 0; i < 400 && !blasted; i++) { Step(); blasted = hero.imbalance; }
		Assert.True(blasted, "bomb blast");
		Assert.True(hero.resist_point < life);
		Assert.True(jet.transform.position.y > 3f, "jetpack rose: " + jet.transform.position);
		canon.StartCoroutine(canon.GetComponent<Hit_Receiver>().Imbalance(10f));
		Step(2);
		Assert.False(canon.GetComponent<Canon_Poulpe>().shield_collid.enabled);
		Assert.Empty(EngineHost.Errors);
	}
}
