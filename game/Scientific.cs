/*
 * A scientist that takes turns working and looking around. In state 0 it works for 6 seconds
 * facing 0°, with its collider off and a 30% chance of dialog playlist 0. In state 1 it looks
 * around for 3 to 4 seconds facing 180°, with its collider on. A trigger contact during the look
 * phase raises an alert, sends SendComand through Game at most once per wait_time, and shortens
 * the phase to 2 seconds.
 */
using System;
using UnityEngine;

[Serializable]
public class Scientific : MonoBehaviour
{
	public SendCmd[] SendComand;

	public int state;

	public GameObject dialog_pack;

	private float fixed_time;

	private Vector3 last_direciton;

	private Vector3 next_direction;

	private float transition_time;

	public float wait_time;

	private float freeze_time;

	public Scientific()
	{
		this.wait_time = 8f;
	}

	public virtual void Start()
	{
		if (this.dialog_pack)
		{
			// The prefab reference is replaced by a child instance placed at this object.
			this.dialog_pack = (GameObject)UnityEngine.Object.Instantiate(this.dialog_pack);
			this.dialog_pack.transform.parent = this.transform;
			this.dialog_pack.transform.position = this.transform.position;
		}
	}

	public virtual void Update()
	{
		if (!(this.fixed_time >= Time.time))
		{
			if (this.state == 0)
			{
				this.fixed_time = Time.time + 6f;
				this.Direction(new Vector3(0f, 0f, 0f));
				this.collider.enabled = false;
				this.animation.CrossFade("work", 0.3f);
				if (this.dialog_pack && !(UnityEngine.Random.value >= 0.3f))
				{
					((Dialog_Pack)this.dialog_pack.GetComponent(typeof(Dialog_Pack))).PlayList(0);
				}
				this.state = 1;
			}
			else if (this.state == 1)
			{
				this.fixed_time = Time.time + 3f + UnityEngine.Random.value;
				this.Direction(new Vector3(0f, 180f, 0f));
				this.collider.enabled = true;
				this.animation.CrossFade("look_around", 0.3f);
				// Setting state to 0 here means the next timed branch is work, while the collider,
				// now enabled, waits for intruders.
				this.state = 0;
			}
		}
		// t is the seconds since Direction was called, clamped by Lerp, so each turn takes one
		// second.
		this.transform.localEulerAngles = Vector3.Lerp(this.last_direciton, this.next_direction, Time.time - this.transition_time);
	}

	public virtual void Direction(Vector3 direction)
	{
		// The new turn starts from the previous target, not from the current angle, so a turn cut
		// short can jump.
		this.last_direciton = this.next_direction;
		this.next_direction = direction;
		this.transition_time = Time.time;
	}

	public virtual void OnTriggerStay(Collider collid)
	{
		if (this.state == 0)
		{
			// Setting state 1 means the next timed branch, 2 seconds later, returns to looking
			// around rather than working.
			this.state = 1;
			if (!(this.freeze_time >= Time.time))
			{
				// freeze_time puts a cooldown on commands, 8 seconds by default, but not on the
				// alert animation.
				Game.SendCMD(this.SendComand);
				this.freeze_time = Time.time + this.wait_time;
			}
			this.animation.CrossFade("alerte", 0.3f);
			this.collider.enabled = false;
			if (this.dialog_pack && !this.audio.isPlaying)
			{
				((Dialog_Pack)this.dialog_pack.GetComponent(typeof(Dialog_Pack))).ForcePlayList(1);
			}
			this.fixed_time = Time.time + 2f;
		}
	}

	public virtual void OnDrawGizmosSelected()
	{
		Game.DrawCMD(this.SendComand, this.transform);
	}
}
