/*
 * Shows or hides this object's renderer and collider and sets the trigger objects active to match.
 * Trigger flips the state, and with disable_time a hidden object comes back after that delay. Hits
 * passed in through SendHit, or physical collisions, start Trigger when stronger than their resist
 * values. enable holds the current state, read at start from the renderer or else the collider.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public partial class Toggle_Visibility : MonoBehaviour {
	public float disable_time;
	public bool toggle_visibility = true;
	public bool toggle_collider;
	public bool hit_detection;
	public float hit_resist;
	public bool phys_hit_detection;
	public float phys_hit_resist;
	public GameObject[] trigger;
	public bool scale_fade;
	int i;
	Vector3 start_scale;
	float scale_time;
	bool enable;
	public bool start_off;
	Vector3 force;
	
	public virtual void Start() {
		if (hit_detection) {
			// The receiver is pointed back at this component so hits reach SendHit.
			var hit_receiver = gameObject.AddComponent( "Hit_Receiver" ) as Hit_Receiver;
			hit_receiver.root_script = gameObject.GetComponent(typeof(Toggle_Visibility)) as Toggle_Visibility;
		}
		if (renderer)		enable = renderer.enabled;
		else if(collider)	enable = collider.enabled;
		else				Debug.LogError("pas de renderer ni de collider à "+name+" Toggle_Visibility");
		// Taken before start_off, so a later fade still restores the authored scale.
		start_scale = transform.localScale;
		if (start_off)		Off();
	}
	public virtual void Update() {
		if (scale_fade && scale_time > Time.time){
			// The lerp factor runs 0 to 1 over the second after showing: half a second in, the
			// scale is half.
			transform.localScale = Vector3.Lerp(Vector3.zero, start_scale, Time.time - (scale_time - 1));
		}
	}
	public virtual IEnumerator Trigger() {
		// Hidden objects with a disable_time ignore Trigger; they only return through the pending
		// timer or On.
		if (!enable && disable_time == 0) {
			Collid_Trigger(true);
		}
		else if (enable) {
			Collid_Trigger(false);
			if (disable_time > 0) {
				yield return new WaitForSeconds(disable_time);
				Collid_Trigger(true);				
			}
		}
	}
	public virtual void  On (){
		Collid_Trigger(true);
	}
	public virtual void Off (){
		Collid_Trigger(false);
	}
	/// <summary>
	/// Shows or hides as toggle_visibility and toggle_collider say; with scale_fade a shown object
	/// grows back over one second. The trigger objects are set active or not along with it.
	/// </summary>
	public virtual void Collid_Trigger(bool on_off) {
		enable = on_off;
		if (toggle_visibility && renderer)	renderer.enabled = on_off;
		if (toggle_collider && collider)	collider.enabled = on_off;
		if (scale_fade && on_off) {
			transform.localScale = Vector3.zero;
			scale_time = Time.time + 1;
		}
		for (i = 0; i < trigger.Length; i++)
			if (trigger[i])	trigger[i].SetActive(on_off);
	}
	public virtual void  SendHit ( UnityScript.Lang.Array hit_ar ){
		// Element 1 must hold a Vector3; its magnitude is compared with hit_resist.
		force = (Vector3)hit_ar[1];
		if (force.magnitude > hit_resist) StartCoroutine(Trigger());
		// Element 4 is set whether or not the hit was strong enough.
		hit_ar[4] = "hit";
	}
	public virtual void  OnCollisionEnter (Collision collision){
		if (phys_hit_detection){
			if (collision.impactForceSum.magnitude > phys_hit_resist) StartCoroutine(Trigger());
		}
	}
	public virtual void  Main (){}
}
