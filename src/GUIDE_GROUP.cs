/// <summary>
/// Tutorial group ids (the 所属分组 column of the guide table), as in LogicDef.GUIDE_GROUP_*. Entering
/// the first mission is taught by the new-player group.
/// </summary>
enum GUIDE_GROUP
{
    ENTER_MISSION_1 = LogicDef.GUIDE_GROUP_FRESH,
}
