using System;
using UnityEngine;

/// <summary>
/// The data of one codex entry, on the entry's model. An entry is listed when sav_code is empty or
/// its "#_" key is saved, and when the mode and platform filters allow it.
/// </summary>
[Serializable]
public class codex_info : MonoBehaviour
{
	public string text;				// texte, ou clé de traduction {$CODEXn}
	public bool can_turn;			// le modèle peut être tourné au slider
	public string comand;			// commande de triche envoyée à Nav_Menu.Consol
	public string sav_code;
	public bool test_intuitive_mode;
	public bool intuitive_mode;
	public bool only_ouya;
	public bool only_tactil;
	public bool only_pc;

	/// <summary>
	/// The shown copy of the model translates its text as soon as it is made, so the codex never
	/// draws the key.
	/// </summary>
	public virtual void Awake()
	{
		if (!string.IsNullOrEmpty(text) && text.StartsWith("{$"))
			text = Language_Manager.GetTranslation(text);
	}
}
