/*
 * Pushes a rigidbody back toward upright each physics step with opposite impulses at points one
 * unit above and below it along its up axis. Each impulse is sized by how far the top point sits
 * off in x. Direction leans the target for a while by replacing the up vector's x. ImbalanceHit
 * pauses the correction for a time that grows with hit force above imbalance_resist.
 */
using System;
using UnityEngine;

[Serializable]
public class KeepUpRight : MonoBehaviour
{
    public float force = 10;
    public float damping;
    public float add_;
    private float add_time;
    private Vector3 dir;
    private Vector3 up;
    private Vector3 down;
    private Vector3 current_force;
    public bool can_be_imbalance;
    public float imbalance_resist = 10;
    public float imbalance_time_scale = 0.05f;
    private float disable_time;

    public virtual void FixedUpdate() {
        if (disable_time < Time.time) {
            // When upside down (up.y <= 0), a constant torque about z turns it instead.
            if (transform.up.y > 0) {
                if (add_time > Time.time) {
                    dir = transform.up;
                    dir.x = add_;
                } else
                    dir = transform.up;

                up = transform.position + dir;
                down = transform.position + (-dir);

                if (damping != 0)
                    current_force.Set((transform.position.x - up.x) * force - (rigidbody.angularVelocity.z * damping), 0, 0);
                else
                    current_force.Set((transform.position.x - up.x) * force, 0, 0);

                // Rescales for a fixed step other than 0.02 s, so at 0.01 s each impulse halves.
                current_force *= Time.fixedDeltaTime / 0.02f;

                rigidbody.AddForceAtPosition(current_force, up, ForceMode.Impulse);
                rigidbody.AddForceAtPosition(-current_force, down, ForceMode.Impulse);

            } else
                rigidbody.AddTorque(0, 0, force * (Time.fixedDeltaTime / 0.02f), ForceMode.Impulse);
        }
    }

    public virtual void Direction(float ad, float tim) {
        add_ = ad;
        add_time = Time.time + tim;
    }

    public virtual void ImbalanceHit(float force) {
        // For example, force 15, resist 10 and scale 0.05 pause it for 0.25 s, and Max keeps any
        // longer pause already running.
        if (can_be_imbalance && force > imbalance_resist)
            disable_time = Mathf.Max(disable_time, Time.time + ((force - imbalance_resist) * imbalance_time_scale));
    }
}
