/*
 * Spawns the landslide parts, each at a random x offset within largest, when three things hold:
 * the first player is within distance of transform.position + position, Game.boxs[0] is below 2,
 * and the last spawned part no longer exists. It then shakes the camera for three seconds and
 * plays its audio. The check runs every 2 to 7 seconds in a coroutine, starting two seconds after
 * Start, while is_on stays true.
 */
using System;
using UnityEngine;
using System.Collections;

[Serializable]
public class Landslide : MonoBehaviour
{
    private Game Game_local;
    private int i;
    public float distance = 20;
    public Vector3 position;
    public float largest = 10;
    private float fixedtime = -5;
    public GameObject[] parts;
    private GameObject current_part;
    public bool is_on = true;

    public virtual IEnumerator Start() {
        Game_local = (Game)GameObject.Find("Ent_Base").GetComponent(typeof(Game));
        yield return new WaitForSeconds(2.0f);
        StartCoroutine_Auto(OptiUpdate());
    }

    public virtual IEnumerator OptiUpdate() {
        while (is_on) {
            if ((Game.boxs[0] < 2 && !current_part) &&
                !(Vector3.Distance(Game_local.players[0].transform.position, transform.position + position) >= distance)) {
                // current_part ends as the last instance, and only its existence blocks a new
                // spawn.
                for (i = 0; i < parts.Length; i++)
                    current_part = (GameObject)Instantiate(parts[i], transform.position + new Vector3((UnityEngine.Random.value - 0.5f) * largest, 0, 0), transform.rotation);

                Game_local.camera_shake_time = Time.time + 3;
                Game_local.camera_shake_force = 30;

                audio.Play();
            }

            yield return new WaitForSeconds(UnityEngine.Random.value * 5 + 2);
        }
    }

    public virtual void On() {
        is_on = true;
        StartCoroutine_Auto(OptiUpdate());
    }

    /// <summary>
    /// The loop stops at its next check, after its current wait.
    /// </summary>
    public virtual void Off() => is_on = false;

    public virtual void OnDrawGizmosSelected() {
        Gizmos.DrawWireSphere(transform.position + position, distance);
        Gizmos.DrawLine(transform.position + new Vector3(largest * -0.5f, 0, 0), transform.position + new Vector3(largest * 0.5f, 0, 0));
    }
}
