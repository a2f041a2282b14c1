/*
 * Defines two protobuf-net enums whose integer values travel in serialized messages: MsgType, a
 * numeric code per message kind, and Platform, a small code set starting at zero. Every member
 * states its number twice, once in the ProtoEnum attribute and once as the C# value, and the two
 * agree in each case. Protobuf encodes an enum field as the varint of its number, not its name.
 * Renaming a member keeps existing data readable, but changing a number does not. A new member
 * should take an unused number and repeat it in both places.
 */
using ProtoBuf;

namespace Elvaro.Proto
{
    /// <summary>
    /// MsgType has no member equal to zero, so default(MsgType), including an uninitialized field
    /// of this type, holds 0, which names no member. Numbers are grouped by hundreds, and each
    /// hundred is shared by members with a common name prefix. Every number lies between 128 and
    /// 16383, so each one encodes as a two-byte varint.
    /// </summary>
    [global::ProtoBuf.ProtoContract(Name=@"MsgType")]
    public enum MsgType
    {
            
        /// <summary>
        /// The 1000 block runs 1000 to 1005 with no gaps. For example, 1000 is encoded as the bytes
        /// 0xE8 0x07: the low seven bits, 0x68, are sent with the continuation bit set, followed by
        /// 1000 &gt;&gt; 7 = 7.
        /// </summary>
        [global::ProtoBuf.ProtoEnum(Name=@"LOGIN_REPLY", Value=1000)]
        LOGIN_REPLY = 1000,
            
        [global::ProtoBuf.ProtoEnum(Name=@"LOAD_DATA_OVER", Value=1001)]
        LOAD_DATA_OVER = 1001,
            
        [global::ProtoBuf.ProtoEnum(Name=@"MAIN_CHAR_CREATE_REPLY", Value=1002)]
        MAIN_CHAR_CREATE_REPLY = 1002,
            
        [global::ProtoBuf.ProtoEnum(Name=@"KICK_OUT", Value=1003)]
        KICK_OUT = 1003,
            
        [global::ProtoBuf.ProtoEnum(Name=@"LOGIN_NOTICE", Value=1004)]
        LOGIN_NOTICE = 1004,

        [global::ProtoBuf.ProtoEnum(Name=@"SERVER_TIME", Value=1005)]
        SERVER_TIME = 1005,

        /// <summary>
        /// The 1100 block starts a new hundred rather than continuing from 1005. Its members run
        /// 1100 to 1104, so a new member here would take 1105.
        /// </summary>
        [global::ProtoBuf.ProtoEnum(Name=@"MAIN_CHARACTER_INIT", Value=1100)]
        MAIN_CHARACTER_INIT = 1100,
            
        [global::ProtoBuf.ProtoEnum(Name=@"MAIN_CHARACTER_UPDATE", Value=1101)]
        MAIN_CHARACTER_UPDATE = 1101,
            
        [global::ProtoBuf.ProtoEnum(Name=@"MAIN_RESOURCE_CONSUME", Value=1102)]
        MAIN_RESOURCE_CONSUME = 1102,

        [global::ProtoBuf.ProtoEnum(Name=@"ORDER_STATE_SYNC", Value=1103)]
        ORDER_STATE_SYNC = 1103,

        [global::ProtoBuf.ProtoEnum(Name=@"FIRST_PAY_REWARD_RESULT", Value=1104)]
        FIRST_PAY_REWARD_RESULT = 1104,

        /// <summary>
        /// The 1200 block (CHARACTER_ prefix) is contiguous from 1200 to 1205.
        /// </summary>
        [global::ProtoBuf.ProtoEnum(Name=@"CHARACTER_ADD", Value=1200)]
        CHARACTER_ADD = 1200,
            
        [global::ProtoBuf.ProtoEnum(Name=@"CHARACTER_UPDATE", Value=1201)]
        CHARACTER_UPDATE = 1201,
            
        [global::ProtoBuf.ProtoEnum(Name=@"CHARACTER_UPDATE_EXP", Value=1202)]
        CHARACTER_UPDATE_EXP = 1202,
            
