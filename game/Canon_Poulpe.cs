/*
 * A Unity behaviour that runs an enemy's attack cycle. Each frame, Update steps a small state
 * machine on fire_stage. While the PoulpeIA script is in its eye_hunt state and has contact, it
 * picks either a close-range blunt strike or a timed volley of bombs. Initialize must run before
 * Update, because it fetches the PoulpeIA and PoulpeHit components the loop reads and sets the
 * first reload delay. Fire pushes the shared freeze timer on root_script and the reload timer
 * forward, and Stop sends the cycle back to its reset stage.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

[Serializable]
public class Canon_Poulpe : MonoBehaviour
{
    private PoulpeIA root_script;
    private PoulpeHit poulpe_hit;
    /// <summary>
    /// Stage 0 resets, 1 chooses an attack, 2 waits to launch a bomb volley, and 3 waits to land
    /// the blunt strike.
    /// </summary>
    private int fire_stage = 0;
    /// <summary>
    /// Time before which the current stage waits. In stage 1 it also spaces out how often the
    /// distance is checked.
    /// </summary>
    private float fire_time;
    /// <summary>
    /// Earliest time a new volley may be chosen. The blunt strike does not check it.
    /// </summary>
    private float reload_time;
    public Transform canons;
    public GameObject bomb;
    public Collider shield_collid;
    private GameObject laser;
    public float blunt_force = 16;
    public float blunt_damage = 8;
    public GameObject blunt_impact;
    public float blunt_distance = 1.5f;

    public virtual void Initialize()
    {
        this.laser = (GameObject)Resources.Load("Prefabs/Effects/Lazer_poulpe");
        this.root_script = (PoulpeIA)this.gameObject.GetComponent(typeof(PoulpeIA));
        this.poulpe_hit = (PoulpeHit)this.gameObject.GetComponent(typeof(PoulpeHit));
        // Random.value lies in [0,1], so the first volley cannot be chosen until 2 to 3 seconds
        // after this call.
        this.reload_time = Time.time + 2 + UnityEngine.Random.value;
    }

    public virtual void Update()
    {
        // Stage 0 runs before the gating test below, so it resets even while attacks are blocked.
        // Clearing fire_time lets stage 1 evaluate at once.
        if (fire_stage == 0)
        {
            fire_time = 0;
            fire_stage = 1;
        }
        // When any condition fails, the stage and fire_time are kept, so a pending strike or
        // volley resumes once they hold again, at once if its time has already passed.
        if (
            root_script.state == (int)PoulpeIA.TETA.eye_hunt
            && poulpe_hit.isalive
            && root_script.contact
            && !poulpe_hit.imbalance
            && !(root_script.action_freeze_time >= Time.time)
            && !(root_script.freeze_time >= Time.time)
        )
        {
            if (fire_stage == 1)
            {
                if (
                    root_script.current_target
                    && !(fire_time >= Time.time)
                )
                {
                    // The z of the body is flattened to 0 but the target's is not. Example: body
                    // at (0,0,5) and target at (3,0.6,0) give points (0,1.6,0) and (3,1.6,0), a
                    // distance of 3.
                    float dist = Vector3.Distance(
                        new Vector3(
                            transform.position.x,
                            transform.position.y,
                            0
                        )
                        + new Vector3(0, 1.6f, 0),
                        root_script.current_target.position
                            + new Vector3(0, 1, 0)
                    );
                    // Beyond 30 units, the check backs off for one second. Within it, the combat
                    // music timer is extended to 7 seconds from now.
                    if (!(dist >= 30))
                    {
                        Game.music_combat_time = Time.time + 7;
                        // Inside blunt_distance (1.5 by default), the strike is always chosen.
                        // Otherwise a volley is chosen only when reloaded, and if not, the check
                        // is retried after 0.3 seconds.
                        if (!(dist >= blunt_distance))
                        {
                            fire_stage = 3;
                            root_script.Animes("charge", Vector3.zero);
                            // The strike lands 0 to 0.5 seconds after the charge animation starts.
                            fire_time =
                                Time.time
                                + (UnityEngine.Random.value * 0.5f);
                        }
                        else if (!(reload_time >= Time.time))
                        {
                            fire_stage = 2;
                            fire_time = Time.time + 0.5f;
                        }
                        else fire_time = Time.time + 0.3f;
                    }
                    else fire_time = Time.time + 1;
                }
            }
            else if (fire_stage == 2)
            {
                if (!(fire_time >= Time.time))
                {
                    // The coroutine runs on its own while the stage returns to 0. The first Fire
                    // sets action_freeze_time and reload_time, which keeps this loop from starting
                    // another attack straight away.
                    StartCoroutine(Fires());
                    fire_stage = 0;
                }
            }
            else if (fire_stage == 3)
            {
                if (!(fire_time >= Time.time))
                {
                    root_script.Animes("blunt", Vector3.zero);
                    RaycastHit hiting = new RaycastHit();
                    // The ray starts at lookat and runs along its forward for only blunt_distance,
                    // filtered by the first entry of Masks.ti.
                    if (
                        Physics.Raycast(
                            root_script.lookat.position,
                            root_script.lookat.forward,
                            out hiting,
                            this.blunt_distance,
                            Masks.ti[1]
                        )
                    )
                    {
                        // A hit without a Hit_Receiver counts as a plain "hit". Otherwise the
                        // string that Hit returns decides what follows.
                        string shild_result = "hit";
                        if (
                            (Hit_Receiver)
                                hiting.transform.GetComponent(
                                    typeof(Hit_Receiver)
                                )
                        )
                            shild_result = ((Hit_Receiver)
                            hiting
                                .transform
                                .GetComponent(
                                    typeof(Hit_Receiver)
                                )).Hit(
                                false,
                                this.blunt_damage
                                    * root_script.lookat.forward,
                                hiting.point,
                                this.gameObject
                            );
                        // A "dodge" result skips the impact effect, the relay call and all
                        // knockback.
                        if (
                            shild_result
                            != "dodge"
                        )
                        {
                            if (this.blunt_impact)
                                UnityEngine
                                    .Object
                                    .Instantiate(
                                        this.blunt_impact,
                                        hiting.point,
                                        transform.rotation
                                    );
                            Game
                                .relay
                                .Impact(
                                    hiting.collider.gameObject,
                                    this.blunt_damage
                                        * root_script.lookat.forward,
                                    hiting.point
                                );
                            if (hiting.rigidbody)
                            {
                                // On an active parry, the target gets 70% of the knockback and
                                // this body recoils backward with 30%, each with 2 added upward.
                                // Balance drops by 0.4 × blunt_force, which is 6.4 with the
                                // default 16.
                                if (
                                    shild_result
                                    == "active_parry"
                                )
                                {
                                    hiting
                                        .rigidbody
                                        .AddForceAtPosition(
                                            (
                                            (this.blunt_force
                                                * 0.7f
                                                * root_script.lookat.forward)
                                            + new Vector3(0, 2, 0)),
                                            hiting.point,
                                            ForceMode.Impulse
                                        );
                                    this
                                        .rigidbody
                                        .AddForceAtPosition(
                                            ((this.blunt_force
                                                * -0.3f
                                                * root_script.lookat.forward)
                                            + new Vector3(0, 2, 0)),
                                            hiting.point,
                                            ForceMode.Impulse
                                        );
                                    poulpe_hit.balance =
                                        poulpe_hit.balance
                                        - (this.blunt_force
                                        * 0.4f);
                                    root_script.Animes("active_hit", Vector3.zero);
                                }
                                else
                                    hiting
                                        .rigidbody
                                        .AddForceAtPosition(
                                            (
                                            (this.blunt_force
                                                * root_script.lookat.forward)
                                            + new Vector3(0, 2, 0)),
                                            hiting.point,
                                            ForceMode.Impulse
                                        );
                            }
                        }
                    }
                    // The stage resets whether or not the ray hit. The freeze gives at least one
                    // second before the next action, and Max keeps any longer freeze already set.
                    fire_stage = 0;
                    root_script
                        .action_freeze_time =
                        Mathf.Max(
                            Time.time + 1,
                            root_script.action_freeze_time
                        );
                }
            }
        }
        // The shield follows only life, balance and contact, not the eye_hunt state or the freeze
        // timers checked above.
        if (
            poulpe_hit.isalive
            && !poulpe_hit.imbalance
            && root_script.contact
        )
            shield_collid.enabled = true;
        else shield_collid.enabled = false;
    }

    /// <summary>
    /// Fires three shots 0.5 seconds apart over one second. The coroutine itself checks no state
    /// between shots.
    /// </summary>
    public virtual IEnumerator Fires()
    {
        this.Fire();
        yield return new WaitForSeconds(0.5f);
        this.Fire();
        yield return new WaitForSeconds(0.5f);
        this.Fire();
    }

    public virtual void Fire()
    {
        UnityEngine
            .Object
            .Instantiate(bomb, canons.position, canons.rotation);
        // Each shot kicks this body back with an impulse of 5 against the lookat direction.
        this
            .rigidbody
            .AddForce((-5f) * root_script.lookat.forward, ForceMode.Impulse);
        // The fire animation is skipped while unbalanced, but the bomb and recoil still happen.
        if (!poulpe_hit.imbalance) root_script.Animes("fire", Vector3.zero);
        root_script
            .action_freeze_time =
            Mathf.Max(Time.time + 1, root_script.action_freeze_time);
        // Each shot pushes reload 2 to 4 seconds out, and Max never moves it earlier. Because the
        // last shot runs one second after the first, it usually sets the final value.
        this
            .reload_time =
            Mathf
                .Max(Time
                    .time
                + 2
                + (UnityEngine.Random.value
                    * 2), this.reload_time);
    }

    public virtual void Stop()
    {
        // This only resets the state machine. fire_time and a volley coroutine already running are
        // left as they are.
        this.fire_stage = 0;
    }

    public virtual void Main()
    {
    }
}
