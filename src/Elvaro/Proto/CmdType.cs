/*
 * Gives each command a fixed protobuf enum number, grouped by feature into blocks of hundreds:
 * account commands at 1000, missions at 1100, arena at 2000, and GM and heartbeat at 9000. Every
 * member carries a ProtoEnum attribute whose Name repeats the identifier and whose Value repeats
 * the constant, so any edit must change both together. The numbers are what protobuf encodes, so
 * renumbering a member breaks agreement with any peer or stored data that uses the old number. Add
 * new commands at unused numbers instead.
 */
namespace Elvaro.Proto
{
  [global::ProtoBuf.ProtoContract(Name=@"CmdType")]
  public enum CmdType
  {
    
    /// <summary>
    /// The account block starts at 1000, and character creation takes the next number, 1001.
    /// </summary>
    [global::ProtoBuf.ProtoEnum(Name=@"LOGIN", Value=1000)]
    LOGIN = 1000,
    
    [global::ProtoBuf.ProtoEnum(Name=@"MAIN_CHAR_CREATE", Value=1001)]
    MAIN_CHAR_CREATE = 1001,
    
    /// <summary>
    /// Mission commands run from 1100 through 1104 with no holes.
    /// </summary>
    [global::ProtoBuf.ProtoEnum(Name=@"MISSION_START", Value=1100)]
    MISSION_START = 1100,
    
    [global::ProtoBuf.ProtoEnum(Name=@"MISSION_CANCEL", Value=1101)]
    MISSION_CANCEL = 1101,
    
    [global::ProtoBuf.ProtoEnum(Name=@"MISSION_TAKE_REWARD", Value=1102)]
    MISSION_TAKE_REWARD = 1102,
    
    [global::ProtoBuf.ProtoEnum(Name=@"MISSION_RESET_DAILY_COUNT", Value=1103)]
    MISSION_RESET_DAILY_COUNT = 1103,
    
    [global::ProtoBuf.ProtoEnum(Name=@"MISSION_SWEEP", Value=1104)]
    MISSION_SWEEP = 1104,
    
    /// <summary>
    /// First-pay and gift-card commands sit at 1150 and 1151, between the mission and battle
    /// blocks.
    /// </summary>
    [global::ProtoBuf.ProtoEnum(Name=@"QUERY_FIRST_PAY_REWARD", Value=1150)]
    QUERY_FIRST_PAY_REWARD = 1150,
    
    [global::ProtoBuf.ProtoEnum(Name=@"GIFT_CARD_GET", Value=1151)]
    GIFT_CARD_GET = 1151,
    
    /// <summary>
    /// BATTLE_START is the only member of the 1200 block.
    /// </summary>
    [global::ProtoBuf.ProtoEnum(Name=@"BATTLE_START", Value=1200)]
    BATTLE_START = 1200,
    
    /// <summary>
    /// Talent and shape commands share the 1300 block: talent uses 1300 and 1301, and shape uses
    /// 1302 and 1303.
    /// </summary>
    [global::ProtoBuf.ProtoEnum(Name=@"TALENT_BUY_POINT", Value=1300)]
    TALENT_BUY_POINT = 1300,
    
    [global::ProtoBuf.ProtoEnum(Name=@"TALENT_LEVEL_UP", Value=1301)]
    TALENT_LEVEL_UP = 1301,
    
    [global::ProtoBuf.ProtoEnum(Name=@"SHAPE_ACTIVE", Value=1302)]
    SHAPE_ACTIVE = 1302,
    
    [global::ProtoBuf.ProtoEnum(Name=@"SHAPE_CHANGE", Value=1303)]
    SHAPE_CHANGE = 1303,
    
    /// <summary>
    /// Formation commands fill 1400 through 1403.
    /// </summary>
    [global::ProtoBuf.ProtoEnum(Name=@"FORMATION_LEVEL_UP", Value=1400)]
    FORMATION_LEVEL_UP = 1400,
    
    [global::ProtoBuf.ProtoEnum(Name=@"FORMATION_CHANGE", Value=1401)]
    FORMATION_CHANGE = 1401,
    
    [global::ProtoBuf.ProtoEnum(Name=@"FORMATION_CHANGE_CHARACTERS", Value=1402)]
    FORMATION_CHANGE_CHARACTERS = 1402,
    
