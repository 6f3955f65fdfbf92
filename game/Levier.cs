/*
 * Polls a lever every 0.3 seconds and reads its state from the angle between its up axis and its
 * parent's right axis. When the state flips it sends command lists through Game.SendCMD, updates
 * an indicator light and plays a sound. It also broadcasts On, Off or Trigger to each linked
 * object, so any behaviour with those methods can respond, such as Lerp_Transform. is_on is the
 * shared state that Update compares against, so each change fires only once.
 */
using System;
using Boo.Lang;
using UnityScript.Lang;


[Serializable]
public partial class Levier : UnityEngine.MonoBehaviour
{
    /// <summary>
    /// Objects that get On, Off or Trigger by BroadcastMessage, which reaches components on them
    /// and on their children; null entries are skipped.
    /// </summary>
    public UnityEngine.GameObject[] Trigger;
    public SendCmd[] SendComand;
    /// <summary>
    /// Sent only when the lever turns on, before the shared SendComand list; SendComand_off is the
    /// matching list for turning off.
    /// </summary>
    public SendCmd[] SendComand_on;
    public SendCmd[] SendComand_off;
    /// <summary>
    /// When set, each change in either direction broadcasts "Trigger" and inverse is ignored.
    /// </summary>
    public Boolean toggle;
    public Boolean inverse;
    public Boolean is_on;
    private int i;
    public UnityEngine.Renderer light_go;
    public UnityEngine.Material material_on;
    public UnityEngine.Material material_off;
    public Boolean invers_color;
    public Boolean test;
    /// <summary>
    /// Next time Update does its work; it starts at 0, so the first frame checks at once.
    /// </summary>
    private float fixedtime;
    public Levier()
    {
    }
    public virtual new void Start()
    {
        // Shows the indicator for the starting state, which also plays the audio once at startup.
        if (is_on)
            UpColor(true);
        else
            UpColor(false);
    }
    
    public virtual new void UpColor(Boolean is_on)
    {
        // With invers_color the indicator shows the opposite look, e.g. UpColor(true) applies
        // material_off.
        if (!(invers_color))
            if (is_on)
                On();
            else
                Off();
        else
            if (is_on)
                Off();
            else
                On();
    }
    
    public virtual new void On()
    {
        // With no material for this state the light object is hidden rather than left with the
        // other look. Audio plays on every call, so the object needs an AudioSource.
        if (light_go)
            if (material_on)
            {
                light_go.material = material_on;
                light_go.gameObject.SetActive(true);
            }
            else
                light_go.gameObject.SetActive(false);
        this.audio.Play();
    }
    
    public virtual new void Off()
    {
        if (light_go)
            if (material_off)
            {
                light_go.material = material_off;
                light_go.gameObject.SetActive(true);
            }
            else
                light_go.gameObject.SetActive(false);
        this.audio.Play();
    }
    
    public virtual new void Update()
    {
        if (!(fixedtime >= UnityEngine.Time.time))
        {
            fixedtime = UnityEngine.Time.time + 0.3f;
            if (test)
            {
                // With test set, draws the parent's right axis in yellow and the lever's up axis
                // in green when on or red when off, each kept for the 0.3 s until the next check.
                UnityEngine.Debug.DrawLine(this.transform.position, this.transform.position + (this.transform.parent.right * 5), UnityEngine.Color.yellow, 0.3f);
                if (is_on)
                    UnityEngine.Debug.DrawLine(this.transform.position, this.transform.position + (this.transform.up * 5), UnityEngine.Color.green, 0.3f);
                else
                    UnityEngine.Debug.DrawLine(this.transform.position, this.transform.position + (this.transform.up * 5), UnityEngine.Color.red, 0.3f);
            }
            // Turns on only above 98 degrees and off only below 88. In the band between, the state
            // holds, so a lever resting near the boundary does not flip on every check.
            if (!(UnityEngine.Vector3.Angle(this.transform.up, this.transform.parent.right) <= 98) && !(is_on))
            {
                is_on = true;
                Game.SendCMD(SendComand_on);
                Game.SendCMD(SendComand);
                UpColor(true);
                i = 0;
                while (i < UnityScript.Lang.Extensions.get_length(Trigger))
                {
                    // Without toggle, turning on sends "On", or "Off" when inverse is set; the off
                    // branch below sends the reverse.
                    if (Trigger[Boo.Lang.Runtime.RuntimeServices.NormalizeArrayIndex(Trigger, i)])
                        if (!(toggle))
                            if (!(inverse))
                                Trigger[Boo.Lang.Runtime.RuntimeServices.NormalizeArrayIndex(Trigger, i)].BroadcastMessage("On", UnityEngine.SendMessageOptions.DontRequireReceiver);
                            else
                                Trigger[Boo.Lang.Runtime.RuntimeServices.NormalizeArrayIndex(Trigger, i)].BroadcastMessage("Off", UnityEngine.SendMessageOptions.DontRequireReceiver);
                        else
                            Trigger[Boo.Lang.Runtime.RuntimeServices.NormalizeArrayIndex(Trigger, i)].BroadcastMessage("Trigger", UnityEngine.SendMessageOptions.DontRequireReceiver);
                    ++i;
                }
            }
            else
                if (!(UnityEngine.Vector3.Angle(this.transform.up, this.transform.parent.right) >= 88) && is_on)
            {
                is_on = false;
                Game.SendCMD(SendComand_off);
                Game.SendCMD(SendComand);
                UpColor(false);
                i = 0;
                while (i < UnityScript.Lang.Extensions.get_length(Trigger))
                {
                    if (Trigger[Boo.Lang.Runtime.RuntimeServices.NormalizeArrayIndex(Trigger, i)])
                        if (!(toggle))
                            if (!(inverse))
                                Trigger[Boo.Lang.Runtime.RuntimeServices.NormalizeArrayIndex(Trigger, i)].BroadcastMessage("Off", UnityEngine.SendMessageOptions.DontRequireReceiver);
                            else
                                Trigger[Boo.Lang.Runtime.RuntimeServices.NormalizeArrayIndex(Trigger, i)].BroadcastMessage("On", UnityEngine.SendMessageOptions.DontRequireReceiver);
                        else
                            Trigger[Boo.Lang.Runtime.RuntimeServices.NormalizeArrayIndex(Trigger, i)].BroadcastMessage("Trigger", UnityEngine.SendMessageOptions.DontRequireReceiver);
                    ++i;
                }
            }
        }
    }
    
    public virtual new void OnDrawGizmosSelected()
    {
        i = 0;
        while (i < UnityScript.Lang.Extensions.get_length(Trigger))
        {
            if (Trigger[Boo.Lang.Runtime.RuntimeServices.NormalizeArrayIndex(Trigger, i)])
                UnityEngine.Gizmos.DrawLine(this.transform.position, Trigger[Boo.Lang.Runtime.RuntimeServices.NormalizeArrayIndex(Trigger, i)].transform.position);
            ++i;
        }
        // Draws the command lists in the editor, alongside the lines to each trigger drawn above.
        Game.DrawCMD(SendComand, this.transform);
        Game.DrawCMD(SendComand_on, this.transform);
        Game.DrawCMD(SendComand_off, this.transform);
    }
    
    public virtual new void Kill()
    {
        UnityEngine.Object.Destroy(this.gameObject);
    }
    
    public virtual new void Main()
    {
    }
}
