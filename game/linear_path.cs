/*
 * Moves an object along a chain of linear_path_info waypoints, optionally turning it to match
 * their forward vectors. Update advances through the segments by elapsed time over each waypoint's
 * travel_time and places the object with DoubleLerp. SendPathComand fires a waypoint's commands
 * and animations when that waypoint becomes current. On, Continue and Off start, resume and halt
 * the run, and a waypoint's pause flag stops it until it is resumed. In the editor, the gizmo
 * methods draw the chain and can create and name missing waypoints from a prefab.
 */
using System;
using Boo.Lang.Runtime;
using UnityEngine;
using UnityScript.Lang;

[Serializable]
public class linear_path : MonoBehaviour
{
    public GameObject prefab_GUI_path;

    public linear_path_info[] paths;

    private int i;

    public bool apply_rotation;

    public bool is_on = true;

    public bool loop;

    private float start_time;

    public bool start_in_position;

    private int current_path;

    private Vector3 current_velocity;

    /// <summary>
    /// -1 never equals an array length, so the first selected gizmo pass always checks waypoint
    /// names.
    /// </summary>
    private int paths_number = -1;

    public bool auto_refresh = true;

    public bool auto_create;

    public virtual void Start()
    {
        start_time = Time.time;
        // Waypoints created as children move to this object's parent, so they stay fixed while it
        // travels.
        for (i = 0; i < Extensions.get_length(paths); i++)
        {
            if (paths[i]) paths[i].transform.parent = base.transform.parent;
        }
        if (is_on)
        {
            SendPathComand();
        }
        else if (start_in_position)
        {
            base.transform.position = paths[0].transform.position;
            if (apply_rotation)
            {
                base.transform.forward = paths[0].transform.forward;
            }
        }
    }

    public virtual void On()
    {
        is_on = true;
        current_path = 0;
        SendPathComand();
        start_time = Time.time;
    }

    public virtual void Off()
    {
        is_on = false;
    }

    public virtual void Trigger()
    {
        On();
    }

    public virtual void StartLinearPath()
    {
        On();
    }

    /// <summary>
    /// Restarts the current segment from its start with a fresh clock and resends its commands.
    /// This is how a pause waypoint is left.
    /// </summary>
    public virtual void Continue()
    {
        is_on = true;
        start_time = Time.time;
        SendPathComand();
    }

    public virtual void Kill()
    {
        Destroy(base.gameObject);
    }

    /// <summary>
    /// progress runs from 0 to 1 over the segment; it can pass 1 when the next point is missing, as
    /// in a single-waypoint path.
    /// </summary>
    public virtual void Update()
    {
        if (is_on)
        {
            // With three waypoints, finishing segment 0→1 moves on to segment 1→2. Finishing 1→2
            // either stops, or with loop sends the last waypoint's commands and restarts at
            // waypoint 0, so the object jumps back there.
            float progress = (Time.time - start_time) / paths[current_path].travel_time;
            if (progress < 1 || current_path + 1 >= Extensions.get_length(paths) || !paths[current_path + 1])
            {
                base.transform.position = DoubleLerp(current_path, progress);
                if (apply_rotation)
                {
                    base.transform.forward = Vector3.Lerp(paths[current_path].transform.forward, NextPoint(current_path).forward, progress);
                }
            }
            else if (current_path + 2 < Extensions.get_length(paths))
            {
                // Slope over the last tenth of the segment, scaled to per-unit progress: a
                // straight move from 0 to 10 along X gives (10,0,0).
                current_velocity = (DoubleLerp(current_path, 1f) - DoubleLerp(current_path, 0.9f)) * 10f;
                current_path++;
                // A pause waypoint halts before its commands are sent or its clock is reset.
                // Continue does both.
                if (paths[current_path].pause)
                {
                    is_on = false;
                    return;
                }
                start_time = Time.time;
                SendPathComand();
            }
            else if (loop)
            {
                current_path++;
                SendPathComand();
                current_path = 0;
                start_time = Time.time;
            }
            else
            {
                is_on = false;
                current_path++;
                SendPathComand();
            }
        }
    }

