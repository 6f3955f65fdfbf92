/*
 * Adds a Dialog component and plays a playlist from an instanced Dialog_Pack, either repeatedly
 * every frequency plus up to add_random_second seconds, or once at start before the object
 * destroys itself.
 */
using System;
using UnityEngine;
using UnityScript.Lang;

[Serializable]
public class Random_Dialog : MonoBehaviour
{
	public GameObject dialog_pack;

	private Dialog dialog;

	public bool fixed_playlist;

	private int random_playlist;

	public bool play_once_at_start;

	public bool play_at_start;

	private bool is_initialized;

	public float frequency;

	public float add_random_second;

	private float random_time;

	public Random_Dialog()
	{
		this.fixed_playlist = true;
		this.play_at_start = true;
		this.frequency = 3f;
		this.add_random_second = 3f;
	}

	public virtual void Start()
	{
		this.dialog = (Dialog)this.gameObject.AddComponent(typeof(Dialog));
		if (this.dialog_pack)
		{
			// The prefab reference is replaced by a child instance placed at this object.
			this.dialog_pack = (GameObject)UnityEngine.Object.Instantiate(this.dialog_pack);
			this.dialog_pack.transform.parent = this.transform;
			this.dialog_pack.transform.position = this.transform.position;
		}
		// Picks a playlist index by scaling Random.value by the pack's playlist count; with 4
		// playlists a value of 0.6 gives index 2.
		if (this.dialog_pack) this.random_playlist = (int)(UnityEngine.Random.value * Extensions.get_length(((Dialog_Pack)this.dialog_pack.GetComponent(typeof(Dialog_Pack))).dialog_pack));
		if (this.play_once_at_start)
		{
			if (this.dialog_pack) ((Dialog_Pack)this.dialog_pack.GetComponent(typeof(Dialog_Pack))).ForcePlayList(this.random_playlist);
			// In one-shot mode the object is removed 5 seconds later, and Update never plays.
			UnityEngine.Object.Destroy(this.gameObject, 5f);
		}
		if (!this.play_at_start)
		{
			// Without play_at_start the first play waits a full interval; otherwise random_time
			// stays 0 and the first Update plays at once.
			this.random_time = Time.time + this.frequency + UnityEngine.Random.value * this.add_random_second;
		}
	}

	public virtual void Update()
	{
		if (!this.play_once_at_start && !(this.random_time >= Time.time))
		{
			this.random_time = Time.time + this.frequency + UnityEngine.Random.value * this.add_random_second;
			if (!this.fixed_playlist && this.dialog_pack)
			{
				// Only when fixed_playlist is off is a new index picked for each play.
				this.random_playlist = (int)(UnityEngine.Random.value * Extensions.get_length(((Dialog_Pack)this.dialog_pack.GetComponent(typeof(Dialog_Pack))).dialog_pack));
			}
			if (this.dialog_pack)
			{
				((Dialog_Pack)this.dialog_pack.GetComponent(typeof(Dialog_Pack))).PlayList(this.random_playlist);
			}
		}
	}
}
