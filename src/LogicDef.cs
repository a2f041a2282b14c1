/*
 * Game-wide constants: integer codes for skill results, attribute modifiers, exp types,
 * difficulties, drops, shops, quests and guide groups, plus table prototype keys, UI sprite and
 * atlas names, and storage keys. A few members are properties that build a fresh array or fetch
 * text through DataMngr.GetText on every read. Many codes are public static int rather than const,
 * so they can be reassigned at runtime and cannot serve as switch case labels.
 */
using UnityEngine;

public class LogicDef
{
	/// <summary>
	/// Item prototype keys. LogicChar.IsUseExpItem looks up each one and sums the owned counts, so
	/// their order does not affect that result.
	/// </summary>
	public static string[] EXP_ITEM_INDEX = {"经验药_01", "经验药_02", "经验药_03" };

	/// <summary>
	/// Distinct result codes 0 through 4 for a skill hit.
	/// </summary>
	public const int SKILL_RESULT_DAMAGE = 0;
	public const int SKILL_RESULT_BLOCKING = 1;
	public const int SKILL_RESULT_HEAL = 2;
	public const int SKILL_RESULT_CRITHIT = 3;
	public const int SKILL_RESULT_EVASION = 4;

	/// <summary>
	/// NONE is 0 and the rest number consecutively, so each value depends on its position, and
	/// inserting a member shifts every later value. Absolute and percent members alternate, e.g.
	/// STRENGTH_ABS is 1 and STRENGTH_PER is 2.
	/// </summary>
	public enum AttrModifyType
	{
		NONE = 0,
		STRENGTH_ABS,
		STRENGTH_PER,
		INTELL_ABS,
		INTELL_PER,
		STRONG_ABS,
		STRONG_PER,
		PHYS_ATK_ABS,
		PHYS_ATK_PER,
		PHYS_DEF_ABS,
		PHYS_DEF_PER,
		MAGIC_ATK_ABS,
		MAGIC_ATK_PER,
		MAGIC_DEF_ABS,
		MAGIC_DEF_PER,
		HEAL_POWER_ABS,
		HEAL_POWER_PER,
		MAX_HP_ABS,
		MAX_HP_PER,
		HIT_LEV_ABS,
		HIT_LEV_PER,
		EVASION_LEV_ABS,
		EVASION_LEV_PER,
		CRITHIT_LEV_ABS,
		CRITHIT_LEV_PER,
		IGNORE_CRITHIT_LEV_ABS,
		IGNORE_CRITHIT_LEV_PER,
		BLOCKING_LEV_ABS,
		BLOCKING_LEV_PER,
		IGNORE_BLOCKING_LEV_ABS,
		IGNORE_BLOCKING_LEV_PER,
		HIT_RATE_ABS,
		HIT_RATE_PER,
		EVASION_RATE_ABS,
		EVASION_RATE_PER,
		CRITHIT_RATE_ABS,
		CRITHIT_RATE_PER,
		IGNORE_CRITHIT_RATE_ABS,
		IGNORE_CRITHIT_RATE_PER,
		BLOCKING_RATE_ABS,
		BLOCKING_RATE_PER,
		IGNORE_BLOCKING_RATE_ABS,
		IGNORE_BLOCKING_RATE_PER,
		/// <summary>
		/// The _2 members have no ABS/PER pair. Counting from NONE, HIT_RATE_2 is 43 and
		/// BLOCKING_FACTOR_LEV_PER is 52.
		/// </summary>
		HIT_RATE_2,
		EVASION_RATE_2,
		CRITHIT_RATE_2,
		IGNORE_CRITHIT_RATE_2,
		BLOCKING_RATE_2,
		IGNORE_BLOCKING_RATE_2,
		CRITHIT_FACTOR_LEV_ABS,
		CRITHIT_FACTOR_LEV_PER,
		BLOCKING_FACTOR_LEV_ABS,
		BLOCKING_FACTOR_LEV_PER,
    }



