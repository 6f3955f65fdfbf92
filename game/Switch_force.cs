/*
 * Drives a non-kinematic rigidbody up and down its local y axis between 0 and distance at speed.
 * At each end it plays the audio and waits time_delay, or a random fraction of it. Off and On
 * pause or resume it by switching kinematic mode, and while paused or waiting the body is pinned
 * to the end it last reached.
 */
using UnityEngine;

[System.Serializable]
public class Switch_force : MonoBehaviour {
	public float speed;
	public float distance;
	public float time_delay;
	public bool random_delay;
	float delay = -1f;
	bool up = true;
	public bool is_on = true;
	Vector3 vector3buffer;
	Vector3 vector3zero = new Vector3(0f, 0f, 0f);
	public virtual void  Start (){
		if (rigidbody.isKinematic){
			// Bodies already kinematic at start lose this component and never move.
			Destroy(gameObject.GetComponent(typeof(Switch_force)));
		}
	}
	public virtual void  Off (){
		is_on = false;
		rigidbody.isKinematic = true;
	}
	public virtual void  On (){
		is_on = true;
		rigidbody.isKinematic = false;
	}
	public virtual void  FixedUpdate (){
		// delay starts at -1, so motion begins on the first physics step.
		if (is_on && ! (delay >= Time.time)){
			if (up && ! (transform.localPosition.y >= distance)){
				rigidbody.velocity = transform.up * speed;
			}
			else if (up){
				up = false;
				if (audio){
					audio.Play();
				}
				if (random_delay){
					delay = Time.time + time_delay * Random.value;
				}
				else{
					delay = Time.time + time_delay;
				}
			}
			if (! up && ! (transform.localPosition.y <= 0)){
				rigidbody.velocity = transform.up * (speed * -1.0f);
			}
			else if (!up){
				up = true;
				if (audio){
					audio.Play();
				}
				if (random_delay){
					delay = Time.time + time_delay * Random.value;
				}
				else{
					delay = Time.time + time_delay;
				}
			}
			// Clamping also zeroes local x and z, keeping the body on its rail.
			vector3buffer.Set(0f, Mathf.Clamp(transform.localPosition.y, 0f, distance), 0f);
			transform.localPosition = vector3buffer;
			
		}
		else{
			// up false means the top was just reached, so hold at distance; otherwise hold at 0.
			if (!up){
				rigidbody.velocity = vector3zero;
				vector3buffer.Set(0f, distance, 0f);
				transform.localPosition = vector3buffer;
			}
			if (up){
				rigidbody.velocity = vector3zero;
				transform.localPosition = vector3zero;
			}
		}
	}
	public virtual void  Main (){}
}
