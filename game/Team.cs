/*
 * Serializable wrapper holding one list of Transforms, created empty with each instance.
 */
using UnityEngine;


[System.Serializable]
public class Team
{
	public System.Collections.Generic.List<Transform> list = new System.Collections.Generic.List<Transform>();
}
