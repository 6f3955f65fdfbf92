/*
 * Every frequenty seconds, copies the contact state gathered by the trigger callbacks and makes
 * active_object's active state follow it. With invers, it follows the opposite. Freeze is static,
 * so one call blocks changes in every instance for one second.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class Trigger_Activator : MonoBehaviour {
	[HideInInspector]
	public bool contact;
	bool is_contact;
	public GameObject active_object;
	public bool invers;
	public float frequenty = 0.1f;
	[System.NonSerialized]
	public static float freeze_time;
	
	public static void  Freeze (){
		freeze_time = Time.time + 1;
	}
	public virtual void  OnTriggerStay (){
		is_contact = true;
	}
	public virtual void  OnTriggerExit (){
		is_contact = false;
	}
	public virtual void  Start (){
		StartCoroutine(OptiUpdate());
	}
	/// <summary>
	/// Loops for the life of the component, reading is_contact only at each tick.
	/// </summary>
	public virtual IEnumerator OptiUpdate () {
		while (true){
			yield return new WaitForSeconds(frequenty);
			contact = is_contact;
			// Acts only when no freeze is running and, in normal mode, when the object's active
			// state differs from contact.
			if ((invers || active_object.active != contact) && ! (freeze_time >= Time.time)){
				if (invers){
					// Invers mode: contact hides an active object, no contact shows it.
					if (contact && active_object.active == true){
						active_object.SetActive(false);
					}else if (!contact){
						active_object.SetActive(true);
					}
				}
				else{
					if (active_object.active == !contact){
						active_object.SetActive(contact);
					}
				}
			}
		}
	}
	public virtual void  Main (){}
}
