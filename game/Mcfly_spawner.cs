/*
 * Once armed by Initialize, checks once a second and keeps a single spawned instance of the Mcfly
 * prefab alive. If none exists, it spawns one with a random sideways push. If the instance has
 * fallen below y = -500, it destroys it so the next check can spawn a new one.
 */
using System;
using Boo.Lang;
using UnityScript.Lang;


[Serializable]
public partial class Mcfly_spawner : UnityEngine.MonoBehaviour
{
    public UnityEngine.GameObject Mcfly;
    private UnityEngine.GameObject mcfly;
    private float fixed_time;
    public float random_force;
    public Boolean is_on;
    public Mcfly_spawner()
    {
        random_force = 100;
    }
    public virtual new void Initialize()
    {
        if (this.renderer)
            this.renderer.enabled = false;
        // The first spawn comes 2 seconds after arming; is_on stays false until this method runs.
        fixed_time = UnityEngine.Time.time + 2;
        is_on = true;
    }

    public virtual new void Update()
    {
        if (is_on && !(fixed_time >= UnityEngine.Time.time))
        {
            fixed_time = UnityEngine.Time.time + 1;
            // Unity's null check also counts an instance destroyed elsewhere as missing, which
            // leads to a respawn.
            if (!mcfly)
            {
                mcfly = (UnityEngine.GameObject)UnityEngine.Object.Instantiate(Mcfly, this.transform.position, this.transform.rotation);
                // Sideways push on x between -random_force/2 and +random_force/2, e.g. ±50 with
                // the default 100.
                mcfly.rigidbody.AddForce(new UnityEngine.Vector3((UnityEngine.Random.value - 0.5f) * random_force, 0, 0));
            }
            else
                if (!(mcfly.transform.position.y >= -500))
                UnityEngine.Object.Destroy(mcfly);
        }
    }
    
    public virtual new void Main()
    {
    }
}
