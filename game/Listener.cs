/*
 * Holds a single component reference, root_script, set in the inspector.
 */
using System;
using Boo.Lang;
using UnityScript.Lang;


[Serializable]
public partial class Listener : UnityEngine.MonoBehaviour
{
    public UnityEngine.Component root_script;
    public Listener()
    {
    }
    public virtual new void Main()
    {
    }
}
