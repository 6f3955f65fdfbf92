/*
 * Every blink_frequence seconds, swaps which of A_ and B_ is shown. The first swap shows B_.
 */
using UnityEngine;

[System.Serializable]
public class GUI_Blink : MonoBehaviour {
	
	public int blink_frequence=1;
	public GUITexture A_;
	public GUITexture B_;
	private bool visible;
	private float fixed_time;
	
	public void Update () {
		if(fixed_time<Time.time) {
			fixed_time=Time.time+blink_frequence;
			if(visible) {
				A_.enabled=true;
				B_.enabled=false;
				visible=false;
			}
			else {
				A_.enabled=false;
				B_.enabled=true;
				visible=true;
			}
		}	
	}
}
