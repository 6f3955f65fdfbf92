/*
 * Every half second compares the camera's x-y distance: beyond 200 units the object is tagged
 * "disable" and tinted red, otherwise its starting tag and white return.
 */
using System;
using UnityEngine;

[Serializable]
public class DisableByDistanse : MonoBehaviour
{
    private string defaut_tag;
    private float fixed_time;

    public virtual void Start()
    {
        fixed_time = Time.time;
        defaut_tag = this.tag;
    }

    public virtual void Update()
    {
        if (!(fixed_time >= Time.time))
        {
            // Advanced by 0.5 rather than reset, so after a stall several checks run on successive
            // frames.
            fixed_time += 0.5f;
            if (!(Vector2.Distance(new Vector2(Camera.main.transform.position.x, Camera.main.transform.position.y), new Vector2(this.transform.position.x, this.transform.position.y)) <= 200))
            {
                this.tag = "disable";
                this.renderer.material.color = Color.red;
            }
            else
            {
                this.tag = defaut_tag;
                this.renderer.material.color = Color.white;
            }
        }
    }
}
