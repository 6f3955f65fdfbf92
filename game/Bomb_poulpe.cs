/*
 * Flies a projectile that curves downward, casts a short ray ahead on each physics step and reacts
 * to what it meets. Start sets a ten-second lifetime and plays the launch effect, Update steers
 * and moves the projectile, and FixedUpdate tests for hits. The struck object's Hit_Receiver
 * answer picks the outcome: "dodge" lets the projectile pass, and "active_parry" turns it back
 * with another layer mask and a fresh lifetime. Any other answer makes it explode, hitting every
 * receiver within radius 4 and then destroying itself.
 */
using UnityEngine;

[System.Serializable]
public class Bomb_poulpe : MonoBehaviour
{
    public int game_effect_start_int = 5;
    public int game_effect_end_int = 7;
    public float effect_start_add_position = 0f;
    /// <summary>
    /// Index into Masks.ti for the hit ray; a parry changes it to 2.
    /// </summary>
    int mask = 1;
    Vector3 prevpos;
    Vector3 prevpos2;
    float destroy_time;
    int i;
    Vector3 vector3buffer;
    Vector3 vector3down = new Vector3(0, -1f, 0);
    RaycastHit hit;

    void Start()
    {
        prevpos = prevpos2 = transform.position;
        // Lifetime end; FixedUpdate destroys the object once Time.time passes it.
        destroy_time = Time.time + 10;

        // The effect faces backward from a point effect_start_add_position along the facing.
        Game.PlayEffect(game_effect_start_int, transform.position + transform.forward * effect_start_add_position, -transform.forward);
    }

    void Update()
    {
        // Adding down each frame bends the heading toward -y; the forward setter turns the object
        // toward the sum, so the sum's length does not matter.
        transform.forward = transform.forward + vector3down * Time.deltaTime;
        // Moves 20 units per second along the new heading.
        transform.position = transform.position + transform.forward * (Time.deltaTime * 20);
    }

    void FixedUpdate()
    {
        // The ray is 1 unit long and starts from the position saved at the end of the last physics
        // step.
        if (Physics.Raycast(prevpos2, transform.forward, out hit, 1, Masks.ti[mask]))
        {
            // This default outcome applies when the object has no Hit_Receiver, so the projectile
            // still explodes.
            string ress = "hit";
            if (hit.transform.GetComponent(typeof(Hit_Receiver)))
            {
                ress = ((Hit_Receiver)hit.transform.GetComponent(typeof(Hit_Receiver))).Hit(false, 10 * transform.forward, hit.point, gameObject);
            }

            if (ress != "dodge")
            {
                if (hit.rigidbody)
                {
                    hit.rigidbody.AddForceAtPosition(5 * transform.forward, hit.point, ForceMode.Impulse);
                }

                if (ress == "active_parry")
                {
                    mask = 2;
                    destroy_time = Time.time + 10;
                    // Mirrors the heading against the unit vector toward the struck object's
                    // centre, keeps it in the z=0 plane, then subtracts the old heading. For
                    // example, forward (1,0,0) with normal (-1,0,0) reflects to (-1,0,0); minus
                    // forward gives (-2,0,0), which normalizes to (-1,0,0).
                    vector3buffer = Vector3.Reflect(transform.forward, (hit.transform.position - transform.position).normalized);
                    vector3buffer.z = 0;

                    vector3buffer = (vector3buffer - transform.forward).normalized;
                    transform.forward = vector3buffer;
                }
                else
                {
                    Game.PlayEffect(game_effect_end_int, transform.position, transform.forward);
                    Game.relay.Impact(hit.collider.gameObject, 20 * transform.forward, hit.point);
                    Game.relay.camera_shake_force = 120;
                    Game.relay.camera_shake_time = Time.time + 0.5f;

                    // Blast radius is 4 on Masks.ti[3]; the debug lines draw a diamond of that
                    // radius in the x-y plane for two seconds.
                    Collider[] targetColliders = Physics.OverlapSphere(transform.position, 4, Masks.ti[3]);
                    Debug.DrawLine(transform.position + new Vector3(-4, 0, 0), transform.position + new Vector3(0, 4, 0), Color.yellow, 2);
                    Debug.DrawLine(transform.position + new Vector3(0, 4, 0), transform.position + new Vector3(4, 0, 0), Color.yellow, 2);
                    Debug.DrawLine(transform.position + new Vector3(4, 0, 0), transform.position + new Vector3(0, -4, 0), Color.yellow, 2);
                    Debug.DrawLine(transform.position + new Vector3(0, -4, 0), transform.position + new Vector3(-4, 0, 0), Color.yellow, 2);
                    for (i = 0; i < targetColliders.Length; i++)
                    {
                        if (targetColliders[i].gameObject.GetComponent(typeof(Hit_Receiver)))
                        {
                            StartCoroutine(((Hit_Receiver)targetColliders[i].gameObject.GetComponent(typeof(Hit_Receiver))).FrictionOff(0.5f));
                            StartCoroutine(((Hit_Receiver)targetColliders[i].gameObject.GetComponent(typeof(Hit_Receiver))).Imbalance(10));
                            // Each blast target is hit with a push of 5 away from the centre,
                            // reported at the ray's hit point.
                            ress = ((Hit_Receiver)targetColliders[i].transform.GetComponent(typeof(Hit_Receiver))).Hit(false, 5 * (targetColliders[i].transform.position - transform.position).normalized, hit.point, gameObject);
                        }

                        if (targetColliders[i].rigidbody)
                        {
                            targetColliders[i].rigidbody.AddForce(10 * (targetColliders[i].transform.position - transform.position).normalized, ForceMode.Impulse);
                            Debug.DrawLine(targetColliders[i].transform.position, transform.position, Color.red, 3);
                        }
                    }
                    Destroy(gameObject);
                }
            }
        }

        if (destroy_time < Time.time)
        {
            Destroy(gameObject);
        }

        // Both saved positions end as the current position, which becomes the next step's ray
        // origin.
        prevpos = transform.position;
        prevpos2 = prevpos;
    }
}
