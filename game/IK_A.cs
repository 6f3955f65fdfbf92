/*
 * Poses a two-bone arm toward a free target by bending it with cosine-driven angles. Initialize
 * wraps the bones in new helper transforms and returns the target. Update aims the root at that
 * target and sets both joint angles.
 */
using UnityEngine;

[System.Serializable]
public class IK_A : MonoBehaviour {
	
	private Transform arm_A;
	private Transform arm_B;
	private Transform arm_C;
	
	private Transform target;
	private float max_distance;
	
	private Transform arm_root;
	private Transform arm_A_temp;
	private Transform arm_B_temp;
	
    public virtual Transform Initialize(Transform hand) {
		
	
    arm_C = hand;
	arm_B = arm_C.parent.transform;
	arm_A = arm_B.parent.transform;
	
	// Reach is fixed to the shoulder-to-hand distance measured at setup.
	max_distance = Vector3.Distance(arm_A.position, arm_C.position);
	
	arm_root = new GameObject(base.gameObject.name + "_IK_root").transform;
	arm_root.position = arm_A.position;
	arm_root.parent = arm_A.parent;
	arm_root.rotation = new Quaternion(0, -0.7f, 0.7f, 0);
	
	arm_A_temp = new GameObject(base.gameObject.name + "_IK_A").transform;
	arm_A_temp.position = arm_A.position;
	arm_A_temp.parent = arm_root;
	arm_A_temp.localEulerAngles = Vector3.zero;
	
	arm_A.parent = arm_A_temp;
	arm_A = arm_A_temp;
	
	arm_B_temp = new GameObject(base.gameObject.name + "_IK_B").transform;
	arm_B_temp.position = arm_B.position;
	arm_B_temp.parent = arm_A;
	arm_B_temp.localEulerAngles = Vector3.zero;
	
	arm_B.parent = arm_B_temp;
	arm_B = arm_B_temp;
	
	//Target
	target = new GameObject(base.gameObject.name + "_IK").transform;
	target.position = arm_C.position;
	
	return target;
    }

    public virtual void  Update () {
	
	float distance = Vector3.Distance(arm_root.position, target.position);
	distance /= max_distance;
		
	
	arm_root.LookAt(target.position, arm_root.parent.forward);
		
	// Example: a target at half reach gives cos(π/4) ≈ 0.71, so A turns about -64° and B about
	// 127°. At full reach both stay at 0, and beyond it Lerp clamps the negative value.
	float angle = Mathf.Cos(distance * (Mathf.PI / 2));
	
	arm_A.localEulerAngles = new Vector3(0, Mathf.Lerp( 0, -90, angle), 0);
	arm_B.localEulerAngles = new Vector3(0, Mathf.Lerp(0, 180, angle), 0);
	
	// The target is pulled back onto the reach sphere after posing, so the clamp shows on the next
	// frame.
	if (Vector3.Distance(target.position, arm_root.position) > max_distance)
		target.position = arm_root.position + (target.position - arm_root.position).normalized * max_distance;

	}
	
	public virtual void Main() {}
}
