/// <summary>
/// Drop object kind codes, as in LogicDef.DROPS_OBJ_*.
/// </summary>
enum DropsObjectType
{
    DROP_ITEM = LogicDef.DROPS_OBJ_ITEM,
}
