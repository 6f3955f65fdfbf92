/*
 * Removes its own component one second after the object starts.
 */
using UnityEngine;

[System.Serializable]
public class Freeze_Teleporte : MonoBehaviour {
	
	public void Start () {
		Destroy(((Freeze_Teleporte)gameObject.GetComponent(typeof(Freeze_Teleporte))),1);
	}
}
