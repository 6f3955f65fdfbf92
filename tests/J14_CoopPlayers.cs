/*
 * Co-op join test. Holding player index 1's attack key at a wait box does nothing for the first 2
 * s, then turns the box into robox player 1 with its Follow_P2 label and team entry. A robox left
 * 40 units from the hero for 12 s is removed, and its box goes back into the type-6 stock.
 */
using UnityEngine;
using Xunit;

public class J14_CoopPlayers : LevelTest
{
	[Fact]
	public void J14_Key_at_a_wait_box_adds_a_robox_with_its_label_and_a_far_robox_is_sent_back()
	{
		PlayerPrefs.SetInt("key_attack_p1", (int)KeyCode.K);
		GameObject wait = null;
		LoadLevel(beforeStart: g =>
		{
			wait = new GameObject("Robox_wait_player");
			wait.tag = "robox_wait";
			wait.transform.position = new Vector3(3f, 1f, 0f);
			wait.AddComponent<More_player>();
			GameObject.Find("ground").transform.position = new Vector3(0f, -2.3f, 0f);	// a robox stands on it at the box's rest height, y -0.3
		});
		EngineHost.Hold("k", true);
		Step(30);
		Assert.Null(game.players[1]);   // wait boxes are not claimed in the first 2 s
		EngineHost.RunFor(2f);
		EngineHost.Hold("k", false);
		Step();
		var robox = game.players[1].GetComponent<Character_Control>();
		Assert.False(robox.tod);
		Assert.Equal(1, robox.player);
		Assert.Equal(3f, robox.transform.position.x, 1);
		Assert.False(wait);
		Assert.Same(robox.transform, GameObject.Find("Follow_P2(Clone)").GetComponent<GUI_Follow>().target);
		Assert.Contains(robox.transform, game.team[robox.team].list);

		// The stock is read before the robox is sent away, so its return shows as exactly one
		// more.
		int stock = Game.boxs[6];
		robox.transform.position = hero.transform.position + new Vector3(40f, 0f, 0f);
		EngineHost.RunFor(12f);
		Assert.False(robox);
		Assert.Null(game.players[1]);
		Assert.Equal(stock + 1, Game.boxs[6]);
		Assert.Empty(EngineHost.Errors);
	}
}
