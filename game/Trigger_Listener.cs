/*
 * Records that some collider stays in the trigger, and which one was seen last. Exit clears
 * contact but leaves contact_collider as it was.
 */
using UnityEngine;
 
[System.Serializable]
public class Trigger_Listener : MonoBehaviour {
	public bool contact;
	public Collider contact_collider;
	public float frequenty = 0.1f;
	bool contact_enabled;
	
	public virtual void  OnTriggerStay ( Collider collid){
		contact = true;
		contact_collider = collid;
	}
	public virtual void  OnTriggerExit (){
		contact = false;
	}
	public virtual void  Main (){}
}
