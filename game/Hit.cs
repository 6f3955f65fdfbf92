/*
 * Serializable enums that classify a hit by which focus it affects and by its type.
 */
using UnityEngine;

[System.Serializable]
public enum HitFocus { 
	tod_and_this_focus, only_tod, only_this_focus 
}

[System.Serializable]
public enum HitType { 
	blunt, sharp, collid_blunt, collid_sharp 
}