        [global::ProtoBuf.ProtoEnum(Name=@"CHARACTER_REMOVE", Value=1203)]
        CHARACTER_REMOVE = 1203,

        [global::ProtoBuf.ProtoEnum(Name=@"CHARACTER_QUERY_EVOLVE_REPLY", Value=1204)]
        CHARACTER_QUERY_EVOLVE_REPLY = 1204,

        [global::ProtoBuf.ProtoEnum(Name=@"CHARACTER_EVOLVE_REPLY", Value=1205)]
        CHARACTER_EVOLVE_REPLY = 1205,

        /// <summary>
        /// The 1300 block, with the MISSION_ prefix, holds four consecutive numbers, 1300 to 1303.
        /// </summary>
        [global::ProtoBuf.ProtoEnum(Name=@"MISSION_SYNC", Value=1300)]
        MISSION_SYNC = 1300,

        [global::ProtoBuf.ProtoEnum(Name=@"MISSION_START_REPLY", Value=1301)]
        MISSION_START_REPLY = 1301,

        [global::ProtoBuf.ProtoEnum(Name=@"MISSION_OVER", Value=1302)]
        MISSION_OVER = 1302,

        [global::ProtoBuf.ProtoEnum(Name=@"MISSION_SWEEP_REPLY", Value=1303)]
        MISSION_SWEEP_REPLY = 1303,

        /// <summary>
        /// This is the only member in the 1400 hundred, so 1401 to 1499 are free.
        /// </summary>
        [global::ProtoBuf.ProtoEnum(Name=@"BATTLE_START_REPLY", Value=1400)]
        BATTLE_START_REPLY = 1400,

        /// <summary>
        /// The FORMATION_ members occupy 1500 to 1504 contiguously.
        /// </summary>
        [global::ProtoBuf.ProtoEnum(Name=@"FORMATION_CURRENT", Value=1500)]
        FORMATION_CURRENT = 1500,

        [global::ProtoBuf.ProtoEnum(Name=@"FORMATION_SYNC", Value=1501)]
        FORMATION_SYNC = 1501,
            
        [global::ProtoBuf.ProtoEnum(Name=@"FORMATION_SYNC_CHARS", Value=1502)]
        FORMATION_SYNC_CHARS = 1502,

        [global::ProtoBuf.ProtoEnum(Name=@"FORMATION_LEVEL_UP_REPLY", Value=1503)]
        FORMATION_LEVEL_UP_REPLY = 1503,

        [global::ProtoBuf.ProtoEnum(Name=@"FORMATION_RESET_REPLY", Value=1504)]
        FORMATION_RESET_REPLY = 1504,

        /// <summary>
        /// The 1600 hundred holds both TALENT_ and SHAPE_ members, numbered 1600 to 1604 and then
        /// 1606.
        /// </summary>
        [global::ProtoBuf.ProtoEnum(Name=@"TALENT_POINT_SYNC", Value=1600)]
        TALENT_POINT_SYNC = 1600,
            
        [global::ProtoBuf.ProtoEnum(Name=@"TALENT_BUY_POINT_REPLY", Value=1601)]
        TALENT_BUY_POINT_REPLY = 1601,

        [global::ProtoBuf.ProtoEnum(Name=@"TALENT_LEVEL_UP_REPLY", Value=1602)]
        TALENT_LEVEL_UP_REPLY = 1602,

        [global::ProtoBuf.ProtoEnum(Name=@"SHAPE_ACTIVE_REPLY", Value=1603)]
        SHAPE_ACTIVE_REPLY = 1603,

        [global::ProtoBuf.ProtoEnum(Name=@"SHAPE_CHANGE_REPLY", Value=1604)]
        SHAPE_CHANGE_REPLY = 1604,

        /// <summary>
        /// No member takes 1605. SHAPE_SYNC is therefore the only member of this hundred that is
        /// not one more than its predecessor.
        /// </summary>
        [global::ProtoBuf.ProtoEnum(Name=@"SHAPE_SYNC", Value=1606)]
        SHAPE_SYNC = 1606,

