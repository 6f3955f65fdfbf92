/*
 * Launches the objects of one list, one at a time, from a start transform, picking the list from
 * spawned_object by search level. If no start is set, Start and the editor gizmo pick the nearest
 * "tubing" object within 200 units. On, Trigger, Warning, Wave and RandomSpawn set is_on when the
 * conditions pass. Update then spawns every 0.4 to 0.8 s until the list is used up, resets,
 * switches off and, when once is set and infinite waves are off, destroys itself. Objects are
 * either thrown straight along start.forward or, with z_transition, moved by Move_Transition from
 * the start to a Spawner_Poulpe at a random point around this spawner.
 */
using System;
using UnityEngine;

[Serializable]
public class DynamicSpawner : MonoBehaviour
{
    private int i;
    public Transform start;
    public float velocity;
    public bool z_transition;
    public Vector2 transition_radius = new Vector2(5, 2);
    public bool is_on;
    public bool hears_warning = true;
    public bool once = true;
    /// <summary>
    /// Indexed by search level; Start destroys the spawner when there are fewer than six entries.
    /// </summary>
    public ObjectList[] spawned_object;
    public GameObject[] condition;
    /// <summary>
    /// Index of the next object in the chosen list; Off leaves it unchanged, so a later On
    /// continues mid-list.
    /// </summary>
    private int current_object;
    private GameObject last_object;
    /// <summary>
    /// Time of the next allowed spawn.
    /// </summary>
    private float spawning_interval;
    private bool ingame;
    public float scale_search_add = 1;
    public bool wave;
    public bool battle;
    public int current_search_level;
    private Vector3 last_position;
    public bool lock_start;

    public virtual void Wave(int wave_level)
    {
        if (wave)
        {
            if (Game.ConditionTest(condition))
            {
                is_on = true;
            }
            // The level is stored even when the condition fails; only is_on depends on it.
            current_search_level = wave_level;
        }
    }

    public virtual void RandomSpawn()
    {
        if (battle)
        {
            // Picks any list index, from 0 up to the last entry.
            current_search_level = UnityEngine.Random.Range(0, spawned_object.Length);
            if (Game.ConditionTest(condition))
            {
                is_on = true;
            }
        }
    }

    public virtual void Start()
    {
        ingame = true;
        GameObject[] tubing = GameObject.FindGameObjectsWithTag("tubing");
        if (!start && tubing.Length != 0)
        {
            float dist_prox = 200;
            i = 0;
            while (i < tubing.Length)
            {
                float calc_distance = Vector3.Distance(this.transform.position, tubing[i].transform.position);
                // dist_prox starts at 200, so only tubes closer than that are taken, and a tube
                // exactly as near as the best found so far does not replace it.
                if (!(calc_distance >= dist_prox))
                {
                    dist_prox = calc_distance;
                    SetStart(tubing[i].transform);
                }
                i++;
            }
        }
        if (spawned_object == null || spawned_object.Length < 6)
        {
            UnityEngine.Debug.LogWarning(this.name + " na pas une liste d\'object assez longue");
            UnityEngine.Object.Destroy(this.gameObject);
        }
    }

    public virtual void Update()
    {
        if (is_on && !(spawning_interval >= Time.time) && !Game.relay.mode_chrono)
        {
            if (!Game.relay.battle && !wave && !battle)
            {
                // Only spawners that are not wave or battle spawners follow the global search
                // level, and only outside battles.
                current_search_level = (int)Game.search_level;
            }
            if (current_object < spawned_object[current_search_level].@object.Length)
            {
                spawning_interval = Time.time + 0.4f + (UnityEngine.Random.value * 0.4f);
                if (!z_transition)
                {
                    last_object = ((GameObject)UnityEngine.Object.Instantiate(spawned_object[current_search_level].@object[current_object], new Vector3(start.position.x, start.position.y, 0), new Quaternion(0, 0, 0, 0)));
                    last_object.AddComponent(typeof(Box_creation));
                    last_object.rigidbody.velocity = start.forward * velocity;
                    // Sent with DontRequireReceiver, so objects lacking these methods still spawn.
                    last_object.SendMessage("SetLevel", current_search_level, SendMessageOptions.DontRequireReceiver);
                    last_object.SendMessage("ScaleSearchAdd", scale_search_add, SendMessageOptions.DontRequireReceiver);
                    last_object.SendMessage("Aggressive", SendMessageOptions.DontRequireReceiver);
                    // The spawned object ignores collisions with the start's parent so it can
                    // leave it.
                    Physics.IgnoreCollision(last_object.collider, start.parent.collider, true);
                }
                else
                {
                    if (z_transition)
                    {
                        // Random point within ±transition_radius around this spawner; the default
                        // (5, 2) gives x in [-5, 5] and y in [-2, 2].
                        GameObject obj_spawn = ((GameObject)UnityEngine.Object.Instantiate(Resources.Load("Prefabs/Poulpes/Spawner poulpe"), this.transform.position + new Vector3((UnityEngine.Random.value * (transition_radius.x * 2)) - transition_radius.x, (UnityEngine.Random.value * (transition_radius.y * 2)) - transition_radius.y, 0), new Quaternion(0, 0, 0, 0)));
                        Vector3 spawn_velocity = new Vector3(0, velocity, 0) + (obj_spawn.transform.position - start.position);
                        ((Spawner_Poulpe)obj_spawn.GetComponent(typeof(Spawner_Poulpe))).Ent = spawned_object[current_search_level].@object[current_object];
                        ((Spawner_Poulpe)obj_spawn.GetComponent(typeof(Spawner_Poulpe))).velocity = (obj_spawn.transform.position - Vector3.Lerp(start.position, (obj_spawn.transform.position * 0.9f) + ((start.position + spawn_velocity) * 0.1f), 0.9f)) * 5;
                        ((Spawner_Poulpe)obj_spawn.GetComponent(typeof(Spawner_Poulpe))).scale_search_add = scale_search_add;
                        GameObject obj_transition = ((GameObject)UnityEngine.Object.Instantiate(spawned_object[current_search_level].@object[current_object], start.position, new Quaternion(0, 0, 0, 0)));
                        Move_Transition transition = ((Move_Transition)obj_transition.AddComponent(typeof(Move_Transition)));
                        transition.scale_to_zero = false;
                        transition.trigger_end = true;
                        // Longer paths and higher velocity lengthen the move: a distance of 5 with
                        // velocity 10 gives 0.75 s.
                        transition.transition_time = (Vector3.Distance(start.position, obj_spawn.transform.position) + velocity) * 0.05f;
                        transition.Transfere(start.position, obj_spawn.transform, spawn_velocity);
                    }
                }
                // The tube effect appears at the start for every spawn in both modes.
                UnityEngine.Object.Instantiate(Resources.Load("Prefabs/Effects/Tube_effect"), start.position, start.rotation);
                current_object++;
            }
            else
            {
                // The list is used up: the index is reset so a later activation starts over.
                current_object = 0;
                is_on = false;
                if (once && !Game.infinite_waves)
                {
                    UnityEngine.Object.Destroy(this.gameObject);
                }
            }
        }
    }

