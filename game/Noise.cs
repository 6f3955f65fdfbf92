using UnityEngine;
using System.Collections;

[System.Serializable]
public class Noise : MonoBehaviour {
	
	public float volume = 1.0f;
	public float suspect;
	public float repeat = -1f;
	public bool is_on = true;
	public bool play_song;
	
	private float fixed_time;
	
	//premiere action en début de load
	public IEnumerator Start (){
		if(is_on){
			yield return new WaitForEndOfFrame();
			MakeNoise();
			// With repeat at zero or below the noise is made only once.
			fixed_time = Time.time + repeat;
		}
	}
	
	//continu la fonction
	public void Update (){
		if(is_on && repeat > 0 && fixed_time < Time.time){
			fixed_time = Time.time + repeat;
			MakeNoise();
		}
	}
	
	//dessine le de la sphere du bruit
	public void OnDrawGizmosSelected () => Gizmos.DrawWireSphere (this.transform.position, 25 * volume);
	
	//trigger pour créer un bruit
	public void MakeNoise (){
		Game.relay.Noise(transform.position, volume, suspect);
		if(play_song)
			this.audio.Play();
	}
	//action play sur une musique
	public void Play (){
		MakeNoise();
	}
}
