/// <summary>
/// Currency of a shop price (the 货币 column of the shop table), with the values of
/// LogicDef.SHOP_COST_TYPE_GOLD, _MONEY and _HONOR: yuanbao 1, copper coins 2, honour 3.
/// </summary>
enum ITEM_COST_TYPE
{
    COST_YUANBAO = 1,
    COST_GOLD = 2,
    COST_HONOUR = 3,
}
