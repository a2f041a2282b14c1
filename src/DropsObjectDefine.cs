/// <summary>
/// Drop object kinds of the drops_object table (the 类型 column, see DropsObjectTable.strTypeToInt),
/// with the values of LogicDef.DROPS_OBJ_*.
/// </summary>
static class DropsObjectDefine
{
    public enum objType
    {
        Item = LogicDef.DROPS_OBJ_ITEM,             // 道具
        Equip = LogicDef.DROPS_OBJ_EQUIP,           // 装备
        Gem = LogicDef.DROPS_OBJ_GEM,               // 宝石
        Soul = LogicDef.DROPS_OBJ_HERO_SOUL,        // 将魂
        Money = LogicDef.DROPS_OBJ_MONEY,           // 铜币
        Game = LogicDef.DROPS_OBJ_GOLD,             // 元宝
        Fairy = LogicDef.DROPS_OBJ_DRAGON_SOUL,     // 龙魂
        Dragon = LogicDef.DROPS_OBJ_SKY_STONE,      // 乾坤令
        Piece = LogicDef.DROPS_OBJ_PIECE,           // 碎片
        OnlineChar = LogicDef.DROPS_OBJ_HERO,       // 武将
        Nest = LogicDef.DROPS_OBJ_DROP,             // 掉落
        GameA = LogicDef.DROPS_OBJ_RMB_GOLD,        // 充值元宝
        Girls = LogicDef.DROPS_OBJ_GIRL,            // 美女
    }
}
