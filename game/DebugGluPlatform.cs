/*
 * Holds a rigidbody reference and a force vector, and defines no behaviour.
 */
using UnityEngine;

[System.Serializable]
public class DebugGluPlatform : MonoBehaviour {

	public Rigidbody rigid_;
	public Vector3 force;
}