        /// <summary>
        /// The two GACHA_ members use 1700 and 1701.
        /// </summary>
        [global::ProtoBuf.ProtoEnum(Name=@"GACHA_REPLY", Value=1700)]
        GACHA_REPLY = 1700,

        [global::ProtoBuf.ProtoEnum(Name=@"GACHA_SYNC", Value=1701)]
        GACHA_SYNC = 1701,

        /// <summary>
        /// The HERO_SOUL_ members run 1800 to 1804 without a gap.
        /// </summary>
        [global::ProtoBuf.ProtoEnum(Name=@"HERO_SOUL_SYNC", Value=1800)]
        HERO_SOUL_SYNC = 1800,
            
        [global::ProtoBuf.ProtoEnum(Name=@"HERO_SOUL_RECRUIT_REPLY", Value=1801)]
        HERO_SOUL_RECRUIT_REPLY = 1801,
            
        [global::ProtoBuf.ProtoEnum(Name=@"HERO_SOUL_SPLIT_REPLY", Value=1802)]
        HERO_SOUL_SPLIT_REPLY = 1802,
            
        [global::ProtoBuf.ProtoEnum(Name=@"HERO_SOUL_GUARD_IMPROVE_REPLY", Value=1803)]
        HERO_SOUL_GUARD_IMPROVE_REPLY = 1803,
            
        [global::ProtoBuf.ProtoEnum(Name=@"HERO_SOUL_GUARD_REFRESH_REPLY", Value=1804)]
        HERO_SOUL_GUARD_REFRESH_REPLY = 1804,

        /// <summary>
        /// The 1900 hundred holds three members with no shared prefix, numbered 1900 to 1902.
        /// </summary>
        [global::ProtoBuf.ProtoEnum(Name=@"PARAMS_SYNC", Value=1900)]
        PARAMS_SYNC = 1900,
            
        [global::ProtoBuf.ProtoEnum(Name=@"FEEDBACK", Value=1901)]
        FEEDBACK = 1901,
            
        [global::ProtoBuf.ProtoEnum(Name=@"SCROLL_MSG", Value=1902)]
        SCROLL_MSG = 1902,

        /// <summary>
        /// The ITEM_ members fill 2000 to 2004.
        /// </summary>
        [global::ProtoBuf.ProtoEnum(Name=@"ITEM_SYNC", Value=2000)]
        ITEM_SYNC = 2000,
            
        [global::ProtoBuf.ProtoEnum(Name=@"ITEM_REMOVE", Value=2001)]
        ITEM_REMOVE = 2001,
            
        [global::ProtoBuf.ProtoEnum(Name=@"ITEM_USE_REPLY", Value=2002)]
        ITEM_USE_REPLY = 2002,
            
        [global::ProtoBuf.ProtoEnum(Name=@"ITEM_OPEN_REPLY", Value=2003)]
        ITEM_OPEN_REPLY = 2003,
            
        [global::ProtoBuf.ProtoEnum(Name=@"ITEM_MAKE_CHAR_LEVELUP", Value=2004)]
        ITEM_MAKE_CHAR_LEVELUP = 2004,

        /// <summary>
        /// The EQUIP_ block uses 2100, 2101 and then 2103 to 2109. No member is numbered 2102.
        /// </summary>
        [global::ProtoBuf.ProtoEnum(Name=@"EQUIP_SYNC", Value=2100)]
        EQUIP_SYNC = 2100,
            
        [global::ProtoBuf.ProtoEnum(Name=@"EQUIP_REMOVE", Value=2101)]
        EQUIP_REMOVE = 2101,
            
        /// <summary>
        /// This value jumps from 2101 to 2103. Code that steps through this range by adding one to
        /// a value will meet 2102, which is not a member.
        /// </summary>
        [global::ProtoBuf.ProtoEnum(Name=@"EQUIP_TO_CHAR_REPLY", Value=2103)]
        EQUIP_TO_CHAR_REPLY = 2103,
            
