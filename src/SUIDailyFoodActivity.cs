/*
 * Drives the daily-meal activity panel. Initialisation instantiates the activity prefab, caches
 * its labels and eat button, and turns each meal window's start and end time into a display range.
 * Each redraw picks one of three states: between windows, window already eaten, or window open and
 * not eaten. The periodic refresh repeats that redraw at most once a second. Pressing eat sends
 * the request, and the reply shows the gained stamina and gold and redraws.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 每日一餐活动
/// </summary>
class SUIDailyFoodActivity : SUIAbstractActivity
{
    SUIImageButton btnEat;
    GameObject eatObject;

    UILabel introLabel;
    UILabel timeLabel;
    UILabel titleLabel;
    UILabel eatLabel;

    /// <summary>
    /// Tick count of the last redraw from OnTimeRefresh; 0 makes the first refresh redraw at once.
    /// </summary>
    long lastRefreshTime = 0;

    int dailyTotal = 0;
    /// <summary>
    /// One preformatted "HH:MM-HH:MM" range per window, indexed like the template's time lists so
    /// ShowComponent can pick entries by window index.
    /// </summary>
    List<string> listTimeFormat = new List<string>();

    public SUIDailyFoodActivity() { }

    protected override void OnWinShowSelf()
    {
        NGUITools.SetActive(m_gameObject, true);
        ShowComponent();

        RegisterMsg(UIMsgEnum.EAT_FOOD_REPLY, OnFoodEat);
    }

    protected override void OnWinHideSelf()
    {
        NGUITools.SetActive(m_gameObject, false);

        UnregisterMsg(UIMsgEnum.EAT_FOOD_REPLY, OnFoodEat);
    }

    protected override bool OnWinInit()
    {
        // create ui in ui.ResMangr
        Res res = ResMngr.GetInstance().LoadSync("ui", GetActivityTemplate().strUIPrefab);
        UnityEngine.Object obj = res.GetObject();
        GameObject template = (GameObject)UnityEngine.Object.Instantiate(obj);
        if (template != null)
        {
            template.name = GetActivityTemplate().prototypeID.ToString();
            m_gameObject = template;
        }

        InitComponents();
        return true; 
    }

    protected override void OnWinFinish()
    {
        lastRefreshTime = 0;
        dailyTotal = 0;
    }

    protected override bool OnWinRefresh() 
    {
        OnTimeRefresh();
        return true;
    }

    #region 内部逻辑

    private void InitComponents()
    {
        eatObject = m_gameObject.transform.FindChild("content_reward/Eat_Button").gameObject;

        introLabel = m_gameObject.transform.FindChild("background/Label_Intro").gameObject.GetComponent<UILabel>();
        timeLabel = m_gameObject.transform.FindChild("content_reward/Label_Wait").gameObject.GetComponent<UILabel>();
        titleLabel = m_gameObject.transform.FindChild("content_reward/Reward_Title").gameObject.GetComponent<UILabel>();

        eatLabel = eatObject.transform.FindChild("Label").GetComponent<UILabel>();
        btnEat = eatObject.GetComponent<SUIImageButton>();
        btnEat.onBtnClick = EatFood;

        // The text table stores line breaks as a backslash followed by n; Replace turns them into
        // real newlines.
        introLabel.text = DataMngr.GetText("UITXT_FOOD_TEXT1").Replace("\\n", "\n");
        eatLabel.text = DataMngr.GetText("UITXT_FOOD_EAT");
        titleLabel.text = DataMngr.GetText("UITXT_FOOD_TEXT2").Replace("\\n", "\n");

        ActivityTable.Template temp = GetActivityTemplate();
        dailyTotal = temp.listTimeStart.Count;
        // Pairs start[i] with end[i], so the end-time list must hold at least as many entries as
        // the start list.
        for (int i = 0; i < dailyTotal; i++)
        {
            string str = string.Format("{0}-{1}", InitTimeRemainStr(temp.listTimeStart[i]), InitTimeRemainStr(temp.listTimeEnd[i]));
            listTimeFormat.Add(str);
        }
    }

    private void ShowComponent()
    {
        ActivityTable.Template temp = GetActivityTemplate();

        string time = string.Empty;
        string strText = string.Empty;
        // idx is the window open now, negative when none is open; next is the upcoming window
        // index, with -1 treated as no further window.
        int idx = Game.GetInstance().home.logicMainChar.myActivity.GetActivityTimesAtNow(temp);
        int next = Game.GetInstance().home.logicMainChar.myActivity.GetNextActivityTimes(temp);
        bool isLast = false;
        // Between windows, and again for an eaten window below, the panel shows the next window
        // and hides the eat button; with no next window it shows the over text instead.
        if (idx < 0)
        {
            strText = DataMngr.GetText("UITXT_FOOD_NEXT");
            if (next == -1)
            {
                isLast = true;
            }
            else if (next < listTimeFormat.Count)
            {
                time = listTimeFormat[next];
            }

            eatObject.SetActive(false);
        }
        else if (Game.GetInstance().home.logicMainChar.dailyFood.HasAte(idx))
        {
            strText = DataMngr.GetText("UITXT_FOOD_USED");
            if (next == -1){
                isLast = true;
            }
            else if (next < listTimeFormat.Count)
            {
                time = listTimeFormat[next];
            }

            eatObject.SetActive(false);
        }
        else
        {
            strText = DataMngr.GetText("UITXT_FOOD_NOW");
            if (idx < listTimeFormat.Count)
            {
                time = listTimeFormat[idx];
            }

            eatObject.SetActive(true);
        }

        if (isLast)
        {
            timeLabel.text = DataMngr.GetText("UITXT_FOOD_OVER").Replace("\\n", "\n");
        }
        else
        {
            // strText is a format string whose {0} receives the chosen range; an index past
            // listTimeFormat leaves the range empty rather than throwing.
            timeLabel.text = string.Format(strText, time).Replace("\\n", "\n");
        }
    }

    private void OnTimeRefresh()
    {
        long ticksNow = System.DateTime.Now.Ticks;
        // 10,000,000 ticks is one second, because a tick is 100 ns; the second test forces a
        // redraw if the clock moved backwards.
        if (ticksNow - lastRefreshTime > 10000000 || ticksNow < lastRefreshTime)
        {
            ShowComponent();
            lastRefreshTime = ticksNow;
        }
    }

    /// <summary>
    /// Treats time as seconds since midnight: 45000 gives 45000/3600 = 12 hours and (45000 %
    /// 3600)/60 = 30 minutes, so "12:30". Zero or less, or above 86400, prints "00:00"; exactly
    /// 86400 prints "24:00".
    /// </summary>
    private string InitTimeRemainStr(int time)
    {
        int min = 60;
        int hour = min * 60;
        int day = hour * 24;

        if (time <= 0)
            return "00:00";
        else if (time > day)
            return "00:00";

        return string.Format("{0:D2}:{1:D2}", time / hour, (time % hour) / min);
    }

    void EatFood(GameObject go)
    {
        UILogic.GetInstance().EatDailyFood();
        SUIWaiting.GetInstance().ShowSelf();
    }

    void OnFoodEat(object eventParam, Subject subject)
    {
        SUIWaiting.GetInstance().HideSelf();

        // The reply's stamina and gold fill {0} and {1} of the completion text, and the redraw
        // afterwards shows the eaten state.
        Elvaro.Proto.DailyFoodEatReply reply = (Elvaro.Proto.DailyFoodEatReply)eventParam;
        string msg = string.Format(DataMngr.GetText("UITXT_FOOD_COMPLETE"), reply.stamina, reply.gold);
        SUITips.GetInstance().ShowWithMsg(msg);

        ShowComponent();
    }

    #endregion
}
