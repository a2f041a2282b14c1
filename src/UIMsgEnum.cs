using UnityEngine;


/// <summary>
/// 网络消息可UI界面传递的消息枚举定义
/// </summary>
internal enum UIMsgEnum 
{	
    /// <summary>
    /// The values are implicit, so inserting a member renumbers every later message. Add new
    /// messages at the end if any value is ever stored or compared as a number. The "int N" notes
    /// give the payload slot that holds each value, and every note here numbers its slots from 2.
    /// </summary>
    NET_MSG_RECONNECT, //网络重新连接
	SYNC_TALENT, //同步天赋
    SYNC_TALENT_CURRENT, //同步当前天赋
    SYNC_CURRENT_FORMATION, //同步出战组
    SYNC_FORMATION_LIST, //同步阵型组
    SYNC_CHARACTER_LIST, //同步武将列表
    SYNC_CHARACTER_UPDATE, //同步武将更新
    SYNC_HERO_SOUL, //同步武魂
    SYNC_ITEM, //同步武器
    SYNC_EQUIP, //同步装备
    ARENA_INFO_SYNC, //同步竞技场玩家信息,int 2:用户池，3：历史排名
    SYNC_MAIN_CHAR_VIP, //主角VIP等级
    SYNC_MISSION, //Show mission icons tip on left-bar
    SYNC_RECHARGE, //同步充值

    RECHARGE_REPLY, //int 2:CODE, 
    MISSION_START_REPLY,	//消息返回, int 2:主角等级, 3:主角经验, 4:掉落记录
    MISSION_OVER_REPLY,
    MISSION_SWEEP_REPLY, //int 2:返回状态码
    BATTLE_START_REPLY,
    GACHA_REPLY,
    FORMATION_LEVEL_UP_REPLY, //int 2:返回状态码
    FORMATION_RESET, //阵型重置
    HERO_SOUL_RECRUIT_REPLY, //招募回包, int 2:CODE, int 3:HEROSOUL ID or  CHAR ID.
    HERO_SOUL_SPLIT_REPLY, //int 2: code, int 3: element
    HERO_SOUL_OVER_LEVEL_REPLY, //int 2: code
    HERO_SOUL_GUARD_IMPROVE_REPLY,  //int 2: code, int 3: effected soul uid, int 4: next ability
    HERO_SOUL_GUARD_REFRESH_REPLY, //int 2: code, int 3: effected soul uid
    ITEM_USE_REPLY, //int 2: code, int 3: effected item uid, int 4: item count left
    ITEM_OPEN_REPLY, //int 2: code, int 3: item id, int 4: quality(2:white)
    /// <summary>
    /// The slot order here is new level first: int 3 is the new level and int 4 is the previous
    /// level.
    /// </summary>
    ITEM_MAKE_CHAR_LV_UP, //int 2: code, int 3: new_level, int 4: pre_level
    EQUIP_TO_CHAR_REPLY, //int 2: code, int 3: effected uid(item_uid/char_uid), int 4: effected char, int 5: equipped equip
    /// <summary>
    /// The new level comes before the previous one here too: int 4 is the new level and int 5 is
    /// the previous level.
    /// </summary>
    EQUIP_LV_UP_FROM_CHAR_REPLY, //int 2: code, int 3: effected equip, int 4: new_level, int 5: pre_level
    EQUIP_BREAK_REPLY, //int 2: code, int 3: effected equip
    EQUIP_UNEQUIP_REPLY, //int 2: code, int 3: new EquipUID
    EQUIP_IMPROVE_DUAN_ZAO_REPLY, //int 2: code, int 3: effected equip, int 4: new_level, int 5: pre_level
    EQUIP_EVOLUTION_REPLY, //int2: code, int3: before_id; int4: after_id
    /// <summary>
    /// Unlike the replies around them, these two notes list no int 2 code, and their payload is
    /// described from slot 3.
    /// </summary>
    EQUIP_QUERY_EVOLUTION_DATA_REPLY, //int3: equipUID; int4: needGold; 
    CHAR_QUERY_EVOLUTION_DATA_REPLY, //int3: charUID; int4: needGold; string5: PersonName; int6: level; int7: career; 
    CHAR_EVOLUTION_REPLY, //int2: code;int3: before_id; int4: after_id

