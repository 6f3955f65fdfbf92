/*
 * Swings the object's local rotation between two Euler angles over a set duration. On and Off
 * restart a clock and pick the direction, Trigger flips between them, and Update turns the elapsed
 * time into a blend factor every frame.
 */
using System;
using Boo.Lang;
using UnityScript.Lang;


[Serializable]
public partial class Lerp_Transform : UnityEngine.MonoBehaviour
{
    public UnityEngine.Vector3 rotation_A;
    public UnityEngine.Vector3 rotation_B;
    private float transition;
    public float duration;
    private float start_time;
    private Boolean invers;
    public Lerp_Transform()
    {
        // Together with invers = true, a start time far in the past drives the blend factor well
        // below zero, so the object rests at rotation_A until the first On.
        start_time = -999f;
        invers = true;
    }
    public virtual new void Start()
    {
    }
    
    public virtual new void Update()
    {
        if (!(invers))
            transition = (UnityEngine.Time.time - start_time) / duration;
        else
            transition = 1 - ((UnityEngine.Time.time - start_time) / duration);
        // When both angles are equal the rotation is left untouched, so the object can be turned
        // by other code.
        if (rotation_A != rotation_B)
            this.transform.localEulerAngles = UnityEngine.Vector3.Lerp(rotation_A, rotation_B, transition);
    }
    
    public virtual new void On()
    {
        start_time = UnityEngine.Time.time;
        invers = false;
    }
    
    public virtual new void Off()
    {
        start_time = UnityEngine.Time.time;
        invers = true;
    }
    
    /// <summary>
    /// Chooses its step from the current direction, not from how far the swing has got.
    /// </summary>
    public virtual new void Trigger()
    {
        if (invers)
            On();
        else
            Off();
    }
    
    public virtual new void Kill()
    {
        UnityEngine.Object.Destroy(this.gameObject);
    }
    
    public virtual new void Main()
    {
    }
}
