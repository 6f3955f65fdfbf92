/*
 * Holds one public hardness value on a GameObject, 1 by default.
 */
using UnityEngine;

[System.Serializable]
public class Hardness : MonoBehaviour {
	
	
	public float hardness = 1;
		 

	public virtual void Main() {
    }
}
