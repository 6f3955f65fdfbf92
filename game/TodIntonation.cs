/*
 * Eleven serializable intonation choices for tod, including a random option.
 */
using UnityEngine;


[System.Serializable]
public enum TodIntonation {
	neutre,
	random,
	victoire,
	agressif,
	impressione,
	douleur,
	damned,
	mefiant,
	hesitant,
	chute,
	longue
}
