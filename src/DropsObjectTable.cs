/*
 * Reads every obtainable drop object, such as items, equipment, hero souls, pieces, characters,
 * girls, currencies and nested drops, keyed by numeric id and by string key. Each row's kind comes
 * as text in the 类型 column. Parsing converts that text to a DropsObjectDefine.objType value and
 * keeps the key of the referenced record. OnBuild then finds the matching template in the item,
 * equipment, soul, piece, character, girl or drops table through DataMngr, and points currencies
 * at fixed display items. The Template methods switch on objType to give the name, icon atlas and
 * sprite name shown in the UI, and other tables reach these templates by key when they build.
 */
using System.Collections.Generic;
using UnityEngine;

public class DropsObjectTable : DataTable
{
    // Kinds named by the shop and tooltip windows, with the values of LogicDef.DROPS_OBJ_*. The 类型
    // column has no kind of its own for skill books, one-off equipment, buff items, energy, honour,
    // vitality, currency, buildings, prefabs or splendour: those names take the item-backed kinds
    // (gem, coins, yuanbao, dragon soul, sky stone, recharge yuanbao), so such goods show their item.
    public static class eObjectType
    {
        public const int ITEM = LogicDef.DROPS_OBJ_ITEM, EQUIP = LogicDef.DROPS_OBJ_EQUIP, HEROSOUL = LogicDef.DROPS_OBJ_HERO_SOUL,
            HERO = LogicDef.DROPS_OBJ_HERO, GIRL = LogicDef.DROPS_OBJ_GIRL, SKILLBOOK = LogicDef.DROPS_OBJ_GEM,
            ONCEEQUIP = LogicDef.DROPS_OBJ_MONEY, BUFFITEM = LogicDef.DROPS_OBJ_GOLD, ENERGY = LogicDef.DROPS_OBJ_DRAGON_SOUL,
            HONOR = LogicDef.DROPS_OBJ_SKY_STONE, VITALITY = LogicDef.DROPS_OBJ_RMB_GOLD;
    }
    /// <summary>
    /// Two names share the hero soul value, so they compare equal and ToString on that value may
    /// give either name.
    /// </summary>
    public enum OBJ_TYPE
    {
        OBJ_TYPE_ITEM = LogicDef.DROPS_OBJ_ITEM, OBJ_TYPE_EQUIP = LogicDef.DROPS_OBJ_EQUIP, OBJ_TYPE_HERO_SOUL = LogicDef.DROPS_OBJ_HERO_SOUL,
        OBJ_HERO_SOUL = LogicDef.DROPS_OBJ_HERO_SOUL, OBJ_TYPE_PIECE = LogicDef.DROPS_OBJ_PIECE, OBJ_TYPE_HERO = LogicDef.DROPS_OBJ_HERO,
        OBJ_TYPE_GIRL = LogicDef.DROPS_OBJ_GIRL, OBJ_TYPE_CURRENCY = LogicDef.DROPS_OBJ_MONEY, OBJ_TYPE_BUILD = LogicDef.DROPS_OBJ_GEM,
        OBJ_TYPE_ROLE_PREFAB = LogicDef.DROPS_OBJ_GOLD, OBJ_TYPE_EFFECT_PREFAB = LogicDef.DROPS_OBJ_DRAGON_SOUL, OBJ_TYPE_SPLENDOUR = LogicDef.DROPS_OBJ_SKY_STONE
    }
    // A gift pack whose contents can be listed holds a fixed (normal) drop list.
    public static class DROP_TYPE { public const DropsTable.DROPS_TYPE REWARD = DropsTable.DROPS_TYPE.DROPS_TYPE_NORMAL; }

