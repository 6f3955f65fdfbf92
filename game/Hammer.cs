/*
 * Keeps a hinged body swinging like a pendulum by pushing its angular velocity one way and then
 * the other. When it is within 30 units of the main camera, it plays a swing sound at two points
 * of each cycle.
 */
using UnityEngine;

[System.Serializable]
public class Hammer : MonoBehaviour {
	
	public Vector3 force = new Vector3(0, 0, 0.5f);
	public float limit_speed = 3;
	public float degree = 60;
	private Vector3 force2;
	private bool invers = false;
	public AudioClip sound;
	private int left_;
	
	
    public virtual void Start() {
		
		force2 = force;
  } 
	
    public virtual void FixedUpdate() {
		// Once angular speed passes limit_speed, the upper bound turns negative and Mathf.Clamp
		// returns it, so the push brakes instead.
		float addforce = Mathf.Clamp(force2.magnitude,0 , limit_speed - rigidbody.angularVelocity.magnitude);
		

		rigidbody.angularVelocity = rigidbody.angularVelocity + addforce * force2.normalized;
		
		// The push reverses when the up axis comes within degree (60 by default) of -X, and
		// reverses back when it comes within degree of +X.
		if (invers==false && Vector3.Angle(transform.up, new Vector3(-1, 0 ,0)) < degree)
		{
			invers=true;
			force2 = force * -1;
		}
		else if (invers==true && Vector3.Angle(transform.up, new Vector3(1, 0 ,0)) < degree)
		{
			invers=false;
			force2 = force;
		}
		
		if (Vector3.Distance(Camera.main.transform.position, transform.position) < 30)
		{
			// left_ steps from 0 to 3 as up.x rises above -0.5, rises above 0.5, falls under 0.5
			// and falls under -0.5. The sound plays on the first and third of these steps.
			if (left_ == 0)
			if (transform.up.x > -0.5f)
			{
				((Sound)((GameObject) Instantiate(Game.relay.sound_object, transform.position, transform.rotation)).GetComponent(typeof(Sound))).Play(sound, 1 , Mathf.Min(Mathf.Abs(rigidbody.velocity.x * 0.5f)));
				left_=1;
			}
			if (left_ == 1)
			if (transform.up.x > 0.5f)
				left_=2;
			if(left_ == 2)
			if (transform.up.x < 0.5f)
			{
				left_=3;
				((Sound)((GameObject) Instantiate(Game.relay.sound_object, transform.position, transform.rotation)).GetComponent(typeof(Sound))).Play(sound, 1 , Mathf.Min(Mathf.Abs(rigidbody.velocity.x * 0.5f)));
			}
			if (left_ == 3)
			if (transform.up.x < -0.5f)
				left_=0;
		}
    }
	
	public virtual void Main() {}
}
