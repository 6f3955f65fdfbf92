/*
 * Opens the codex on a preset trophy and category once something has stayed inside this trigger
 * long enough, then switches itself off. Each physics-step call while an object is inside adds
 * fixedDeltaTime to current_time. Once current_time passes time_max, it sends SendComand, waits
 * delay, writes the Codex selection statics and asks nav_menu to show the codex. The static
 * group_help flags let the first trigger of a group to fire switch off the rest of that group.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class Trigger_codex_help : MonoBehaviour {

	public int group=-1; // to disable while in same group
	/// <summary>
	/// One flag per group index from 0 to 2, shared by every instance; a group of -1 or 3 and above
	/// is never read or set.
	/// </summary>
	[System.NonSerialized]
	static public bool[] group_help = new bool[3];

	Nav_Menu nav_menu;

	public SendCmd [] SendComand;
	public float delay; // time before the codex is shown

	//codex temporary settings
	public float codex_scroll_trophy_x;
	public int codex_select_trophy;
	public int codex_select_category;

	public float time_max; //time to trigger
	public float current_time;

	public bool must_move =true; // "time" counting only while moving

	public bool is_on=true; // for scripts actuators

	void Start () {
 nav_menu = Camera.main.GetComponent<Nav_Menu>();
		if (renderer)
			renderer.enabled = false;
	// Each instance replaces the shared array with a new all-false one when it starts, which
	// clears any flags set before then.
	group_help = new bool[3];
	}
	
	IEnumerator OnTriggerStay () {
        if (group != -1 && group < 3)
		if (group_help[group])
		{
            is_on = false;
		}
        // Disabling the collider and clearing is_on before the wait stops later calls from firing
        // a second time during the delay.
        if (is_on && current_time > time_max) {
			collider.enabled = false;
			is_on =false;
			if (group != -1 && group < 3) group_help[group] = true;
			Game.SendCMD (SendComand);
			yield return new WaitForSeconds (delay);
			Codex.scroll_trophy.x = codex_scroll_trophy_x;
			Codex.select_trophy = codex_select_trophy;
			Codex.select_category = codex_select_category;
			nav_menu.Consol ("codex_on");
		} else {
			// Time counts when must_move is off, or when the first player's horizontal speed is
			// above 0.2 in either direction.
			if (! must_move || ! (Mathf.Abs(Game.relay.players[0].rigidbody.velocity.x)<=0.2f))
				current_time +=Time.fixedDeltaTime; 
		}
	}
	
	public void Off () {
		is_on =false;
	}

	public void On (){
		is_on =true;
		current_time =0;
	}
	
	
	void OnDrawGizmosSelected()
	{
		Game.DrawCMD (SendComand, transform);
	}
}
