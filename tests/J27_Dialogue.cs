using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>J27: dialogue in a level (tests/Level.cs): a zone the hero stays in speaks its translated line in a bubble
/// (the example's "Prefabs/Effects/Phylactery", Scenes.Phylactery) with its voice, sends its commands, saves its key
/// and chains to its "NextDialog" child; a Random_Dialog speaks its pack's lines in turn on its timer.</summary>
public class J27_Dialogue : LevelTest
{
	GameObject scientist;

	Game Load()
	{
		Game.uniq = new string[0];
		Game.search_levels = new float[8];
		Game.voice_volume = 0.5f;
		return LoadLevel(beforeStart: g =>
		{
			new GameObject("Language_Manager").AddComponent<Language_Manager>();
			Scenes.InstallCodex();
			scientist = new GameObject("scientist", typeof(Dialog), typeof(AudioSource), typeof(Animation));
			scientist.transform.position = new Vector3(30f, 1f, 0f);
			scientist.GetComponent<Animation>().AddClip(new AnimationClip(), "talk");
		});
	}

	static string Line(string code) { return Language_Manager.GetTranslation("{$" + code + "}"); }

	/// <summary>A zone at x=20 (hero's line, voiced, sends "Open" to the door) with its "NextDialog" child (the
	/// scientist's line and animation), as a level holds them.</summary>
	Dialog_zone Zone(GameObject door, string uniq = "dlg_lab")
	{
		var go = new GameObject("Dlg_lab");
		go.transform.position = new Vector3(20f, 1f, 0f);
		go.AddComponent<MeshRenderer>();
		go.AddComponent<BoxCollider>().isTrigger = true;
		go.GetComponent<BoxCollider>().size = new Vector3(4f, 4f, 4f);
		var zone = go.AddComponent<Dialog_zone>();
		zone.language_manager_code = "TUTOB9";
		zone.clip_audio_str_eng = "Voices/tod_lab";
		zone.uniq = uniq;
		zone.SendComand = new[] { new SendCmd { target = door, comand = "Open" } };
		var next = new GameObject("Dlg_lab_2");
		next.transform.parent = go.transform;
		next.transform.localPosition = Vector3.zero;
		next.AddComponent<BoxCollider>().isTrigger = true;
		var child = next.AddComponent<Dialog_zone>();
		child.start_off = true;
		child.language_manager_code = "TUTOB13";
		child.response_source = scientist;
		child.anime = "talk";
		return zone;
	}

	void Enter(Dialog_zone zone)
	{
		hero.transform.position = zone.transform.position;
		Step(3);
	}

	[Fact]
	public void J27_Zone_speaks_its_lines_in_bubbles_with_voice_commands_and_key_then_chains()
	{
		Load();
		var door = new GameObject("door");
		Dialog_zone zone = Zone(door);
		zone.anime = "nod";                    // an animation name on the hero's own line: it is spoken all the same
		Step(3);
		Enter(zone);
		string tod_line = Line("TUTOB9"), scientist_line = Line("TUTOB13");
		Assert.Contains(tod_line, EngineHost.Drawn);
		Assert.True(Vector3.Distance(hero.transform.position + new Vector3(0, 3, 0), GameObject.Find("Phylactery(Clone)").transform.position) < 0.01f);
		Assert.True(hero.audio.isPlaying);
		Assert.Contains("send : Open to door", log);
		Assert.True(game.TestUniq("dlg_lab"));
		Assert.Same(zone.gameObject, game.current_dialog);
		Assert.False(zone.GetComponent<Renderer>().enabled);

		// The scientist answers once the hero's line has had its reading time (0.07 s a character).
		EngineHost.RunFor(Mathf.Max(0.8f, tod_line.Length * 0.07f));
		Assert.Contains(scientist_line, EngineHost.Drawn);
		Assert.True(scientist.GetComponent<Animation>()["talk"].enabled);
		Transform child = game.current_dialog.transform;
		Assert.Null(child.parent);
		Assert.Equal("NextDialog", child.name);
		Assert.False(zone.GetComponent<Collider>().enabled);
		Assert.Empty(EngineHost.Errors);
	}

	[Fact]
	public void J27_Saved_key_removes_zone_and_stopping_the_speaker_breaks_the_chain()
	{
		Load();
		game.SaveUniq("dlg_done");
		Dialog_zone done = Zone(null, "dlg_done");
		Step(2);
		Assert.False(done);

		// Stopped while its line runs (a poulpe's hit sends "Stop"), the zone is removed and the answer never comes.
		Dialog_zone zone = Zone(null);
		Step(3);
		Enter(zone);
		Assert.Contains(Line("TUTOB9"), EngineHost.Drawn);
		hero.SendMessage("Stop");
		EngineHost.RunFor(5f);
		Assert.False(zone);
		Assert.False(GameObject.Find("Phylactery(Clone)"));
		Assert.DoesNotContain(Line("TUTOB13"), EngineHost.Drawn);
		Assert.Empty(EngineHost.Errors);

		// A line left empty is not shown.
		scientist.GetComponent<Dialog>().PlayDialog("");
		Step();
		Assert.False(GameObject.Find("Phylactery(Clone)"));
		Assert.Contains("Warning: Un dialogue est vide", log);
	}

	[Fact]
	public void J27_Random_dialog_speaks_its_pack_in_turn_on_its_timer_unless_a_dialogue_runs()
	{
		Load();
		var pack = new GameObject("pack");
		pack.SetActive(false);
		pack.AddComponent<Dialog_Pack>().dialog_pack = new[]
		{
			new VarDialogPack { title = "idle", dialog_list = new[] { new VarDialog { language_manager_code = "LOADHELP7" }, new VarDialog { language_manager_code = "CODEXHELP" } } },
		};
		EngineHost.MakeAsset(pack);
		var talker = new GameObject("talker");
		talker.transform.position = new Vector3(5f, 1f, 0f);
		var random = talker.AddComponent<Random_Dialog>();
		random.dialog_pack = pack;
		random.play_at_start = false;
		random.add_random_second = 0f;
		Dialog_Pack.last_dialog_int = 0;
		Step(2);
		Assert.DoesNotContain(EngineHost.Drawn, t => t == Line("LOADHELP7") || t == Line("CODEXHELP"));
		EngineHost.RunFor(3.1f);
		Assert.Contains(Line("CODEXHELP"), EngineHost.Drawn);
		EngineHost.RunFor(3.1f);
		Assert.Contains(Line("LOADHELP7"), EngineHost.Drawn);

		// While a main dialogue runs, the pack keeps quiet.
		game.current_dialog = new GameObject("main line");
		EngineHost.RunFor(4f);
		Assert.Equal(2, Dialog_Pack.last_dialog_int);
		Assert.Empty(EngineHost.Errors);
	}
}
