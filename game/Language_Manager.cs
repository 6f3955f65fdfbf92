using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

[System.Serializable]
public partial class Language_Manager : MonoBehaviour
{
    /// <summary>
    /// Static and shared by every instance, so a language set before Start is kept instead of the
    /// system language.
    /// </summary>
    [System.NonSerialized]
    public static string current_language = null;
    private string DefaultLanguage = "English";
    [System.NonSerialized]
    private static Language_Manager Instance = null;
    private Dictionary<string, Dictionary<string, string>> Translations = null;
    
    public virtual void Start()
    {
        // we set this
        Instance = this;
        // Created before the coroutine starts filling it.
        Translations = new Dictionary<string, Dictionary<string, string>>();
        
        // if the current language is not set
        if (string.IsNullOrEmpty(current_language))
            current_language = Application.systemLanguage.ToString();
           
        // then we initiate the dictionnary
        StartCoroutine(InitializeDictionnary());       
    }

    /// <summary>
    /// Falls back from the current language to DefaultLanguage, then to the key itself, so a
    /// missing entry shows the raw key instead of throwing. Relies on Start having set Instance and
    /// on DefaultLanguage being present in Translations once the language is missing.
    /// </summary>
    public static string GetTranslation(string Key)
    {
        // this var will contains the language of translation
        string l_key = current_language;

        // if the language is not available
        if (!Instance.Translations.ContainsKey(l_key))
            l_key = Instance.DefaultLanguage;
        
        // if we cant get the key 
        if (!Instance.Translations[l_key].ContainsKey(Key) && l_key != Instance.DefaultLanguage)
            l_key = Instance.DefaultLanguage;
        
        // then we try to get the value
        return Instance.Translations[l_key].ContainsKey(Key) 
            ? Instance.Translations[l_key][Key] : Key;
    }
}