        [global::ProtoBuf.ProtoEnum(Name=@"EQUIP_UNEQUIP_REPLY", Value=2104)]
        EQUIP_UNEQUIP_REPLY = 2104,
            
        [global::ProtoBuf.ProtoEnum(Name=@"EQUIP_LEVEL_UP_REPLY", Value=2105)]
        EQUIP_LEVEL_UP_REPLY = 2105,
            
        [global::ProtoBuf.ProtoEnum(Name=@"EQUIP_EVOLVE_REPLY", Value=2106)]
        EQUIP_EVOLVE_REPLY = 2106,
            
        [global::ProtoBuf.ProtoEnum(Name=@"EQUIP_QUERY_EVOLVE_INFO_REPLY", Value=2107)]
        EQUIP_QUERY_EVOLVE_INFO_REPLY = 2107,
            
        [global::ProtoBuf.ProtoEnum(Name=@"EQUIP_BREAK_REPLY", Value=2108)]
        EQUIP_BREAK_REPLY = 2108,
            
        [global::ProtoBuf.ProtoEnum(Name=@"EQUIP_LEVEL_UP_ALL_REPLY", Value=2109)]
        EQUIP_LEVEL_UP_ALL_REPLY = 2109,

        /// <summary>
        /// The 2200 hundred holds one LOGIN_ member and two SIGN_ members, numbered 2200 to 2202.
        /// </summary>
        [global::ProtoBuf.ProtoEnum(Name=@"LOGIN_REWARD_REPLY", Value=2200)]
        LOGIN_REWARD_REPLY = 2200,
            
        [global::ProtoBuf.ProtoEnum(Name=@"SIGN_REWARD_REPLY", Value=2201)]
        SIGN_REWARD_REPLY = 2201,
            
        [global::ProtoBuf.ProtoEnum(Name=@"SIGN_REWARD_SYNC", Value=2202)]
        SIGN_REWARD_SYNC = 2202,

        /// <summary>
        /// The ARENA_ members are contiguous from 2300 to 2307.
        /// </summary>
        [global::ProtoBuf.ProtoEnum(Name=@"ARENA_SEARCH_REPLY", Value=2300)]
        ARENA_SEARCH_REPLY = 2300,
            
        [global::ProtoBuf.ProtoEnum(Name=@"ARENA_FIGHT_REPLY", Value=2301)]
        ARENA_FIGHT_REPLY = 2301,
            
        [global::ProtoBuf.ProtoEnum(Name=@"ARENA_SYNC", Value=2302)]
        ARENA_SYNC = 2302,
            
        [global::ProtoBuf.ProtoEnum(Name=@"ARENA_VIEW_RANKLIST_REPLY", Value=2303)]
        ARENA_VIEW_RANKLIST_REPLY = 2303,
            
        [global::ProtoBuf.ProtoEnum(Name=@"ARENA_VIEW_RANKLIST_DETAIL_REPLY", Value=2304)]
        ARENA_VIEW_RANKLIST_DETAIL_REPLY = 2304,
            
        [global::ProtoBuf.ProtoEnum(Name=@"ARENA_TAKE_REWARD_REPLY", Value=2305)]
        ARENA_TAKE_REWARD_REPLY = 2305,
            
        [global::ProtoBuf.ProtoEnum(Name=@"ARENA_REQUEST_LOG_LIST_REPLY", Value=2306)]
        ARENA_REQUEST_LOG_LIST_REPLY = 2306,

        [global::ProtoBuf.ProtoEnum(Name=@"ARENA_REQUEST_LOG_COUNT_REPLY", Value=2307)]
        ARENA_REQUEST_LOG_COUNT_REPLY = 2307,

        /// <summary>
        /// The PIECE_ members run 2400 to 2406 with no gaps.
        /// </summary>
        [global::ProtoBuf.ProtoEnum(Name=@"PIECE_SYNC", Value=2400)]
        PIECE_SYNC = 2400,
            