    // 经验类型
    public const int EXP_TYPE_A = 0;
	public const int EXP_TYPE_B = 1;
	public const int EXP_TYPE_C = 2;
	public const int EXP_TYPE_D = 3;
	public const int EXP_TYPE_E = 4;
	public const int EXP_TYPE_F = 5;
	/// <summary>
	/// Equals the number of exp types above, 6, and can bound loops or arrays over them.
	/// </summary>
	public const int EXP_TYPE_COUNT = 6;


	// 角色性别
	public const int SEX_MALE = 0;
	public const int SEX_FEMALE = 1;


	/// <summary>
	/// Values run from UNKNOW at 0 to MACHINE at 6.
	/// </summary>
	public enum SOLDER_TYPE {
		UNKNOW = 0,
		BLADE_MAN = 1,
		ARCHER = 2,
		SPEAR_MAN = 3,
		WIZARD = 4,
		MONSTER = 5,
		MACHINE = 6,
	}

	/// <summary>
	/// Valid indexes are 0 to 5, which matches SOLDER_TYPE values UNKNOW through MONSTER.
	/// </summary>
	public static string [] soldierIconNames = new string[]{ "soldier_0", "soldier_1", "soldier_2", "soldier_3", "soldier_4", "soldier_5" };

	//ui
	//副本难度
	public const int MISSION_DIFFICULTY_NORMAL = 0;
	public const int MISSION_DIFFICULTY_NIGHTMARE = 1;
	public const int MISSION_DIFFICULTY_HELL = 2;
	public const int MISSION_DIFFICULTY_INFERNO = 3;
	/// <summary>
	/// Difficulties are 0 to 3, and COUNT is 4. The quest codes for difficulty completion further
	/// down also come in runs of four consecutive values.
	/// </summary>
	public const int MISSION_DIFFICULTY_COUNT = 4;
	
	// 副本宝箱勋章
	public const int MISSION_MAP_MEDAL_NULL = 0;
	/// <summary>
	/// Zero means no medal. Values 1 to 4 rise with the medal grade.
	/// </summary>
	public const int MISSION_MAP_MEDAL_IRON = 1;
	public const int MISSION_MAP_MEDAL_COPPER = 2;
	public const int MISSION_MAP_MEDAL_SILVER = 3;
	public const int MISSION_MAP_MEDAL_GOLD = 4;
	
	//抓捕类型
	public const int GAGCHA_TYPE_LJ = 0;		//轮抓	
	public const int GAGCHA_TYPE_XJ = 1;		//悬赏			
	public const int GAGCHA_TYPE_SJ = 2;		//试炼			
	public const int GAGCHA_TYPE_COUNT = 3;	
	
	//装备类型
	public const int EQUIP_PART_WEAPON = 0;		// 武器
	public const int EQUIP_PART_HEAD = 1;		// 头部
	public const int EQUIP_PART_BODY = 2;		// 衣服
	public const int EQUIP_PART_BELT = 3;		// 腰带
	public const int EQUIP_PART_HAND = 4;		// 护腕     
	public const int EQUIP_PART_FOOT = 5;		// 腿部
	
	
	/// <summary>
	/// Parts are numbered 0 to 5, so the count is 6.
	/// </summary>
	public const int EQUIP_PART_COUNT = 6;		// 装备位置数量


	//道具
	public const int ITEM_USE_TYPE_NULL = 0;
	public const int ITEM_USE_TYPE_STAMINA = 1;		// 回复体力
	public const int ITEM_USE_TYPE_SPIRIT = 2;		// 回复精力
	public const int ITEM_USE_TYPE_PVP = 3;			// 回复PVP次数
	public const int ITEM_USE_TYPE_MONEY = 4;		// 出售后获得
	public const int ITEM_USE_TYPE_GOLD = 5;		// 出售后获得
	public const int ITEM_USE_TYPE_OPEN = 6;		// 获得礼包
	public const int ITEM_USE_TYPE_STAMINA_LIMITED = 7;     //有上限的体力
	public const int ITEM_USE_TYPE_SPRITE_LIMITED = 8; 	    //有上限的精力
	public const int ITEM_USE_TYPE_EXP = 9;					//经验药

