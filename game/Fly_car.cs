/*
 * Keeps a rigidbody flying at its starting height while it accelerates along x up to speed.
 */
using UnityEngine;

[System.Serializable]
public class Fly_car : MonoBehaviour {
	
	public float acceleration=10f;
	public float speed=5f;
	public float antigrav_force=50;
	public bool start_max_speed=true;
	public float add_y_force=10;
	private float height;
	
	
	public void Start () {
		if(start_max_speed)
			rigidbody.velocity=new Vector3(acceleration,0,0).normalized*speed;
		height=transform.position.y;
		//correction des valeurs suivant le deltatime
		antigrav_force=antigrav_force*(Time.fixedDeltaTime/0.02f);
		add_y_force=add_y_force*(Time.fixedDeltaTime/0.02f);
		acceleration=acceleration*(Time.fixedDeltaTime/0.02f);
	}
	
	public void FixedUpdate () {
		if(transform.position.y<height) {
			Vector3 buffer_3;
			buffer_3=rigidbody.velocity;
			// Below the start height, the upward push grows with the drop plus a constant
			// add_y_force.
			buffer_3.y =rigidbody.velocity.y+(height-transform.position.y)*antigrav_force+add_y_force ;
			rigidbody.velocity=buffer_3;
		}
		// Acceleration stops once the car moves in acceleration's direction at or above speed.
		if((rigidbody.velocity.x*acceleration>=0)&&(Mathf.Abs(rigidbody.velocity.x)>=speed))
			return ;
				
		Vector3 velocity;
		velocity=rigidbody.velocity;
		velocity.x =rigidbody.velocity.x+acceleration ;
		rigidbody.velocity=velocity;
	}
	
	public void Kill () {
		Destroy(gameObject);
	}
	
		public void OnDrawGizmosSelected () {	
	}
}
