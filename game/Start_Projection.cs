/*
 * Pushes any collider on layer 8 entering the trigger with an impulse of force along this object's
 * forward axis.
 */
using UnityEngine;

[System.Serializable]
public class Start_Projection : MonoBehaviour {
	public float force;
	public virtual void Start () {
		renderer.enabled = false;
	}
	public virtual void  OnTriggerEnter ( Collider collid){
		if (collid.gameObject.layer == 8){			
			collid.rigidbody.AddForce(force * transform.forward, ForceMode.Impulse);
		}
	}
	public virtual void  Main (){}
}
