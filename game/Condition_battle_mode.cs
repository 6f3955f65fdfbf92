/*
 * Condition check that sets the result true only when Game.battle_mode equals the mode chosen
 * here.
 */
using UnityEngine;

[System.Serializable]
public class Condition_battle_mode : MonoBehaviour {

	private Component condition_relay;
	public BattleMode battle_mode;

	public virtual void ConditionTest ( ConditionResult result  ) {

			


			result.result=false;

		

				if (Game.battle_mode == battle_mode) result.result=true;


			

	}
}
