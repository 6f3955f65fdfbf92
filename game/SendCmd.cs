using UnityEngine;


/// <summary>
/// Serializable command holder set in the inspector.
/// </summary>
[System.Serializable]
public class SendCmd
{
	public GameObject target;	//Auteur de la commande
	public string comand;		// "open" ou "lock"
}
