/*
 * Each frame, fades this object's audio volume from max_volume at the first player's position to
 * zero at max_distance and beyond.
 */
using System;
using UnityEngine;

[Serializable]
public class Juke_Box : MonoBehaviour
{
    private AudioSource audio_;
    public float max_volume = 0.246f;
    public float max_distance = 10f;

    public virtual void Start() => audio_ = audio;

    public virtual void Update() => audio.volume = Mathf.Lerp(max_volume, 0, Vector3.Distance(transform.position, Game.relay.players[0].transform.position) / max_distance);
}