    /// <summary>
    /// One drop object. Its objType decides which single reference field, if any, OnBuild fills;
    /// the others stay null.
    /// </summary>
    public class Template
    {
        public int prototypeID = -1;
        /// <summary>
        /// A DropsObjectDefine.objType value from strTypeToInt. It stays -1 only on a template that
        /// was never parsed, since rows with an unknown type are refused.
        /// </summary>
        public int objType= -1;
        public string prototypeStr;
        /// <summary>
        /// Count from the 数量 column, or 1 when that column is missing or empty.
        /// </summary>
        public int objNum = 0;
        public ItemTable.Template itemTemplate;
        public EquipTable.Template equipTemplate;
        public HeroSoulTable.Template heroSoulTemplate;
        public PieceTable.Template pieceTemplate;
        public CharTable.Template charTemplate;
        public GirlsTable.Template girlTemplate;
        /// <summary>
        /// Key from the 索引 column naming a record in another table. It is null when absent, and
        /// OnBuild reads it only for kinds that reference a record.
        /// </summary>
        public string _objPrototype;
        public Template()
        {
        }

        /// <summary>
        /// Needs OnBuild to have run, since currency kinds read the display item set there. A piece
        /// takes its item's name, or its equipment's when it has no item, followed by the piece
        /// suffix text. A soul shows the name of the character it recruits, and kinds without a
        /// case, including Nest and GameA, give an empty string.
        /// </summary>
        public string GetDropName()
        {
            switch(objType)
            {
                case ((int)DropsObjectDefine.objType.Item):
                    {
                        return itemTemplate.name;
                    }
                case ((int)DropsObjectDefine.objType.Equip):
                    {
                        return equipTemplate.name;
                    }
                case ((int)DropsObjectDefine.objType.Gem):
                    {
                        // OnBuild sets no reference for Gem rows, so itemTemplate stays null for
                        // them and this returns an empty name.
                        return itemTemplate != null ? itemTemplate.name : string.Empty;
                    }
                case ((int)DropsObjectDefine.objType.Soul):
                    {
                        return heroSoulTemplate.recruitChar.name;
                    }
                case ((int)DropsObjectDefine.objType.Money):
                    {
                        return itemTemplate.name;
                    }
                case ((int)DropsObjectDefine.objType.Game):
                    {
                        return itemTemplate.name;
                    }
                case ((int)DropsObjectDefine.objType.Dragon):
                    {
                        return itemTemplate.name;
                    }
                case ((int)DropsObjectDefine.objType.Fairy):
                    {
                        return itemTemplate.name;
                    }
                case ((int)DropsObjectDefine.objType.Piece):
                    {
                        return (pieceTemplate.itemTemplate != null ? pieceTemplate.itemTemplate.name : pieceTemplate.equipTemplate.name) + DataMngr.GetText("UITXT_PIECE_CAN_PIAN");
                    }
                case ((int)DropsObjectDefine.objType.OnlineChar):
                    {
                        return charTemplate.name;
                    }
                case ((int)DropsObjectDefine.objType.Girls):
                    {
                        return girlTemplate.giftName;
                    }
                default:
                    {
                        return string.Empty;
                    }
            }
        }

