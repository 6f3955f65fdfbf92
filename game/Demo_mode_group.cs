/*
 * Keeps this object active only on OUYA while game_bought is not stored as 1; otherwise it
 * deactivates itself at start.
 */
using UnityEngine;

[System.Serializable]
public class Demo_mode_group : MonoBehaviour {

	public virtual void Start()
	{

		if (OuyaSDK.IsOUYA()==false || PlayerPrefs.HasKey("game_bought") && PlayerPrefs.GetInt("game_bought")==1)
		
		gameObject.SetActive(false);

		else

		gameObject.SetActive(true);

	}
}
