using UnityEngine;
using Xunit;

// J16: the records table (example's Scenes.Score(), "Prefabs/GUI/GUI_Score", opened by Nav_Menu.Consol("score"))
// and the new-record entry (Scenes.NewScore()), keyed "scr_{type}_{i}" / "scr_nm_{type}_{i}".
public class J16_ScoreTables : EngineTest
{
	Nav_Menu nav;

	public J16_ScoreTables()
	{
		var cam = new GameObject("Main Camera");
		cam.tag = "MainCamera";
		cam.AddComponent<Camera>();
		nav = cam.AddComponent<Nav_Menu>();
	}

	static void Record(string type, int i, string name, float score)
	{
		if (name != null) PlayerPrefs.SetString("scr_nm_" + type + "_" + i, name);
		PlayerPrefs.SetFloat("scr_" + type + "_" + i, score);
	}

	// A slot shows only with both its name and its score; the others keep the placeholder.
	[Fact]
	public void J16_ScoreTable_ShowsTopThreeOfEachType()
	{
		Record("time1", 0, "ABC", 65);
		Record("time1", 1, "DEF", 90);
		Record("time1", 2, null, 120);
		Record("boxball", 2, "GHI", 7);
		EngineHost.Register("Prefabs/GUI/GUI_Score", Scenes.Score());
		Step();
		nav.Consol("score");
		Step(61);
		Assert.Contains("Zone d'abandon\ndes ordures:\n\n1er  ABC : 65\n2eme DEF : 90\n3eme --- : ----\n", EngineHost.Drawn);
		Assert.Contains("BoxBall:\n\n\n1er  --- : ----\n2eme --- : ----\n3eme GHI : 7\n", EngineHost.Drawn);
		Rect back = EngineHost.RectOf("Retour");
		EngineHost.Click(back.center.x, back.center.y);
		Step(2);
		Assert.Null(GameObject.Find("GUI_Score(Clone)"));
		Assert.Empty(EngineHost.Errors);
	}

	// Player 0's keys (Input_Relay's defaults): right/left pick the letter (wrapping), jump or attack add it,
	// parry erases; the third letter writes the name and score in the new record's place, then a key closes.
	[Fact]
	public void J16_NewScore_TypedNameIsWrittenInItsPlace()
	{
		new GameObject("Ent_Base").AddComponent<Input_Relay>();
		Record("battle", 0, "TOP", 50);
		Record("battle", 1, "OLD", 10);
		GUI_New_Score.current_score_type = 7;
		GUI_New_Score.current_new_score = 1;
		GUI_New_Score.new_score = 42;
		GUI_New_Score.current_player = 0;
		Step();
		Object.Instantiate(EngineHost.MakeAsset(Scenes.NewScore()));
		Step(61);
		Assert.Contains("1er  TOP : 50", EngineHost.Drawn);
		Assert.Contains("2eme A : 42 new!", EngineHost.Drawn);
		Assert.Contains("3eme --- : ----", EngineHost.Drawn);

		foreach (string key in new[] { "d", "z", "q", "mouse 0", "mouse 1", "q", "z", "d", "z" })
		{
			EngineHost.Key(key);
			Step(2);
		}
		Assert.Contains("2eme B-A : 42", EngineHost.Drawn);
		Assert.Equal("B-A", PlayerPrefs.GetString("scr_nm_battle_1"));
		Assert.Equal(42f, PlayerPrefs.GetFloat("scr_battle_1"));
		Assert.Equal("TOP", PlayerPrefs.GetString("scr_nm_battle_0"));
		Assert.NotNull(GameObject.Find("GUI_New_Score(Clone)"));
		EngineHost.Key("x");
		Step(2);
		Assert.Null(GameObject.Find("GUI_New_Score(Clone)"));
		Assert.Empty(EngineHost.Errors);
	}
}
