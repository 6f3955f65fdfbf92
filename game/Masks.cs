/*
 * Publishes the inspector's layer mask array as the static Masks.ti when Start runs, so other
 * scripts such as Laser can pick a mask by index. Readers need this Start to have run first. In
 * the editor, ticking mask_to_value or value_to_mask converts between test_mask and its integer
 * value, and the tick clears itself once used.
 */
using System;
using Boo.Lang;
using UnityScript.Lang;


[Serializable]
public partial class Masks : UnityEngine.MonoBehaviour
{
    public UnityEngine.LayerMask[] mask;
    [NonSerialized]
    public static UnityEngine.LayerMask[] ti;
    public String[] info;
    public UnityEngine.LayerMask test_mask;
    public Boolean mask_to_value;
    public Boolean value_to_mask;
    public int mask_value;
    /// <summary>
    /// Index names into ti, for the code that reads a mask by name.
    /// </summary>
    public enum T { obstacle_all = 5 }
    public Masks()
    {
    }
    public virtual new void Start()
    {
        ti = mask;
    }
    
    public virtual new void OnDrawGizmosSelected()
    {
        if (mask_to_value)
        {
            mask_to_value = false;
            mask_value = test_mask.value;
            // Prints the integer bitmask so it can be copied into code.
            UnityEngine.MonoBehaviour.print(test_mask.value);
        }
        if (value_to_mask)
        {
            value_to_mask = false;
            test_mask.value = mask_value;
        }
    }

    public virtual new void Main()
    {
    }
}
