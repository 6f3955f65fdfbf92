/*
 * Speech bubbles and voice for one speaker. PlayDialog replaces any bubble with a Phylactery
 * prefab anchored to bubble_source or this object. Stop removes the bubble, the last Dialog_zone
 * and any playing audio.
 */
using UnityEngine;

[System.Serializable]
public class Dialog : MonoBehaviour {


	private GameObject phylactery;
	public GameObject last_dialog;

	[HideInInspector]public bool tod;

	public Transform bubble_source;

	public virtual void Start () {

		AddAudio();


	}

	public virtual void AddAudio () {

		// An AudioSource is added only if none exists, and minDistance 10 is set on a new one
		// only.
		if (!(AudioSource)( gameObject.GetComponent(typeof(AudioSource))))
		{
			
		gameObject.AddComponent(typeof(AudioSource));
		gameObject.audio.minDistance=10;	
		}

		audio.priority=5;
		// panLevel 0.5 blends 2D and 3D sound; Speaker sets it to 0 so the voice is fully 2D.
		audio.panLevel=0.5f;
		


	}

	public virtual void Speaker () {

		AddAudio();
		gameObject.audio.panLevel=0;

	}

	public virtual void PlayDialog (string dialog_text) {
		

		// An empty or one-character text only logs a warning.
		if ( !string.IsNullOrEmpty(dialog_text) && dialog_text.Length>1)
		{

		if (phylactery) ((Phylactery)phylactery.GetComponent(typeof(Phylactery))).Kill();

		
		
		Vector3 pos = Camera.main.WorldToViewportPoint(transform.position);
		
		// The viewport point is recentred on the screen middle. At (0.9, 0.9) the offset is about
		// 0.57, within 0.6, so the arrow bubble is used. At (1.1, 1.0) it is about 0.78, so one of
		// the other prefabs is used.
		pos = new Vector3(pos.x-0.5f,pos.y-0.5f,0);
		
		if (pos.magnitude <= 0.6f) phylactery = (GameObject)Instantiate( Resources.Load("Prefabs/Effects/Phylactery"), transform.position, Quaternion.Euler(0, 0, 0));
		else if (tod == false) phylactery = (GameObject)Instantiate( Resources.Load("Prefabs/Effects/Phylactery_no_arrow"), transform.position, Quaternion.Euler(0, 0, 0));
		else phylactery = (GameObject)Instantiate( Resources.Load("Prefabs/Effects/Phylactery_tod"), transform.position, Quaternion.Euler(0, 0, 0));



		if (bubble_source) ((Phylactery)phylactery.GetComponent(typeof(Phylactery))).PlayDialog(bubble_source, dialog_text);
		else  ((Phylactery)phylactery.GetComponent(typeof(Phylactery))).PlayDialog(transform, dialog_text);

		} else Debug.LogWarning("Un dialogue est vide");

	}

	public virtual void Stop () {

		if (phylactery) ((Phylactery)phylactery.GetComponent(typeof(Phylactery))).Kill();

		if (last_dialog) ((Dialog_zone)last_dialog.GetComponent(typeof(Dialog_zone))).Kill();


		if (audio) audio.Stop();


	}

	public virtual void ShutUp () {


		Stop();



	}
}