    //竞技场消息返回
    ARENA_VIEW_RANK_LIST_REPLY, //int:第几页, int:上限， int:排名结束
    ARENA_VIEW_RANK_DETAILS_REPLY,//int2:返回状态码 int3:竞技场排行
    /// <summary>
    /// Slots 3 and 4 give the lower and upper bounds of the level range, and slot 5 takes a class
    /// code from 1 to 4.
    /// </summary>
    ARENA_SEARCH_REPLY, //int2:返回状态码, int3:by_class: 玩家等级区间（下限），int4:by_level: 玩家等级区间（上限）, ,“int5:武将定位：1-近战，2-远程，3-魔法，4-辅助”；int6：刷新CD时间，int7：挑战CD时间
    ARENA_REQUEST_LOG_REPLY, //int2:返回状态码, int3:“获取条数”"V"，int4:PlayLogUID，前端查询到的最新一条
    ARENA_TAKE_REWARD_REPLY, //int2:返回状态码, int3:排名奖励领取最新状态，“1已领取，0未领取”

    VIEW_OTHER_DETAILS_REPLY,//int 2:返回状态码 int 3: otherPlayerUID
	ACHIEVEMENT_REWARD_RECEIVE_REPLY,//int 2:返回状态码 int 3:新任务ID
	DAILY_TASK_REWARD_RECEIVE_REPLY,//int 2:返回状态码 int 3:新任务ID
	EAT_FOOD_REPLY,//int 2:返回状态码
	GIRL_GIFT_SYNC_REPLY, //int 2:返回状态码，int 3:各勇士赠送次数int
    GIRL_GIFT_GAIN_REPLY, //int 2:返回状态码，int 3:赠送获得的奖励keyvalue
    GIRL_RESCUE_GAIN_REPLY, //int 2:返回状态码，int 3:获取今日剩余次数
    GIRL_RESCUE_FIGHT_REPLY, //int 2:返回状态码，int 3:好感度，int 4:千机符UID, int 5:最新求救次数
    ACTIVITY_DAY_REWARD_SYNC,//活动-七日奖励同步 int 2:day int3:上架时间
	ACTIVITY_LEVEL_RUSH_REWARD_REPLY,
    REQUEST_REPLAY_REPLY,

    //佣兵战回包
    PIECE_COMPOSE_REPLY, //int2: result
    PIECE_ENEMY_REPLY, //int2: result
    PIECE_FIGHT_REPLY, //int2: result
    PIECE_LOG_SYNC, //log info
    PIECE_DELETE, //int2: debug purpose is ok to ignore
    /// <summary>
    /// This carries a set of member records rather than a single result code.
    /// </summary>
    PIECE_SYNC, //包含一组成员信息

    LEVEL_UP_NOTICE,
    GUIDE_TO_NEXT,
    SHOP_ONSALE_RESULT, //int2:result
    SHOP_BUY_RESULT,	//int2:result
    SHOP_MERCHANT_SYNC,
    SHOP_MERCHANT_REFRESH_RESULT, //int2:result
    MAIL_UPDATE,
    MAIL_DELETE,
    MAIL_GAIN_ATTACHMENT,
	CHARGE_ORDER_PREPARE_REPLY, //int 2:代码 int 3:订单id
    CHARGE_VALIDATION_DATA, //充值验证数据，包括兑换比率，玩家ID，Molpay id
	TALENT_BUY_REPLY, //int 2:代码 int 3:代码 int 3:意义型代码
	TALENT_LEVEL_UP_REPLY,//int 2:代码
	SHAPE_ACTIVE_REPLY, //int 2:代码 int 3:角色ShapeUID
	SHAPE_CHANGE_REPLY, //int 2:代码 int 3:角色ShapeUID

    BABEL_UI_SYNC,
    /// <summary>
    /// This reply carries four values: the code, the score, the tower level and the stars gained.
    /// </summary>
    BABEL_UI_FIGHT_RESULT, //int 2:code, int 3: my_score, int 4: my_tower_level, int 5: increased_stars
    BABEL_UI_LEVEL_REWARD_RESULT, //int 2: code
    BABEL_UI_SCORE_REWARD_RESULT, //int 2: code
    BABEL_UI_RESET_RESULT, //int 2: code
    BABEL_UI_LADDER_SYNC, //int 2: code

    /// <summary>
    /// Int 3 is an index into the array whose total length SIGN_SYNC sends in its int 2.
    /// </summary>
    SIGN_TAKE_REPLY, //int 2:code, int 3:数组索引
    SIGN_SYNC, //int 2:总数组长度

    ORDER_STATE_SYNC,  //int 2: OrderState 0:continue   1:stop

    FIRST_PAY_RESULT,// int 2:code
    CHARACTER_DATA_LOAD_REPLY, //int2: CHRACTER UID
	/// <summary>
	/// Int 2 selects the login path: 0 for the company platform, 1 for a third-party platform.
	/// </summary>
	PLATFORM_LOGIN_RESULT, //int 2请求前端执行平台登录流程,掉线要求平台重新登录以及platform/device-config  0:公司平台1:第三方平台
}
