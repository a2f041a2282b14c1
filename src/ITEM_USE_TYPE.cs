/// <summary>
/// Item use effects (the 使用效果 column of the item table) beyond LogicDef.ITEM_USE_TYPE_* (0 to
/// 9): formation books, and items that only a tutorial hands out and that cannot be used.
/// </summary>
enum ITEM_USE_TYPE
{
    OPEN_FORMATION = 10,
    GUIDE = 11,
}
