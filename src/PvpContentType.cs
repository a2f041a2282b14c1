/*
 * PVP content kinds; None is 0, and the other three take 1 through 3.
 */
using UnityEngine;

public enum PvpContentType{
	None = 0,
	ContentRace,
	ContentRank,
	ContentRule
}
