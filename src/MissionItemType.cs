/*
 * Mission item states are numbered 0 to 4 in order, with NONE as the default zero.
 */
using UnityEngine;

public enum MissionItemType{
	NONE,
	MISSION_STATE_FINISH,
	MISSION_STATE_CAN_FIGHT,
	MISSION_STATE_LOCK,
	MISSION_STATE_ITEM
};