        /// <summary>
        /// Item-like kinds, including currencies, gems and pieces, share the item atlas, and
        /// equipment uses the equipment atlas. Souls, characters and girls use the character atlas.
        /// Other kinds, such as Nest and GameA, return null, so callers must handle a missing
        /// atlas.
        /// </summary>
        public UIAtlas GetIconAtlas()
        {
            switch (objType)
            {
                case ((int)DropsObjectDefine.objType.Item):
                    {
                        return SUITools.GetUIAtlasWithPath("UI/images/ui_normal_image/ui_icon_item/ui_atlas_icon_item");
                    }
                case ((int)DropsObjectDefine.objType.Equip):
                    {
                        return SUITools.GetUIAtlasWithPath("UI/images/ui_normal_image/ui_icon_equip/ui_atlas_icon_equip");
                    }
                case ((int)DropsObjectDefine.objType.Gem):
                    {
                        return SUITools.GetUIAtlasWithPath("UI/images/ui_normal_image/ui_icon_item/ui_atlas_icon_item");
                    }
                case ((int)DropsObjectDefine.objType.Soul):
                    {
						return SUITools.GetUIAtlasWithPath("UI/images/ui_normal_image/ui_icon_char/ui_atlas_icon_char");
                    }
                case ((int)DropsObjectDefine.objType.Money):
                    {
                        return SUITools.GetUIAtlasWithPath("UI/images/ui_normal_image/ui_icon_item/ui_atlas_icon_item");
                    }
                case ((int)DropsObjectDefine.objType.Game):
                    {
                        return SUITools.GetUIAtlasWithPath("UI/images/ui_normal_image/ui_icon_item/ui_atlas_icon_item");
                    }
                case ((int)DropsObjectDefine.objType.Dragon):
                    {
                        return SUITools.GetUIAtlasWithPath("UI/images/ui_normal_image/ui_icon_item/ui_atlas_icon_item");
                    }
                case ((int)DropsObjectDefine.objType.Fairy):
                    {
                        return SUITools.GetUIAtlasWithPath("UI/images/ui_normal_image/ui_icon_item/ui_atlas_icon_item");
                    }
                case((int)DropsObjectDefine.objType.Piece):
                    {
                        return SUITools.GetUIAtlasWithPath("UI/images/ui_normal_image/ui_icon_item/ui_atlas_icon_item");
                    }
                case((int)DropsObjectDefine.objType.OnlineChar):
                    {
                        return SUITools.GetUIAtlasWithPath("UI/images/ui_normal_image/ui_icon_char/ui_atlas_icon_char");
                    }
				case((int)DropsObjectDefine.objType.Girls):
				{
					return SUITools.GetUIAtlasWithPath("UI/images/ui_normal_image/ui_icon_char/ui_atlas_icon_char");
				}
                default:
                    {
                        return null;
                    }
            }
        }

        /// <summary>
        /// Currencies look up their display item again on every call, using the same keys as
        /// OnBuild, rather than reading itemTemplate. A soul or character uses its head id as the
        /// sprite name, and a girl uses her gift icon. Unlisted kinds give null.
        /// </summary>
        public string GetIconSpriteName()
        {
            ItemTable.Template temp = null;
            switch (objType)
            {
                case ((int)DropsObjectDefine.objType.Money):
                    {
                        temp = DataMngr.GetItemTemplate("显示_铜币");
                        return temp.iconName;
                    }
                case ((int)DropsObjectDefine.objType.Game):
                    {
                        temp = DataMngr.GetItemTemplate("显示_元宝");
                        return temp.iconName;
                    }
                case ((int)DropsObjectDefine.objType.Dragon):
                    {
                        temp = DataMngr.GetItemTemplate("显示_乾坤令");
                        return temp.iconName;
                    }
                case ((int)DropsObjectDefine.objType.Fairy):
                    {
                        temp = DataMngr.GetItemTemplate("显示_龙魂");
                        return temp.iconName;
                    }
                case ((int)DropsObjectDefine.objType.Item):
                    {
                        return itemTemplate.iconName;
                    }
                case ((int)DropsObjectDefine.objType.Equip):
                    {
                        return equipTemplate.iconName;
                    }
                case ((int)DropsObjectDefine.objType.Gem):
                    {
                        // Gem rows carry no itemTemplate after OnBuild, so this gives null for
                        // them.
                        return itemTemplate != null ? itemTemplate.iconName : null;
                    }
                case ((int)DropsObjectDefine.objType.Soul):
                    {
						return heroSoulTemplate.recruitChar.headID;
                    }
                case ((int)DropsObjectDefine.objType.Piece):
                    {
                        // A piece shows its item's icon, or its equipment's when it has no item.
                        return pieceTemplate.itemTemplate != null ? pieceTemplate.itemTemplate.iconName : pieceTemplate.equipTemplate.iconName;
                    }
                case ((int)DropsObjectDefine.objType.OnlineChar):
                    {
                        return charTemplate.headID;
                    }
				case ((int)DropsObjectDefine.objType.Girls):
				{
					return girlTemplate.giftIcon;
				}
                default:
                    {
                        return null;
                    }
            }
        }
    }

