/*
 * Waits until the end of its first frame, then deactivates its own game object, so it stays active
 * for only one frame.
 */
using System;
using System.Collections;
using Boo.Lang;
using UnityScript.Lang;


[Serializable]
public partial class LoadPack : UnityEngine.MonoBehaviour
{
    public LoadPack()
    {
    }
    public virtual IEnumerator Start()
    {
        yield return new UnityEngine.WaitForEndOfFrame();
        this.gameObject.SetActive(false);
    }
    
    public virtual new void Main()
    {
    }
}
