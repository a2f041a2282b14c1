/*
 * Keeps the client's view of timed activities: UI views registered per activity template, the
 * activities the server reports as running, per-activity completion records with cooldowns, and a
 * list of activity missions. The constructor fills activityList and missionActivityList from
 * DataMngr tables, and OnServerActivitySync and OnActivityRecordSync later replace or merge the
 * server state. Availability combines IsActivityEnabled, IsActivityLevelEnough and
 * GetActivityTimesAtNow, which the default-tab choice, the mission sort and the mission
 * availability check all reuse. Several checks read the shared main character through Game, so it
 * must be loaded before they run.
 */
using System;
using System.Collections.Generic;
using Elvaro.Proto;


class MyActivity
{
    public class AID
    {
        public const int YU_BAO_PAI_SONG = 1;
        public const int RESCUE_GIRL = 2;
        public const int LEVEL_RUSH = 3;
        public const int DAILY_FOOD = 4;

        public const int USER_DEFINE_SEPARATOR = 10000;

        public const int BABEL_ACTIVITY = 20000;
    }

    /// <summary>
    /// One running activity as reported by the server; its times are stored as received, and
    /// IsActivityEnabled compares only the id.
    /// </summary>
    public class ActivityInfo
    {
        public int id;
        public long opentime;
        public long closetime;
    }

    /// <summary>
    /// Server progress for one activity; readyTime is the local time when its cooldown ends.
    /// </summary>
    public class ActivityRecord
    {
        public ActivityTable.Template activityTemplate = null;
        public int completeCount = 0;
        public DateTime readyTime = DateTime.Now;

        public ActivityRecord(ActivityTable.Template tpl)
        {
            activityTemplate = tpl;
        }
    }

    public class ActivityMissionInfo
    {
        public ActivityTable.Template activityTemplate = null;
        public int openState = 0; // 0, close; 1, open
    }

    public List<SUIAbstractActivity> activityList { get; private set; }

    public List<ActivityInfo> serverActivityList { get; private set; }
    /// <summary>
    /// Completion records keyed by activity id, replaced or merged by OnActivityRecordSync.
    /// </summary>
    private Dictionary<int, ActivityRecord> dictActivityRecord = new Dictionary<int,ActivityRecord>();

    public MyActivity()
    {
        activityList = new List<SUIAbstractActivity>();

        serverActivityList = new List<ActivityInfo>();

        List<ActivityTable.Template> activityTpls = DataMngr.GetActivityList();
        for (int i = 0; i < activityTpls.Count; ++i)
        {
            ActivityTable.Template tpl = activityTpls[i];

            // Only ids 2, 3 and 4 get a view here; id 1 and any other id in the table get no tab.
            switch (tpl.prototypeID)
            {
                case 1:
                    break;

                case AID.RESCUE_GIRL:
                    RegistNewActivity<SUIRescueGirlActivity>(tpl);
                    break;

                case AID.LEVEL_RUSH:
                    RegistNewActivity<SUILevelRushActivity>(tpl);
                    break;

                case AID.DAILY_FOOD:
                    RegistNewActivity<SUIDailyFoodActivity>(tpl);
                    break;
            }
        }

        // missionActivityList is set by its field initializer before this body runs, so adding to
        // it here works; ids with no template are skipped.
        List<int> activityMissionIDList = DataMngr.GetActivityMissionList();
        for (int i = 0; i < activityMissionIDList.Count; ++i)
        {
            ActivityTable.Template tpl = DataMngr.GetActivityTemplate(activityMissionIDList[i]);
            if(tpl != null)
            {
                ActivityMissionInfo info = new ActivityMissionInfo();

                info.activityTemplate = tpl;

                missionActivityList.Add(info);
            }
        }
    }

    /// <summary>
    /// Returns the first registered view whose template has this id, or null.
    /// </summary>
    public SUIAbstractActivity GetAcitvity(int id)
    {
        foreach (SUIAbstractActivity activity in activityList)
        {
            if (id == activity.GetActivityTemplate().prototypeID)
            {
                return activity;
            }
        }
        return null;
    }

    public void RemoveActivity(SUIAbstractActivity activity)
    {
        activityList.Remove(activity);
    }

