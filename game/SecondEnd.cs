/*
 * Runs an ending sequence driven by messages. AddSecret sets a pending-secret flag and saves a
 * unique marker. While the flag is set, Update calls CodexNews every four seconds, until Secret
 * sends "Continue" to after_secret. Trigger picks a command list by whether Game.cadeaux reaches
 * 100. End saves the game and loads end_scene.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class SecondEnd : MonoBehaviour {

	float fixed_time;
	public GameObject after_secret;
	public SendCmd[] SendComand_if_on;
	public SendCmd[] SendComand_if_off;
	bool wait_end;
	bool wait_secret_read;
	public GameObject energy_loss;
		
	public string end_scene;

	public virtual void  Start (){}

	public virtual void AddSecret(){

		wait_secret_read = true;
		Game.relay.SaveUniq("#_secret");
	}

	public virtual void  Secret (){
	
		if(wait_secret_read){
	
			after_secret.BroadcastMessage("Continue",SendMessageOptions.DontRequireReceiver);
			wait_secret_read = false;
		}
	}

	public virtual void Update (){

		if(wait_secret_read && fixed_time < Time.time){

			fixed_time = Time.time+4;
			Game.relay.CodexNews();
		}
	}

	public virtual IEnumerator Trigger (){
		
		// At 100 or more, the first player gets TodFinal and, seven seconds later, Detach is
		// broadcast down its hierarchy. Below 100, only SendComand_if_off runs.
		if(Game.cadeaux >= 100){

			Game.SendCMD(SendComand_if_on);
			Game.relay.DisableRobox();
			Game.relay.players[0].SendMessage("TodFinal",SendMessageOptions.DontRequireReceiver);
			yield return new WaitForSeconds(7);
		    Game.relay.players[0].BroadcastMessage("Detach",SendMessageOptions.DontRequireReceiver);
		}
		else Game.SendCMD(SendComand_if_off);
	}

	public virtual IEnumerator End (){
	
		// wait_end is never cleared, so repeated End calls save and load only once.
		if(!wait_end){
	
			wait_end  = true;
			Game.relay.SaveGame();
			yield return new WaitForSeconds(4);	
			Application.LoadLevel(end_scene);
		}
	}

	public virtual void TodAlive (){

		if(energy_loss) Instantiate(energy_loss,Vector3.zero,new Quaternion(0,0,0,0));
	}
}
