using System;
using UnityEngine;

/// <summary>
/// Script of the intro cinematic. When it ends (its "suite" chain sends On, a "Return" button
/// sends Trigger, escape is pressed, or end_time runs out) it loads scene_after_cinematic; with
/// suggest_tuto it first offers the tutorial.
/// </summary>
[Serializable]
public class cinematic_script : MonoBehaviour
{
	[NonSerialized]
	public static string scene_after_cinematic = "menu";
	[NonSerialized]
	public static bool suggest_tuto;

	public GUISkin skin;
	public float end_time = -1;	//duree de la cinematique, 0 ou moins : attend la fin de la chaine
	private Nav_Menu nav_menu;
	private bool is_end;
	private string tuto_text;
	private string tuto_but;
	private string play_but;

	public virtual void Start()
	{
		if (Camera.main)
			nav_menu = (Nav_Menu)Camera.main.GetComponent(typeof(Nav_Menu));
		if (end_time > 0)
			Invoke("End", end_time);
	}

	public virtual void Update()
	{
		if (!is_end && Input.GetKeyDown("escape"))
			End();
	}

	public virtual void On()
	{
		End();
	}

	public virtual void Trigger()
	{
		End();
	}

	/// <summary>
	/// Only the first call counts. The offer clears suggest_tuto, so it is made once.
	/// </summary>
	public virtual void End()
	{
		if (!is_end)
		{
			is_end = true;
			if (suggest_tuto)
			{
				tuto_text = Language_Manager.GetTranslation("{$TUTOCINE_A}");
				tuto_but = Language_Manager.GetTranslation("{$TUTOZ}");
				play_but = Language_Manager.GetTranslation("{$CINE}");
			}
			else
				LoadLevel(scene_after_cinematic);
		}
	}

	public virtual void OnGUI()
	{
		if (is_end && suggest_tuto)
		{
			if (skin)
				GUI.skin = skin;
			//proposition du tutoriel, centree sur 800x600
			GUI.BeginGroup(new Rect(Mathf.Max(0, Screen.width - 800) * 0.5f, Mathf.Max(0, Screen.height - 600) * 0.5f, 800, 600));
			GUI.Box(new Rect(150, 150, 500, 200), tuto_text);
			if (GUI.Button(new Rect(150, 370, 240, 60), tuto_but) || (nav_menu && nav_menu.NavControl(new Rect(150, 370, 240, 60), NavControlType.button)))
			{
				suggest_tuto = false;
				tutorial.end_map = scene_after_cinematic;
				LoadLevel("salle d'entrainement");
			}
			else if (GUI.Button(new Rect(410, 370, 240, 60), play_but) || (nav_menu && nav_menu.NavControl(new Rect(410, 370, 240, 60), NavControlType.button)))
			{
				suggest_tuto = false;
				LoadLevel(scene_after_cinematic);
			}
			GUI.EndGroup();
		}
	}

	public virtual void LoadLevel(string level)
	{
		// Through the load screen when the scene has a Nav_Menu.
		if (Nav_Menu.relay)
			Nav_Menu.relay.LoadLevel(level);
		else
			Application.LoadLevel(level);
	}
}