    /// <summary>
    /// Holds the first registered activity's id. GetDefaultActivityID returns it only when the hub
    /// shows no tab.
    /// </summary>
    int defaultActivityID = -1;
    /// <summary>
    /// Returns the first entry in table order that the hub shows a tab for: a registered view,
    /// enabled, its level reached.
    /// </summary>
    public int GetDefaultActivityID()
    {
        List<ActivityTable.Template> activityTpls = DataMngr.GetActivityList();
        for (int i = 0; i < activityTpls.Count; ++i)
        {
            if (GetAcitvity(activityTpls[i].prototypeID) != null && IsActivityEnabled(activityTpls[i]) && IsActivityLevelEnough(activityTpls[i]))
            {
                return activityTpls[i].prototypeID;
            }
        }

        return defaultActivityID;
    }


    /// <summary>
    /// T needs a parameterless constructor; the template is attached before the view is listed, and
    /// the first id ever registered becomes defaultActivityID.
    /// </summary>
    public T RegistNewActivity<T>(ActivityTable.Template template) where T : SUIAbstractActivity, new()
    {
        T activity = new T();
        activity.SetActivityTemplate(template);
        activityList.Add(activity);
        if (defaultActivityID == -1)
        {
            defaultActivityID = template.prototypeID;
        }
        return activity;
    }

    public bool IsActivityEnabled(ActivityTable.Template activityTpl)
    {
        // A server-controlled activity is enabled only while its id is in the list from the last
        // OnServerActivitySync.
        if (activityTpl.isServerControl)
        {
            for (int i = 0; i < serverActivityList.Count; ++i)
            {
                if (activityTpl.prototypeID == serverActivityList[i].id)
                {
                    return true;
                }
            }

            return false;
        }
        else
        {
            switch (activityTpl.prototypeID)
            {
                // Activity 3 turns off once every stage of the user-level achievement has been
                // claimed, e.g. 5 claimed of 5 stages.
                case 3:
                    AchievementInfo achieveInfo = Game.GetInstance().home.logicMainChar.myAchievement.GetAchievementInfo(LogicDef.QUEST_USER_LEVEL);
                    if (achieveInfo != null && achieveInfo.m_gainedCount == achieveInfo.m_template.cellTemplates.Count)
                    {
                        return false;
                    }
                    break;

                // Activity 1 turns off once the login count reaches the number of day-reward
                // templates and today's reward is taken: with 7 templates, day 7 claimed returns
                // false.
                case 1:
                    int loginCount = Game.GetInstance().home.logicMainChar.myLoginReward.GetTodayNum();
                    bool isGained = Game.GetInstance().home.logicMainChar.myLoginReward.IsTodayGained();
                    if (DataMngr.GetDayRewardFullTemplate().Count <= loginCount && isGained)
                    {
                        return false;
                    }
                    break;
            }

            return true;
        }
    }

    /// <summary>
    /// Requires the main character to be loaded; a level equal to levelMin counts as enough.
    /// </summary>
    public bool IsActivityLevelEnough(ActivityTable.Template activityTpl)
    {
        return Game.GetInstance().home.logicMainChar.character.level >= activityTpl.levelMin;
    }

    /// <summary>
    /// Reports whether an activity has something to act on now: a claimable user-level stage for 3,
    /// a rescue timer at or below zero for 2, or an uneaten current time slot for DAILY_FOOD; every
    /// other id returns false.
    /// </summary>
    public bool IsActivityActivied(ActivityTable.Template activityTpl)
    {
        switch (activityTpl.prototypeID)
        {
            case 3:
                AchievementInfo achieveInfo = Game.GetInstance().home.logicMainChar.myAchievement.GetAchievementInfo(LogicDef.QUEST_USER_LEVEL);

                if (achieveInfo != null && achieveInfo.m_gainAble > 0)
                {
                    return true;
                }
                break;

            case 2:
                MyGirl girlItem = Game.GetInstance().home.logicMainChar.myGirl;
                int remainMinute = (int)girlItem.GetNextTimeRemain();
                if (remainMinute <= 0)
                {
                    return true;
                }
                break;

            case AID.DAILY_FOOD:
                int remainTimes = GetActivityTimesAtNow(activityTpl);
                if (remainTimes >= 0 && !Game.GetInstance().home.logicMainChar.dailyFood.HasAte(remainTimes))
                {
                    return true;
                }
                break;
        }

        return false;
    }

