/// <summary>
/// Serializable set of three placements for a bubble: middle, left or right.
/// </summary>
[System.Serializable]
public enum BubblePosition {
	middle, left, right
}
