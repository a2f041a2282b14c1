extern alias server;
using System;
using Xunit;
using Stub = server::GameServer;

// Jobs 32, 33, 34, 35 (35a, 35b, 35c), 41, 43, 44 and 45 of the job list: tasks, the monthly
// sign-in, the 7-day gift, the activity hall, notices and the marquee, the tutorial, level-up
// rewards and red dots, against the server stand-in started here, its clock set to a fixed day.
[Collection("Engine")]
public class ActivityTests : ServerGameTest
{
    const string Main = Panel + "/ui_main(Clone)";
    const string Tasks = Panel + "/ui_task_list(Clone)/content_right/content_list";
    const string Quest = Tasks + "/content_DailyTask_list/scroll_view/grid/ui_item_";
    const string Achievement = Tasks + "/content_Achievement_list/scroll_view/grid/ui_item_";
    const string Sign = Panel + "/ui_sign_win(Clone)";
    const string SignDay = Sign + "/layer_mid/scroll_view/grid/ui_sign_item0/content_";
    const string Day = Panel + "/ui_7_day(Clone)/content_main/content_item/scroll_view/grid/ui_day_";
    const string Hall = Panel + "/ui_activity_base(Clone)/content_main";
    const string Obtain = Panel + "/ui_Obtain_dialog(Clone)/layer_mid/content_item/ui_Obtain_item_0/ui_item";
    // Monday 2 March 2026, 12:30 (an odd month: the single sign-in table; inside the first meal window)
    static readonly DateTimeOffset Noon = new DateTimeOffset(2026, 3, 2, 12, 30, 0, TimeSpan.Zero);

    public ActivityTests()
    {
        server.Now = Noon;
    }

    // The path of the list row whose label (by its name) reads text.
    static string Row(string list, string label, string text)
    {
        foreach (System.Collections.Generic.KeyValuePair<string, string> l in PlayerHost.Labels())
        {
            if (l.Key.StartsWith(list) && l.Key.EndsWith("/" + label) && l.Value == text) return l.Key.Substring(0, l.Key.LastIndexOf('/'));
        }
        return null;
    }

    // Counts the UI messages of one kind while registered.
    class Replies : Observer
    {
        public int count;

        public Replies(UIMsgEnum msg)
        {
            RegisterEvent((int)msg, (param, sender) => count++);
            UILogic.GetInstance().RegisterObserver(this);
        }
    }

    // A new account whose main character has reached level (its level-up rewards given on the way).
    void ReachHomeAtLevel(int level)
    {
        ReachHome();
        Account.MainChar.level = level;
        Account.data.activity.levelRewarded = level;
        LogInAgain();
    }

    void OpenHall()
    {
        PlayerHost.Tap(Home.NAME_HUO_DONG);
        Assert.True(Await(() => Game.GetInstance().uiActivity.IsOpen()));
    }

