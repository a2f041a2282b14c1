/*
 * Holds gacha state for a fixed set of three entries, created up front and indexed by gacha type.
 * OnSyncGacha overwrites one entry from a server message and converts its relative free cooldown
 * into an absolute local time.
 */
using System;
using System.Collections.Generic;
using Elvaro.Proto;

internal class GachaInfo
{
    public int rewardCount;  // 获得特殊物品需要的次数
    public int payGold;  // 付费金额
    public int maxCount;  // 最大免费次数
    public int freeCount;  // 剩余多少次可以免费抽取
    public int freeCDSecond;  // 免费抽取CD多少秒后刷新
    public bool hasPaid;  // 付费gacha是否已经午夜重置
    public DateTime freeCDDate; // 根据freeCDSecond算出来的大致的时间戳
	
	public GachaInfo()
	{
		rewardCount = 0;
	    payGold = 0;
		maxCount = 0;
		freeCount = 0;
		freeCDSecond = 0;
		hasPaid = false;
		freeCDDate = DateTime.Now;
	}
}

internal class MyGacha
{
	private List<GachaInfo> gachaList;
	
	public MyGacha()
	{
		gachaList = new List<GachaInfo>();
		for(int i=0; i<3; ++i)
		{
			GachaInfo info = new GachaInfo();
			gachaList.Add(info);
		}
	}
	
	public GachaInfo GetGachaWithType(int gachaType)
	{
		// Only indices below the list count (3) return an entry; larger ones give null.
		if(gachaType < gachaList.Count)
		{
			return gachaList[gachaType];
		}
		return null;
	}
	
	public void OnSyncGacha(GachaSync netMsg)
	{
		// Indexes the list directly, so gachaType must be 0, 1 or 2.
		GachaInfo info = gachaList[netMsg.gachaType];
		info.payGold = netMsg.payGold;
		info.maxCount = netMsg.maxDailyFreeCount;
		info.freeCount = netMsg.dailyFreeCount;
		info.freeCDSecond = netMsg.freeCD;
		info.hasPaid = netMsg.hasPaid;
		// Example: freeCD 120 gives a freeCDDate 120 seconds after the moment the sync is handled.
		info.freeCDDate = DateTime.Now.AddSeconds(info.freeCDSecond);
		info.rewardCount = netMsg.nextRepairDist;
	}
}