        [global::ProtoBuf.ProtoEnum(Name=@"PIECE_LOG_SYNC", Value=2401)]
        PIECE_LOG_SYNC = 2401,
            
        [global::ProtoBuf.ProtoEnum(Name=@"PIECE_ENEMY_SYNC", Value=2402)]
        PIECE_ENEMY_SYNC = 2402,
            
        [global::ProtoBuf.ProtoEnum(Name=@"PIECE_FIGHT_RESULT", Value=2403)]
        PIECE_FIGHT_RESULT = 2403,
            
        [global::ProtoBuf.ProtoEnum(Name=@"PIECE_COMPOSE_RESULT", Value=2404)]
        PIECE_COMPOSE_RESULT = 2404,
            
        [global::ProtoBuf.ProtoEnum(Name=@"PIECE_REMOVE", Value=2405)]
        PIECE_REMOVE = 2405,
            
        [global::ProtoBuf.ProtoEnum(Name=@"PIECE_LOG_COUNT_SYNC", Value=2406)]
        PIECE_LOG_COUNT_SYNC = 2406,

        /// <summary>
        /// The 2500 hundred holds two members, at 2500 and 2501.
        /// </summary>
        [global::ProtoBuf.ProtoEnum(Name=@"LEV_UP_REWARD_NOTICE", Value=2500)]
        LEV_UP_REWARD_NOTICE = 2500,
            
        [global::ProtoBuf.ProtoEnum(Name=@"DAY_REWARD_SYNC", Value=2501)]
        DAY_REWARD_SYNC = 2501,

        /// <summary>
        /// The two SYNC_USER_ members use 2600 and 2601.
        /// </summary>
        [global::ProtoBuf.ProtoEnum(Name=@"SYNC_USER_GUIDE", Value=2600)]
        SYNC_USER_GUIDE = 2600,
            
        [global::ProtoBuf.ProtoEnum(Name=@"SYNC_USER_UNREAD_TIP", Value=2601)]
        SYNC_USER_UNREAD_TIP = 2601,

        /// <summary>
        /// Within the 2700 hundred, numbers are further split by tens: SHOP_ members at 2700 to
        /// 2704, then DAILY_QUEST_ from 2751, ACHIEVEMENT_ from 2761, and COLLECTION_ from 2781.
        /// </summary>
        [global::ProtoBuf.ProtoEnum(Name=@"SHOP_INFO_SYNC", Value=2700)]
        SHOP_INFO_SYNC = 2700,
            
        [global::ProtoBuf.ProtoEnum(Name=@"SHOP_RECORD_SYNC", Value=2701)]
        SHOP_RECORD_SYNC = 2701,
            
        [global::ProtoBuf.ProtoEnum(Name=@"SHOP_BUY_RESULT", Value=2702)]
        SHOP_BUY_RESULT = 2702,
            
        [global::ProtoBuf.ProtoEnum(Name=@"SHOP_MERCHANT_ITEM_SYNC", Value=2703)]
        SHOP_MERCHANT_ITEM_SYNC = 2703,
            
        [global::ProtoBuf.ProtoEnum(Name=@"SHOP_MERCHANT_REFRESH_RESULT", Value=2704)]
        SHOP_MERCHANT_REFRESH_RESULT = 2704,
            
        /// <summary>
        /// The DAILY_QUEST_ members start at 2751 rather than 2750, so the first number of each ten
        /// in this hundred is left unused.
        /// </summary>
        [global::ProtoBuf.ProtoEnum(Name=@"DAILY_QUEST_UPDATE", Value=2751)]
        DAILY_QUEST_UPDATE = 2751,
            
        [global::ProtoBuf.ProtoEnum(Name=@"DAILY_QUEST_SYNC", Value=2752)]
        DAILY_QUEST_SYNC = 2752,
            
        [global::ProtoBuf.ProtoEnum(Name=@"DAILY_QUEST_REWARD_RESULT", Value=2753)]
        DAILY_QUEST_REWARD_RESULT = 2753,
            
