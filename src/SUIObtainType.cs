/*
 * Ten obtain kinds are numbered 0 to 9 by position, so inserting a new one shifts all later
 * values.
 */
using UnityEngine;

internal enum SUIObtainType
{
    HUODE_JIANGLI_RENWU,
    HUODE_JIANGLI_CHENGJIU,
    HUODE_JIANGLI_JINGJI,
    HUODE_JIANGLI_MAILATTACHMENT,
    HUODE_JIANGLI_GIRLRESCUE,
    HUODE_JIANGLI_GIRLGIFT,
    HUODE_JIANGLI_BABELLEVEL,
    HUODE_JIANGHUN,
    HUODE_SIGN_REWARD_VIP,
    HUODE_FORMATION_RESET
}
