/*
 * Tracks tutorial guide progress as the highest completed guide_id per group_id. Open and
 * completion checks look up GuideTable templates by string index and compare them against this
 * map; the run-time skipGuide flag short-circuits each check to true. SetGuideComplete reports
 * every known step to the platform but only moves a group forward. On an advance it persists the
 * step when save_id is set and notifies the UI of the next step. SetGuide overwrites a group's
 * value without that ordering check or any notification.
 */
using System;
using System.Collections.Generic;

public class MyGuide
{
    private Dictionary<int, int> m_GuideDict = new Dictionary<int, int>();

    public class GuideNotify
    {
        public string m_curGuideIdx = String.Empty;
        public string m_nextGuideIdx = String.Empty;
        public GuideNotify(string curGuideIdx, string nextGuideIdx)
        {
            this.m_curGuideIdx = curGuideIdx;
            this.m_nextGuideIdx = nextGuideIdx;
        }
    }

    public MyGuide()
    {

    }

    public bool IsGuideOpen(string guideIdx)
    {
        if (RunParam.GetInstance().skipGuide)
        {
            return true;
        }

        GuideTable.Template guideTemp = DataMngr.GetGuideTemplate(guideIdx);
        if (guideTemp != null)
        {
            // Open when the main character's level is at least start_level; an unknown index gives
            // false.
            return (Game.GetInstance().home.logicMainChar.character.level >= guideTemp.start_level);
        }
        return false;
    }

    public bool IsGuideCompleted(string guideIdx)
    {
        if (RunParam.GetInstance().skipGuide)
        {
            return true;
        }

        GuideTable.Template guideTemp = DataMngr.GetGuideTemplate(guideIdx);
        if (guideTemp != null)
        {
            int guideid = -1;
            if (m_GuideDict.TryGetValue(guideTemp.group_id, out guideid))
            {
                // Complete when the stored guide_id for the group is at least this step's; e.g. a
                // stored 4 makes every step with guide_id 4 or less complete.
                if (guideid >= guideTemp.guide_id)
                    return true;
            }
        }
        return false;
    }

    public bool IsGuideGroupComplete(int groupID)
    {
        if (RunParam.GetInstance().skipGuide)
        {
            return true;
        }

        // The group is complete once its stored guide_id reaches the group's maximum from the
        // table; a group never stored reads as incomplete.
        int maxGuideID = DataMngr.getMaxGuideID(groupID);
        int guideid = -1;
        if (m_GuideDict.TryGetValue(groupID, out guideid))
        {
            if (guideid >= maxGuideID)
                return true;
        }

        return false;
    }

    public void SetGuideComplete(string guideIdx)
    {
        GuideTable.Template guideTemp = DataMngr.GetGuideTemplate(guideIdx);
        if (guideTemp != null)
        {
            PlatformMngr.GetInstance().GuideStepStatistic(guideTemp.group_id, guideTemp.guide_id);
            if (m_GuideDict.ContainsKey(guideTemp.group_id))
            {
                // Only a higher guide_id advances; repeating a step or completing an earlier one
                // changes nothing and sends nothing.
                if (m_GuideDict[guideTemp.group_id] < guideTemp.guide_id)
                {
                    m_GuideDict[guideTemp.group_id] = guideTemp.guide_id;
                    if (guideTemp.save_id > 0)
                        UILogic.GetInstance().SaveGuide(guideTemp.group_id, guideTemp.save_id);
                    if (guideTemp.next_id > 0)
                        UILogic.GetInstance().SendMsg(UIMsgEnum.GUIDE_TO_NEXT, new GuideNotify(guideTemp.guide_idx, guideTemp._next_idx));
                }
            }
            else
            {
                // The first step seen for a group is stored unconditionally and triggers the same
                // save and notify.
                m_GuideDict.Add(guideTemp.group_id, guideTemp.guide_id);
                if (guideTemp.save_id > 0)
                    UILogic.GetInstance().SaveGuide(guideTemp.group_id, guideTemp.save_id);
                if (guideTemp.next_id > 0)
                    UILogic.GetInstance().SendMsg(UIMsgEnum.GUIDE_TO_NEXT, new GuideNotify(guideTemp.guide_idx, guideTemp._next_idx));
            }
        }
    }

    public void SetGuide(int groupid, int guideID)
    {
        if (m_GuideDict.ContainsKey(groupid))
            m_GuideDict[groupid] = guideID;
        else
            m_GuideDict.Add(groupid, guideID);
    }

    public void ClearGuide()
    {
        m_GuideDict.Clear();
    }
}