    /// <summary>
    /// Both dictionaries hold the same templates; OnParseLine keeps ids and keys unique in each.
    /// </summary>
    private Dictionary<int, Template> idDict;
    private Dictionary<string, Template> strDict;

    static Dictionary<string, int> ad;

    public DropsObjectTable(string path)
        : base(path)
    {
        idDict = new Dictionary<int, Template>();
        strDict = new Dictionary<string, Template>();
    }

    /// <summary>
    /// Returns null for an unknown id.
    /// </summary>
    public Template GetTemplate(int prototypeID)
    {
        Template value = null;
        if (idDict.TryGetValue(prototypeID, out value))
        {
            return value;
        }
        return null;
    }

    /// <summary>
    /// Returns null for an unknown key.
    /// </summary>
    public Template GetTemplate(string prototypeStr)
    {
        Template value = null;
        if (strDict.TryGetValue(prototypeStr, out value))
        {
            return value;
        }
        return null;
    }

    /// <summary>
    /// Reads all columns before the duplicate checks, so a missing required column or a bad number
    /// is reported first. An unknown 类型 text or a repeated id or key refuses the row, which ends
    /// the whole load.
    /// </summary>
    protected override bool OnParseLine(int lineNum)
    {
        Template temp = new Template();
        temp.prototypeID = GetInt("物品编号", 0, true);
        temp.prototypeStr = GetString("物品索引",null,true);
        int type = strTypeToInt(GetString("类型",null,true));
        if(type == -1)
        {
            return false;
        }
        temp.objType = type;
        // Optional, since currency rows need no referenced record.
        temp._objPrototype = GetString("索引", null, false);
        // Defaults to 1, so a row without a count gives a single unit.
        temp.objNum = GetInt("数量", 1, false);
        

        if (idDict.ContainsKey(temp.prototypeID))
        {
            return false;
        }
        if (strDict.ContainsKey(temp.prototypeStr))
        {
            return false;
        }

        idDict.Add(temp.prototypeID, temp);
        strDict.Add(temp.prototypeStr, temp);
        return true;
    }

    protected override bool OnLoadComplete()
    {
        return true;
    }

