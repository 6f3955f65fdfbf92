using UnityEngine;

/// <summary>
/// Si votre jeu requiert de grosses performances, il
/// est conseillé d'anilator les animator. Ce script permet de faire la manip'
/// directement en inité, en cochant la case anilatorisation et en recliquant
/// en haut sur play.
/// </summary>
[ExecuteInEditMode]
public class AnilatordAnimator : MonoBehaviour
{
    /// <summary>
    /// Inspector trigger: tick it and the next Update strips the animators. It resets itself at
    /// once, so the strip runs once per tick.
    /// </summary>
    public bool anilatorisation;
    private int number_anilated;
    private int i;


    /// <summary>
    /// update a été utilisé afin que l'on puisse, à travers
    /// un menu déroulant change l'état du boolean, et de ce fait
    /// utiliser la méthode d'anilatorisation. Un warninglog, apparaîtra
    /// donc ensuite, à côté de rajouter le nombre d'anilatorisation (effectué)
    /// </summary>
    void Update()
    {
        if (anilatorisation)
        {
            // Cleared before the loop so the strip runs once per tick rather than on every frame.
            anilatorisation=false;
            foreach (Animator anim in FindObjectsOfType(typeof(Animator)))
            {                
                // DestroyImmediate is used because the script also runs in edit mode, where
                // deferred Destroy is not processed. In edit mode the removal changes the open
                // scene directly.
                DestroyImmediate(anim);
                number_anilated++;
            }
            Debug.LogWarning("ANILATION!!! "+number_anilated);
            // Reset after logging so each run reports only its own count.
            number_anilated=0;
        }
    }
}