        /// <summary>
        /// The ACHIEVEMENT_ members follow the same pattern at 2761 to 2763, leaving 2760 unused.
        /// </summary>
        [global::ProtoBuf.ProtoEnum(Name=@"ACHIEVEMENT_UPDATE", Value=2761)]
        ACHIEVEMENT_UPDATE = 2761,
            
        [global::ProtoBuf.ProtoEnum(Name=@"ACHIEVEMENT_SYNC", Value=2762)]
        ACHIEVEMENT_SYNC = 2762,
            
        [global::ProtoBuf.ProtoEnum(Name=@"ACHIEVEMENT_REWARD_RESULT", Value=2763)]
        ACHIEVEMENT_REWARD_RESULT = 2763,

        /// <summary>
        /// The COLLECTION_ members hold 2781 and 2782, so 2783 to 2799 remain free.
        /// </summary>
        [global::ProtoBuf.ProtoEnum(Name=@"COLLECTION_SYNC", Value=2781)]
        COLLECTION_SYNC = 2781,
            
        [global::ProtoBuf.ProtoEnum(Name=@"COLLECTION_UPDATE", Value=2782)]
        COLLECTION_UPDATE = 2782,

        /// <summary>
        /// The 2800 hundred mixes GIRL_PROTECT_ and GIRL_GIFT_ members in one run from 2800 to
        /// 2805.
        /// </summary>
        [global::ProtoBuf.ProtoEnum(Name=@"GIRL_PROTECT_SYNC", Value=2800)]
        GIRL_PROTECT_SYNC = 2800,
            
        [global::ProtoBuf.ProtoEnum(Name=@"GIRL_GIFT_SYNC", Value=2801)]
        GIRL_GIFT_SYNC = 2801,
            
        [global::ProtoBuf.ProtoEnum(Name=@"GIRL_GIFT_COUNT_SYNC", Value=2802)]
        GIRL_GIFT_COUNT_SYNC = 2802,
            
        [global::ProtoBuf.ProtoEnum(Name=@"GIRL_PROTECT_RESULT", Value=2803)]
        GIRL_PROTECT_RESULT = 2803,
            
        [global::ProtoBuf.ProtoEnum(Name=@"GIRL_PROTECT_REWARD_RESULT", Value=2804)]
        GIRL_PROTECT_REWARD_RESULT = 2804,
            
        [global::ProtoBuf.ProtoEnum(Name=@"GIRL_GIFT_GAIN_RESULT", Value=2805)]
        GIRL_GIFT_GAIN_RESULT = 2805,
            
        /// <summary>
        /// In the 2900 hundred, each group has its own ten: this member at 2900, MAIL_ at 2950, and
        /// the activity members at 2960.
        /// </summary>
        [global::ProtoBuf.ProtoEnum(Name=@"CHARGE_ORDER_PREPARE_REPLY", Value=2900)]
        CHARGE_ORDER_PREPARE_REPLY = 2900,

        /// <summary>
        /// The MAIL_ members are numbered 2950 to 2952.
        /// </summary>
        [global::ProtoBuf.ProtoEnum(Name=@"MAIL_UPDATE_SYNC", Value=2950)]
        MAIL_UPDATE_SYNC = 2950,
            
        [global::ProtoBuf.ProtoEnum(Name=@"MAIL_DELETE_SYNC", Value=2951)]
        MAIL_DELETE_SYNC = 2951,
            
        [global::ProtoBuf.ProtoEnum(Name=@"MAIL_GET_ATTACHMENT_RESULT", Value=2952)]
        MAIL_GET_ATTACHMENT_RESULT = 2952,

        /// <summary>
        /// The 2960 ten holds three members, 2960 to 2962, which do not all share a name prefix.
        /// </summary>
        [global::ProtoBuf.ProtoEnum(Name=@"ACTIVITY_SYNC", Value=2960)]
        ACTIVITY_SYNC = 2960,
            
