/*
 * Holds audio clips assigned in the inspector for other code to read.
 */
using UnityEngine;

[System.Serializable]
public class Sound_Pack : MonoBehaviour {

	public AudioClip[] audio_pack;
}
