using UnityEngine;

/// <summary>
/// Serializable so noise data shows in the inspector.
/// </summary>
[System.Serializable]
public class Noise_class 
{
	public Vector3 from;
	public float volume;
	public float suspect;	//Degree de supicion subit par le garde
}
