/*
 * Keeps an object near a fixed start point, either start_position_transform's position or its own,
 * read once in Start. When max_distance is positive, it checks every test_distance_frequenty
 * seconds and snaps the object back if it strays too far. When loop_timer is positive, it snaps
 * the object back every loop_timer seconds. On starts the loop and Off stops every coroutine,
 * including the distance check. Restart snaps back and sends a command list.
 */
using System;
using Boo.Lang;
using UnityScript.Lang;
using System.Collections;
using UnityEngine;


[Serializable]
public partial class dq : UnityEngine.MonoBehaviour
{
    public UnityEngine.Transform start_position_transform;
    public Boolean broadcast_trigger;
    private UnityEngine.Vector3 start_position;
    public float max_distance;
    public float test_distance_frequenty;
    public float loop_timer;
    public SendCmd[] SendComand;
    public dq()
    {
        test_distance_frequenty = 0.2f;
    }
    public virtual new void Start()
    {
        // The start point is copied once, so later moves of start_position_transform do not change
        // it.
        if (!((start_position_transform == null)))
            start_position = start_position_transform.position;
        else
            start_position = this.transform.position;
        if (!(max_distance <= 0)) StartCoroutine_Auto(TestDistance());
        if (!(loop_timer <= 0)) StartCoroutine_Auto(Loop());
    }
    public virtual new IEnumerator Loop()
    {
    while (true) {
        yield return new UnityEngine.WaitForSeconds(loop_timer);
        this.transform.position = start_position;
    }
    }

    public virtual new IEnumerator TestDistance()
    {
    while (true) {
        yield return new UnityEngine.WaitForSeconds(test_distance_frequenty);
        // Example: with max_distance 10, an object 10 units away stays put, and one 10.5 away is
        // returned to the start point.
        if (!(UnityEngine.Vector3.Distance(start_position, this.transform.position) <= max_distance)) {
            this.transform.position = start_position;
            // Broadcasting "Trigger" reaches this object's and its children's components, for
            // example to reset a Lerp_Transform.
            if (broadcast_trigger) this.BroadcastMessage("Trigger", UnityEngine.SendMessageOptions.DontRequireReceiver);
        }
    }
    }

    public virtual new void On()
    {
        StartCoroutine_Auto(Loop());
    }
    
    public virtual new void Off()
    {
        // This also stops TestDistance, and On restarts only Loop, so the distance check does not
        // resume.
        StopAllCoroutines();
    }
    
    public virtual new void Restart()
    {
        this.transform.position = start_position;
        Game.SendCMD(SendComand);
    }
    
    public virtual new void OnDrawGizmosSelected()
    {

        // Draws the allowed radius around the start point, using the assigned transform when there
        // is one.
        if (!(max_distance <= 0)) if (!((start_position_transform == null))) UnityEngine.Gizmos.DrawWireSphere(start_position_transform.position, max_distance); else UnityEngine.Gizmos.DrawWireSphere(this.transform.position, max_distance);
        Game.DrawCMD(SendComand, this.transform);
    }
    public virtual new void Main()
    {
    }
}