    // Job 32: a finished daily quest and a finished achievement are claimed and pay out; an
    // unfinished one shows no claim button and the server refuses it; "go" opens the quest's feature.
    [Fact]
    public void TaskListClaimsFinishedQuestsAndGoesToTheFeature()
    {
        ReachHome();
        TestGame.Click(Main + "/layerBottom/layerButton/layer_task/btn_task");
        Assert.True(Await(() => TestGame.Text(Quest + "3/label_task_name") == "Feast"));
        Assert.Equal("0/1", TestGame.Text(Quest + "3/label_schedule_num"));
        Assert.False(Shown(Quest + "3/btn_receive"));
        TestGame.Click(Quest + "3/btn_tocomplete");
        Assert.True(Await(() => TestGame.Text(Hall + "/tab/scroll_view/grid/4/name") == "Daily Feast"));
        TestGame.Click(Panel + "/ui_activity_base(Clone)/content_top/button_back");

        server.AddQuestProgress(Account, LogicDef.QUEST_DAYLY_FOOD, 1);     // a meal eaten
        server.AddQuestProgress(Account, LogicDef.QUEST_MISSION_END_UTIL, 1);   // a mission won
        Assert.True(Await(() => Me.myDailyQuest.GetDailyQuestRewardGainAbleCount() == 1 && Me.myAchievement.GetAchievementRewardGainAbleCount() == 1));
        TestGame.Click(Main + "/layerBottom/layerButton/layer_task/btn_task");
        Assert.True(Await(() => TestGame.Text(Quest + "0/label_task_name") == "Feast" && Shown(Quest + "0/btn_receive")));
        Assert.Equal("1/1", TestGame.Text(Quest + "0/label_schedule_num"));
        TestGame.Click(Quest + "0/btn_receive");
        Assert.True(Await(() => TestGame.Text(Obtain + "0/label_name") == "Gold" && TestGame.Text(Obtain + "0/label_num") == "10"));
        Assert.True(Shown(Row(Quest, "label_task_name", "Feast") + "/label_recevied"));
        Assert.Equal(110, Account.data.gold);

        string campaign = Row(Quest, "label_task_name", "Campaign");
        Assert.Equal("1/3", TestGame.Text(campaign + "/label_schedule_num"));
        Assert.False(Shown(campaign + "/btn_receive"));
        UILogic.GetInstance().QueryDailyQuestReward(2);
        Assert.True(Tipped("UITXT_ERROR_601"));
        Assert.Equal(110, Account.data.gold);

        TestGame.Click(Tasks + "/layer_tab/tab_1");
        Assert.True(Await(() => Row(Achievement, "label_achievement_name", "First Victory") != null));
        TestGame.Click(Row(Achievement, "label_achievement_name", "First Victory") + "/btn_receive");
        Assert.True(Await(() => Row(Achievement, "label_achievement_name", "Veteran") != null));
        string veteran = Row(Achievement, "label_achievement_name", "Veteran");
        Assert.Equal("1/5", TestGame.Text(veteran + "/label_schedule_num"));
        Assert.False(Shown(veteran + "/btn_receive"));
        Assert.Equal(1500, Account.data.money);
        UILogic.GetInstance().QuertAchievementReward(LogicDef.QUEST_MISSION_END_UTIL);
        Assert.True(Tipped("UITXT_ERROR_602"));
        Assert.Equal(1500, Account.data.money);
    }

    // Job 33: today's sign-in gives the month's first day once; a second take the same day is
    // refused; the next day gives the second.
    [Fact]
    public void SignInIsTakenOnceADay()
    {
        ReachHome();
        Assert.True(Shown(Main + "/content_top/layerHead/btn_sign/layerNum"));
        TestGame.Click(Main + "/content_top/layerHead/btn_sign");
        Assert.True(Await(() => TestGame.Text(Sign + "/layer_bg/label_data") == string.Format(DataMngr.GetText("UITXT_SING_REWARD_TEXT2"), 0)));
        Assert.Equal(DataMngr.GetText("UITXT_SING_REWARD_TEXT5"), TestGame.Text(Sign + "/layer_bg/label_title"));
        Assert.True(Shown(SignDay + "0/layer_can"));
        TestGame.Click(SignDay + "0");
        Assert.True(Await(() => TestGame.Text(Obtain + "0/label_name") == "Coins" && TestGame.Text(Obtain + "0/label_num") == "1000"));
        Assert.True(Await(() => TestGame.Text(Sign + "/layer_bg/label_data") == string.Format(DataMngr.GetText("UITXT_SING_REWARD_TEXT2"), 1)));
        Assert.True(Shown(SignDay + "0/layer_get"));
        Assert.False(Shown(SignDay + "1/layer_can"));
        Assert.True(Me.mySignReward.checkTodayGet());
        Assert.Equal(2000, Account.data.money);

        UILogic.GetInstance().SignRewardTake();
        Assert.True(Tipped("UITXT_ERROR_870"));
        Assert.Equal(2000, Account.data.money);
        Assert.Equal(1, Me.mySignReward.getTimes());

        server.Now = Noon.AddDays(1);
        UILogic.GetInstance().SignRewardTake();
        Assert.True(Await(() => Me.mySignReward.getTimes() == 2));
        Assert.Equal(7, Account.items[10]);   // 2 small exp potions to the 5 of the start
    }

