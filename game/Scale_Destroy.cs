/*
 * Destroys the object after a set time. On the listed mobile and Store platforms it also shrinks
 * the object to nothing before it is destroyed. With start_on set, Start schedules this using
 * time_scale.
 */
using System;
using UnityEngine;

[Serializable]
public class Scale_Destroy : MonoBehaviour
{
	public bool start_on;

	public float time_scale;

	private bool is_on;

	private float time_;

	public Scale_Destroy()
	{
		this.time_scale = 1f;
		this.time_ = 1f;
	}

	public virtual void Start()
	{
		if (this.start_on)
		{
			this.ScaleDestroy(this.time_scale);
		}
	}

	public virtual void Update()
	{
		// is_on is set only on those platforms, so elsewhere the object just disappears at the
		// end.
		if (this.is_on && !(this.time_ >= Time.time))
		{
			Vector3 localScale = this.transform.localScale;
			// Only x is decreased; y and z are then copied from x, so a non-uniform scale becomes
			// uniform on the first shrinking frame.
			localScale.x = this.transform.localScale.x - Time.deltaTime * 0.5f;
			this.transform.localScale = localScale;
			localScale = this.transform.localScale;
			localScale.y = this.transform.localScale.x;
			this.transform.localScale = localScale;
			localScale = this.transform.localScale;
			localScale.z = this.transform.localScale.x;
			this.transform.localScale = localScale;
		}
	}

	public virtual void ScaleDestroy(float tm)
	{
		// The visual shrink runs only on these mobile and Store platforms, over the last 2 seconds
		// (a unit scale at 0.5 per second); the object is destroyed after tm seconds everywhere.
		if (Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.BlackBerryPlayer || Application.platform == RuntimePlatform.IPhonePlayer || Application.platform == RuntimePlatform.WP8Player || Application.platform == RuntimePlatform.MetroPlayerARM || Application.platform == RuntimePlatform.MetroPlayerX64 || Application.platform == RuntimePlatform.MetroPlayerX86)
		{
			this.is_on = true;
			this.time_ = Time.time + tm - 2f;
		}
		UnityEngine.Object.Destroy(this.gameObject, tm);
	}
}