	/// <summary>
	/// Items given as table prototype key strings instead of numeric ids.
	/// </summary>
	public const string MONEY_PROTOTYPE_STR = "显示_铜币";
	public const string GOLD_PROTOTYPE_STR = "显示_元宝";
	public const string DRAGON_SOUL_PROTOTYPE_STR = "显示_龙魂";
	public const string SKY_STONE_PROTOTYPE_STR = "显示_乾坤令";
    public const string UP_STONE_PROTOTYPE_STR = "材料_强化石_01";
    public const string STAR_ITEM_PROTOTYPE_STR = "材料_星宿重置";

    //掉落
    public const int DROPS_OBJ_NONE = -1;   //没掉落 
    /// <summary>
    /// The value -1 means no drop; kinds 0 to 12 follow.
    /// </summary>
    public const int DROPS_OBJ_ITEM = 0;	//道具
	public const int DROPS_OBJ_EQUIP = 1;	//装备
	public const int DROPS_OBJ_GEM = 2;		//宝石
	public const int DROPS_OBJ_HERO_SOUL = 3;//英雄魂魄
	public const int DROPS_OBJ_MONEY = 4;	//铜钱
	public const int DROPS_OBJ_GOLD = 5;	//元宝
	public const int DROPS_OBJ_DRAGON_SOUL = 6;	//龙元
	public const int DROPS_OBJ_SKY_STONE = 7;	//乾坤石
	public const int DROPS_OBJ_PIECE = 8;		//武将碎片
	public const int DROPS_OBJ_HERO = 9;			//英雄
	public const int DROPS_OBJ_DROP = 10;		//卡池
	public const int DROPS_OBJ_RMB_GOLD = 11;	//RMB元宝
	public const int DROPS_OBJ_GIRL = 12;		//美女
		
	/// <summary>
	/// These codes start at 1, and merchant slots take 4 to 6.
	/// </summary>
	public static int SHOP_ITEM_TYPE_ITEM = 1;
	public static int SHOP_ITEM_TYPE_PACKAGE = 2;
	public static int SHOP_ITEM_TYPE_VIP = 3;
	public static int SHOP_ITEM_TYPE_MERCHANT_1 = 4;	// 每日1
	public static int SHOP_ITEM_TYPE_MERCHANT_2 = 5;	// 每日2
	public static int SHOP_ITEM_TYPE_MERCHANT_3 = 6;	// 每日3
	
	public static int SHOP_COST_TYPE_GOLD = 1;
	public static int SHOP_COST_TYPE_MONEY = 2;
	public static int SHOP_COST_TYPE_HONOR = 3;

	public static int SHOP_TAG_TYPE_NONE = 0;
	public static int SHOP_TAG_TYPE_NEW = 1;
	public static int SHOP_TAG_TYPE_HOT = 2;
	public static int SHOP_TAG_TYPE_DISCOUNT = 3;

	public static int SHOP_NO_REFRESH = 1;
	public static int SHOP_DAY_REFRESH = 2;          //1天刷新一次
	public static int SHOP_DAY_MERCHANT = 3;         //1天刷新3次

	/// <summary>
	/// Paired by index with serverStateColor. Both hold seven entries, so a state index must be 0
	/// to 6. Each color entry is a format string whose {0} takes the state text.
	/// </summary>
	public static string[] serverStateStr = new string[]{ "(关闭)[-]", "(维护)[-]", "(推荐)[-]" , "(流畅)[-]", "(繁忙)[-]", "(爆满)[-]", "(测试)[-]" };
	public static string[] serverStateColor = new string[]{ "[FFFFFF]{0}[-]", "[FF0000]{0}[-]", "[009EEA]{0}[-]", "[00E84B]{0}[-]", "[FF9900]{0}[-]", "[FF0000]{0}[-]", "[FF463D]{0}[-]" };

	
	/// <summary>
	/// Three sprite names, valid for indexes 0 to 2.
	/// </summary>
	public static string[] rankSign = new string[]{ "sp_rank_0", "sp_rank_1", "sp_rank_2" };

