/*
 * Plays a clip on a one-shot object and destroys it when the clip ends. Outside battle, objects 40
 * or more units from the main camera are destroyed silently.
 */
using UnityEngine;

[System.Serializable]
public class Sound : MonoBehaviour {

	public virtual void  Play ( AudioClip audio_ ,  float volume ,  float pitch  ){
	
		if((Game.relay&&Game.relay.battle)||Vector3.Distance(transform.position,Camera.main.transform.position)<40){
		    name = audio_.name;
		    gameObject.audio.clip = audio_;
		    gameObject.audio.volume = volume;
		    gameObject.audio.pitch = pitch;
		    gameObject.audio.Play();
	
		    Destroy(gameObject,audio_.length);
		}
		else Destroy(gameObject);
	}
}
