/*
 * Holds an array of GameObject references and has no behaviour of its own.
 */
using UnityEngine;

[System.Serializable]
public class ObjectList : MonoBehaviour {
	
	public GameObject[] @object;
}
