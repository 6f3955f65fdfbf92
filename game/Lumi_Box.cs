/*
 * Behaviour with empty Start, Update and Main methods; attaching it does nothing.
 */
using System;
using Boo.Lang;
using UnityScript.Lang;


[Serializable]
public partial class Lumi_box : UnityEngine.MonoBehaviour
{
    public Lumi_box()
    {
    }

    public virtual new void Start()
    {
    }

    public virtual new void Update()
    {
    }

    public virtual new void Main()
    {
    }
}
