/*
 * Runs a searchlight sentry that cycles forever. Start stores the light's intensity, blanks the
 * light and laser, then starts On after reload_time. While on, Update can patrol x between
 * min_distance and max_distance, fades the light in, and swaps the look side. It also raycasts
 * down lookat's axis to size the laser and light range. Hitting a Player after the fade starts
 * Detect, which flashes the beam, starts Off and then messages Trigger targets and SendComand. Off
 * restarts On after reload_time.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class Sentinelle : MonoBehaviour {

	public GameObject[] Trigger;
	public SendCmd[] SendComand;
	int i;
	bool is_on;
	public float reload_time = 5;
	float turn_time;
	float search_time;
	float transition_time;
	float light_intencity_defaut;
	public Transform lookat;
	public Light spot_light;

	Vector3 current_focus = new Vector3(0,-1,0);
	
	RaycastHit hit;
	float look_side = 1;
	float laser_off_transition;

	public Animation anime_model;

	public AudioClip[] sound;

	public float rot_force = -1;
	public float move_speed;
	public float max_distance;
	public float min_distance;
	bool neg_direction;

	public virtual IEnumerator Start (){
	
		light_intencity_defaut = spot_light.intensity;
		spot_light.intensity = 0;
		spot_light.gameObject.GetComponent<LineRenderer>().SetPosition(1, new Vector3(0,0,0));

		yield return new WaitForSeconds(reload_time);

		StartCoroutine(On());
	}


	public virtual void  Update (){

		if(is_on){

			if(move_speed>0){

				if(!neg_direction){

				Vector3 position = transform.position;
				position.x += move_speed * Time.deltaTime;
				transform.position = position;

				if(transform.position.x>max_distance) neg_direction = true;
				}
				else{

					Vector3 position = transform.position;
					position.x -= move_speed * Time.deltaTime;
					transform.position = position;
					
					if(transform.position.x<min_distance) neg_direction = false;
				}

			}

			if(transition_time > Time.time){
				// On sets transition_time two seconds ahead, so this value runs from -1 to 1 and
				// Lerp clamps it. The light stays dark for one second, then fades in. For example,
				// 1.5 s after On gives 0.5, half intensity.
				spot_light.intensity = Mathf.Lerp(0,light_intencity_defaut,Time.time-transition_time+1);

				spot_light.renderer.material.SetColor("_TintColor", Color.Lerp(Color.black,Color.red,Time.time-transition_time+1));
			}

			else if(transition_time!=-1){
				// -1 marks the fade as done, and detection waits for it.
				transition_time = -1;
				spot_light.intensity = light_intencity_defaut;
				spot_light.renderer.material.SetColor("_TintColor", Color.red);
			}

			if(turn_time < Time.time){

				turn_time += 2+Random.value;
				look_side *= -1;
				// With rot_force -1, Random.value*-2-1 spans -3 to -1. The Min with -0.05 keeps y
				// pointing down.
				current_focus = new Vector3(look_side,Mathf.Min(-0.05f,Random.value*-2f+rot_force),0);
			}

			// A miss counts as the full 50-unit raycast limit. The laser ends 0.05 past the hit,
			// and the light reaches 1.5 times the distance.
			if(!Physics.Raycast(spot_light.transform.position, lookat.up * -1, out hit,50, Masks.ti[0])) hit.distance = 50;
				spot_light.gameObject.GetComponent<LineRenderer>().SetPosition(1, new Vector3(0,0,hit.distance+0.05f));

				spot_light.range = hit.distance*1.5f;

			// Detect starts Off synchronously, which clears is_on at once, so this fires once per
			// cycle.
			if(transition_time==-1 && hit.collider && hit.collider.tag=="Player") StartCoroutine(Detect());
		}

		// Off has already cleared is_on, so this keeps the laser following hits for its first 0.45
		// s, before it is zeroed at 0.5 s.
		if(laser_off_transition > Time.time){
			if(!Physics.Raycast(spot_light.transform.position, lookat.up * -1, out hit,50,Masks.ti[0])) hit.distance = 50;
			spot_light.gameObject.GetComponent<LineRenderer>().SetPosition(1, new Vector3(0,0,hit.distance+0.05f));
			spot_light.range = hit.distance*1.5f;
		}

		lookat.transform.up = lookat.transform.up + (current_focus - lookat.transform.up) * (Time.deltaTime *-3);

	}

	public virtual IEnumerator On(){

		is_on = true;
		anime_model.Play("open");

		transition_time = Time.time+2;
		turn_time = Time.time +2;
		search_time = Time.time +10;

		(Instantiate(Game.relay.sound_object,transform.position,transform.rotation) as GameObject).GetComponent<Sound>().Play(sound[0],1,1);

		yield return new WaitForSeconds(1);

		audio.Play();
	}

	public virtual IEnumerator Off(){

		is_on = false;

		laser_off_transition = Time.time +0.45f;
		yield return new WaitForSeconds(0.5f);

	
		current_focus = new Vector3(0,-1,0);

		spot_light.intensity = 0;
		spot_light.gameObject.GetComponent<LineRenderer>().SetPosition(1, new Vector3(0,0,0));
		// Undoes the width of 2 that Detect set.
		spot_light.gameObject.GetComponent<LineRenderer>().SetWidth(0.5f,0.5f);

		yield return new WaitForSeconds(0.5f);

		anime_model.Play("close");

		(Instantiate(Game.relay.sound_object,transform.position,transform.rotation) as GameObject).GetComponent<Sound>().Play(sound[1],1,1);

		audio.Stop();

		// After a detection, the sentry rearms one second plus reload_time later.
		yield return new WaitForSeconds(reload_time);

		StartCoroutine(On());
	}

	public virtual IEnumerator Detect(){

		spot_light.intensity = light_intencity_defaut*2;
		spot_light.gameObject.GetComponent<LineRenderer>().SetWidth(2,2);

		// Turns the focus opposite lookat's current up axis.
		current_focus = lookat.transform.up *-1;

		StartCoroutine(Off());

		yield return new WaitForSeconds(1);

		// This runs one second after the flash, while Off is already underway.
		if(Trigger != null)

			for(i=0; i < Trigger.Length; i++) Trigger[i].SendMessage("Trigger",SendMessageOptions.DontRequireReceiver);

		Game.SendCMD(SendComand);
	}

	public virtual void  OnDrawGizmosSelected(){
		Gizmos.DrawLine(lookat.position, lookat.position + current_focus*10);

		Game.DrawCMD(SendComand,transform);

		// Marks the patrol limits. Their x is world space and z is fixed at 0.
		Gizmos.DrawLine(new Vector3(max_distance,transform.position.y+2,0),new Vector3(max_distance,transform.position.y-2,0));

		Gizmos.DrawLine(new Vector3(min_distance,transform.position.y+2,0),new Vector3(min_distance,transform.position.y-2,0));

	}
}