        [global::ProtoBuf.ProtoEnum(Name=@"DAILY_FOOD_EAT_REPLY", Value=2961)]
        DAILY_FOOD_EAT_REPLY = 2961,

        [global::ProtoBuf.ProtoEnum(Name=@"ACTIVITY_RECORD_SYNC", Value=2962)]
        ACTIVITY_RECORD_SYNC = 2962,

        /// <summary>
        /// The BABEL_ members use 3000 and then 3002 to 3006. No member takes 3001.
        /// </summary>
        [global::ProtoBuf.ProtoEnum(Name=@"BABEL_SYNC", Value=3000)]
        BABEL_SYNC = 3000,
            
        [global::ProtoBuf.ProtoEnum(Name=@"BABEL_FIGHT_RESULT", Value=3002)]
        BABEL_FIGHT_RESULT = 3002,
            
        [global::ProtoBuf.ProtoEnum(Name=@"BABEL_LEVEL_REWARD_RESULT", Value=3003)]
        BABEL_LEVEL_REWARD_RESULT = 3003,
            
        [global::ProtoBuf.ProtoEnum(Name=@"BABEL_SCORE_REWARD_RESULT", Value=3004)]
        BABEL_SCORE_REWARD_RESULT = 3004,
            
        [global::ProtoBuf.ProtoEnum(Name=@"BABEL_RESET_RESULT", Value=3005)]
        BABEL_RESET_RESULT = 3005,
            
        [global::ProtoBuf.ProtoEnum(Name=@"BABEL_LADDER_SYNC", Value=3006)]
        BABEL_LADDER_SYNC = 3006,

        /// <summary>
        /// The numbers jump from the 3000 block to 4000. Only two members, at 4000 and 4001, use
        /// that thousand.
        /// </summary>
        [global::ProtoBuf.ProtoEnum(Name=@"VIEW_OTHER_DETAIL_REPLY", Value=4000)]
        VIEW_OTHER_DETAIL_REPLY = 4000,
            
        [global::ProtoBuf.ProtoEnum(Name=@"REQUEST_REPLAY_REPLY", Value=4001)]
        REQUEST_REPLAY_REPLY = 4001,

        /// <summary>
        /// HEARTBEAT_ACK = 9000 is the largest number and the last member, so it carries no
        /// trailing comma. A member added after it must first add a comma here. 9000 still fits in
        /// a two-byte varint because it is below 16384.
        /// </summary>
        [global::ProtoBuf.ProtoEnum(Name=@"HEARTBEAT_ACK", Value=9000)]
        HEARTBEAT_ACK = 9000
    }
    
    /// <summary>
    /// Platform starts at zero and counts up by one to 5. Each number is below 128, so each encodes
    /// as a single varint byte.
    /// </summary>
    [global::ProtoBuf.ProtoContract(Name=@"Platform")]
    public enum Platform
    {
            
        /// <summary>
        /// DEVELOPMENT holds 0, so it is what default(Platform) and any Platform field never
        /// assigned will read as.
        /// </summary>
        [global::ProtoBuf.ProtoEnum(Name=@"DEVELOPMENT", Value=0)]
        DEVELOPMENT = 0,
            
        [global::ProtoBuf.ProtoEnum(Name=@"N91", Value=1)]
        N91 = 1,
            
        [global::ProtoBuf.ProtoEnum(Name=@"XIAOMI", Value=2)]
        XIAOMI = 2,
            
        [global::ProtoBuf.ProtoEnum(Name=@"PPZS_IOS", Value=3)]
        PPZS_IOS = 3,
            
        [global::ProtoBuf.ProtoEnum(Name=@"UC_ANDROID", Value=4)]
        UC_ANDROID = 4,
            
        /// <summary>
        /// This is the last member, with the highest number, 5, and no trailing comma. A new
        /// platform would take 6 in both the attribute and the C# value.
        /// </summary>
        [global::ProtoBuf.ProtoEnum(Name=@"CMCM_ANDROID", Value=5)]
        CMCM_ANDROID = 5
    }
    
}