    // Job 34: the 7-day gift of the first day is claimed once.
    [Fact]
    public void SevenDayGiftIsClaimed()
    {
        ReachHome();
        Assert.True(Shown(Main + "/content_top/layerHead/btn_gift/layerNum"));
        TestGame.Click(Main + "/content_top/layerHead/btn_gift");
        Assert.True(Await(() => Shown(Day + "0/layer_btn/btn_gain")));
        Assert.Equal("Gold x 50", TestGame.Text(Day + "0/layer_info/label_name"));
        Assert.Equal(DataMngr.GetText("UITXT_ACTIVITY_LV_UP_UNFINISHED"), TestGame.Text(Day + "1/layer_btn/label_invalid"));
        TestGame.Click(Day + "0/layer_btn/btn_gain");
        Assert.True(Tipped("UITXT_ERROR_600"));
        Assert.Equal(DataMngr.GetText("UITXT_REWARDS_RECEIVEED"), TestGame.Text(Day + "0/layer_btn/label_invalid"));
        Assert.False(Shown(Day + "0/layer_btn/btn_gain"));
        Assert.True(Me.myLoginReward.IsTodayGained());
        Assert.Equal(150, Account.data.gold);
        Assert.Equal(6000, Account.data.money);

        Replies syncs = new Replies(UIMsgEnum.ACTIVITY_DAY_REWARD_SYNC);
        UILogic.GetInstance().ReceiveDayRewardGold();
        Assert.True(Await(() => syncs.count == 1));
        UILogic.GetInstance().UnregisterObserver(syncs);
        Assert.True(Me.myLoginReward.IsTodayGained());
        Assert.Equal(150, Account.data.gold);
    }

    // Job 35: the activity hall opens from its building on the first tab the level allows, asks the
    // server for its activities, and switches tabs.
    [Fact]
    public void ActivityHallSwitchesTabs()
    {
        ReachHome();
        OpenHall();
        Assert.True(Await(() => Me.myActivity.serverActivityList.Count == 6 && Me.myActivity.GetActivityRecord(MyActivity.AID.DAILY_FOOD) != null));
        Assert.Equal("Level Rush", TestGame.Text(Hall + "/tab/scroll_view/grid/3/name"));
        Assert.Equal("Daily Feast", TestGame.Text(Hall + "/tab/scroll_view/grid/4/name"));
        Assert.False(Shown(Hall + "/tab/scroll_view/grid/2"));
        Assert.True(Shown(Hall + "/tab_content/3"));   // it opens on its first tab
        TestGame.Click(Hall + "/tab/scroll_view/grid/4");
        Assert.True(Shown(Hall + "/tab_content/4"));
        Assert.False(Shown(Hall + "/tab_content/3"));
        TestGame.Click(Hall + "/tab/scroll_view/grid/3");
        Assert.True(Shown(Hall + "/tab_content/3"));
        Assert.False(Shown(Hall + "/tab_content/4"));
        Assert.Equal(string.Format(DataMngr.GetText("UITXT_ACTIVITY_LV_UP_LV"), 5), TestGame.Text(Hall + "/tab_content/3/content/levelrush_cell_1/Label_Title"));

        // Closed, then the rescue's level reached by a sweep's exp: opened again, its tab shows.
        TestGame.Click(Panel + "/ui_activity_base(Clone)/content_top/button_back");
        Assert.True(Await(() => !Game.GetInstance().uiActivity.IsOpen()));
        Account.mission.records[101] = new Stub.MissionState.Record { star = 3 };
        Account.mission.fighters.Add(Account.MainChar.instanceID);
        Account.MainChar.exp = 20000;
        UILogic.GetInstance().RequestMissionSweep(101, 1);
        Assert.True(Await(() => Me.character.level >= 10));
        OpenHall();
        Assert.True(Shown(Hall + "/tab/scroll_view/grid/2"));
    }

