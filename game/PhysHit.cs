using System;
using UnityEngine;

/// <summary>
/// Put by Game.Start on every free rigidbody. player_owner is the last player (0 to 3) who hit or
/// made the object, read when it scores or breaks; -1 means nobody.
/// </summary>
[Serializable]
public class PhysHit : MonoBehaviour
{
	public int player_owner = -1;
}
