/*
 * Setting levels: AUTO is 0, followed by LOW through ULTRA as 1 to 4.
 */
using UnityEngine;

internal enum SettingLevelEnum {
	AUTO,
	LOW,
	MEDIUM,
	HIGH,
	ULTRA
};
