/*
 * Runs in edit mode too; when TRANSFERE is ticked and target is set, it snaps to target and moves
 * target's unmatched-name children under this object's same-named joints. TRANSFERE clears itself,
 * so each tick transfers once.
 */
using UnityEngine;


[System.Serializable]
[ExecuteInEditMode]
public class model_position : MonoBehaviour {
	private int i;
	private int y;
	public Transform target;
    private int j;
	private Transform[] targets;
	private Transform[] joints;
	private bool is_not_joint;
	private string parent_name;
	private Quaternion rotation_;
	private Vector3 position_;
	public bool TRANSFERE = false;	
	
	void Update() {	
    
		if ( TRANSFERE && target ) {
			
			TRANSFERE = false;
			transform.position = target.position;
			transform.rotation = target.rotation;
			
			joints = transform.GetComponentsInChildren<Transform>();
			targets = target.GetComponentsInChildren<Transform>();
			
			y = 0;
			while ( y < targets.Length ) {
				is_not_joint = true;
				for ( i = 0; i < joints.Length; i++ ) if ( joints[i].name == targets[y].name ) is_not_joint = false;
				if ( is_not_joint && targets[y].parent ) {
					parent_name = targets[y].parent.name;
					// Local pose is saved first, because changing the parent keeps world pose, and
					// is then reapplied under the new joint.
					rotation_ = targets[y].localRotation;
					position_ = targets[y].localPosition;
					// If several joints share the parent's name, the last match wins; if none
					// match, the transform stays where it was.
					for ( i = 0; i < joints.Length; i++ ) if ( joints[i].name == parent_name ) {
						targets[y].parent = joints[i];
						targets[y].localRotation = rotation_;
						targets[y].localPosition = position_;
					}
				}
				y++;
			}

		}

	}

}
