/*
 * Holds gameplay settings pushed by the server in a ParamsSync message. The constructor sets
 * defaults and sizes the talent array. OnSyncParams overwrites every field, rebuilds the talent
 * entries and copies the shape and babel-reset lists into fresh arrays. Before the first sync,
 * talent entries are null and both int arrays are unset.
 */
using Elvaro.Proto;

internal class MyParams
{
	public class TalentParam
	{
		public int	openLev;

		public int	maxLevParam;
	}

	public int			talentPointBasePrice;
	public int			talentPointPriceIncrement;
	public int[]		shapeEnableLevs;
	public int[]		resetBabelGold;
	public int			babelOpenLevel;
	public MyParams.TalentParam[] talentParams;

	public int arenaOpenLev
	{
		get;
		private set;
	}

	public int missionResetGold
	{
		get;
		private set;
	}

	public int speedX2Lev
	{
		get;
		private set;
	}

	public int speedX4VIPLev
	{
		get;
		private set;
	}

	public string soulGuardRefreshItem
	{
		get;
		private set;
	}

	// vip开启扫荡
	public int sweepVipLev
	{
		get;
		private set;
	}

    public int arenaRanklistCapacity
    {
        get;
        private set;
    }

	public int formationResetGold
	{
		get;
		private set;
	}

	public MyParams()
	{
		this.arenaOpenLev = 0;
		this.missionResetGold = 0;
		// These defaults hold only until OnSyncParams replaces them.
		this.speedX2Lev = 5;
		this.speedX4VIPLev = 3;
		this.soulGuardRefreshItem = string.Empty;
		this.talentParams = new MyParams.TalentParam[LogicDef.MAX_TALENT_SUBITEM_COUNT];
		this.sweepVipLev = 0;
        this.arenaRanklistCapacity = 0;
		this.formationResetGold = 0;
	}

	/// <summary>
	/// subitemIndex must lie from 0 to MAX_TALENT_SUBITEM_COUNT minus 1, since the array is indexed
	/// directly.
	/// </summary>
	public MyParams.TalentParam GetTalentParam(int subitemIndex)
	{
		return talentParams[subitemIndex];
	}

	public void OnSyncParams(ParamsSync netMsg)
	{
		this.arenaOpenLev = netMsg.arenaOpenLev;
		this.missionResetGold = netMsg.missionResetGold;
		this.speedX2Lev = netMsg.speedX2Lev;
		this.soulGuardRefreshItem = netMsg.soulGuardRefreshItem;
		this.formationResetGold = netMsg.formationResetGold;
		this.speedX4VIPLev = netMsg.speedX4VipLev;
		// Reads exactly MAX_TALENT_SUBITEM_COUNT entries, so talentSubitems must hold at least
		// that many.
		for (int i = 0; i < LogicDef.MAX_TALENT_SUBITEM_COUNT; ++i)
		{
			MyParams.TalentParam p = new MyParams.TalentParam();
			p.openLev = netMsg.talentSubitems[i].openLev;
			p.maxLevParam = netMsg.talentSubitems[i].maxLevParam;
			this.talentParams[i] = p;
		}
		this.talentPointBasePrice = netMsg.talentPointBasePrice;
		this.talentPointPriceIncrement = netMsg.talentPointPriceIncrement;
		// Each sync allocates new arrays sized from the message, so a shorter list leaves no stale
		// values behind.
		this.shapeEnableLevs = new int[netMsg.shapeEnableLev.Count];
		for (int i = 0; i < netMsg.shapeEnableLev.Count; ++i)
		{
			this.shapeEnableLevs[i] = netMsg.shapeEnableLev[i];
		}

		this.sweepVipLev = netMsg.sweepVipLev;

		this.resetBabelGold = new int[netMsg.resetBabelGold.Count];
		for (int i = 0; i < netMsg.resetBabelGold.Count; ++i)
		{
			this.resetBabelGold[i] = netMsg.resetBabelGold[i];
		}

		// 爬塔
		this.babelOpenLevel = netMsg.babelInitLevel;

        this.arenaRanklistCapacity = netMsg.arenaRanklistCapacity;
	}
}
