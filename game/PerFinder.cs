/*
 * Prints this collider's attached rigidbody every two seconds, from a Start coroutine that loops
 * forever.
 */
using UnityEngine;

using System.Collections;

[System.Serializable]
public class perfinder : MonoBehaviour {

	IEnumerator Start () {
	
		while ( true ) {
			
			print( this.collider.attachedRigidbody );
			
			yield return new WaitForSeconds( 2f );
			
		}

	}

}
