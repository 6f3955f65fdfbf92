/*
 * Counts down timer seconds, then broadcasts Trigger to this hierarchy, saves uniq through
 * Game.relay and sends SendComand. It repeats unless once is set. guitext shows the whole seconds
 * left, and " -" once finished. A uniq already saved destroys the object at start.
 */
using UnityEngine;

[System.Serializable]
public class Trigger_Timer : MonoBehaviour {
	public float timer = 3;
	public float random;
	public bool once;
	public bool is_on = true;
	public SendCmd[] SendComand;
	public bool broadcast_trigger = true;
	float current_time;
	public string uniq;
	public TextMesh guitext;
	
	public virtual void  Start (){
		current_time = Time.time + timer;
		if (renderer){
			renderer.enabled = false;
		}
		if (!string.IsNullOrEmpty(uniq) && Game.relay.TestUniq(uniq)){
			Destroy(gameObject);
		}
	}
	public virtual void  Update (){
		if (is_on && current_time < Time.time){
			if (once){
				is_on = false;
				if (guitext){
					guitext.text = " -";
				}
			}
			else{
				// The next firing comes after timer plus 0 to random seconds.
				current_time = Time.time + timer + Random.value * random;
			}
			if (broadcast_trigger){
				gameObject.BroadcastMessage("Trigger", SendMessageOptions.DontRequireReceiver);
			}
			if (!string.IsNullOrEmpty(uniq)){
				Game.relay.SaveUniq(uniq);
			}
			Game.SendCMD(SendComand);
		}
		else if (is_on && guitext && current_time > Time.time){
			// The cast truncates, so 2.7 seconds left shows "2".
			int gui_int = (int)(current_time - Time.time);
			guitext.text = gui_int.ToString();
		}
	}
	public virtual void  On (){
		current_time = Time.time + (timer + Random.value * random);
		is_on = true;
	}
	public virtual void  Off (){
		is_on = false;
	}
	/// <summary>
	/// Empty, so the broadcast from Update reaching this component does nothing.
	/// </summary>
	public virtual void  Trigger (){}
	public virtual void  OnDrawGizmosSelected (){
		Game.DrawCMD(SendComand,transform);
	}
	public virtual void  Kill (){
		Destroy(gameObject);
	}
	public virtual void  Main (){}
}
