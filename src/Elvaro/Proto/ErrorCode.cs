/*
 * Defines the numeric result codes exchanged as a protobuf-net enumeration, where each member's
 * attribute fixes the name and integer written to the contract. Values fall into numeric bands
 * that group related outcomes: resources and limits in the 100s, characters in the 150s, missions
 * at 200, items at 300, equipment at 400, arena at 500, rewards and rescue in the 600s, formations
 * at 700, shop at 750, talents at 800, activities and the later features in the 850s to 880s, and
 * a test message at 900.
 */
namespace Elvaro.Proto {
    #region Enumerations
    /// <summary>
    /// The contract name given here is the enum's name in the protobuf schema. Member order in the
    /// source carries no meaning, because each member states its own Value.
    /// </summary>
    [global::ProtoBuf.ProtoContract(Name=@"ErrorCode")]
    public enum ErrorCode {
        
        /// <summary>
        /// Zero is the C# default for this enum, so an ErrorCode field that is never assigned reads
        /// as OK. A message that omits the field also falls back to zero.
        /// </summary>
        [global::ProtoBuf.ProtoEnum(Name=@"OK", Value=0)]
        OK = 0,
        
        /// <summary>
        /// FAIL is the only code outside the banded ranges apart from OK, and it carries no detail
        /// about which check failed.
        /// </summary>
        [global::ProtoBuf.ProtoEnum(Name=@"FAIL", Value=1)]
        FAIL = 1,
        
        /// <summary>
        /// The 100 band starts here. Its members are shortages of the named currency or resource
        /// and limits on player level or counts.
        /// </summary>
        [global::ProtoBuf.ProtoEnum(Name=@"NO_STAMINA", Value=100)]
        NO_STAMINA = 100,
        
        [global::ProtoBuf.ProtoEnum(Name=@"NO_GOLD", Value=101)]
        NO_GOLD = 101,
        
        [global::ProtoBuf.ProtoEnum(Name=@"NO_MONEY", Value=102)]
        NO_MONEY = 102,
        
        [global::ProtoBuf.ProtoEnum(Name=@"NO_SKYSTONE", Value=103)]
        NO_SKYSTONE = 103,
        
        [global::ProtoBuf.ProtoEnum(Name=@"NO_DRAGON_SOUL", Value=104)]
        NO_DRAGON_SOUL = 104,
        
        [global::ProtoBuf.ProtoEnum(Name=@"NO_HERO_SOUL", Value=105)]
        NO_HERO_SOUL = 105,
        
        [global::ProtoBuf.ProtoEnum(Name=@"FIGHT_CHAR_OVER_NUM", Value=106)]
        FIGHT_CHAR_OVER_NUM = 106,
        
        [global::ProtoBuf.ProtoEnum(Name=@"NO_SPIRITE", Value=107)]
        NO_SPIRITE = 107,
        
        /// <summary>
        /// The band skips from 107 to 111, leaving 108 to 110 unassigned. A new member may take an
        /// unused number. Renumbering an existing member changes what already-encoded values decode
        /// to.
        /// </summary>
        [global::ProtoBuf.ProtoEnum(Name=@"LEVEL_NOT_ENOUGH", Value=111)]
        LEVEL_NOT_ENOUGH = 111,
        
        [global::ProtoBuf.ProtoEnum(Name=@"VIP_LEVEL_NOT_ENOUGH", Value=112)]
        VIP_LEVEL_NOT_ENOUGH = 112,
        
        [global::ProtoBuf.ProtoEnum(Name=@"INVALID_SOUL_GUARD_POS", Value=113)]
        INVALID_SOUL_GUARD_POS = 113,
        
        [global::ProtoBuf.ProtoEnum(Name=@"DAILY_FOOD_HAVE_ATE", Value=114)]
        DAILY_FOOD_HAVE_ATE = 114,
        
        [global::ProtoBuf.ProtoEnum(Name=@"CAN_NOT_SWEEP", Value=115)]
        CAN_NOT_SWEEP = 115,
        
        [global::ProtoBuf.ProtoEnum(Name=@"CHAR_MAX_LEVEL", Value=116)]
        CHAR_MAX_LEVEL = 116,
        
        [global::ProtoBuf.ProtoEnum(Name=@"CAN_NOT_SWEEP_VIP", Value=117)]
        CAN_NOT_SWEEP_VIP = 117,
        
        [global::ProtoBuf.ProtoEnum(Name=@"NO_HONOR", Value=118)]
        NO_HONOR = 118,
        
        /// <summary>
        /// The character band is sparse: 151, 152 and 155 are used, so 150, 153 and 154 remain
        /// free. The names stay exactly as spelled, because each matches the Name in its attribute.
        /// </summary>
        [global::ProtoBuf.ProtoEnum(Name=@"CHAR_RECRUIT_EXIST", Value=151)]
        CHAR_RECRUIT_EXIST = 151,
        
