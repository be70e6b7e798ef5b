/*
 * Kinds of character unlock condition; NONE is the default zero value.
 */
using UnityEngine;

public enum CharacterUnlockConditions
{
	NONE,
	RATE,
	WATCHAD,
	KANJI,
	TOTALKILL,
	INAPP,
	TOTALKILLINROUND
};