    public virtual void Warning()
    {
        // Only an idle spawner with hears_warning set reacts to a warning.
        if (!is_on && hears_warning && Game.ConditionTest(condition))
        {
            is_on = true;
        }
    }

    public virtual void Trigger()
    {
        if (Game.ConditionTest(condition))
        {
            is_on = true;
        }
    }

    public virtual void On()
    {
        if (Game.ConditionTest(condition))
        {
            is_on = true;
        }
    }

    public virtual void Off()
    {
        is_on = false;
    }

    public virtual void SetStart(Transform st)
    {
        start = st;
    }

    public virtual void Kill()
    {
        UnityEngine.Object.Destroy(this.gameObject);
    }

    public virtual void OnDrawGizmosSelected()
    {
        if (!Application.isPlaying)
        {
            // In the editor the nearest tube is searched again only after the spawner moves, and
            // never when lock_start is set.
            if (this.transform.position != last_position && !lock_start)
            {
                last_position = this.transform.position;
                GameObject[] tubing = GameObject.FindGameObjectsWithTag("tubing");
                if (tubing.Length != 0)
                {
                    float dist_prox = 200;
                    i = 0;
                    while (i < tubing.Length)
                    {
                        float calc_distance = Vector3.Distance(this.transform.position, tubing[i].transform.position);
                        if (!(calc_distance >= dist_prox))
                        {
                            dist_prox = calc_distance;
                            SetStart(tubing[i].transform);
                        }
                        i++;
                    }
                }
            }
            if (start)
            {
                if (z_transition)
                {
                    Vector3 spawn_velocity = new Vector3(0, velocity, 0) + (this.transform.position - start.position);
                    // Ten segments sample the same blend PlayDialog-style curve the transition
                    // follows, for m from 0 to 1 in steps of 0.1.
                    for (i = 0; i < 10; i++)
                    {
                        float m = i * 0.1f;
                        Gizmos.DrawLine(Vector3.Lerp(start.position, (this.transform.position * m) + ((start.position + spawn_velocity) * (1 - m)), m), Vector3.Lerp(start.position, (this.transform.position * (m + 0.1f)) + ((start.position + spawn_velocity) * (1 - (m + 0.1f))), (m + 0.1f)));
                    }
                    Gizmos.DrawWireCube(this.transform.position, new Vector3(transition_radius.x * 2, transition_radius.y * 2, 0));
                }
                else
                {
                    // Draws the flat launch: spawner to start at z 0, the start's depth offset, a
                    // launch vector of length velocity, a radius-2 sphere and an arrowhead.
                    Gizmos.DrawLine(this.transform.position, new Vector3(start.position.x, start.position.y, 0));
                    Gizmos.DrawLine(start.position, new Vector3(start.position.x, start.position.y, 0));
                    Gizmos.DrawLine(new Vector3(start.position.x, start.position.y, 0), new Vector3(start.position.x, start.position.y, 0) + (new Vector3(start.forward.x, start.forward.y, 0) * velocity));
                    Gizmos.DrawWireSphere(new Vector3(start.position.x, start.position.y, 0), 2);
                    Gizmos.DrawLine(new Vector3(start.position.x, start.position.y, 0) + (new Vector3(start.forward.x, start.forward.y, 0) * velocity) + start.up, new Vector3(start.position.x, start.position.y, 0) + (new Vector3(start.forward.x, start.forward.y, 0) * velocity) + (start.up * -1));
                    Gizmos.DrawLine(new Vector3(start.position.x, start.position.y, 0) + (new Vector3(start.forward.x, start.forward.y, 0) * (velocity + 2)), new Vector3(start.position.x, start.position.y, 0) + (new Vector3(start.forward.x, start.forward.y, 0) * velocity) + (start.up * -1));
                    Gizmos.DrawLine(new Vector3(start.position.x, start.position.y, 0) + (new Vector3(start.forward.x, start.forward.y, 0) * velocity) + start.up, new Vector3(start.position.x, start.position.y, 0) + (new Vector3(start.forward.x, start.forward.y, 0) * (velocity + 2)));
                }
            }
        }
    }
}