        [global::ProtoBuf.ProtoEnum(Name=@"CHAR_SPLIT_SOUL_INVALID_CHAR", Value=152)]
        CHAR_SPLIT_SOUL_INVALID_CHAR = 152,
        
        [global::ProtoBuf.ProtoEnum(Name=@"CHAR_EVOLVE_NOT_LEVEL", Value=155)]
        CHAR_EVOLVE_NOT_LEVEL = 155,
        
        /// <summary>
        /// The mission band holds three consecutive values, 200 to 202, covering a missing level
        /// and the daily and reset count limits.
        /// </summary>
        [global::ProtoBuf.ProtoEnum(Name=@"MISSION_NO_LEVEL", Value=200)]
        MISSION_NO_LEVEL = 200,
        
        [global::ProtoBuf.ProtoEnum(Name=@"MISSION_MAX_DAILY_COUNT", Value=201)]
        MISSION_MAX_DAILY_COUNT = 201,
        
        [global::ProtoBuf.ProtoEnum(Name=@"MISSION_MAX_RESET_COUNT", Value=202)]
        MISSION_MAX_RESET_COUNT = 202,
        
        /// <summary>
        /// The item band runs without gaps from 300 to 311. The next free item code is 312, which
        /// would still fall below the equipment band at 400.
        /// </summary>
        [global::ProtoBuf.ProtoEnum(Name=@"ITEM_NOT_EXIST", Value=300)]
        ITEM_NOT_EXIST = 300,
        
        [global::ProtoBuf.ProtoEnum(Name=@"ITEM_NOT_ENOUGH", Value=301)]
        ITEM_NOT_ENOUGH = 301,
        
        [global::ProtoBuf.ProtoEnum(Name=@"ITEM_NO_TARGET", Value=302)]
        ITEM_NO_TARGET = 302,
        
        [global::ProtoBuf.ProtoEnum(Name=@"ITEM_STAMINA_FULL", Value=303)]
        ITEM_STAMINA_FULL = 303,
        
        [global::ProtoBuf.ProtoEnum(Name=@"ITEM_USE_MAX_COUNT", Value=304)]
        ITEM_USE_MAX_COUNT = 304,
        
        [global::ProtoBuf.ProtoEnum(Name=@"ITEM_NOT_ENOUGH_KEY", Value=305)]
        ITEM_NOT_ENOUGH_KEY = 305,
        
        [global::ProtoBuf.ProtoEnum(Name=@"ITEM_CAN_NOT_SELL", Value=306)]
        ITEM_CAN_NOT_SELL = 306,
        
        [global::ProtoBuf.ProtoEnum(Name=@"ITEM_SPRITE_FULL", Value=307)]
        ITEM_SPRITE_FULL = 307,
        
        [global::ProtoBuf.ProtoEnum(Name=@"ITEM_ARENA_COUNT_FULL", Value=308)]
        ITEM_ARENA_COUNT_FULL = 308,
        
        [global::ProtoBuf.ProtoEnum(Name=@"ITEM_PIECE_INVALID", Value=309)]
        ITEM_PIECE_INVALID = 309,
        
        [global::ProtoBuf.ProtoEnum(Name=@"ITEM_PIECE_NOPLAYER", Value=310)]
        ITEM_PIECE_NOPLAYER = 310,
        
        [global::ProtoBuf.ProtoEnum(Name=@"ITEM_CAN_NOT_USE_ON_MAIN_CHAR", Value=311)]
        ITEM_CAN_NOT_USE_ON_MAIN_CHAR = 311,
        
        /// <summary>
        /// The equipment band runs from 400 to 407. Codes 402, 406 and 407 concern which character
        /// an equipment piece may belong to, rather than the piece itself.
        /// </summary>
        [global::ProtoBuf.ProtoEnum(Name=@"EQUIP_NOT_EXIST", Value=400)]
        EQUIP_NOT_EXIST = 400,
        
        [global::ProtoBuf.ProtoEnum(Name=@"EQUIP_CAN_NOT_SELL", Value=401)]
        EQUIP_CAN_NOT_SELL = 401,
        
        [global::ProtoBuf.ProtoEnum(Name=@"EQUIP_CHAR_NOT_EXIST", Value=402)]
        EQUIP_CHAR_NOT_EXIST = 402,
        
        [global::ProtoBuf.ProtoEnum(Name=@"EQUIP_SOLDIER_NOT_MATCH", Value=403)]
        EQUIP_SOLDIER_NOT_MATCH = 403,
        
        [global::ProtoBuf.ProtoEnum(Name=@"EQUIP_MAX_LEVEL", Value=404)]
        EQUIP_MAX_LEVEL = 404,
        
