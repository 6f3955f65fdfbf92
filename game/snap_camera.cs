/*
 * Parents a camera to a transform with zero local offset and rotation; On and Snap call Trigger.
 */
using System;
using UnityEngine;

[Serializable]
public class snap_camera : MonoBehaviour
{
	public Transform camera_;

	public bool snap_on_tod;

	public virtual void Trigger()
	{
		// Without camera_, the main camera goes under this object. With snap_on_tod, camera_ goes
		// under the first player instead.
		if (!camera_)
		{
            Camera.main.transform.parent = base.transform;
            Camera.main.transform.localPosition = Vector3.zero;
            Camera.main.transform.localEulerAngles = Vector3.zero;
        }
		else if (snap_on_tod)
		{
            camera_.parent = Game.relay.players[0].transform;
            camera_.localPosition = Vector3.zero;
            camera_.localEulerAngles = Vector3.zero;
        }
		else
		{
            camera_.parent = base.transform;
            camera_.localPosition = Vector3.zero;
            camera_.localEulerAngles = Vector3.zero;
        }
	}

	public virtual void On()
	{
		Trigger();
	}

	/// <summary>
	/// Detaches only the main camera and keeps its world pose.
	/// </summary>
	public virtual void Off()
	{
		Camera.main.transform.parent = null;
	}

	public virtual void Snap()
	{
		Trigger();
	}
}
