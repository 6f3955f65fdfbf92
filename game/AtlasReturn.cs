/*
 * Shows the translated atlas label at font size 21, except in the atlas map or training room
 * scenes or during a battle.
 */
using System;
using UnityEngine;

public class AtlasReturn : MonoBehaviour
{
	void Start()
	{
		if (Application.loadedLevelName != "Atlas map"
			&& Application.loadedLevelName != "salle d'entrainement"
			&& !Game.relay.battle)
		{
			guiText.text = Language_Manager.GetTranslation("{$ATLAS}") ;
			guiText.fontSize = 21;
		}
	}
}
