using UnityEngine;

[System.Serializable]
public class Fly_Box : MonoBehaviour {
	
	private RaycastHit hit_right;
	private RaycastHit hit_left;
	public float distance=5;
	public float force_=20;
	public float damping=1.5f;
	public float spacing=0.7f;
	
	public void Start () {
		//rotation vers le bas de l'objet
		transform.eulerAngles=new Vector3(0,0,180);
	}
	
	/// <summary>
	/// Hovers on two down rays half a unit either side of centre; each lifts more as the ground
	/// gets closer.
	/// </summary>
	public void FixedUpdate () {
	if(rigidbody.isKinematic==false) {
		// force antigravite en fonction de la distance sur les cotes
		float force;
		force=0;
		
		if (Physics.Raycast(transform.position + new Vector3(0.5f,0,0), Vector3.down,out hit_right, distance,Masks.ti[4])) {
			force=-(hit_right.distance-distance)*force_-(rigidbody.velocity.y*damping);
			// Squared with its sign, so a negative damped value still pulls down.
			force*=Mathf.Abs(force);
			rigidbody.AddForceAtPosition(new Vector3(0,force,0),transform.position + new Vector3(spacing,0,0));
			if(hit_right.rigidbody)
				hit_right.rigidbody.AddForceAtPosition(new Vector3(0,force*-1,0),hit_right.point);
		}
		if (Physics.Raycast(transform.position - new Vector3(0.5f,0,0), Vector3.down,out hit_left, distance,Masks.ti[4])) {
			force=-(hit_left.distance-distance)*force_-(rigidbody.velocity.y*damping);
			force*=Mathf.Abs(force);
			rigidbody.AddForceAtPosition(new Vector3(0,force,0),transform.position - new Vector3(spacing,0,0));
			if(hit_left.rigidbody)
				hit_left.rigidbody.AddForceAtPosition(new Vector3(0,force*-1,0),hit_left.point);
		}
		//force d'attraction a la surface en cas de beosin
		rigidbody.AddForce(new Vector3(Mathf.Clamp(hit_right.distance-hit_left.distance,-1,1)*10,0,0));
		
		float angular;
		// Turns the box back toward the 180 degrees of z set in Start.
		angular=rigidbody.angularVelocity.z+((transform.eulerAngles.z-180)*-0.02f);
		Vector3 vector_angular;
		vector_angular=rigidbody.angularVelocity;
		vector_angular.z =angular ;
		rigidbody.angularVelocity=vector_angular;
	}
	}
}
