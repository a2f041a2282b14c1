/*
 * Server states are numbered 0 to 6 in declaration order, starting with SERVER_STATE_CLOSE.
 */
using UnityEngine;

internal enum SERVER_STATE
{
	SERVER_STATE_CLOSE,
	SERVER_STATE_REPAIR,
	SERVER_STATE_RECOMMEND,
	SERVER_STATE_FLUENCY,
	SERVER_STATE_BUSY,
	SERVER_STATE_FULL,
	SERVER_STATE_INVISIBLE
}
