/*
 * Moves a projectile forward each frame along a slowly falling curve, and on each physics step
 * casts a short ray ahead of it to find what it hits. Start plays a launch sound, jitters the aim
 * and schedules the object's destruction after four seconds. A hit goes to the target's
 * Hit_Receiver, and its string reply picks the outcome. "dodge" lets the shot fly on, and
 * "active_parry" turns a non-turret shot back with a new layer mask. Any other reply, or no
 * receiver, plays impact effects and destroys the shot.
 */
using System;
using Boo.Lang;
using UnityScript.Lang;


[Serializable]
public partial class Laser : UnityEngine.MonoBehaviour
{
    /// <summary>
    /// Index into the shared Masks.ti array of layer masks used by the hit ray; it starts at 1 and
    /// becomes 2 after a parry.
    /// </summary>
    public int mask;
    private UnityEngine.Vector3 prevpos;
    private UnityEngine.Vector3 prevpos2;
    public Boolean turrent;
    public float damage;
    public float force;
    public float spreading;
    public float speed;
    public float fall_speed;
    public UnityEngine.AudioClip[] sound;
    public int game_effect_start_int;
    public int game_effect_end_int;
    public float effect_start_add_position;
    /// <summary>
    /// Stays -1 until SetOwner is called, and while it is -1 no LastHit credit is sent on impact.
    /// </summary>
    public int player_owner;
    private UnityEngine.RaycastHit hit;
    private UnityEngine.Vector3 vector3buffer = new UnityEngine.Vector3();
    public Laser()
    {
        mask = 1;
        damage = 11;
        force = 5;
        spreading = 0.3f;
        speed = 40;
        fall_speed = -0.05f;
        game_effect_start_int = 4;
        game_effect_end_int = 4;
        player_owner = -1;
    }
    public virtual new void Start()
    {
        ((Sound)(((UnityEngine.GameObject)UnityEngine.Object.Instantiate(Game.relay.sound_object, this.transform.position, this.transform.rotation)).GetComponent(typeof(Sound)))).Play(sound[0], 1f, 0.8f + (UnityEngine.Random.value * 0.4f));
        prevpos = this.transform.position;
        prevpos2 = this.transform.position;
        UnityEngine.Object.Destroy(this.gameObject, 4);
        // Random offset in x and y: values 0.9 and 0.2 give (0.4, -0.3, 0), which becomes (0.04,
        // -0.03, 0) once scaled on the next line.
        vector3buffer.Set(UnityEngine.Random.value - 0.5f, UnityEngine.Random.value - 0.5f, 0f);
        this.transform.forward = this.transform.forward + (vector3buffer * 0.1f);
        Game.PlayEffect(game_effect_start_int, this.transform.position + (this.transform.forward * effect_start_add_position), -this.transform.forward);
    }
    
    public virtual new void SetOwner(int owner)
    {
        player_owner = owner;
    }
    
    public virtual new void Update()
    {
        // At speed 40 and a 0.02 s frame the shot advances 0.8 units.
        this.transform.position = this.transform.position + (this.transform.forward * (UnityEngine.Time.deltaTime * speed));
        // Adds fall_speed per second to the y of forward: at -0.05 and a 0.02 s frame that is
        // -0.001 per frame, which bends the path into a gentle downward arc.
        vector3buffer.Set(0f, fall_speed * UnityEngine.Time.deltaTime, 0f);
        this.transform.forward = this.transform.forward + vector3buffer;
    }
    
    public virtual new void FixedUpdate()
    {
        // The ray starts at the position stored at the end of the last physics step and reaches 3
        // units along the current heading.
        if (UnityEngine.Physics.Raycast(prevpos2, this.transform.forward, out hit, 3, Masks.ti[mask]))
        {
            // This default reply is kept when the collider has no Hit_Receiver, so plain geometry
            // takes the normal impact path.
            String response = "hit";
            if ((Hit_Receiver)hit.transform.GetComponent(typeof(Hit_Receiver)))
            {
                if (player_owner != -1)
                    StartCoroutine_Auto(((Hit_Receiver)hit.transform.GetComponent(typeof(Hit_Receiver))).LastHit(player_owner));
                response = ((Hit_Receiver)hit.transform.GetComponent(typeof(Hit_Receiver))).Hit(false, damage * this.transform.forward, hit.point, this.gameObject);
            }
            // On a dodge nothing else happens and the shot keeps flying, so it can still hit
            // something on later steps.
            if (response != "dodge")
            {
                Game.PlayEffect(game_effect_end_int, this.transform.position, this.transform.forward);
                // Impact push. The impact clip that follows is picked with integer Random.Range(1,
                // 4), which gives index 1, 2 or 3, so sound needs at least four clips, with index
                // 0 kept for launch.
                if (hit.rigidbody)
                    hit.rigidbody.AddForceAtPosition(force * this.transform.forward, hit.point, UnityEngine.ForceMode.Impulse);
                ((Sound)(((UnityEngine.GameObject)UnityEngine.Object.Instantiate(Game.relay.sound_object, this.transform.position, this.transform.rotation)).GetComponent(typeof(Sound)))).Play(sound[Boo.Lang.Runtime.RuntimeServices.NormalizeArrayIndex(sound, UnityEngine.Random.Range(1, 4))], 1f, 0.8f + (UnityEngine.Random.value * 0.4f));
                Game.relay.Impact(hit.collider.gameObject, 10f * this.transform.forward, hit.point);
            if (((response == "active_parry") && !(turrent)))
            {
                mask = 2;
                // Reflects the heading about the line from the shot to the parrying object's
                // centre: a heading of (1,0,0) straight at that centre comes back as (-1,0,0).
                vector3buffer = UnityEngine.Vector3.Reflect(this.transform.forward, (hit.transform.position - this.transform.position).normalized);
                vector3buffer.z = 0;
                if (Input_Relay.is_intuitive_mod)
                    vector3buffer = (vector3buffer - this.transform.forward - this.transform.forward - this.transform.forward).normalized;
                this.transform.forward = vector3buffer;
            }
            else
                UnityEngine.Object.Destroy(this.gameObject);
            }
        }
        // Both stored positions end each physics step at the current position, which the next
        // step's ray starts from.
        prevpos = this.transform.position;
        prevpos2 = prevpos;
    }

    public virtual new void OnDrawGizmosSelected()
    {
        UnityEngine.Gizmos.DrawWireSphere(this.transform.position + (this.transform.forward * effect_start_add_position), 0.3f);
    }

    public virtual new void Main()
    {
    }
}
