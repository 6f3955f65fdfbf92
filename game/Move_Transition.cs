/*
 * Once Transfere is called, flies the object from a start point to a target transform over
 * transition_time, optionally shrinking it to zero. It then sends Trigger and/or a named message
 * to the target and destroys itself. Transfere also freezes the rigidbody and disables the
 * collider so physics does not interfere.
 */
using System;
using UnityEngine;

[Serializable]
public class Move_Transition : MonoBehaviour
{

	private Vector3 start;

	private Transform end;

	private Vector3 velocity;

	private bool on;

	private float save_time;

    public bool scale_to_zero;

    private Vector3 start_scale;

	public bool trigger_end;

    public float transition_time;

	public string end_cmd;

	public Move_Transition() {
		scale_to_zero = true;
        transition_time = 0.3f;
		// "_" marks that no end message should be sent.
		end_cmd = "_";
	}

    public void Start()
    {
        this.start_scale = transform.localScale;

    }
    public void Update()
    {
        if (on)
        {
			// Fraction of the transition elapsed; it starts slightly below 0 because of the 0.01 s
			// offset in Transfere.
			var percent = (Time.time - save_time)/transition_time;
			// The Lerp goal itself slides from start+velocity to end, so the path bends out along
			// velocity first. At percent 0.5 the object is halfway to the midpoint of those two
			// points.
			transform.position = Vector3.Lerp(start, end.position*percent + (start + velocity)*(1 - percent), percent);
            if (scale_to_zero) transform.localScale = Vector3.Lerp(start_scale, Vector3.zero, percent);

			// Arrival is judged only after percent passes 1, so the last frames may overshoot
			// slightly.
			if (percent > 1) {
				if (trigger_end) end.SendMessage("Trigger", SendMessageOptions.DontRequireReceiver);
				if (end_cmd != "_") end.SendMessage(end_cmd, SendMessageOptions.DontRequireReceiver);
				Destroy(gameObject);
			}
			
		}
	}

	public void Transfere(
		Vector3 st,
		Transform en,
		Vector3 velo
		) {
		Transfere(st, en, velo, "_");
	}

	public void Transfere(
		Vector3 st,
		Transform en,
		Vector3 velo,
		string cmd
		) {
		end_cmd = cmd;

		if (rigidbody) rigidbody.isKinematic = true;
		if (collider) collider.enabled = false;

		start = st;
		end = en;
		velocity = velo;

		save_time = Time.time + 0.01f;
		on = true;
	}
}