    [global::ProtoBuf.ProtoEnum(Name=@"FORMATION_RESET", Value=1403)]
    FORMATION_RESET = 1403,
    
    /// <summary>
    /// GACHA_REQUEST is the only member of the 1500 block.
    /// </summary>
    [global::ProtoBuf.ProtoEnum(Name=@"GACHA_REQUEST", Value=1500)]
    GACHA_REQUEST = 1500,
    
    /// <summary>
    /// Hero soul commands run from 1600 through 1603.
    /// </summary>
    [global::ProtoBuf.ProtoEnum(Name=@"HERO_SOUL_RECRUIT_REQUEST", Value=1600)]
    HERO_SOUL_RECRUIT_REQUEST = 1600,
    
    [global::ProtoBuf.ProtoEnum(Name=@"HERO_SOUL_SPLIT_REQUEST", Value=1601)]
    HERO_SOUL_SPLIT_REQUEST = 1601,
    
    [global::ProtoBuf.ProtoEnum(Name=@"HERO_SOUL_IMPROVE", Value=1602)]
    HERO_SOUL_IMPROVE = 1602,
    
    [global::ProtoBuf.ProtoEnum(Name=@"HERO_SOUL_REFRESH_GUARD", Value=1603)]
    HERO_SOUL_REFRESH_GUARD = 1603,
    
    /// <summary>
    /// Item commands use 1700 and 1701.
    /// </summary>
    [global::ProtoBuf.ProtoEnum(Name=@"ITEM_USE", Value=1700)]
    ITEM_USE = 1700,
    
    [global::ProtoBuf.ProtoEnum(Name=@"ITEM_BATCH_USE", Value=1701)]
    ITEM_BATCH_USE = 1701,
    
    /// <summary>
    /// The equip block starts at 1800; 1801 is not assigned to any member, so the next one is 1802.
    /// </summary>
    [global::ProtoBuf.ProtoEnum(Name=@"EQUIP_TO_CHAR", Value=1800)]
    EQUIP_TO_CHAR = 1800,
    
    [global::ProtoBuf.ProtoEnum(Name=@"EQUIP_UNEQUIP", Value=1802)]
    EQUIP_UNEQUIP = 1802,
    
    [global::ProtoBuf.ProtoEnum(Name=@"EQUIP_LEVEL_UP", Value=1803)]
    EQUIP_LEVEL_UP = 1803,
    
    [global::ProtoBuf.ProtoEnum(Name=@"EQUIP_EVOLVE", Value=1804)]
    EQUIP_EVOLVE = 1804,
    
    [global::ProtoBuf.ProtoEnum(Name=@"EQUIP_QUERY_EVOLVE_INFO", Value=1805)]
    EQUIP_QUERY_EVOLVE_INFO = 1805,
    
    [global::ProtoBuf.ProtoEnum(Name=@"EQUIP_BREAK", Value=1806)]
    EQUIP_BREAK = 1806,
    
    /// <summary>
    /// EQUIP_LEVEL_UP_ALL closes the equip block at 1807.
    /// </summary>
    [global::ProtoBuf.ProtoEnum(Name=@"EQUIP_LEVEL_UP_ALL", Value=1807)]
    EQUIP_LEVEL_UP_ALL = 1807,
    
    /// <summary>
    /// The character evolve query and evolve commands use 1900 and 1901.
    /// </summary>
    [global::ProtoBuf.ProtoEnum(Name=@"CHARACTER_QUERY_EVOLVE", Value=1900)]
    CHARACTER_QUERY_EVOLVE = 1900,
    
    [global::ProtoBuf.ProtoEnum(Name=@"CHARACTER_EVOLVE", Value=1901)]
    CHARACTER_EVOLVE = 1901,
    
    /// <summary>
    /// Arena commands run from 2000 through 2006 without holes.
    /// </summary>
    [global::ProtoBuf.ProtoEnum(Name=@"ARENA_SEARCH", Value=2000)]
    ARENA_SEARCH = 2000,
    
    [global::ProtoBuf.ProtoEnum(Name=@"ARENA_FIGHT", Value=2001)]
    ARENA_FIGHT = 2001,
    
