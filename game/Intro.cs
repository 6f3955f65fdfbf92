/*
 * Plays a sequence of intro objects, each for its own time from intro_time, while a black plane's
 * colour blends between opaque and transparent along intro_curve. When a segment's time runs out,
 * or any key is pressed, the current object is destroyed and the next segment's timer starts.
 * After the last one, the static intro_initialize flag is set, new_control_alerte gets an "On"
 * message, and this object is destroyed. Start destroys the object at once if that flag is already
 * set, so a later instance skips the intro.
 */
using System;
using UnityEngine;

[Serializable]
public class Intro : MonoBehaviour
{
    public GameObject[] intro;
    public float[] intro_time;
    public AnimationCurve intro_curve;
    private int current_intro;
    private int stage;
    private float save_time;
    [NonSerialized] public static bool intro_initialize;
    public Renderer black_plane;
    public Nav_Menu nav_menu;
    private bool is_on = true;
    public Color transparent;
    public Color opaque;
    public GameObject new_control_alerte;
    private Rect rectbuffer = new Rect(0, 0, 0, 0);

    public virtual void Start() {
        if (intro_initialize)
            Destroy(gameObject);

        // save_time holds the time when the current segment ends.
        save_time = Time.time + intro_time[current_intro];
    }

    public virtual void Update() {
        if (is_on) {
            // The ratio runs from 1 at segment start to 0 at its end: a 2 s segment, 0.5 s in,
            // gives 0.75 before the curve maps it.
            black_plane.material.color = Color.Lerp(opaque, transparent, intro_curve.Evaluate((save_time - Time.time) / intro_time[current_intro]));
            if (Time.time > save_time) {
                Destroy(intro[current_intro]);
                current_intro++;
                if (current_intro < intro.Length) {
                    stage = 0;
                    save_time = Time.time + intro_time[current_intro];
                } else {
                    stage = -1;
                    intro_initialize = true;
                    if (new_control_alerte)
                        new_control_alerte.SendMessage("On");
                    is_on = false;
                    Destroy(gameObject, 0.5f);
                }
            }
        }

        // The intro[current_intro] test ignores key presses once that element is already
        // destroyed.
        if (Input.anyKeyDown && current_intro < intro.Length && intro[current_intro]) {
            Destroy(intro[current_intro]);
            current_intro++;
            if (current_intro < intro.Length)
                save_time = Time.time + intro_time[current_intro];
            else {
                intro_initialize = true;
                if (new_control_alerte)
                    new_control_alerte.SendMessage("On");
                Destroy(gameObject);
            }
        }
    }

    public virtual void OnGUI() => nav_menu.NavControl(rectbuffer, NavControlType.button, false);
}
