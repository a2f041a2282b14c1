/*
 * Eight label styles are numbered 0 to 7 in order, with WHITE as 0.
 */
using UnityEngine;

internal enum SUI_LABEL_TYPE
{
								WHITE,
								NORMAL,
								NORMAL_2,
								NAME_AND_TITLE,
								GOLD,
								GREEN,
								DISABLE,
								NAME
};