    [global::ProtoBuf.ProtoEnum(Name=@"ARENA_VIEW_RANKLIST", Value=2002)]
    ARENA_VIEW_RANKLIST = 2002,
    
    [global::ProtoBuf.ProtoEnum(Name=@"ARENA_VIEW_RANKLIST_DETAIL", Value=2003)]
    ARENA_VIEW_RANKLIST_DETAIL = 2003,
    
    [global::ProtoBuf.ProtoEnum(Name=@"ARENA_REQUEST_INFO", Value=2004)]
    ARENA_REQUEST_INFO = 2004,
    
    [global::ProtoBuf.ProtoEnum(Name=@"ARENA_TAKE_REWARD", Value=2005)]
    ARENA_TAKE_REWARD = 2005,
    
    [global::ProtoBuf.ProtoEnum(Name=@"ARENA_REQUEST_LOG_LIST", Value=2006)]
    ARENA_REQUEST_LOG_LIST = 2006,
    
    /// <summary>
    /// Piece commands run from 2100 through 2103.
    /// </summary>
    [global::ProtoBuf.ProtoEnum(Name=@"PIECE_QUERY_ENEMY", Value=2100)]
    PIECE_QUERY_ENEMY = 2100,
    
    [global::ProtoBuf.ProtoEnum(Name=@"PIECE_FIGHT_APPLY", Value=2101)]
    PIECE_FIGHT_APPLY = 2101,
    
    [global::ProtoBuf.ProtoEnum(Name=@"PIECE_COMPOSE", Value=2102)]
    PIECE_COMPOSE = 2102,
    
    [global::ProtoBuf.ProtoEnum(Name=@"PIECE_QUERY_LOG", Value=2103)]
    PIECE_QUERY_LOG = 2103,
    
    /// <summary>
    /// Day reward, server activity and sign reward share 2200 through 2202.
    /// </summary>
    [global::ProtoBuf.ProtoEnum(Name=@"DAY_REWARD_TAKE", Value=2200)]
    DAY_REWARD_TAKE = 2200,
    
    [global::ProtoBuf.ProtoEnum(Name=@"QUERY_SERVER_ACTIVITY", Value=2201)]
    QUERY_SERVER_ACTIVITY = 2201,
    
    [global::ProtoBuf.ProtoEnum(Name=@"SIGN_REWARD_TAKE", Value=2202)]
    SIGN_REWARD_TAKE = 2202,
    
    /// <summary>
    /// Guide and tip commands use 2300 and 2301.
    /// </summary>
    [global::ProtoBuf.ProtoEnum(Name=@"SET_GUIDE", Value=2300)]
    SET_GUIDE = 2300,
    
    [global::ProtoBuf.ProtoEnum(Name=@"READ_TIP", Value=2301)]
    READ_TIP = 2301,
    
    /// <summary>
    /// Shop commands run from 2400 through 2403.
    /// </summary>
    [global::ProtoBuf.ProtoEnum(Name=@"BUY_FROM_SHOP", Value=2400)]
    BUY_FROM_SHOP = 2400,
    
    [global::ProtoBuf.ProtoEnum(Name=@"QUERY_SHOP_ITEM", Value=2401)]
    QUERY_SHOP_ITEM = 2401,
    
    [global::ProtoBuf.ProtoEnum(Name=@"QUERY_SHOP_MERCHANT", Value=2402)]
    QUERY_SHOP_MERCHANT = 2402,
    
    [global::ProtoBuf.ProtoEnum(Name=@"REFRESH_SHOP_MERCHANT", Value=2403)]
    REFRESH_SHOP_MERCHANT = 2403,
    
    /// <summary>
    /// Daily quest and achievement sit at 2451 and 2461, each alone in its step of ten.
    /// </summary>
    [global::ProtoBuf.ProtoEnum(Name=@"DAILY_QUEST_QUERY_REWARD", Value=2451)]
    DAILY_QUEST_QUERY_REWARD = 2451,
    
    [global::ProtoBuf.ProtoEnum(Name=@"ACHIEVEMENT_QUERY_REWARD", Value=2461)]
    ACHIEVEMENT_QUERY_REWARD = 2461,
    