    public int GetActivityTimesAtNow(ActivityTable.Template activityTpl)
    {
        // Server ticks are turned into a DateTime, so the weekday and time of day come from server
        // time, not the local clock.
        long unixTime = Game.GetInstance().serverTime.GetServerTicks();
        DateTime now = new DateTime(unixTime);
        if (activityTpl.listDayOfWeek.Count > 0)
        {
            // 星期几不存在于配置列表里
            bool dayFound = false;
            // DayOfWeek counts Sunday as 0; an empty day list allows every day.
            for (int day = 0; day < activityTpl.listDayOfWeek.Count; ++day)
            {
                if (activityTpl.listDayOfWeek[day] == (int) now.DayOfWeek)
                {
                    dayFound = true;
                    break;
                }
            }
            if (!dayFound)
            {
                return -1;
            }
        }

        int times = 0;
        // Windows are seconds since midnight, inclusive at both ends, and listTimeEnd is paired
        // with listTimeStart by index. With starts [43200, 64800] and ends [46800, 72000], 18:30
        // is 66600 and returns 1, while 15:00 returns -1. With no windows the result is 0.
        if (activityTpl.listTimeStart.Count > 0)
        {
            int todaySeconds = now.Hour * 3600 + now.Minute * 60 + now.Second;

            bool openNow = false;
            for (int i = 0; i < activityTpl.listTimeStart.Count; ++i)
            {
                if (todaySeconds >= activityTpl.listTimeStart[i] &&
                    todaySeconds <= activityTpl.listTimeEnd[i])
                {
                    openNow = true;
                    times = i;
                    break;
                }
            }

            if (!openNow)
            {
                return -1;
            }
        }

        return times;
    }

    /// <summary>
    /// Applies the same day filter, then returns the first window that hasn't started yet: with the
    /// starts above, 14:00 (50400) gives 1 and 19:00 gives -1.
    /// </summary>
    public int GetNextActivityTimes(ActivityTable.Template activityTpl)
    {
        long unixTime = Game.GetInstance().serverTime.GetServerTicks();
        DateTime now = new DateTime(unixTime);
        if (activityTpl.listDayOfWeek.Count > 0)
        {
            // 星期几不存在于配置列表里
            bool dayFound = false;
            for (int day = 0; day < activityTpl.listDayOfWeek.Count; ++day)
            {
                if (activityTpl.listDayOfWeek[day] == (int)now.DayOfWeek)
                {
                    dayFound = true;
                    break;
                }
            }
            if (!dayFound)
            {
                return -1;
            }
        }

        int times = 0;
        if (activityTpl.listTimeStart.Count > 0)
        {
            int todaySeconds = now.Hour * 3600 + now.Minute * 60 + now.Second;

            bool openNext = false;
            for (int i = 0; i < activityTpl.listTimeStart.Count; ++i)
            {
                if (todaySeconds < activityTpl.listTimeStart[i])
                {
                    openNext = true;
                    times = i;
                    break;
                }
            }

            if (!openNext)
            {
                return -1;
            }
        }

        return times;
    }

    public void QueryServerActivity()
    {
        long curTime = System.DateTime.Now.Ticks;
        // Allows one query per 10 seconds of local time; a clock earlier than the last send also
        // blocks. The timer advances only when a query is sent, so the first call always goes out.
        if (curTime - queryActivityTimer < TimeSpan.TicksPerSecond * 10 || curTime < queryActivityTimer)
        {
            return;
        }

        Elvaro.Proto.QueryServerActivity netMsg = new Elvaro.Proto.QueryServerActivity();

        NetMsg.GetInstance().net.SendData(CmdType.QUERY_SERVER_ACTIVITY, netMsg);

        queryActivityTimer = curTime;
    }

    long queryActivityTimer = 0;

    public void OnServerActivitySync(ActivitySync msg)
    {
        // Replaces the whole list, so an activity missing from the message stops counting as
        // enabled.
        serverActivityList.Clear();

        for (int i = 0; i < msg.activitylist.Count; ++i)
        {
            ActivityInfo newActivity = new ActivityInfo();

            newActivity.id = msg.activitylist[i].activityID;
            newActivity.opentime = msg.activitylist[i].begintime;
            newActivity.closetime = msg.activitylist[i].endtime;

            serverActivityList.Add(newActivity);
        }
    }

