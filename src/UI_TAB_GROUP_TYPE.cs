/*
 * Three tab group layouts, numbered 0 to 2 in declaration order.
 */
using UnityEngine;
internal enum UI_TAB_GROUP_TYPE
{
	OUT_RIGHT,//待定颜色标签会先出现在按钮右侧
	IN_BUTTON,
	Singular
}
