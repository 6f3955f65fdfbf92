/*
 * Plain holder for an input name, a value, a label and a mask texture.
 */
using UnityEngine;

[System.Serializable]
public class Custom_Config_button : MonoBehaviour {

	public string input;

	public float valu;

	public GUIText guitext;

	public GUITexture mask;
}