    /// <summary>
    /// Girl commands run from 2471 through 2474.
    /// </summary>
    [global::ProtoBuf.ProtoEnum(Name=@"GIRL_QUERY_GIFT_LIST", Value=2471)]
    GIRL_QUERY_GIFT_LIST = 2471,
    
    [global::ProtoBuf.ProtoEnum(Name=@"GIRL_GAIN_GIFT", Value=2472)]
    GIRL_GAIN_GIFT = 2472,
    
    [global::ProtoBuf.ProtoEnum(Name=@"GIRL_PROTECT_FIGHT", Value=2473)]
    GIRL_PROTECT_FIGHT = 2473,
    
    [global::ProtoBuf.ProtoEnum(Name=@"GIRL_GAIN_PROTECT_REWARD", Value=2474)]
    GIRL_GAIN_PROTECT_REWARD = 2474,
    
    /// <summary>
    /// Charge commands use 2500 and 2501.
    /// </summary>
    [global::ProtoBuf.ProtoEnum(Name=@"CHARGE_ORDER_PREPARE", Value=2500)]
    CHARGE_ORDER_PREPARE = 2500,
    
    [global::ProtoBuf.ProtoEnum(Name=@"CHARGE_VALIDATION_DATA", Value=2501)]
    CHARGE_VALIDATION_DATA = 2501,
    
    /// <summary>
    /// Mail commands use 2550 and 2551.
    /// </summary>
    [global::ProtoBuf.ProtoEnum(Name=@"MAIL_READ", Value=2550)]
    MAIL_READ = 2550,
    
    [global::ProtoBuf.ProtoEnum(Name=@"MAIL_GET_ATTACHMENT", Value=2551)]
    MAIL_GET_ATTACHMENT = 2551,
    
    /// <summary>
    /// DAILY_FOOD_EAT is the only member at 2600.
    /// </summary>
    [global::ProtoBuf.ProtoEnum(Name=@"DAILY_FOOD_EAT", Value=2600)]
    DAILY_FOOD_EAT = 2600,
    
    /// <summary>
    /// Babel commands run from 2650 through 2655.
    /// </summary>
    [global::ProtoBuf.ProtoEnum(Name=@"BABEL_MATCH_OPPONENT", Value=2650)]
    BABEL_MATCH_OPPONENT = 2650,
    
    [global::ProtoBuf.ProtoEnum(Name=@"BABEL_FIGHT_OPPONENT", Value=2651)]
    BABEL_FIGHT_OPPONENT = 2651,
    
    [global::ProtoBuf.ProtoEnum(Name=@"BABEL_QUERY_LEVEL_REWARD", Value=2652)]
    BABEL_QUERY_LEVEL_REWARD = 2652,
    
    [global::ProtoBuf.ProtoEnum(Name=@"BABEL_QUERY_SCORE_REWARD", Value=2653)]
    BABEL_QUERY_SCORE_REWARD = 2653,
    
    [global::ProtoBuf.ProtoEnum(Name=@"BABEL_RESET", Value=2654)]
    BABEL_RESET = 2654,
    
    [global::ProtoBuf.ProtoEnum(Name=@"BABEL_QUERY_LADDER", Value=2655)]
    BABEL_QUERY_LADDER = 2655,
    
    /// <summary>
    /// VIEW_OTHER_DETAIL and REQUEST_REPLAY jump to 4000 and 4001, well above the feature blocks.
    /// </summary>
    [global::ProtoBuf.ProtoEnum(Name=@"VIEW_OTHER_DETAIL", Value=4000)]
    VIEW_OTHER_DETAIL = 4000,
    
    [global::ProtoBuf.ProtoEnum(Name=@"REQUEST_REPLAY", Value=4001)]
    REQUEST_REPLAY = 4001,
    
    /// <summary>
    /// GM_CMD and HEARTBEAT_REQ sit apart at 9000 and 9001.
    /// </summary>
    [global::ProtoBuf.ProtoEnum(Name=@"GM_CMD", Value=9000)]
    GM_CMD = 9000,
    
    [global::ProtoBuf.ProtoEnum(Name=@"HEARTBEAT_REQ", Value=9001)]
    HEARTBEAT_REQ = 9001
  }
  
}
