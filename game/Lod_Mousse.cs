/*
 * Switches moss meshes between levels of detail by camera distance, spreading the work over
 * frames. A one-time Initialize reads the saved moss quality into the shared Game.moss and
 * Game.lod_quality. Start gathers every object with search_tag and hides them all. While moss is
 * on and the quality level is above 1, or test is set, each Update checks about 2% of the objects
 * in turn and swaps their mesh or hides them. When moss turns off, everything is hidden once and
 * the scan position is reset.
 */
using System;
using Boo.Lang;
using UnityScript.Lang;


[Serializable]
public partial class Lod_Mousse : UnityEngine.MonoBehaviour
{
    public UnityEngine.Mesh[] lods;
    /// <summary>
    /// Level index last applied to each object, at the same position as in objects; -1 means not
    /// set yet, and lods.Length means hidden.
    /// </summary>
    private int[] current_lod;
    public float[] distances;
    public String search_tag;
    private int i;
    private int d;
    private int j;
    private Boolean active;
    private UnityEngine.GameObject[] objects;
    /// <summary>
    /// Only used to compute test_per_seconde in Start.
    /// </summary>
    public float percent_per_seconde;
    private int test_per_seconde;
    private int current;
    private float max;
    private float fixed_time;
    public Boolean test;
    public Lod_Mousse()
    {
        active = true;
    }
    public virtual new void Initialize()
    {
        // Game.moss_initialize is shared, so only the first Lod_Mousse to start reads the
        // preference.
        if (!(Game.moss_initialize))
        {
            Game.moss_initialize = true;
            Game.Console("initialize");
            if (UnityEngine.PlayerPrefs.HasKey("moss_quality"))
            {
                // Saved value 0 turns moss off, 1 turns it on with thresholds lowered by 16, and 2
                // turns it on with the thresholds as set. Any other value leaves Game's settings
                // unchanged.
                if (UnityEngine.PlayerPrefs.GetInt("moss_quality") == 0)
                {
                    Game.lod_quality = -16;
                    Game.moss = false;
                }
                else
                    if (UnityEngine.PlayerPrefs.GetInt("moss_quality") == 1)
                {
                    Game.lod_quality = -16;
                    Game.moss = true;
                }
                else
                    if (UnityEngine.PlayerPrefs.GetInt("moss_quality") == 2)
                {
                    Game.lod_quality = 0;
                    Game.moss = true;
                }
            }
            else
            {
                // With no saved key, stores 0 and uses the lowest setting.
                UnityEngine.PlayerPrefs.SetInt("moss_quality", 0);
                Game.lod_quality = -16;
                Game.moss = false;
            }
        }
    }
    public virtual new void Start()
    {
        Initialize();
        objects = UnityEngine.GameObject.FindGameObjectsWithTag(search_tag);
        current_lod = new int[UnityScript.Lang.Extensions.get_length(objects)];
        i = 0;
        while (i < UnityScript.Lang.Extensions.get_length(objects))
        {
            current_lod[Boo.Lang.Runtime.RuntimeServices.NormalizeArrayIndex(current_lod, i)] = -1;
            objects[Boo.Lang.Runtime.RuntimeServices.NormalizeArrayIndex(objects, i)].renderer.enabled = false;
            ++i;
        }
        test_per_seconde = ((int)(UnityScript.Lang.Extensions.get_length(objects) * percent_per_seconde));
    }
    
    public virtual new void Update()
    {
        // Parsed as (moss and quality above 1) or test, so test forces the scan on.
        if (Game.moss && (UnityEngine.QualitySettings.GetQualityLevel() > 1) || test)
        {
            // max grows by 2% of the object count each frame and j runs from current + 1 up to it.
            // With 200 objects, one frame checks indices 1 to 3, the next 4 to 7, and so on.
            max += objects.Length * 0.02f;
            j = current + 1;
            while (j < max)
            {
                current = j;
                // Repeat wraps the ever-growing j back into the object array, e.g. j = 205 with
                // 200 objects checks index 5.
                float p = UnityEngine.Mathf.Repeat(j, UnityScript.Lang.Extensions.get_length(objects));
                float distance = UnityEngine.Vector3.Distance(objects[Boo.Lang.Runtime.RuntimeServices.NormalizeArrayIndex(objects, ((int)p))].transform.position, UnityEngine.Camera.main.transform.position);
                int lod = UnityScript.Lang.Extensions.get_length(lods);
                d = 0;
                while (d < UnityScript.Lang.Extensions.get_length(lods))
                {
                    // Picks the first level whose threshold plus lod_quality exceeds the distance.
                    // With distances {10, 20, 40} and -16, the thresholds become -6, 4 and 24: an
                    // object 15 away gets level 2, and one 30 away stays at lods.Length and is
                    // hidden. distances needs at least as many entries as lods.
                    if (!(distance >= distances[Boo.Lang.Runtime.RuntimeServices.NormalizeArrayIndex(distances, d)] + Game.lod_quality))
                    {
                        lod = d;
                        // Setting d to 99 ends the search after the first match.
                        d = 99;
                    }
                    ++d;
                }
                // Touches the mesh and renderer only when the level changes, so objects that stay
                // at one level cost just the distance test.
                if (current_lod[Boo.Lang.Runtime.RuntimeServices.NormalizeArrayIndex(current_lod, ((int)p))] != lod)
                {
                    current_lod[Boo.Lang.Runtime.RuntimeServices.NormalizeArrayIndex(current_lod, ((int)p))] = lod;
                    if (lod == UnityScript.Lang.Extensions.get_length(lods))
                        objects[Boo.Lang.Runtime.RuntimeServices.NormalizeArrayIndex(objects, ((int)p))].renderer.enabled = false;
                    else
                    {
                        ((UnityEngine.MeshFilter)objects[Boo.Lang.Runtime.RuntimeServices.NormalizeArrayIndex(objects, ((int)p))].GetComponent(typeof(UnityEngine.MeshFilter))).mesh = lods[Boo.Lang.Runtime.RuntimeServices.NormalizeArrayIndex(lods, lod)];
                        objects[Boo.Lang.Runtime.RuntimeServices.NormalizeArrayIndex(objects, ((int)p))].renderer.enabled = true;
                    }
                }
                ++j;
            }
        }
        else
            if (current != -1)
        {
            d = 0;
            while (d < UnityScript.Lang.Extensions.get_length(objects))
            {
                current_lod[Boo.Lang.Runtime.RuntimeServices.NormalizeArrayIndex(current_lod, d)] = -1;
                objects[Boo.Lang.Runtime.RuntimeServices.NormalizeArrayIndex(objects, d)].renderer.enabled = false;
                ++d;
            }
            // -1 marks that everything is already hidden, so this reset runs once until the scan
            // runs again.
            current = -1;
        }
    }
    
    public virtual new void Main()
    {
    }
}
