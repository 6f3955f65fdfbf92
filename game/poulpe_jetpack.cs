/*
 * Flies an enemy with a jetpack. Initialize caches PoulpeHit and PoulpeIA and scales the forces to
 * the physics step. Each FixedUpdate then pushes the body sideways toward the AI's last target,
 * fires upward impulses below the hover height, and damps its velocity by hand. While asleep, dead
 * or off balance, it only gets a small lift.
 */
using System;
using UnityEngine;

[Serializable]
public class poulpe_jetpack : MonoBehaviour
{
    private Vector3 vector3buffer;

    private Vector3 vector3up = Vector3.up;

    private Vector3 vector3down = Vector3.down;

    public Vector3 start_position;

    private PoulpeHit poulpe_hit;

    private PoulpeIA poulpe_ia;

    public ParticleSystem jetpack_effect;

    public AudioSource jetpack_sound;

    public float move_force = 0.1f;

    public float max_move_force = 5;

    public float drag = 1;

    public float distance = 8;

    public float max_distance = -1;

    public float y_force = 0.5f;

    public bool force_forward = true;

    public Vector2 damping;

    public float ground_test_distance = 4;

    public float ceiling_test_distance;

    public Trigger_Listener trigger_down;

    public Trigger_Listener trigger_up;

    private Vector3 current_position = Vector3.zero;

    public virtual void Initialize()
    {
        start_position = base.transform.position;
        poulpe_hit = (PoulpeHit)base.gameObject.GetComponent(typeof(PoulpeHit));
        // FixedUpdate reads poulpe_ia on every step, so the component must exist and Initialize
        // must run first.
        if ((PoulpeIA)base.gameObject.GetComponent(typeof(PoulpeIA)))
        {
            poulpe_ia = (PoulpeIA)base.gameObject.GetComponent(typeof(PoulpeIA));
        }
        base.rigidbody.drag = 0;
        // The forces are tuned for a 0.02 s step: at 0.01 s they halve, and twice as many impulses
        // keep the total per second the same.
        y_force *= Time.fixedDeltaTime / 0.02f;
        move_force *= Time.fixedDeltaTime / 0.02f;
    }

    public virtual void FixedUpdate()
    {
        if (poulpe_ia.sleep || !poulpe_hit.isalive || poulpe_hit.imbalance)
        {
            base.rigidbody.drag = 0;
            if (poulpe_hit.isalive)
            {
                base.rigidbody.AddForce(0, 0.1f, 0, ForceMode.Impulse);
            }
            else if (jetpack_effect && jetpack_effect.isPlaying)
            {
                jetpack_effect.Stop();
            }
            if (jetpack_sound)
            {
                jetpack_sound.volume = 0.8f;
                jetpack_sound.pitch = 1.5f;
            }
        }
        else
        {
            current_position.Set(0, 0, 0);
            if (Game.relay.battle)
            {
                // In battle the default target is one unit below the body, so without a target the
                // body thrusts only while trigger_down reports contact.
                current_position = base.transform.position + vector3down;
            }
            else
            {
                current_position = start_position;
            }
            if (poulpe_ia.current_target || !(poulpe_ia.search_time <= Time.time))
            {
                // The hover point is distance above the target's last position, unless
                // max_distance is positive and the body has strayed that far from start_position.
                if (max_distance <= 0 || !(Vector3.Distance(base.transform.position, start_position) >= max_distance))
                {
                    vector3buffer.Set(0, distance, 0);
                    current_position = poulpe_ia.last_target_position + vector3buffer;
                }
                if (force_forward)
                {
                    // force_forward pushes only forward, along the body's own axis. The other mode
                    // pushes along world X with the gap's sign.
                    base.rigidbody.AddRelativeForce(0, 0, Mathf.Min(Mathf.Abs(current_position.x - base.transform.position.x) * move_force, max_move_force));
                }
                else
                {
                    base.rigidbody.AddForce(Mathf.Clamp((current_position.x - base.transform.position.x) * move_force, 0f - max_move_force, max_move_force), 0, 0);
                }
            }
            // trigger_down must be assigned; trigger_up may be left empty.
            if ((!(base.transform.position.y <= current_position.y) && !trigger_down.contact) || (trigger_up && trigger_up.contact))
            {
                if (jetpack_effect && jetpack_effect.isPlaying)
                {
                    jetpack_effect.Stop();
                }
                if (jetpack_sound)
                {
                    jetpack_sound.volume = 0.8f;
                    jetpack_sound.pitch = 1.5f;
                }
            }
            else
            {
                base.rigidbody.AddForce(0, y_force, 0, ForceMode.Impulse);
                if (jetpack_effect)
                {
                    jetpack_effect.Play();
                }
                if (jetpack_sound)
                {
                    jetpack_sound.volume = 1f;
                    jetpack_sound.pitch = 2f;
                }
            }
            // Each axis loses v·min(damping, |v|): a velocity of 3 with damping 0.5 drops by 1.5,
            // and a velocity of 0.2 drops by only 0.04. Damping above 1 can flip the sign.
            base.rigidbody.AddForce((0f - base.rigidbody.velocity.x) * Mathf.Min(damping.x, Mathf.Abs(base.rigidbody.velocity.x)), (0f - base.rigidbody.velocity.y) * Mathf.Min(damping.y, Mathf.Abs(base.rigidbody.velocity.y)), 0, ForceMode.VelocityChange);
        }
    }
}
