/*
 * At the end of the first frame, destroys the object when Game.battle_mode differs from
 * battle_mode, or when it matches and must_be is false.
 */
using System;
using UnityEngine;
using System.Collections;


public class Battle_Object : MonoBehaviour 
{
	public bool must_be = true;
	public BattleMode battle_mode;

	public IEnumerator Start () 
	{
		yield return new WaitForEndOfFrame();
		if ((must_be && Game.battle_mode != battle_mode) 
			|| (!must_be && Game.battle_mode == battle_mode))
			Destroy(gameObject);
	}
}
