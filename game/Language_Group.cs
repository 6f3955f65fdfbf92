/*
 * Shows this object when Language_Manager.current_language equals language and is_active is set,
 * and otherwise shows or hides it opposite to is_active. Start also stores it in the static French
 * or English slot when flagged, and Trigger reapplies the test.
 */
using System;
using UnityEngine;

[Serializable]
public class Language_Group : MonoBehaviour
{
    [NonSerialized] public static GameObject fr_group;
    [NonSerialized] public static GameObject eng_group;
    public string language = "French";
    public bool is_active = true;
    public bool is_fr_group;
    public bool is_eng_group;

    public virtual void Start() {
        if (is_eng_group) eng_group = gameObject;
        if (is_fr_group) fr_group = gameObject;
        TestLanguage();
    }
    
    public virtual void TestLanguage() {
        if (Language_Manager.current_language == language)
            gameObject.SetActive(is_active);
        else if (is_active)
            gameObject.SetActive(false);
        else
            gameObject.SetActive(true);
    }

    public virtual void Trigger() => TestLanguage();
}
