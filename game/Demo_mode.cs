using UnityEngine;

[System.Serializable]
public class Demo_mode : MonoBehaviour {


	static public int demo_state;
	static public Demo_mode relay;

	public virtual void Start () {

		relay=(Demo_mode)GetComponent(typeof(Demo_mode));

	// Without a stored purchase, a purchase check is requested from other components on this
	// object.
	if (PlayerPrefs.HasKey("game_bought")==false || PlayerPrefs.GetInt("game_bought")==0)
		gameObject.SendMessage("IsGamePurchased"); 

	}

	public virtual void SetState (int new_state) {


	// State 2 is sticky: once reached it is never left, and each call at state 2 stores the purchase.
	if (demo_state!=2)
	demo_state=new_state;
	if (demo_state==2)
	{

		PlayerPrefs.SetInt("game_bought",1);
		demo_state=2;


	}




	}
}