	public static string[] CHAR_TYPE_TEXT
	{
		// A new four-element array is built on every read, so a caller may change the result
		// without affecting others.
		get { return new string[]
			{ "将型文本_0","将型文本_1","将型文本_2","将型文本_3"}; 
		}
	}

	// **武将类型**  		GalgameTable里将型说明用的也是这个描述
	public static string[] CHAR_TYPE_TIPS_TEXT
	{
		get
		{ 
			// Four text keys, matched by index with CHAR_TYPE_TEXT, and a new array on every read.
			return new string[] { "UITXT_CHARTYPE_TIP0", "UITXT_CHARTYPE_TIP1",
								"UITXT_CHARTYPE_TIP2","UITXT_CHARTYPE_TIP3"};
		}
	}

	/// <summary>
	/// Quest condition codes run consecutively from 0 to 41. Map completion codes start separately
	/// at 1001.
	/// </summary>
	public static int QUEST_TYPE_NULL = 0;
	public static int QUEST_MISSION_END_UTIL = 1;
	public static int QUEST_MISSION_END_DIFFICULT_0 = 2;
	public static int QUEST_MISSION_END_DIFFICULT_1 = 3;
	public static int QUEST_MISSION_END_DIFFICULT_2 = 4;
	public static int QUEST_MISSION_END_DIFFICULT_3 = 5;
	public static int QUEST_ARENA_FIGHT = 6;
	public static int QUEST_PIECE_FIGHT = 7;
	public static int QUEST_GACHA_UTIL = 8;
	public static int QUEST_GACHA_TYPE_0 = 9;
	public static int QUEST_GACHA_TYPE_1 = 10;
	public static int QUEST_GACHA_TYPE_2 = 11;
	public static int QUEST_HERO_SOUL_LEVELUP = 12;
	public static int QUEST_ITEM_UPDATE = 13;
	public static int QUEST_HERO_EQUIPED = 14;
	public static int QUEST_EQUIPED_EQUIP_UTIL = 15;
	public static int QUEST_EQUIPED_EQUIP_LEVEL_5 = 16;
	public static int QUEST_EQUIPED_EQUIP_LEVEL_4 = 17;
	public static int QUEST_YUANFEN_UTIL = 18;
	public static int QUEST_YUANFEN_HERO_2 = 19;
	public static int QUEST_YUANFEN_HERO_3 = 20;
	public static int QUEST_YUANFEN_HERO_4 = 21;
	public static int QUEST_YUANFEN_HERO_5 = 22;
	public static int QUEST_GAIN_MONEY = 23;
	public static int QUEST_GAIN_GOLD = 24;
	public static int QUEST_GAIN_DRAGONSOUL = 25;
	public static int QUEST_GAIN_SKYSTONE = 26;
	public static int QUEST_GAIN_HERO_UTIL = 27;
	public static int QUEST_GAIN_HERO_LEVEL_5 = 28;
	public static int QUEST_GAIN_HERO_LEVEL_4 = 29;
	public static int QUEST_GAIN_HERO_SOUL = 30;
	public static int QUEST_GAIN_EQUIP_UTIL = 31;
	public static int QUEST_GAIN_EQUIP_LEVEL_5 = 32;
	public static int QUEST_GAIN_EQUIP_LEVEL_4 = 33;
	public static int QUEST_USER_LEVEL = 34;
	public static int QUEST_HERO_SIGNLE_LEVEL = 35;
	public static int QUEST_ARENA_SCORE_LEVEL = 36;
	public static int QUEST_ITEM_UPDATE_LEVEL = 37;
	public static int QUEST_HERO_TALENT_UPDATE = 38;
	public static int QUEST_GIRL_RESCUE = 39;
	public static int QUEST_DAYLY_FOOD = 40;
	public static int QUEST_MONTH_ORDER = 41;
	
