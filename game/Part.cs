/*
 * Spawns an effect or a random prefab from part when Trigger is called, then optionally destroys
 * itself. Start gives the object a kinematic Rigidbody and destroys any preview held in instance.
 * In the editor, OnDrawGizmosSelected turns the instantiate_copy flag into a one-time preview copy
 * of part[0], parented under this object.
 */
using System;
using UnityEngine;
using UnityScript;
using UnityScript.Lang;
using Boo.Lang.Runtime;

[Serializable]
public class Part : MonoBehaviour
{
    public bool once = true;
    public GameObject[] part;
    public bool instantiate_copy;
    public int effect;
    private GameObject instance;

    public virtual void Start()
    {
        if (part.Length == 0)
        {
            // Destroy is deferred, so the rest of Start still runs on an empty part.
            UnityEngine.Object.Destroy(gameObject);
            Debug.LogWarning("'part' vide");
        }

        if (instance) UnityEngine.Object.Destroy(instance);

        // Obligatoire pour OnTriggerEnter
        // Le changement de velocité dans Trigger() demande des propriétés d'un rigidBody
        gameObject.AddComponent(typeof(Rigidbody));
        rigidbody.isKinematic = true;
    }

    public virtual void Trigger()
    {
        // A positive effect takes priority, and part is then ignored.
        if (effect > 0) Game.PlayEffect(effect, transform.position);
        else if (part.Length > 0)
        {
            // part[]
            GameObject ps = UnityEngine.Object.Instantiate(
                part[UnityEngine.Random.Range(0, part.Length)], transform.position, transform.rotation) as GameObject;

            // particules
            if (rigidbody && !rigidbody.isKinematic && ps.rigidbody && !ps.rigidbody.isKinematic)
            {
                // Start makes this body kinematic, so the velocity is copied only if isKinematic
                // has been cleared first.
                ps.rigidbody.velocity = rigidbody.velocity;
                ps.rigidbody.angularVelocity = rigidbody.angularVelocity;
            }
        }

        // With once set, each Part fires a single time.
        if (once) UnityEngine.Object.Destroy(gameObject);
    }

    public virtual void OnDrawGizmosSelected()
    {
        // Any existing child blocks a second preview, and clearing the flag makes the request
        // one-shot.
        if (instantiate_copy && part.Length != 0 && part[0] != null && transform.GetChildCount() == 0)
        {
            instantiate_copy = false;
            GameObject clone = Instantiate(part[0], transform.position, transform.rotation) as GameObject;
            clone.transform.parent = transform;
            instance = clone;
        }
        else if (instantiate_copy && part.Length != 0 && transform.GetChildCount() != 0)
        {
            instantiate_copy = false;
            Debug.LogWarning("Il y a déjà une instance de créé");
        }
        else if (instantiate_copy && part.Length != 0 && part[0] == null || instantiate_copy && part.Length == 0)
        {
            instantiate_copy = false;
            Debug.LogWarning("pas de 'part'");
        }
    }

    public virtual void Main()
    {
    }
}
