/*
 * Slides the object between two local positions that are distance apart along direction_move.
 * current_position is a 0 to 1 blend factor that Update moves at speed per second and clamps. On
 * sets speed positive toward end_position, Off sets it negative back toward start_position, and
 * Trigger reverses the current direction; On and Off also spawn a one-shot sound object.
 */
using System;
using UnityEngine;

[Serializable]
public class Door_move : MonoBehaviour
{
    public Vector3 direction_move = new Vector3(2, 0, 0);
    public float distance = 2;
    public bool start_open;
    public AudioClip sound_on;
    public AudioClip sound_off;
    private Vector3 start_position;
    private Vector3 end_position;
    private float speed;
    private float current_position;

    public virtual void Start()
    {
        if (!start_open)
        {
            start_position = this.transform.localPosition;
            end_position = this.transform.localPosition + (distance * direction_move.normalized);
        }
        else
        {
            // The placed position becomes the end, so with current_position at 0 the first Update
            // moves the door out to the offset point.
            start_position = this.transform.localPosition + (distance * direction_move.normalized);
            end_position = this.transform.localPosition;
        }
    }

    public virtual void Update()
    {
        current_position = Mathf.Clamp01(current_position + (speed * Time.deltaTime));
        this.transform.localPosition = new Vector3(Mathf.Lerp(start_position.x, end_position.x, current_position), Mathf.Lerp(start_position.y, end_position.y, current_position), Mathf.Lerp(start_position.z, end_position.z, current_position));
    }

    public virtual void On()
    {
        if (sound_on)
        {
            ((Sound)((GameObject)UnityEngine.Object.Instantiate(Game.relay.sound_object, this.transform.position, this.transform.rotation)).GetComponent(typeof(Sound))).Play(sound_on, 1, 1);
        }
        // Speed is the length of direction_move, not distance: with (2,0,0) the factor rises by 2
        // per second and a full move takes 0.5 s.
        speed = direction_move.magnitude;
    }

    public virtual void Off()
    {
        if (sound_off)
        {
            ((Sound)((GameObject)UnityEngine.Object.Instantiate(Game.relay.sound_object, this.transform.position, this.transform.rotation)).GetComponent(typeof(Sound))).Play(sound_off, 1, 1);
        }
        speed = direction_move.magnitude * -1;
    }

    public virtual void Trigger()
    {
        // A stopped door (speed 0) counts as closed, so its first Trigger opens it.
        if (!(speed <= 0))
        {
            speed = direction_move.magnitude * -1;
        }
        else
        {
            speed = direction_move.magnitude;
        }
    }
}
