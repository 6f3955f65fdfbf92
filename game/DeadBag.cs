/*
 * Living figure that chatters at random. Any trigger contact kills it with blood, a cut animation,
 * a death line and a sound, and Trigger revives it.
 */
using UnityEngine;

[System.Serializable]
public class DeadBag : MonoBehaviour {

	public GameObject dialog_pack;
	private Dialog dialog;
	public ParticleSystem blood_effect;
	public Animation anime_model;

	public bool is_alive=true;

	public AudioClip sound;

	private float fixed_time;


	public virtual void Start () {
		
			
		
		dialog=(Dialog)gameObject.AddComponent(typeof(Dialog));
		
		

		if (dialog_pack){

		dialog_pack = (GameObject)Instantiate(dialog_pack);
		// The copy is made a child because Dialog_Pack plays its text through the Dialog on its
		// parent, the one added above.
		dialog_pack.transform.parent = transform;
		dialog_pack.transform.position = transform.position;
		}



	}

	public virtual void Update () {

		if (is_alive)
		if (Time.time >= fixed_time)
		{

		// Checks come 0 to 3 seconds apart, and each one plays list 0 with 70% odds.
		fixed_time = Time.time+Random.value*3;	



		if (dialog_pack){
		
		if (Random.value > 0.3f) ((Dialog_Pack)dialog_pack.GetComponent(typeof(Dialog_Pack))).PlayList(0);
			
		}
		
	}


	}

	public virtual void OnTriggerEnter ( Collider collid ) {

		

		if (is_alive == true)
		{


			is_alive = false;

			if (blood_effect) blood_effect.Play();

			anime_model.Play("cut");




			dialog.Stop();
			if (dialog_pack){
				
			((Dialog_Pack)dialog_pack.GetComponent(typeof(Dialog_Pack))).PlayList(1);

			}

			// The sound is spawned only within 30 units of the main camera, with a last argument
			// between 0.8 and 1.2.
			if (Vector3.Distance(Camera.main.transform.position, transform.position) < 30)
			((Sound)((GameObject)Instantiate(Game.relay.sound_object,transform.position, transform.rotation)).GetComponent(typeof(Sound))).Play(sound,1,0.8f+Random.value*0.4f);


		}

	}

	public virtual void Trigger () {


		if (is_alive == false) {

			is_alive=true;

			anime_model.Play("idle");

			if (blood_effect) blood_effect.Stop(); 


			dialog.Stop();

		}

	}
}