        [global::ProtoBuf.ProtoEnum(Name=@"EQUIP_CAN_NOT_EVOLVE", Value=405)]
        EQUIP_CAN_NOT_EVOLVE = 405,
        
        [global::ProtoBuf.ProtoEnum(Name=@"EQUIP_BIND_CHAR_NOT_MATCH", Value=406)]
        EQUIP_BIND_CHAR_NOT_MATCH = 406,
        
        [global::ProtoBuf.ProtoEnum(Name=@"EQUIP_ONLY_MAIN_CHAR_MATCH", Value=407)]
        EQUIP_ONLY_MAIN_CHAR_MATCH = 407,
        
        /// <summary>
        /// The arena band, 500 to 503, mixes limit and lookup results with ARENA_TAKE_REWARD_OK.
        /// That member is a non-zero value even though its name reads as a success.
        /// </summary>
        [global::ProtoBuf.ProtoEnum(Name=@"ARENA_MAX_DAILY_COUNT", Value=500)]
        ARENA_MAX_DAILY_COUNT = 500,
        
        [global::ProtoBuf.ProtoEnum(Name=@"ARENA_INVAILD_VIEW", Value=501)]
        ARENA_INVAILD_VIEW = 501,
        
        [global::ProtoBuf.ProtoEnum(Name=@"ARENA_TAKE_REWARD_OK", Value=502)]
        ARENA_TAKE_REWARD_OK = 502,
        
        [global::ProtoBuf.ProtoEnum(Name=@"REPLAY_NOT_FOUND", Value=503)]
        REPLAY_NOT_FOUND = 503,
        
        /// <summary>
        /// The 600 band covers daily, quest and achievement rewards, and it begins with another
        /// non-zero member whose name reads as a success. The rescue and gift codes then continue
        /// at 611 after a gap.
        /// </summary>
        [global::ProtoBuf.ProtoEnum(Name=@"DAY_REWARD_TAKE_OK", Value=600)]
        DAY_REWARD_TAKE_OK = 600,
        
        [global::ProtoBuf.ProtoEnum(Name=@"DAILY_QUEST_REWARD_INVALID", Value=601)]
        DAILY_QUEST_REWARD_INVALID = 601,
        
        [global::ProtoBuf.ProtoEnum(Name=@"ACHIEVEMENT_REWARD_INVALID", Value=602)]
        ACHIEVEMENT_REWARD_INVALID = 602,
        
        [global::ProtoBuf.ProtoEnum(Name=@"DAILY_QUEST_REWARD_GAINED", Value=603)]
        DAILY_QUEST_REWARD_GAINED = 603,
        
        [global::ProtoBuf.ProtoEnum(Name=@"ACHIEVEMENT_REWARD_GAINED", Value=604)]
        ACHIEVEMENT_REWARD_GAINED = 604,
        
        [global::ProtoBuf.ProtoEnum(Name=@"GIRL_RESCUE_OVER_TIME", Value=611)]
        GIRL_RESCUE_OVER_TIME = 611,
        
        [global::ProtoBuf.ProtoEnum(Name=@"GIRL_RESCUE_PREPAREING", Value=612)]
        GIRL_RESCUE_PREPAREING = 612,
        
        [global::ProtoBuf.ProtoEnum(Name=@"GIRL_GIFT_PREPAREING", Value=613)]
        GIRL_GIFT_PREPAREING = 613,
        
        /// <summary>
        /// Formation codes use 700 to 702. The identifier FORMATION_CANNOT_RESET_1LEV keeps its
        /// digit inside the name, which an identifier allows as long as it does not start with one.
        /// </summary>
        [global::ProtoBuf.ProtoEnum(Name=@"FORMATION_NO_LEV", Value=700)]
        FORMATION_NO_LEV = 700,
        
        [global::ProtoBuf.ProtoEnum(Name=@"FORMATION_CANNOT_RESET_1LEV", Value=701)]
        FORMATION_CANNOT_RESET_1LEV = 701,
        
        [global::ProtoBuf.ProtoEnum(Name=@"FORMATION_MAX_LEV", Value=702)]
        FORMATION_MAX_LEV = 702,
        
        /// <summary>
        /// Shop codes sit in their own sub-band at 750 to 752, between the formation and talent
        /// bands.
        /// </summary>
        [global::ProtoBuf.ProtoEnum(Name=@"SHOP_ITEM_SOLD_OUT", Value=750)]
        SHOP_ITEM_SOLD_OUT = 750,
        
        [global::ProtoBuf.ProtoEnum(Name=@"SHOP_ITEM_NOT_ON_SALE", Value=751)]
        SHOP_ITEM_NOT_ON_SALE = 751,
        
        [global::ProtoBuf.ProtoEnum(Name=@"SHOP_REFRESH_INVALID", Value=752)]
        SHOP_REFRESH_INVALID = 752,
        
