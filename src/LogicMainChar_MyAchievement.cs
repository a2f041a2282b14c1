/*
 * Tracks the player's achievement progress by type. BuildAchievementList creates one
 * AchievementInfo per template from DataMngr. Server updates then find entries by objectType,
 * cache them in m_achievementDict and recompute each entry's next stage, claim state and
 * completion through UpdateGainInfo. SortList orders the list for display, and the query methods
 * read that same list. The list must be built before updates arrive, or those updates find no
 * entry and are dropped.
 */
using System;
using System.Collections;
using System.Collections.Generic;

public class AchievementInfo
{
    public int m_count = 0;                   //任务的计数数量
    public int m_gainedCount = 0;             //任务获得的计数数子，有的任务列表需要累积才能更新
    public int m_lableNum = 0;
    public int m_gainAble = 0;                //领取奖励标识 ，-1，不可领取，0，明日奖励 1，可领取
    public int m_complete = 0;                //完成标识，0，未完成过，一次，1，任务已完成结束
    public AchievementTable.Template m_template = null;

    /// <summary>
    /// gainCount is the number of stages already claimed, so it is also the index of the next
    /// stage. With three stages, gainCount 3 clamps m_lableNum to 2 and marks the entry complete
    /// and not claimable; gainCount 1 with m_count 50 and stage 1 needing 40 makes it claimable.
    /// m_template must be set and m_count updated before calling.
    /// </summary>
    public void UpdateGainInfo(int gainCount)
    {
        m_gainedCount = gainCount;
        m_lableNum = gainCount;

        if (m_lableNum >= m_template.cellTemplates.Count)
        {
            m_lableNum = m_template.cellTemplates.Count - 1;
            m_gainAble = 0;
            m_complete = 1;
        }
        else
        {
            if (m_count >= m_template.cellTemplates[m_lableNum].objectNum)
            {
                m_gainAble = 1;
            }
            else
            {
                m_gainAble = 0;
            }
        }
    }
}


class MyAchievement
{
    public class AchievementComparer : IComparer<AchievementInfo>
    {
        /// <summary>
        /// Claimable entries come first (x at 1 and y at 0 gives -1 + 0 = -1, so x leads), then
        /// unfinished before complete, then ascending template order.
        /// </summary>
        public int Compare(AchievementInfo x, AchievementInfo y)
        {
            if (x.m_gainAble != y.m_gainAble)
            {
                return -x.m_gainAble + y.m_gainAble;
            }
            if (x.m_complete != y.m_complete)
            {
                return x.m_complete - y.m_complete;
            }
            return x.m_template.order - y.m_template.order;
        }
    }

    /// <summary>
    /// Maps objectType to its list entry and is filled on the first update of each type; it holds
    /// the same objects as m_achievementList.
    /// </summary>
    private Dictionary<int, AchievementInfo> m_achievementDict = new Dictionary<int, AchievementInfo>();
    private List<AchievementInfo> m_achievementList = new List<AchievementInfo>();

    public void Clear()
    {
        m_achievementDict.Clear();
        m_achievementList.Clear();
    }

    /// <summary>
    /// Appends without clearing, so calling it twice without Clear duplicates every entry.
    /// </summary>
    public  void BuildAchievementList()
    {
        Dictionary<int, AchievementTable.Template> achievementTemplateDict = DataMngr.GetAchievementFullDict();

        foreach (KeyValuePair<int, AchievementTable.Template> obj in achievementTemplateDict)
        {
            AchievementInfo tmpData = new AchievementInfo();
            tmpData.m_template = obj.Value;
            m_achievementList.Add(tmpData);
        }
    }


    /// <summary>
    /// Sets the count on the first list entry whose template has this objectType and returns it;
    /// null when none matches.
    /// </summary>
    private AchievementInfo UpdateList(int type, int count, int gainCount)
    {
        foreach (AchievementInfo obj in m_achievementList)
        {
            if (obj.m_template.objectType == type)
            {
                obj.m_count = count;
                obj.UpdateGainInfo(gainCount);

                return obj;
            }
        }

        return null;
    }

    public void OnAchievementUpdate(int type, int count, int gainCount)
    {
        AchievementInfo foundData = null;
        // On a cache miss the list is scanned and the hit is cached; a type with no template is
        // ignored.
        m_achievementDict.TryGetValue(type, out foundData);
        if (foundData != null)
        {
            foundData.m_count = count;
            foundData.UpdateGainInfo(gainCount);
        }
        else
        {
            foundData = UpdateList(type, count, gainCount);
            if (foundData!=null)
            {
                m_achievementDict.Add(type, foundData);

            }
        }
    }

    /// <summary>
    /// Only entries already cached by OnAchievementUpdate are touched, and m_count is kept while
    /// the claimed-stage count changes.
    /// </summary>
    public void OnAchievementGainReward(int type, int gainCount)
    {
        AchievementInfo foundData = null;
        m_achievementDict.TryGetValue(type, out foundData);
        if (foundData != null)
        {
            foundData.UpdateGainInfo(gainCount);
        }
    }

    public void SortList()
    {
        //获得奖励排前面，已完成的排后面，order排序号从前到后
        m_achievementList.Sort(new AchievementComparer());
    }

    public List<AchievementInfo> GetAchievementList()
    {
        return m_achievementList;
    }

    public int GetAchievementRewardGainAbleCount()
    {
        int result = 0;

        // Counts claimable entries whose template isn't hidden.
        for (int i = 0; i < m_achievementList.Count; i++)
        {
            AchievementInfo data = m_achievementList[i];
            if (data.m_gainAble == 1)
            {
                if (!data.m_template.isHide)
                {
                    result++;
                }
            }
        }

        return result;
    }

    /// <summary>
    /// Scans the list rather than the cache, so it also finds entries that have never received an
    /// update.
    /// </summary>
    public AchievementInfo GetAchievementInfo(int achieveType)
    {
        for (int i = 0; i < m_achievementList.Count; i++)
        {
            if (m_achievementList[i].m_template.objectType == achieveType)
            {
                return m_achievementList[i];
            }
        }

        return null;
    }
}
