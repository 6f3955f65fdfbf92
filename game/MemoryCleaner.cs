using UnityEngine;


/// <summary>
/// Component with no behaviour. Start and Update are empty, so adding or removing it changes
/// nothing at runtime.
/// </summary>
public class MemoryCleaner : MonoBehaviour 
{
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