    // Job 35a: a meal is eaten inside a meal window and gives stamina, once; the server refuses it
    // outside the windows, and outside them the tab shows the next window instead of the button.
    [Fact]
    public void DailyFoodIsEatenInsideTheMealWindow()
    {
        const string Food = Hall + "/tab_content/4/content_reward";
        ReachHome();
        OpenHall();
        TestGame.Click(Hall + "/tab/scroll_view/grid/4");
        Assert.Equal(string.Format(DataMngr.GetText("UITXT_FOOD_NOW"), "12:00-14:00"), TestGame.Text(Food + "/Label_Wait"));
        Assert.True(Shown(Food + "/Eat_Button"));

        server.Now = Noon.AddHours(3);
        TestGame.Click(Food + "/Eat_Button");
        Assert.True(Tipped("UITXT_ERROR_851"));
        Assert.Equal(60, Account.data.stamina);

        server.Now = Noon;
        TestGame.Click(Food + "/Eat_Button");
        Assert.True(Await(() => TestGame.Text(Tip) == string.Format(DataMngr.GetText("UITXT_FOOD_COMPLETE"), 30, 0)));
        Assert.Equal(90, Account.data.stamina);
        Assert.Equal(90, Me.stamina);
        Assert.Equal(string.Format(DataMngr.GetText("UITXT_FOOD_USED"), "18:00-20:00"), TestGame.Text(Food + "/Label_Wait"));
        Assert.False(Shown(Food + "/Eat_Button"));
        UILogic.GetInstance().EatDailyFood();
        Assert.True(Tipped("UITXT_ERROR_114"));
        Assert.Equal(90, Account.data.stamina);

        server.Now = Noon.AddHours(3);
        LogInAgain();
        OpenHall();
        TestGame.Click(Hall + "/tab/scroll_view/grid/4");
        Assert.Equal(string.Format(DataMngr.GetText("UITXT_FOOD_NEXT"), "18:00-20:00"), TestGame.Text(Food + "/Label_Wait"));
        Assert.False(Shown(Food + "/Eat_Button"));
    }

    // Job 35c: at the rescue's level the lady is rescued in a fight against her captors (bf_girl's
    // two bandits and archer) replayed to its result, the rescue's reward is taken (her gift with
    // it), and the gift list shows her gift, which is claimed once it is ready (before, the server
    // refuses it).
    [Fact]
    public void RescueGirlFightRewardAndGifts()
    {
        const string Rescue = Hall + "/tab_content/2";
        const string End = Panel + "/ui_battle_end(Clone)";
        const string Gift = Panel + "/ui_girl_list(Clone)/content_list/content_girl_list/scroll_view/grid/ui_mail_0";
        ReachHome();
        Account.MainChar.level = 10;
        Account.data.activity.levelRewarded = 10;
        Account.data.guides.Add(new server::Elvaro.Proto.GuideInfo { groupID = 2, guideID = 202 });   // the hall's tutorial done
        LogInAgain();
        OpenHall();
        TestGame.Click(Hall + "/tab/scroll_view/grid/2");
        Assert.True(Shown(Rescue + "/content_reward/Btn_Rescue"));
        TestGame.Click(Rescue + "/content_reward/Btn_Rescue");
        Assert.True(Await(() => TestGame.Text(Panel + "/ui_battle(Clone)/layer_top/layer_right_bar/bar_hp/label_num") == "1740/1740"));
        Assert.True(Await(() => Shown(End + "/btn_continue") && PlayerHost.Find(End + "/btn_continue").GetComponent<SUIImageButton>().isEnabled));
        TestGame.Click(End + "/btn_continue");
        Assert.True(Await(() => TestGame.In(GameStateEnum.HOME) && Shown(Rescue + "/content_reward/Btn_Gain")));
        Assert.Equal(DataMngr.GetText("UITXT_ACTIVITY_JIU_MEI_WIN"), TestGame.Text(Rescue + "/content_reward/Reward_Title"));
        TestGame.Click(Rescue + "/content_reward/Btn_Gain");
        Assert.True(Await(() => TestGame.Text(Obtain + "0/label_name") == "Coins" && TestGame.Text(Obtain + "0/label_num") == "500"));
        Assert.Equal(1500, Account.data.money);
        Assert.True(Shown(Rescue + "/content_reward/Label_Wait"));
        Assert.False(Shown(Rescue + "/content_reward/Btn_Rescue"));
        Assert.Equal("1", TestGame.Text(Rescue + "/content_gift/Gift_Button/unread/Label"));
        TestGame.Click(Panel + "/ui_mask(Clone)/objBox");
        Assert.True(Await(() => !Game.GetInstance().uiObtain.IsOpen()));

        TestGame.Click(Rescue + "/content_gift/Gift_Button");
        Assert.True(Await(() => TestGame.Text(Gift + "/layer_info/label_name") == "Xiao Qiao"));
        Assert.Equal("Coins x1000", TestGame.Text(Gift + "/layer_free/label_free_item"));
        Assert.False(Shown(Gift + "/layer_free/btn_free"));
        UILogic.GetInstance().ApplyGirlGift(Me.myGirl.QueryGiftByPos(0).giftID, 0);
        Assert.True(Tipped("UITXT_ERROR_613"));
        TestGame.Click(Panel + "/ui_mask(Clone)/objBox");
        Assert.True(Await(() => !Game.GetInstance().uiGirlGift.IsOpen()));

        server.Now = Noon.AddMinutes(2);   // her gift is ready a minute after the rescue
        TestGame.Click(Rescue + "/content_gift/Gift_Button");
        Assert.True(Await(() => Shown(Gift + "/layer_free/btn_free")));
        TestGame.Click(Gift + "/layer_free/btn_free");
        Assert.True(Await(() => TestGame.Text(Obtain + "0/label_num") == "1000"));
        Assert.Equal(2500, Account.data.money);
        Assert.Empty(Account.data.activity.gifts);
        Assert.Equal(0, Me.myGirl.GetGiftCount());
    }

