/*
 * Tracks daily quest progress. BuildQuestList creates one DailyQuestInfo per table template, and
 * server updates then fill in count, completion and claim flags. m_questList holds every built
 * entry for display and sorting. m_questDict caches only entries that have received an update,
 * filled lazily through UpdateList's linear search. Updates locate entries through m_questList, so
 * BuildQuestList must run before them; an ID absent from the list is dropped.
 */
using System;
using System.Collections.Generic;

public class DailyQuestInfo
{
    public int m_count = 0; //完成的数量
    public int m_gain = 0; //是否领取
    public int m_complete = 0; //是否完成
    public DailyQuestTable.Template m_template = null; //日常任务的模板
}

internal class MyDailyQuest
{
    public class DailyQuestComparer : IComparer<DailyQuestInfo>
    {
        public int Compare(DailyQuestInfo x, DailyQuestInfo y)
        {
            // Order is complete-and-unclaimed first, then unclaimed before claimed, then ascending
            // template order; e.g. x complete 1 against y complete 0 returns -1, placing x first.
            if (x.m_complete != y.m_complete)
                return y.m_complete - x.m_complete;
            if (x.m_gain != y.m_gain)
                return x.m_gain - y.m_gain;

            return x.m_template.order - y.m_template.order;
        }
    }
    private Dictionary<int, DailyQuestInfo> m_questDict = new Dictionary<int, DailyQuestInfo>();
    private List<DailyQuestInfo> m_questList = new List<DailyQuestInfo>();

    public DailyQuestInfo GetQuestInfo(int protoID)
    {
        DailyQuestInfo resultinfo = null;
        if (m_questDict.TryGetValue(protoID, out resultinfo))
            return resultinfo;
        return null;
    }

    public void Clear()
    {
        m_questDict.Clear();
        m_questList.Clear();
    }

    /// <summary>
    /// 将所有生成静态表的状态
    /// </summary>
    public void BuildQuestList()
    {
        Dictionary<int, DailyQuestTable.Template> dict = DataMngr.GetDailyQuestFullDict();
        foreach (KeyValuePair<int, DailyQuestTable.Template> pair in dict)
        {
            DailyQuestInfo info = new DailyQuestInfo();
            info.m_template = pair.Value;
            // m_count is still 0 here, so only a template with objectNum 0 or less starts
            // complete.
            if (info.m_count >= info.m_template.objectNum)
                info.m_complete = 1;
            m_questList.Add(info);
        }
    }

    /// <summary>
    /// 通过属性名将静态表更新（填入对应的/进度/奖励/否）
    /// </summary>
    /// <param name="questID"></param>
    /// <param name="count"></param>
    /// <param name="isgain"></param>
    private DailyQuestInfo UpdateList(int questID, int count, bool isgain)
    {
        foreach (DailyQuestInfo info in m_questList)
        {
            if (info.m_template.prototypeID == questID)
            {
                info.m_count = count;
                // Claiming clears m_complete, so a claimed quest counts neither as complete nor as
                // claimable; e.g. count 5, objectNum 5, isgain true ends with m_complete 0 and
                // m_gain 1.
                if (info.m_count >= info.m_template.objectNum)
                    info.m_complete = 1;
                info.m_gain = isgain ? 1 : 0;
                if (info.m_gain >= 1)
                    info.m_complete = 0;

                return info;
            }
        }

        return null;
    }

    public void OnQuestUpdate(int questID, int count, bool isgain)
    {
        DailyQuestInfo resultinfo = null;
        // A cached entry is updated directly with the same rules as UpdateList; otherwise the list
        // is searched and the found entry is cached.
        m_questDict.TryGetValue(questID, out resultinfo);
        if (resultinfo != null)
        {
            resultinfo.m_count = count;
            if (resultinfo.m_count >= resultinfo.m_template.objectNum)
                resultinfo.m_complete = 1;
            resultinfo.m_gain = isgain ? 1 : 0;
            if (resultinfo.m_gain >= 1)
                resultinfo.m_complete = 0;
        }
        else
        {
            resultinfo = UpdateList(questID, count, isgain);
            if (resultinfo != null)
                m_questDict.Add(questID, resultinfo);
        }
    }

    public void SortList()
    {
        // Sorts in place; GetDailyQuestList returns this same list, so callers see the new order.
        m_questList.Sort(new DailyQuestComparer());
    }

    public void OnQuestGainReward(int questID)
    {
        DailyQuestInfo resultinfo = null;
        m_questDict.TryGetValue(questID, out resultinfo);
        if (resultinfo != null)
        {
            resultinfo.m_gain = 1;
            resultinfo.m_complete = 0;
        }
        else
        {
            // A claim for an entry that is not yet cached goes through UpdateList with count 0,
            // which also sets m_count to 0.
            resultinfo = UpdateList(questID, 0, true);
            if (resultinfo != null)
                m_questDict.Add(questID, resultinfo);
        }
    }

    public List<DailyQuestInfo> GetDailyQuestList()
    {
        return m_questList;
    }

    public int GetDailyQuestRewardGainAbleCount()
    {
        int iResult = 0;
        for (int i = 0; i < m_questList.Count; i++)
        {
            DailyQuestInfo info = m_questList[i];
            // Claimable means not yet claimed and complete.
            if (info.m_gain == 0 && info.m_complete > 0)
                iResult++;
        }

        return iResult;
    }
}
