/*
 * Curve kinds: NONE is 0, followed by paired IN and OUT variants at 1 through 6.
 */
using UnityEngine;

internal enum SUI_CURVE_TYPE{
	NONE,
	SUI_CURVE_BOUNCE_IN,
	SUI_CURVE_BOUNCE_OUT,
	SUI_CURVE_POP_IN,
	SUI_CURVE_POP_OUT,
	SUI_CURVE_BOUNCE_LITE_IN,
	SUI_CURVE_BOUNCE_LITE_OUT
};