    public void OnActivityRecordSync(ActivityRecordGroup msg)
    {
        // A full update drops every record first; otherwise the message is merged and records it
        // doesn't mention are kept.
        if (msg.isFullUpdate)
        {
            dictActivityRecord.Clear();
        }

        for (int i = 0; i < msg.activities.Count; ++i)
        {
            ActivityRecord record = null;

            if (!dictActivityRecord.TryGetValue(msg.activities[i].activityID, out record))
            {
                ActivityTable.Template tpl = DataMngr.GetActivityTemplate(msg.activities[i].activityID);
                if (tpl == null)
                {
                    // Ids with no template get no record.
                    continue;
                }
                record = new ActivityRecord(tpl);

                dictActivityRecord.Add(msg.activities[i].activityID, record);
            }

            record.completeCount = msg.activities[i].completecount;

            // cdlasttime is converted from milliseconds to ticks and added to the local time:
            // 30000 puts readyTime 30 seconds from now.
            record.readyTime = DateTime.Now.AddTicks(msg.activities[i].cdlasttime * TimeSpan.TicksPerMillisecond);
        }
    }

    /// <summary>
    /// null when the server has sent no record for the id.
    /// </summary>
    public ActivityRecord GetActivityRecord(int activityID)
    {
        ActivityRecord record = null;

        dictActivityRecord.TryGetValue(activityID, out record);

        return record;
    }

    List<ActivityMissionInfo> missionActivityList = new List<ActivityMissionInfo>();

    public List<ActivityMissionInfo> GetActivityMissionList()
    {
        return missionActivityList;
    }

    public void SortActivityMissionList()
    {
        // openState becomes 1 only when the activity is enabled, its level is reached and the
        // current time falls in a window; the window lookup is skipped once disabled.
        for (int i = 0; i < missionActivityList.Count; ++i)
        {
            bool enabled = IsActivityEnabled(missionActivityList[i].activityTemplate) && IsActivityLevelEnough(missionActivityList[i].activityTemplate);

            int timeIndex = -1;
            if (enabled)
            {
                timeIndex = GetActivityTimesAtNow(missionActivityList[i].activityTemplate);
            }

            enabled = enabled && timeIndex >= 0;

            missionActivityList[i].openState = enabled ? 1 : 0;
        }

        missionActivityList.Sort(new MissionActivityComparer());
    }


    public bool IsActivityMissionAvailable()
    {
        for (int i = 0; i < missionActivityList.Count; ++i)
        {
            ActivityMissionInfo info = missionActivityList[i];

            // An open mission counts as available when it has no record yet, or has fewer
            // completions than dailyCountLimit and its cooldown has passed: a limit of 3, 2 done
            // and a past readyTime returns true.
            bool vailable = IsActivityEnabled(info.activityTemplate) && IsActivityLevelEnough(info.activityTemplate) &&
                GetActivityTimesAtNow(info.activityTemplate) >= 0;
            if (vailable)
            {
                ActivityRecord record = GetActivityRecord(info.activityTemplate.prototypeID);

                if (record == null)
                {
                    return true;
                }
                else
                {
                    if (info.activityTemplate.dailyCountLimit > record.completeCount &&
                        DateTime.Now.Ticks >= record.readyTime.Ticks)
                    {
                        return true;
                    }
                }
            }
        }

        return false;
    }

    public int GetActivityMissionMinLevel()
    {
        // Returns 10000 when the list is empty, otherwise the lowest levelMin.
        int level = 10000;

        for (int i = 0; i < missionActivityList.Count; ++i)
        {
            ActivityMissionInfo info = missionActivityList[i];

            if (info.activityTemplate.levelMin < level)
            {
                level = info.activityTemplate.levelMin;
            }
        }

        return level;
    }

    public class MissionActivityComparer : IComparer<ActivityMissionInfo>
    {
        public int Compare(ActivityMissionInfo x, ActivityMissionInfo y)
        {
            if (x.openState != y.openState)
            {
                // y - x puts open (1) entries before closed (0) ones; ties fall back to ascending
                // template order.
                return y.openState - x.openState;
            }

            return x.activityTemplate.order - y.activityTemplate.order;
        }
    }
}
