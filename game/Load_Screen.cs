/*
 * Loading screen that shows a random character image and a random translated help line. When
 * load_level is set, it frees unused assets, restores normal time, waits long enough for the
 * screen to appear and then loads the level named by the static current_load_level.
 */
using System;
using System.Collections;
using Boo.Lang;
using UnityScript.Lang;


[Serializable]
public partial class Load_Screen : UnityEngine.MonoBehaviour
{
    public UnityEngine.Texture2D[] characters;
    public String[] texts;
    public UnityEngine.GUITexture gui_texture;
    public UnityEngine.GUIText gui_text;
    public int help_number;
    public Boolean load_level;
    [NonSerialized]
    public static String current_load_level;
    public Load_Screen()
    {
        help_number = 32;
    }
    public virtual IEnumerator Start()
    {
        int random_int = ((int)(UnityEngine.Random.value * characters.Length));
        gui_texture.texture = characters[Boo.Lang.Runtime.RuntimeServices.NormalizeArrayIndex(characters, random_int)];
        // The help key is built from a number scaled by help_number, e.g. 0.5 × 32 gives
        // "{$LOADHELP16}" for Language_Manager.GetTranslation.
        random_int = ((int)(UnityEngine.Random.value * help_number));
        gui_text.text = Language_Manager.GetTranslation("{$LOADHELP" + random_int + "}");
        if (load_level)
        {
            UnityEngine.Resources.UnloadUnusedAssets();
            // Restores a time scale of 1 because WaitForSeconds counts scaled time, and a paused
            // game would never reach the level load.
            UnityEngine.Time.timeScale = 1f;
            // Lets the loading screen render before the blocking level load starts.
            yield return new UnityEngine.WaitForEndOfFrame();
            yield return new UnityEngine.WaitForSeconds(0.5f);
            UnityEngine.Application.LoadLevel(current_load_level);
        }
    }

    public virtual new void Main()
    {
    }
}