	public static int QUEST_MISSION_MAP_END_DIFFICULT_0 = 1001;
	public static int QUEST_MISSION_MAP_END_DIFFICULT_1 = 1002;
	public static int QUEST_MISSION_MAP_END_DIFFICULT_2 = 1003;
	public static int QUEST_MISSION_MAP_END_DIFFICULT_3 = 1004;


    //英雄详情****
    // 天赋最大个数

	public static int MAX_TALENT_SUBITEM_COUNT = 5;
	
	// 爬塔结果
	public static int BABEL_LEVEL_NULL = 0;
	public static int BABEL_LEVEL_GAIN  = 1;     //已经领取
	public static int BABEL_LEVEL_FAILED = 2;    //失败
	public static int BABEL_LEVEL_COMPLETE = 3;
	
	public static int COLLECTIONS_HERO = 1;
	public static int COLLECTIONS_EQUIP = 2;

	/// <summary>
	/// Guide group codes 1 to 8, declared const so switch statements can use them.
	/// </summary>
	public const int GUIDE_GROUP_FRESH     = 1;
	public const int GUIDE_GROUP_ACTIVITY  = 2;
	public const int GUIDE_GROUP_PVP       = 3;
	public const int GUIDE_GROUP_MAIN_TALENT = 4;
	public const int GUIDE_GROUP_DIALY_MISSION = 5;
	public const int GUIDE_GROUP_CHAR_STAR = 6;
	public const int GUIDE_GROUP_BABEL     =7;
	public const int GUIDE_GROUP_FIRST_CHANGE = 8;

	/// <summary>
	/// Example: string.Format(NAME_WITH_LV_FORMAT_STRING, name, 12) gives the name, two spaces,
	/// then Lv.12.
	/// </summary>
	public const string NAME_WITH_LV_FORMAT_STRING = "{0}  Lv.{1}";
	public const string LV_FORMAT_STRING = "Lv.{0}";

    /// <summary>
    /// Atlas asset paths, written without a file extension.
    /// </summary>
    public const string ICON_ATLAS_CHAR = "UI/images/ui_normal_image/ui_icon_char/ui_atlas_icon_char";
    public const string ICON_ATLAS_ITEM = "UI/images/ui_normal_image/ui_icon_item/ui_atlas_icon_item";
    public const string ICON_ATLAS_EQUIP = "UI/images/ui_normal_image/ui_icon_equip/ui_atlas_icon_equip";

    public static string yearStr
    {
        // Each time-unit word comes from DataMngr.GetText on every read and is not cached here.
        get { return DataMngr.GetText("UITXT_YEAR_STR"); }
    }
    
    public static string monthStr
    {
        get { return DataMngr.GetText("UITXT_MONTH_STR"); }
    }

    public static string dayStr
    {
        get { return DataMngr.GetText("UITXT_DAY_STR"); }
    }

    public static string hourStr
    {
        get { return DataMngr.GetText("UITXT_HOUR_STR"); }
    }

    public static string minuteStr
    {
        get { return DataMngr.GetText("UITXT_MINUTE_STR"); }
    }

    public static string secondStr
    {
        get { return DataMngr.GetText("UITXT_SECOND_STR"); }
    }
	
	// 重要数据使用此Key存储
    public const string DATA_KEY_USER_NAME = "user_name";
    /// <summary>
    /// Key names under which login details are saved and read back. Changing a key string stops
    /// lookups from finding values saved under the old one.
    /// </summary>
    public const string DATA_KEY_LAST_IP= "last_ip";
    public const string DATA_KEY_LAST_PORT = "last_port";
    public const string DATA_KEY_LAST_SERVER_ID = "last_server_id";
    public const string DATA_KEY_LAST_SERVER_NAME = "last_server_name";
}
