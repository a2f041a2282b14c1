/*
 * Update states are numbered 0 to 6; MEMBER_COUNT evaluates to 7, their count.
 */
using UnityEngine;

internal enum SUIUpdateStateEnum
{
    CHECK_FOR_UPDATE,
    FAILED_TO_CHECK_FOR_UPDATE, 
    UPDATE,
    LOAD,
    LOAD_FAILED,
    LOAD_COMPLETED, 
    EXTRACT,
    MEMBER_COUNT
}
