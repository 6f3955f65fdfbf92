// The codex prefab ("Prefabs/GUI/Codex", opened by Nav_Menu's "codex_on" command from the pause menu or a help
// trigger) with its entries, and the speech bubble prefabs that Dialog makes, composed in code as the prefabs
// would hold them.
using UnityEngine;

public static partial class Scenes
{
	/// <summary>Registers the codex and the speech bubbles; called from Install.</summary>
	public static void InstallCodex()
	{
		EngineHost.Register("Prefabs/GUI/Codex", Codex());
		foreach (string bubble in new[] { "Phylactery", "Phylactery_no_arrow", "Phylactery_tod" })
			EngineHost.Register("Prefabs/Effects/" + bubble, Phylactery(bubble));
	}

	/// <summary>A codex entry: its model (the object whose name the list shows) with its codex_info.</summary>
	static GameObject Entry(string name, string text, string sav_code = "", string comand = "", bool can_turn = true)
	{
		var go = new GameObject(name);
		go.SetActive(false);
		go.AddComponent<MeshRenderer>();
		var info = go.AddComponent<codex_info>();
		info.text = text;
		info.sav_code = sav_code;
		info.comand = comand;
		info.can_turn = can_turn;
		return EngineHost.MakeAsset(go);
	}

	static Trophy_list_category Category(string name, params GameObject[] entries)
	{
		return new Trophy_list_category { category = name, language_code = "", trophy_list = entries };
	}

	/// <summary>The codex: the camera anchor with the turntable that shows the entry's model, and the categories.
	/// Category 0 is the help that Trigger_codex_help opens: entry 0 moving, 1 fighting, 2 boxes (the pads' text or
	/// the touch text as the controls are).</summary>
	public static GameObject Codex()
	{
		var go = new GameObject("Codex");
		go.SetActive(false);
		var codex = go.AddComponent<Codex>();
		codex.skin = MenuSkin();
		codex.camera_position = new GameObject("camera_position").transform;
		codex.camera_position.parent = go.transform;
		codex.trophy_center = new GameObject("trophy_center").transform;
		codex.trophy_center.parent = codex.camera_position;
		codex.trophy_center.localPosition = new Vector3(1.5f, 0f, 5f);
		GameObject touch_box = Entry("boxes", "{$CODEX74}", "", "", false), pad_box = Entry("boxes", "{$CODEX75}", "", "", false);
		touch_box.GetComponent<codex_info>().only_tactil = true;
		pad_box.GetComponent<codex_info>().only_pc = true;
		codex.trophy_category = new[]
		{
			Category("help", Entry("moving", "{$CODEX77}", "", "", false), Entry("fighting", "{$CODEX76}", "", "", false), touch_box, pad_box),
			Category("box", Entry("rock box", "{$CODEX60}", "rock"), Entry("boing box", "{$CODEX9}", "boing"), Entry("boom box", "{$CODEX12}", "boom")),
			Category("cheat", Entry("infinite rock box", "{$CODEX61}", "C0", "C0"), Entry("infinite boom box", "{$CODEX13}", "C4", "C4"), Entry("invincible", "{$CODEX67}", "Cgod", "Cgod")),
			Category("world", Entry("codex", "{$CODEX18}"), Entry("leg", "{$CODEX30}")),
		};
		return EngineHost.MakeAsset(go);
	}

	/// <summary>A speech bubble: Dialog places it at its speaker and hands it the line.</summary>
	public static GameObject Phylactery(string name)
	{
		var go = new GameObject(name);
		go.SetActive(false);
		go.AddComponent<Phylactery>().skin = MenuSkin();
		return EngineHost.MakeAsset(go);
	}
}
