/// <summary>
/// Tutorial group ids (the 所属分组 column of the guide table), as in LogicDef.GUIDE_GROUP_*.
/// </summary>
enum eGudieGroup
{
    eGG_DailyMission = LogicDef.GUIDE_GROUP_DIALY_MISSION,
    eGG_Babel = LogicDef.GUIDE_GROUP_BABEL,
}
