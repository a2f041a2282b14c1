/*
 * Client state for gifts and a rescue counter. Gifts are stored twice: in giftDict for lookup by
 * ID and in giftList for positional display. Each gift keeps an absolute end time computed on
 * arrival from a remaining-milliseconds value, and its remaining time is recomputed from the clock
 * on each query and floored at 0. The rescue count selects a GirlRescueTable template, held at the
 * last one once the count reaches the table size. giftCount normally mirrors the dictionary size,
 * but SetGiftCount can override it.
 */
using System;
using System.Collections.Generic;
using Elvaro.Proto;

public class MyGirl
{
    public class GirlGift
    {
        public int giftID = 0;
        public GirlsTable.Template girlTemplate = null;
        public DateTime endTime = DateTime.Now;

        public long getTimeRemain()
        {
            // Whole seconds left, truncated; e.g. 2.7 s left gives 2, and an end time in the past
            // gives 0.
            long remainSecond = (endTime.Ticks - DateTime.Now.Ticks) / TimeSpan.TicksPerSecond;
            return remainSecond < 0 ? 0 : remainSecond;
        }
    }
    public class GirlGiftComparer : IComparer<GirlGift>
    {
        public int Compare(GirlGift x, GirlGift y)
        {
            long xremain = x.getTimeRemain();
            long yremain = y.getTimeRemain();
            if (xremain != yremain)
                return (int)(xremain - yremain);

            return x.giftID - y.giftID;
        }
    }
    private Dictionary<int, GirlGift> giftDict = new Dictionary<int, GirlGift>();
    private List<GirlGift> giftList = new List<GirlGift>();

    private int rescueCount = 0;
    private DateTime rescueDate = DateTime.Now;
    private GirlRescueTable.Template rescueTemplate = null;

    private int rewardID = -1;

    private int giftCount = 0;
    private int maxGiftID = 0;

    private Elvaro.Proto.GirlProtectResult fightResult = null;

    public MyGirl()
    {
        // Starts with the template for rescue count 0.
        this.rescueTemplate = DataMngr.GetGirlRescueTemplate(this.rescueCount);
    }

    public int GetGiftCount()
    {
        return this.giftCount;
    }

    public int GetRescueCount()
    {
        return rescueCount;
    }

    public int GetRewardID()
    {
        return rewardID;
    }


    public int GetMaxGiftID()
    {
        return this.maxGiftID;
    }

    public long GetNextTimeRemain()
    {
        long remainSecond = (rescueDate.Ticks - DateTime.Now.Ticks) / TimeSpan.TicksPerSecond;
        return remainSecond < 0 ? 0 : remainSecond;
    }

    public GirlRescueTable.Template GetRescueTemplate()
    {
        return rescueTemplate;
    }

    public bool IsRescueAvailable()
    {
        // Available while the count is below the template count; e.g. 5 templates allow counts 0
        // to 4.
        return (rescueCount < DataMngr.GetGirlRescueTemplateCount());
    }

    /// <summary>
    /// remainMs is in milliseconds; times 10,000 converts to DateTime ticks, e.g. 5,000 ms becomes
    /// 50,000,000 ticks or 5 seconds.
    /// </summary>
    public void UpdateRescueInfo(int count, int rewardid, long remainMs)
    {
        rescueCount = count;
        rescueDate = DateTime.Now.AddTicks(remainMs * TimeSpan.TicksPerMillisecond);
        this.rewardID = rewardid;

        // Past the end of the table, the last template is kept; e.g. with 5 templates, a count of
        // 5 or more uses template 4.
        if (rescueCount >= DataMngr.GetGirlRescueTemplateCount())
            rescueTemplate = DataMngr.GetGirlRescueTemplate(rescueCount - 1);
        else
            rescueTemplate = DataMngr.GetGirlRescueTemplate(rescueCount);
    }



    public void ClearGirlGift()
    {
        this.giftDict.Clear();
        this.giftList.Clear();
        this.giftCount = 0;
    }

    public void AddGirlGift(int giftid, int girlid, long remainMs)
    {
        // A duplicate gift ID is ignored, but giftCount is still refreshed from the dictionary.
        if (this.giftDict.ContainsKey(giftid) == false)
        {
            GirlGift giftInfo = new GirlGift();
            giftInfo.giftID = giftid;
            giftInfo.girlTemplate = DataMngr.GetGirlTemplate(girlid);
            giftInfo.endTime = DateTime.Now.AddTicks(remainMs * TimeSpan.TicksPerMillisecond);

            // A gift whose girl has no template is not stored, yet maxGiftID still takes its ID;
            // maxGiftID holds the most recent new ID, whether or not it is larger.
            if (giftInfo.girlTemplate != null)
            {
                this.giftDict.Add(giftInfo.giftID, giftInfo);
                this.giftList.Add(giftInfo);
            }

            this.maxGiftID = giftid;
        }

        this.giftCount = this.giftDict.Count;
    }


    public void SetGiftCount(int count)
    {
        this.giftCount = count;
    }

    public List<GirlGift> QueryGiftList()
    {
        // Sorts in place on each query; QueryGiftByPos uses whatever order was last set.
        this.giftList.Sort(new GirlGiftComparer());
        return this.giftList;
    }

    public GirlGift QueryGiftByPos(int pos)
    {
        // A position past the end returns null.
        if (pos >= this.giftList.Count)
        {
            //出错了
            return null;
        }

        return this.giftList[pos];
    }

    public int RemoveGift(int giftid)
    {
        int result = -1;
        if (this.giftDict.ContainsKey(giftid))
        {
            this.giftDict.Remove(giftid);
            this.giftCount = this.giftDict.Count;
        }

        // Returns the removed gift's girl template prototype ID, or -1 if the ID is not in the
        // list.
        for (int i = 0; i < this.giftList.Count; i++)
        {
            if (this.giftList[i].giftID == giftid)
            {
                result = this.giftList[i].girlTemplate.prototypeID;
                this.giftList.RemoveAt(i);
            }
        }

        return result;
    }


    public void SetFightResult(Elvaro.Proto.GirlProtectResult result)
    {
        fightResult = result;
    }

    public Elvaro.Proto.GirlProtectResult GetFightResult()
    {
        return fightResult;
    }
}
