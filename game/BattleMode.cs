/// <summary>
/// Serializable set of the four battle modes a game can run in.
/// </summary>
[System.Serializable]
public enum BattleMode {
	battle, survival, boxball, zone
}
