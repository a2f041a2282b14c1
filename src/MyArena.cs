/*
 * Holds the player's arena state as received from the server. Sync copies the stat counters and
 * reward info, while search, fight and rank-list replies are stored as separate messages. Reward
 * counts and player lookups read those stored messages. A fight reply also starts a local replay
 * of the battle through UILogic.
 */
using System.Collections.Generic;
using Elvaro.Proto;

/// <summary>
/// 竞技场数据
/// </summary>
public class MyArena
{
    public MyArena()
    {

    }

    #region Public Properties

    /// <summary>
    /// 战斗力
    /// </summary>
    public int score { get; private set; }

    /// <summary>
    /// 排名
    /// </summary>
    public int rank { get; private set; }

    /// <summary>
    /// 竞技场等级
    /// </summary>
    public int arenaLev { get; private set; }

    /// <summary>
    /// 每日出战次数
    /// </summary>
    public int dailyFightCount { get; private set; }

    /// <summary>
    /// 总共出战次数
    /// </summary>
    public int totalFightCount { get; private set; }

    /// <summary>
    /// 获胜次数
    /// </summary>
    public int winCount { get; private set; }

    /// <summary>
    /// 失败次数
    /// </summary>
    public int loseCount { get; private set; }

    /// <summary>
    /// 昨日排名
    /// </summary>
    public int yesterdayRank { get; private set; }

    /// <summary>
    /// 声望
    /// </summary>
    public int honor { get; private set; }

    /// <summary>
    /// 战斗日志记录
    /// </summary>
    public int logCount { get; set; }

    /// <summary>
    /// 战斗胜率
    /// </summary>
    public int winPrecent
    {
        // Integer win percentage, truncated: 7 wins in 9 fights is 77.77… and returns 77; with no
        // fights it returns 0.
        get
        {
            if (totalFightCount == 0)
            {
                return 0;
            }
            else
            {
                float percent = (float)winCount / (float)totalFightCount;
                return (int)(percent * 100);
            }
        }
    }

    /// <summary>
    /// 竞技场奖励信息
    /// </summary>
    public ArenaRewardInfo rewardInfo { get; private set; }

    /// <summary>
    /// 竞技场查询结果
    /// </summary>
    public ArenaSearchReply searchReplay { get; private set; }

    /// <summary>
    /// 竞技场战斗结果
    /// </summary>
    public ArenaFightReply fightReply { get; set; }

    /// <summary>
    /// 竞技场查看排行榜结果
    /// </summary>
    public ArenaViewRankListReply rankListReply { get; private set; }

    #endregion

    #region Public Methods

    /// <summary>
    /// Finds a player in the last search reply by mcID, skipping null entries; null when there is
    /// no reply or no match.
    /// </summary>
    public ArenaPlayer GetPlayer(int mcID)
    {
        if (searchReplay == null)
        {
            return null;
        }

        for (int i = 0; i < searchReplay.players.Count; ++i)
        {
            ArenaPlayer player = searchReplay.players[i];
            if (player == null)
            {
                continue;
            }

            if (player.playerSP.mcID == mcID)
            {
                return player;
            }
        }

        return null;
    }

    /// <summary>
    /// Counts claimable rewards per type: DAILY is 0 or 1 from the first daily entry, while RANK
    /// and SCORE count entries not yet received, with their condition met and remainCount above 0.
    /// The RANK and SCORE loops read rewardInfo directly, so Sync must have stored one first.
    /// </summary>
    public Dictionary<ArenaRewardType, int> GetRewardsAmountDictionary()
    {
        Dictionary<ArenaRewardType, int> dict = new Dictionary<ArenaRewardType, int>();

        ArenaRewardInfo.UnitInfo info = GetDailyRewardsInfo();

        int gainable = 0;

        if (info != null && !info.hasReceived && info.isOkCondition)
        {
            gainable++;
        }

        dict.Add(ArenaRewardType.DAILY, gainable);

        gainable = 0;

        for (int i = 0; i < rewardInfo.rankRewards.Count; i++)
        {
            info = rewardInfo.rankRewards[i];

            if (info != null && !info.hasReceived && info.isOkCondition && info.remainCount > 0)
            {
                gainable++;
            }
        }

        dict.Add(ArenaRewardType.RANK, gainable);

        gainable = 0;

        for (int i = 0; i < rewardInfo.scoreRewards.Count; i++)
        {
            info = rewardInfo.scoreRewards[i];

            if (info != null && !info.hasReceived && info.isOkCondition && info.remainCount > 0)
            {
                gainable++;
            }
        }

        dict.Add(ArenaRewardType.SCORE, gainable);

        return dict;
    }

    /// <summary>
    /// Only the first daily reward is used; null when no reward info has been synced or the daily
    /// list is empty.
    /// </summary>
    public ArenaRewardInfo.UnitInfo GetDailyRewardsInfo()
    {
        if (rewardInfo == null)
            return null;
        if (rewardInfo.dailyRewards != null && rewardInfo.dailyRewards.Count > 0)
        {
            return rewardInfo.dailyRewards[0];
        }
        else
        {
            return null;
        }
    }


    /// <summary>
    /// Overwrites every stat and takes the message's rewardInfo object; logCount and the stored
    /// replies are left unchanged.
    /// </summary>
    public void Sync(ArenaSync netMsg)
    {
        score = netMsg.score;
        rank = netMsg.rank;
        arenaLev = netMsg.arenaLev;
        dailyFightCount = netMsg.dailyFightCount;
        totalFightCount = netMsg.totalFightCount;
        winCount = netMsg.winCount;
        loseCount = netMsg.loseCount;
        rewardInfo = netMsg.rewardInfo;
        yesterdayRank = netMsg.yesterdayRank;
        honor = netMsg.honor;
    }

    public void SyncSearchReply(ArenaSearchReply netMsg)
    {
        searchReplay = netMsg;
    }

    /// <summary>
    /// From here GetPlayer returns null until a new search reply is stored.
    /// </summary>
    public void ClearSearchReply()
    {
        searchReplay = null;
    }

    /// <summary>
    /// The reply is stored before the replay starts; a null reply clears the stored one and starts
    /// nothing.
    /// </summary>
    public void SyncFightReply(ArenaFightReply netMsg)
    {
        fightReply = netMsg;
        if (netMsg == null)
        {
            return;
        }

        // 在本地播放战斗录像
        UILogic.GetInstance().StartArenaReplay(netMsg.replay, true);
    }

    public void ViewRankListReply(ArenaViewRankListReply netMsg)
    {
        // Stored before the UI message is sent, so a handler that reads rankListReply sees the new
        // reply.
        rankListReply = netMsg;

        UILogic.GetInstance().SendMsg(UIMsgEnum.ARENA_VIEW_RANK_LIST_REPLY);
    }

    #endregion
}
