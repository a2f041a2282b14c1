/*
 * Battle speeds: NORMAL is 0, FAST is 1 and VERY_FAST is 2.
 */
using UnityEngine;

internal enum UI_BATTLE_SPEED
{
	NORMAL,
	FAST,
	VERY_FAST
}