    /// <summary>
    /// Covers every row and returns false at the first referenced record that cannot be found,
    /// leaving earlier rows linked. Kinds without a case, such as Gem, pass through with no
    /// reference set.
    /// </summary>
    public override bool OnBuild()
    {
        foreach (var pair in idDict)
        {
            Template temp = pair.Value;

            switch (temp.objType)
            {
                // Currency kinds ignore the 索引 column and point at fixed display items in the item
                // table, the same keys GetIconSpriteName reads.
                case ((int)DropsObjectDefine.objType.Money):
                    {
                        ItemTable.Template it = DataMngr.GetItemTemplate("显示_铜币");
                        if (it == null)
                        {
                            return false;
                        }
                        temp.itemTemplate = it;
                        break;
                    }
                case ((int)DropsObjectDefine.objType.Game):
                    {
                        ItemTable.Template it = DataMngr.GetItemTemplate("显示_元宝");
                        if (it == null)
                        {
                            return false;
                        }
                        temp.itemTemplate = it;
                        break;
                    }
                // GameA shares Game's display item, so both show the same item.
                case ((int)DropsObjectDefine.objType.GameA):
                    {
                        ItemTable.Template it = DataMngr.GetItemTemplate("显示_元宝");
                        if (it == null)
                        {
                            return false;
                        }
                        temp.itemTemplate = it;
                        break;
                    }
                case ((int)DropsObjectDefine.objType.Fairy):
                    {
                        ItemTable.Template it = DataMngr.GetItemTemplate("显示_龙魂");
                        if (it == null)
                        {
                            return false;
                        }
                        temp.itemTemplate = it;
                        break;
                    }
                case ((int)DropsObjectDefine.objType.Dragon):
                    {
                        ItemTable.Template it = DataMngr.GetItemTemplate("显示_乾坤令");
                        if (it == null)
                        {
                            return false;
                        }
                        temp.itemTemplate = it;
                        break;
                    }
                // Item, equipment, soul, piece, character and girl kinds look up _objPrototype in
                // their own table, and a key with no match fails the build.
                case ((int)DropsObjectDefine.objType.Item):
                    {
                        ItemTable.Template it = DataMngr.GetItemTemplate(temp._objPrototype);
                        if (it == null)
                        {
                            return false;
                        }
                        temp.itemTemplate = it;
                        break;
                    }
                case ((int)DropsObjectDefine.objType.Equip):
                    {
                        EquipTable.Template et = DataMngr.GetEquipTemplate(temp._objPrototype);
                        if(et == null)
                        {
                            return false;
                        }
                        temp.equipTemplate = et;
                        break;
                    }
                case ((int)DropsObjectDefine.objType.Soul):
                    {
                        HeroSoulTable.Template st = DataMngr.GetHeroSoulTemplate(temp._objPrototype);
                        if(st == null)
                        {
                            return false;
                        }
                        temp.heroSoulTemplate = st;
                        break;
                    }
                case((int)DropsObjectDefine.objType.Piece):
                    {
                        PieceTable.Template pt = DataMngr.GetPieceTemplate(temp._objPrototype);
                        if(pt == null)
                        {
                            return false;
                        }
                        temp.pieceTemplate = pt;
                        break;
                    }
                case ((int)DropsObjectDefine.objType.OnlineChar):
                    {
                        CharTable.Template ct = DataMngr.GetCharTemplate(temp._objPrototype);
                        if(ct == null)
                        {
                            return false;
                        }
                        temp.charTemplate = ct;
                        break;
                    }
                // A nested drop is only checked to exist in the drops table; the template found is
                // not stored on this row.
                case((int)DropsObjectDefine.objType.Nest):
                    {
                        DropsTable.Template dt = DataMngr.GetDropsTemplate(temp._objPrototype);
                        if(dt == null)
                        {
                            return false;
                        }
                        break;
                    }
				case ((int)DropsObjectDefine.objType.Girls):
				{
					GirlsTable.Template dt = DataMngr.GetGirlTemplate(temp._objPrototype);
					if(dt == null)
					{
						return false;
					}
					temp.girlTemplate = dt;
					break;
				}
            }
        }
		return true;
    }

    /// <summary>
    /// Maps the 类型 text to a DropsObjectDefine.objType value. Any text not listed returns -1,
    /// including a listed word with spaces around it since fields are not trimmed, and OnParseLine
    /// then refuses the row.
    /// </summary>
    private int strTypeToInt(string strType)
    {
        int iType = -1;
        switch(strType)
        {
            case("道具"):
                {
                    return ((int)DropsObjectDefine.objType.Item);
                }
            case("装备"):
                {
                    return ((int)DropsObjectDefine.objType.Equip);
                }
            case("宝石"):
                {
                    return ((int)DropsObjectDefine.objType.Gem);
                }
            case("将魂"):
                {
                    return ((int)DropsObjectDefine.objType.Soul);
                }
            case("铜币"):
                {
                    return ((int)DropsObjectDefine.objType.Money);
                }
            case("元宝"):
                {
                    return ((int)DropsObjectDefine.objType.Game);
                }
            case("龙魂"):
                {
                    return ((int)DropsObjectDefine.objType.Fairy);
                }
            case("乾坤令"):
                {
                    return ((int)DropsObjectDefine.objType.Dragon);
                }
            case("碎片"):
                {
                    return ((int)DropsObjectDefine.objType.Piece);
                }
            case("武将"):
                {
                    return ((int)DropsObjectDefine.objType.OnlineChar);
                }
            case("掉落"):
                {
                    return ((int)DropsObjectDefine.objType.Nest);
                }
            case("充值元宝"):
                {
                    return ((int)DropsObjectDefine.objType.GameA);
                }
			case("美女"):
			{
				return ((int)DropsObjectDefine.objType.Girls);
			}
        }
        return iType;
    }
}
