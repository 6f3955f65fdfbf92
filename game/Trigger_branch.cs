/*
 * On Trigger, sends SendComand_if_on when on and every condition passes, else SendComand_if_off. A
 * success can broadcast Trigger through the hierarchy and saves uniq. Once turns the branch off
 * after its first success, so later Triggers only send the off commands. Start destroys the object
 * if uniq is already recorded.
 */
using UnityEngine;

[System.Serializable]
public class Trigger_branch : MonoBehaviour {
	public bool is_on = true;
	public bool Once;
	public GameObject[] condition;
	public SendCmd[] SendComand_if_on;
	public SendCmd[] SendComand_if_off;
	public bool broadcast_trigger;
	bool canTrigger = true;
	public string uniq;
	
	public virtual void  Start (){
		if (renderer){
			renderer.enabled = false;
		}
		if (!string.IsNullOrEmpty(uniq)){
			Game game_local = (Game)GameObject.Find("Ent_Base").GetComponent(typeof(Game));
			if (game_local.TestUniq(uniq)){
				Destroy(gameObject);
			}
		}
	}
	public virtual void  On (){
		is_on = true;
	}
	public virtual void  Off (){
		is_on = false;
	}
	/// <summary>
	/// The guard stops the broadcast from re-entering this method.
	/// </summary>
	public virtual void  Trigger (){
		// The broadcast below reaches this branch too; that Trigger is ignored.
		if (!canTrigger) return;
		if (is_on && Game.ConditionTest(condition)){
			if (Once){
				is_on = false;
			}
			Game.SendCMD(SendComand_if_on);
			if (broadcast_trigger){
				canTrigger = false;
				gameObject.BroadcastMessage("Trigger", SendMessageOptions.DontRequireReceiver);
				canTrigger = true;
			}
			if (!string.IsNullOrEmpty(uniq)){
				Game.relay.SaveUniq(uniq);
			}
		}
		else{
			Game.SendCMD(SendComand_if_off);
		}
	}
	public virtual void  OnDrawGizmosSelected (){
		Game.DrawCMD(SendComand_if_on,transform);
		Game.DrawCMD(SendComand_if_off,transform);
	}
	public virtual void  Kill (){
		Destroy(gameObject);
	}
	public virtual void  Main (){}
}