    public virtual void SendPathComand()
    {
        if (paths[current_path].SendComand != null)
        {
            Game.SendCMD(paths[current_path].SendComand);
        }
        if (paths[current_path].PlayAnimation != null)
        {
            Game.PlayAnm(paths[current_path].PlayAnimation);
        }
    }

    /// <summary>
    /// With zero velocity this is a straight lerp. Otherwise it gives (1-t)·A + t(1-t)·(A+v) +
    /// t²·B, bent toward A+v. With A at the origin, v = (0,4,0), B = (10,0,0) and t = 0.5, it gives
    /// (2.5,1,0). Every result is offset by 0.01 on each axis, endpoints included.
    /// </summary>
    public virtual Vector3 DoubleLerp(int pat, float trans)
    {
        Vector3 result = default(Vector3);
        if (paths[pat].velocity == Vector3.zero)
        {
            result = Vector3.Lerp(paths[pat].transform.position, NextPoint(pat).position, trans) + new Vector3(0.01f, 0.01f, 0.01f);
        }
        else
        {
            result = Vector3.Lerp(paths[pat].transform.position, Vector3.Lerp(paths[pat].transform.position + paths[pat].velocity, NextPoint(pat).position, trans), trans) + new Vector3(0.01f, 0.01f, 0.01f);
        }
        return result;
    }

    /// <summary>
    /// The waypoint after pat; where it is missing the path ends at pat itself.
    /// </summary>
    private Transform NextPoint(int pat)
    {
        return pat + 1 < Extensions.get_length(paths) && paths[pat + 1] ? paths[pat + 1].transform : paths[pat].transform;
    }

    public virtual void OnDrawGizmosSelected()
    {
        if (auto_refresh && paths != null && prefab_GUI_path && prefab_GUI_path.name == "path_linear")
        {
            // When the array size changes, entries not named <name>_path_<index> are cleared so
            // the loop below replaces them.
            if (auto_create && paths_number != Extensions.get_length(paths))
            {
                paths_number = Extensions.get_length(paths);
                for (i = 0; i < Extensions.get_length(paths); i++)
                {
                    if (paths[i] && paths[i].transform.name != RuntimeServices.op_Addition(RuntimeServices.op_Addition(base.name, "_path_"), i.ToString()))
                    {
                        paths[i] = null;
                    }
                }
            }
            if (!auto_create)
            {
                return;
            }
            for (i = 0; i < Extensions.get_length(paths); i++)
            {
                if (!paths[i])
                {
                    // Each empty slot gets a prefab instance at this object's pose, named by its
                    // index and parented here.
                    paths[i] = (linear_path_info)((GameObject)Instantiate(prefab_GUI_path, base.transform.position, base.transform.rotation)).GetComponent(typeof(linear_path_info));
                    paths[i].transform.name = RuntimeServices.op_Addition(RuntimeServices.op_Addition(base.name, "_path_"), i.ToString());
                    paths[i].transform.parent = base.transform;
                }
            }
        }
    }

    public virtual void OnDrawGizmos()
    {
        if (!auto_refresh || paths == null || !prefab_GUI_path || !(prefab_GUI_path.name == "path_linear"))
        {
            return;
        }
        for (i = 0; i < Extensions.get_length(paths); i++)
        {
            if (i + 1 < Extensions.get_length(paths) && paths[i] && paths[i + 1])
            {
                Gizmos.DrawLine(paths[i].transform.position, paths[i + 1].transform.position);
            }
            if (apply_rotation && paths[i])
            {
                Gizmos.DrawLine(paths[i].transform.position, paths[i].transform.position + paths[i].transform.forward);
            }
        }
    }
}