    // Job 35b: a level milestone reached is claimed in the level rush; the next is not yet.
    [Fact]
    public void LevelRushClaimsAReachedMilestone()
    {
        const string Rush = Hall + "/tab_content/3/content/levelrush_cell_";
        ReachHomeAtLevel(5);
        OpenHall();
        TestGame.Click(Hall + "/tab/scroll_view/grid/3");
        Assert.True(Shown(Rush + "1/Btn_Gain"));
        Assert.False(Shown(Rush + "2/Btn_Gain"));
        TestGame.Click(Rush + "1/Btn_Gain");
        Assert.True(Tipped("UITXT_ACTIVITY_JIU_MEI_LINGJIANG"));
        Assert.False(Shown(Rush + "1/Btn_Gain"));
        Assert.Equal(DataMngr.GetText("UITXT_REWARDS_RECEIVEED"), TestGame.Text(Rush + "1/Label_Invalid"));
        Assert.Equal(DataMngr.GetText("UITXT_ACTIVITY_LV_UP_UNFINISHED"), TestGame.Text(Rush + "2/Label_Invalid"));
        Assert.Equal(120, Account.data.gold);

        UILogic.GetInstance().QuertAchievementReward(LogicDef.QUEST_USER_LEVEL);
        Assert.True(Tipped("UITXT_ERROR_602"));
        Assert.Equal(120, Account.data.gold);
    }

