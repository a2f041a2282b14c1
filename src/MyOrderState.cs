/*
 * Holds the payment state last synced from the server: the first-purchase flag, the monthly card
 * expiry ticks and one flag per pay item.
 */
using System.Collections.Generic;
using Elvaro.Proto;

internal class MyOrderState
{
	private int firstPayFlag;
	private long monthExpiryDate;
	private List<bool> payFlagList = new List<bool>();

	public MyOrderState()
	{ }

	public void SyncByServer(OrderStateSync orderMsg)
	{
		this.payFlagList.Clear();

		// Three methods below each test this flag for one value: 0, 1 or 2.
		this.firstPayFlag = orderMsg.firstpayflag;
		this.monthExpiryDate = Game.GetInstance().serverTime.JaveTicksToLocaltime(orderMsg.monthexpirydate);
		for (int i = 0; i < orderMsg.payflag.Count; i++)
		{
			this.payFlagList.Add(orderMsg.payflag[i]);
		}
	}

	// 是否没有首冲过...
	public bool isNotFirstPay()
	{
		return (this.firstPayFlag == 0);
	}

	// 是否有待获取的首冲奖...
	public bool IsFirstPayRewardGainable()
	{
		return (this.firstPayFlag == 1);
	}

	// 是否已获取首冲奖了...
	public bool isGetFirstPayReward()
	{
		return (this.firstPayFlag == 2);
	}

	// 月卡到期时间...
	public long GetMonthOrderExpiryTicks()
	{
		return this.monthExpiryDate;
	}

	/// <summary>
	/// payItemID is 1-based, so ID 1 reads index 0; zero, negative IDs and IDs past the list return
	/// true.
	/// </summary>
	public bool GetPayFlag(int payItemID)
	{
		if (payItemID > payFlagList.Count || payItemID <= 0)
			return true;

		return this.payFlagList[payItemID - 1];
	}
}
