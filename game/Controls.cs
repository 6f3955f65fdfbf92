/*
 * Serializable input enums: button actions, controller layouts, navigation control kinds, and
 * navigation events, where nothing is the default zero value.
 */
using UnityEngine;

[System.Serializable]
public enum ButtonType {
	attack, parry, jump, aspire, right, left
}

[System.Serializable]
public enum ControlerType {
	xbox360, ouya, playstation
}

[System.Serializable]
public enum NavControlType {
	button, secondary, quit
}

[System.Serializable]
public enum NavEvent {
	nothing, direction, next, before, action, Y, X
}