    // Job 41: the notices sent at login open on the home screen and switch by title; the marquee
    // scrolls the server's text.
    [Fact]
    public void NoticesAndMarqueeShowTheirText()
    {
        const string Notice = Panel + "/ui_notice(Clone)/content_main";
        server.data.activity.notices.Add(new server::Elvaro.Proto.LoginNotice.Notice { id = 1, title = "Maintenance", content = "Servers rest at 3:00." });
        server.data.activity.notices.Add(new server::Elvaro.Proto.LoginNotice.Notice { id = 2, title = "New heroes", content = "Zhao Yun joins the tavern." });
        TestGame.LogIn(server.Port);
        Assert.True(Await(() => TestGame.In(GameStateEnum.CHAR_CREATE)));
        TestGame.CreateCharacter("Nova");
        Assert.True(Await(() => TestGame.Text(Notice + "/layer_right/label_title") == "Maintenance"));
        Assert.Equal("Servers rest at 3:00.", TestGame.Text(Notice + "/layer_right/content/scroll_view/label_text"));
        TestGame.Click(Row(Notice + "/layer_left", "label_name", "New heroes"));
        Assert.Equal("New heroes", TestGame.Text(Notice + "/layer_right/label_title"));
        Assert.Equal("Zhao Yun joins the tavern.", TestGame.Text(Notice + "/layer_right/content/scroll_view/label_text"));
        Assert.Equal("\n" + server.data.activity.scrollMessages[0] + "\n", TestGame.Text(Panel + "/ui_marquee(Clone)/layer_content/label_txt"));
    }

    // Job 44: a level reached since the last login gives its rewards, and its windows show: the
    // level-up effect, the rewards, then what the level opens.
    [Fact]
    public void LevelUpRewardShowsItsWindows()
    {
        const string Reward = Panel + "/ui_level_up_obtain(Clone)";
        const string Go = Panel + "/ui_level_up_go(Clone)/content_main";
        ReachHome();
        Account.MainChar.level = 5;
        LogInAgain();
        Assert.True(Await(() => Game.GetInstance().uiLvupObtain.IsOpen()));
        Assert.Equal(string.Format(DataMngr.GetText("UITXT_LEVEL_UP_TISHI"), "Lv.5"), TestGame.Text(Reward + "/layer_top/label_title"));
        Assert.Equal(101, Account.data.gold);
        Assert.Equal(6, Account.items[10]);
        TestGame.Click(Panel + "/ui_mask(Clone)/objBox");
        Assert.True(Await(() => TestGame.Text(Go + "/layer_label/label_text1") == "Recruit new heroes."));
        Assert.Equal("Recruit", TestGame.Text(Go + "/layer_label/label_sys"));
    }

    // Job 45: opening the formation clears its red dot, on the server too.
    [Fact]
    public void OpeningTheFormationClearsItsRedDot()
    {
        ReachHome();
        Assert.True(Await(() => Shown(Main + "/layerBottom/layerButton/layer_formation/btn_formation/layerNum")));
        TestGame.Click(Main + "/layerBottom/layerButton/layer_formation/btn_formation");
        Assert.True(Await(() => !Account.data.unreadTips.Contains(MyUnreadTip.UNREADTIP_FORM_MEMBER)));
        Assert.False(Me.myUnreadTip.CheckUnreadTipByType(MyUnreadTip.UNREADTIP_FORM_MEMBER));
        TestGame.Click(Panel + "/ui_setformation_win(Clone)/content_top/button_back");
        Assert.True(Await(() => !Shown(Main + "/layerBottom/layerButton/layer_formation/btn_formation/layerNum")));
    }

    // Job 43: with the first group done, the tutorial's next group opens at its level: its steps
    // are tapped through and each is saved with SET_GUIDE.
    [Fact]
    public void GuideStepsForwardWithSetGuide()
    {
        const string Guide = Panel + "/ui_guide(Clone)";
        ReachHomeAtLevel(10);
        Assert.True(Await(() => TestGame.Text(Guide + "/layer_text/layer_text_bottom/label_text_left") == DataMngr.GetText("GUIDE_TXT_201")));
        Assert.True(Await(() => { TestGame.Click(Guide + "/layer_touch/bg_center"); return Game.GetInstance().uiActivity.IsOpen(); }));
        Assert.True(Await(() => Account.data.guides.Exists(g => g.groupID == 2 && g.guideID == 201)));
        Assert.True(Await(() => Row(Guide + "/layer_text", "label_text_right", DataMngr.GetText("GUIDE_TXT_202")) != null));
        Assert.True(Await(() => { TestGame.Click(Guide + "/btnBg"); return Account.data.guides.Exists(g => g.groupID == 2 && g.guideID == 202); }));
        Assert.True(Me.myGuide.IsGuideGroupComplete(2));
    }
}
