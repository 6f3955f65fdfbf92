/*
 * Holds an integer matter type set in the inspector.
 */
using System;
using Boo.Lang;
using UnityScript.Lang;


[Serializable]
public partial class Matter_type : UnityEngine.MonoBehaviour
{
    public int matter_type;
    public Matter_type()
    {
    }

    public virtual new void Main()
    {
    }
}
