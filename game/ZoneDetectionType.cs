/*
 * Serializable comparison kinds for zone detection: more than, less than, or equal.
 */
using UnityEngine;

[System.Serializable]
public enum ZoneDetectionType { MoreThan, LessThan, Equal }
