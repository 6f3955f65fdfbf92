using UnityEngine;

//GUI text FPS

[System.Serializable]
public class cb : MonoBehaviour
{
	public float updateInterval =0.5f;
 
	private float accum;
	private int frames;
	private float timeleft;
 
	public void Start ()
	{
		timeleft = updateInterval;
	}
 
	public void Update ()
	{
	    timeleft -= Time.deltaTime;
	    // Summing timeScale/deltaTime and dividing by frames gives the mean rate; it is scaled by
	    // timeScale, so paused time reads as 0.
	    accum += Time.deltaTime > 0 ? Time.timeScale/Time.deltaTime : 0;
	    ++frames;
	 
	    // Interval ended - update GUI text and start new interval
	    if( timeleft <= 0.0 ) {
	        // display two fractional digits (f2 format)
	        ((GUIText)(gameObject.GetComponent(typeof(GUIText)))).text = "" + ((accum/frames)).ToString("f2");
	        timeleft = updateInterval;
	        accum = 0;
	        frames = 0;
        }
	}
}
