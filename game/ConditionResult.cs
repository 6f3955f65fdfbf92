using UnityEngine;


/// <summary>
/// Serializable wrapper around a condition outcome.
/// </summary>
[System.Serializable]
public class ConditionResult
{
	public bool result;	//True si les conditions sont remplies, seulement utilisé pour la detection d'enemy
}
