/*
 * Firefly pickup that is drawn into the character that touches it. A trigger contact asks the
 * touching collider's Character_Control whether it can collect. If it can, the firefly plays its
 * "aspire" animation, follows that collider each physics step and is destroyed 0.6 seconds later.
 * The collider is turned off for 0.2 seconds on every contact, so one touch cannot register twice.
 */
using System;
using System.Collections;
using Boo.Lang;
using UnityScript.Lang;
using UnityEngine;


[Serializable]
public partial class Luciole : UnityEngine.MonoBehaviour
{
    private UnityEngine.Component Game;
    public UnityEngine.Animation anime_model;
    private Boolean is_alive;
    private UnityEngine.Transform parent_;
    private UnityEngine.Vector3 collector_offset;
    public Luciole()
    {
        is_alive = true;
        collector_offset = new UnityEngine.Vector3(0, 0.5f, 0);
    }
    public virtual new IEnumerator Aspire()
    {
        while (true)
        {
            // Each step closes 10% of the gap to a point 0.5 above the collector: a 2-unit gap
            // shrinks to 1.8, then to 1.62. The loop stops when the object is destroyed.
            this.transform.position = this.transform.position + ((parent_.position + collector_offset - this.transform.position) * 0.1f);
            yield return new UnityEngine.WaitForFixedUpdate();
        }
    }
    public virtual IEnumerator OnTriggerEnter(UnityEngine.Collider collid)
    {
    this.collider.enabled = false;
      // is_alive stays false after a collection, so contacts after the collider is turned back on
      // do nothing.
      if (is_alive && ((Character_Control)collid.GetComponent(typeof(Character_Control))).GetFirefly())
      {
        is_alive = false;
        anime_model.CrossFade("aspire", 0.2f);
        parent_ = collid.transform;
        UnityEngine.Object.Destroy(this.gameObject, 0.6f);
        StartCoroutine_Auto(Aspire());
      }
    yield return new UnityEngine.WaitForSeconds(0.2f);
    this.collider.enabled = true;
    }

    public virtual new void Main()
    {
    }
}