        /// <summary>
        /// Talent codes occupy 800 to 802, covering points, purchase count and maximum level.
        /// </summary>
        [global::ProtoBuf.ProtoEnum(Name=@"TALENT_POINT_NOT_ENOUGH", Value=800)]
        TALENT_POINT_NOT_ENOUGH = 800,
        
        [global::ProtoBuf.ProtoEnum(Name=@"TALENT_MAX_BUY_COUNT", Value=801)]
        TALENT_MAX_BUY_COUNT = 801,
        
        [global::ProtoBuf.ProtoEnum(Name=@"TALENT_MAX_LEV", Value=802)]
        TALENT_MAX_LEV = 802,
        
        /// <summary>
        /// Activity codes begin at 851, not 850. The 860s then hold the BABEL family from 861 to
        /// 869, which ends with two members whose names read as a score that was gained or reset.
        /// </summary>
        [global::ProtoBuf.ProtoEnum(Name=@"ACTIVITY_NOT_ENABLED", Value=851)]
        ACTIVITY_NOT_ENABLED = 851,
        
        [global::ProtoBuf.ProtoEnum(Name=@"ACTIVITY_COUNT_LIMITED", Value=852)]
        ACTIVITY_COUNT_LIMITED = 852,
        
        [global::ProtoBuf.ProtoEnum(Name=@"ACTIVITY_PREPARING", Value=853)]
        ACTIVITY_PREPARING = 853,
        
        [global::ProtoBuf.ProtoEnum(Name=@"BABEL_CHALLENGE_ENOUGH", Value=861)]
        BABEL_CHALLENGE_ENOUGH = 861,
        
        [global::ProtoBuf.ProtoEnum(Name=@"BABEL_CHALLENGE_LEVEL_END", Value=862)]
        BABEL_CHALLENGE_LEVEL_END = 862,
        
        [global::ProtoBuf.ProtoEnum(Name=@"BABEL_CHALLENGE_FAILED", Value=863)]
        BABEL_CHALLENGE_FAILED = 863,
        
        [global::ProtoBuf.ProtoEnum(Name=@"BABEL_LEVEL_REWARD_REMAIN", Value=864)]
        BABEL_LEVEL_REWARD_REMAIN = 864,
        
        [global::ProtoBuf.ProtoEnum(Name=@"BABEL_LEVEL_NO_OPPONENT", Value=865)]
        BABEL_LEVEL_NO_OPPONENT = 865,
        
        [global::ProtoBuf.ProtoEnum(Name=@"BABEL_LEVEL_NO_REWARD", Value=866)]
        BABEL_LEVEL_NO_REWARD = 866,
        
        [global::ProtoBuf.ProtoEnum(Name=@"BABEL_SCORE_NOT_ENOUGH", Value=867)]
        BABEL_SCORE_NOT_ENOUGH = 867,
        
        [global::ProtoBuf.ProtoEnum(Name=@"BABEL_SCORE_GAINED", Value=868)]
        BABEL_SCORE_GAINED = 868,
        
        [global::ProtoBuf.ProtoEnum(Name=@"BABEL_SCORE_RESETED", Value=869)]
        BABEL_SCORE_RESETED = 869,
        
        /// <summary>
        /// SIGN_REWARD_TAKEN is the only member at 870. The 880s that follow hold the first-pay
        /// reward and the gift card outcomes, including one success-named and one error-named
        /// result at 882 and 883.
        /// </summary>
        [global::ProtoBuf.ProtoEnum(Name=@"SIGN_REWARD_TAKEN", Value=870)]
        SIGN_REWARD_TAKEN = 870,
        
        [global::ProtoBuf.ProtoEnum(Name=@"FIRST_PAY_REWARD_TAKEN", Value=880)]
        FIRST_PAY_REWARD_TAKEN = 880,
        
        [global::ProtoBuf.ProtoEnum(Name=@"GIFT_CARD_CLOSE", Value=881)]
        GIFT_CARD_CLOSE = 881,
        
        [global::ProtoBuf.ProtoEnum(Name=@"GIFT_CARD_GET_SUCCESS", Value=882)]
        GIFT_CARD_GET_SUCCESS = 882,
        
        [global::ProtoBuf.ProtoEnum(Name=@"GIFT_CARD_GET_ERROR", Value=883)]
        GIFT_CARD_GET_ERROR = 883,
        
        /// <summary>
        /// This is the last member and the highest value, with no trailing comma. Adding a member
        /// after it means adding a comma here and giving the new member a distinct Value in both
        /// the attribute and the assignment.
        /// </summary>
        [global::ProtoBuf.ProtoEnum(Name=@"TEST_SCROLL_MSG", Value=900)]
        TEST_SCROLL_MSG = 900
    }
    
    #endregion
}
