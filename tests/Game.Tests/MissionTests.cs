extern alias server;
using System.Collections.Generic;
using System.Linq;
using Xunit;
using Stub = server::GameServer;

// Jobs 9-14, 16, 17 and 49 of the job list: the campaign map, mission battles through every battle
// state to the result window, sweeps, resets, the chapter chest, the daily trial, the drop guide and
// the opening battle, against the server stand-in started here on a free loopback port.
[Collection("Engine")]
public class MissionTests : ServerGameTest
{
    const string Map = TestGame.UiPanel + "/ui_map(Clone)/content_main/scroll_view/grid";
    const string MissionWin = TestGame.UiPanel + "/ui_mission_win(Clone)/content_main";
    const string Info = MissionWin + "/ui_content_missioninfo";
    const string Items = MissionWin + "/ui_content_missionitem/scroll_view/grid";
    const string BattleUi = TestGame.UiPanel + "/ui_battle(Clone)";
    const string End = TestGame.UiPanel + "/ui_battle_end(Clone)";
    const string Reward = End + "/layer_mission_reward";

    // A new account at home, with the missions given already won with three stars.
    Stub.Account ReachHome(params int[] won)
    {
        return ReachHomeAtLevel(1, won);
    }

    // The same with the main character at the level given.
    Stub.Account ReachHomeAtLevel(int level, params int[] won)
    {
        TestGame.ReachHome(server.Port, "Nova");
        if (level == 1 && won.Length == 0)
        {
            return Account;
        }
        Account.MainChar.level = level;
        foreach (int id in won)
        {
            Account.mission.records[id] = new Stub.MissionState.Record { star = 3 };
        }
        return LogInAgain();
    }

    // A second login, so the client has what the test changed in the server's account.
    new Stub.Account LogInAgain()
    {
        TestGame.LogIn(server.Port);
        Assert.True(Await(() => In(GameStateEnum.HOME) && TestGame.Text(TestGame.Head + "/label_level") == Account.MainChar.level.ToString()));
        return Account;
    }

    // The mission list's row showing the text (rows are recycled, so found by what they show).
    static string Row(string text)
    {
        string label = PlayerHost.Labels().First(l => l.Key.StartsWith(Items + "/") && l.Value == text).Key;
        return string.Join("/", label.Split('/').Take(Items.Split('/').Length + 1));
    }

    // The campaign building pressed: the map, then its chapter given (the first by default).
    static void OpenChapter(int chapter = 1)
    {
        Game.GetInstance().home.TriggerFuncBuilding(Home.NAME_ZHEN_ZHAN);
        Assert.Equal("Chapter " + chapter, TestGame.Text(Map + "/ui_item_" + (chapter - 1) + "/label_title"));
        TestGame.Click(Map + "/ui_item_" + (chapter - 1) + "/bg");
        Assert.True(Shown(Info + "/btn_fight"));
    }

    // From the formation phase of a stage: Fight, the replay played through, the stage's end.
    static void FightStage()
    {
        Assert.True(Await(() => In(GameStateEnum.EMBATTLE)));
        Assert.True(Shown(BattleUi + "/layer_btn/btn_fight"));
        TestGame.Click(BattleUi + "/layer_btn/btn_fight");
        Assert.True(Await(() => In(GameStateEnum.REPLAY)));
        Assert.True(TestGame.RunUntil(() => !In(GameStateEnum.REPLAY), 10000));
        Assert.True(In(GameStateEnum.BATTLE_END) || In(GameStateEnum.BATTLE_BEGIN));
    }

    // Job 9: the map opens from its building, a mission's info shows, and Fight runs the battle
    // through every state to the result window with the rewards of the reply.
    [Fact]
    public void MissionBattleRunsToTheResultWithItsRewards()
    {
        Stub.Account acc = ReachHome();
        int money = acc.data.money, stamina = acc.data.stamina;
        OpenChapter();
        Assert.Equal("Road Ambush", TestGame.Text(Items + "/ui_mission_item_0/layer_fight/label_title"));
        Assert.Equal("Chapter 1 Normal", TestGame.Text(Info + "/label_name"));
        Assert.Equal("30", TestGame.Text(Info + "/layer_bass_reward/label_exp_num"));
        Assert.Equal("150", TestGame.Text(Info + "/layer_bass_reward/label_coin_num"));
        Assert.Equal("10/10", TestGame.Text(Info + "/label_remain_num"));

        TestGame.Click(Info + "/btn_fight");
        Assert.True(Await(() => In(GameStateEnum.LEVEL_LOAD)));
        FightStage();
        Assert.True(Await(() => TestGame.Text(Reward + "/layer_money/label_money_num") == "+150"));
        Assert.Equal("+30", TestGame.Text(Reward + "/layer_char/ui_char_0/label_exp"));
        Assert.True(Await(() => TestGame.Text(Reward + "/layer_item/ui_item_0/label_name") == "Small Exp Potion"));
        Assert.Equal(money + 150, acc.data.money);
        Assert.Equal(stamina - 6, acc.data.stamina);
        Assert.Equal(3, acc.mission.records[101].star);
        Assert.Equal(money + 150, Game.GetInstance().home.logicMainChar.money);
    }

    // Job 10: in the formation phase, the speed button below its level gives the level tip, and Give
    // up goes home with nothing won; with auto fight on, the next formation phase sends the fight at
    // once, and in a mission already won Skip ends the replay at once.
    [Fact]
    public void BattleControlsSpeedGiveUpAutoFightAndSkip()
    {
        Stub.Account acc = ReachHome(101);
        int stamina = acc.data.stamina;
        OpenChapter();
        TestGame.Click(Row("Road Ambush") + "/btn_select");
        TestGame.Click(Info + "/btn_fight");
        Assert.True(Await(() => In(GameStateEnum.EMBATTLE)));
        TestGame.Click(BattleUi + "/layer_option/btn_speedCtrl");
        Assert.Equal(string.Format(DataMngr.GetText("UITXT_TIPS_TE_DING_LV_KAI_FANG"), 5), TestGame.Text(TestGame.Tip));
        TestGame.Click(BattleUi + "/layer_option/btn_autoCtrl");
        TestGame.Click(BattleUi + "/layer_btn/btn_give_up");
        Assert.True(Await(() => In(GameStateEnum.HOME) && Shown(Info + "/btn_fight")));
        Assert.Equal(0, acc.mission.records[101].dailyCount);
        Assert.Equal(stamina, acc.data.stamina);

        TestGame.Click(Info + "/btn_fight");
        Assert.True(Await(() => In(GameStateEnum.REPLAY)));
        Assert.True(Shown(BattleUi + "/layer_btn/btn_skip"));
        TestGame.Click(BattleUi + "/layer_btn/btn_skip");
        Assert.True(TestGame.RunUntil(() => In(GameStateEnum.BATTLE_END), 3));
        Assert.True(Await(() => TestGame.Text(Reward + "/layer_money/label_money_num") == "+150"));
        Assert.Equal(1, acc.mission.records[101].dailyCount);
    }

    // Job 11 (and job 9's two stages): a mission of two battlefields fights both, the result window
    // shows its stars and rewards, and Continue goes home to the mission window with the mission passed.
    [Fact]
    public void TwoStageMissionRunsBothAndTheResultGoesHome()
    {
        Stub.Account acc = ReachHomeAtLevel(2, 101, 102);
        int money = acc.data.money, equips = acc.equips.Count;
        OpenChapter(2);
        Assert.Equal("Bandit Chief", TestGame.Text(Items + "/ui_mission_item_0/layer_fight/label_title"));
        Assert.Equal("60", TestGame.Text(Info + "/layer_bass_reward/label_exp_num"));
        TestGame.Click(Info + "/btn_fight");
        FightStage();
        Assert.True(Await(() => In(GameStateEnum.EMBATTLE)));
        Assert.Equal(1, Game.GetInstance().battle.curBattleIdx);
        FightStage();
        Assert.True(Await(() => TestGame.Text(Reward + "/layer_money/label_money_num") == "+300"));
        Assert.True(Await(() => Enumerable.Range(0, 3).All(i => Shown(End + "/layer_win/layer_star/star_" + i + "/star"))));
        Assert.True(Await(() => TestGame.Text(Reward + "/layer_item/ui_item_1/label_name") == "Small Exp Potion"));
        Assert.Equal("+60", TestGame.Text(Reward + "/layer_char/ui_char_0/label_exp"));
        Assert.Equal(money + 300, acc.data.money);
        Assert.Equal(equips + 1, acc.equips.Count);

        Assert.True(Await(() => PlayerHost.Find(End + "/btn_continue").GetComponent<SUIImageButton>().isEnabled));
        TestGame.Click(End + "/btn_continue");
        Assert.True(Await(() => In(GameStateEnum.HOME) && TestGame.Text(Items + "/ui_mission_item_0/layer_passed/label_title") == "Bandit Chief"));
        Assert.Equal(3, Game.GetInstance().home.logicMainChar.myMission.GetMission(103).star);
    }

    // Job 11, lost: Nightmare's first mission is stronger than the line-up; its battle is lost, the
    // result window shows the loss with its shortcuts, nothing is won or taken, and the formation
    // shortcut goes home to the formation window.
    [Fact]
    public void MissionAboveTheLineUpsStrengthIsLost()
    {
        Stub.Account acc = ReachHomeAtLevel(10, 101, 102, 103);
        int money = acc.data.money, stamina = acc.data.stamina;
        OpenChapter();
        Assert.Equal("Chapter 1 Nightmare", TestGame.Text(Info + "/label_name"));
        TestGame.Click(Info + "/btn_fight");
        FightStage();
        Assert.Equal(104, Game.GetInstance().battle.curLevelId);
        Assert.True(Await(() => Shown(End + "/layer_loseUp/layer_formationUp/btn_formationUp")));
        Assert.True(Shown(End + "/layer_lose") && Shown(End + "/layer_loseUp/layer_gachaUp/btn_gachaUp"));
        Assert.False(Shown(End + "/layer_win"));
        Assert.False(acc.mission.records.ContainsKey(104));
        Assert.Equal(money, acc.data.money);
        Assert.Equal(stamina, acc.data.stamina);
        TestGame.Click(End + "/layer_loseUp/layer_formationUp/btn_formationUp");
        Assert.True(Await(() => In(GameStateEnum.HOME) && Game.GetInstance().uiSetFormationWin.IsOpen()));
    }

    // Job 9: a mission above the player's level is refused with its tip, and nothing is fought.
    [Fact]
    public void MissionAboveThePlayersLevelGivesItsTip()
    {
        Stub.Account acc = ReachHome(101, 102);
        OpenChapter(2);
        Assert.Equal("Bandit Chief", TestGame.Text(Items + "/ui_mission_item_0/layer_fight/label_title"));
        TestGame.Click(Info + "/btn_fight");
        Assert.True(Await(() => TestGame.Text(TestGame.Tip) == DataMngr.GetText("UITXT_ERROR_200")));
        Assert.True(In(GameStateEnum.HOME));
        Assert.False(acc.mission.records.ContainsKey(103));
    }

    // Job 12: a three-star mission sweeps once and as often as stamina and plays allow (at most 10),
    // and the sweep dialog lists each run's loot; the account gets it all.
    [Fact]
    public void SweepOnceAndManyTimesShowsTheLoot()
    {
        Stub.Account acc = ReachHome(101, 102);
        int money = acc.data.money, stones = acc.items.GetValueOrDefault(20);
        acc.data.stamina = 60;
        LogInAgain();
        OpenChapter();
        TestGame.Click(MissionWin + "/ui_content_difficulty/btn_difficulty_01");
        TestGame.Click(Row("Hill Camp") + "/btn_select");
        Assert.Equal("10/10", TestGame.Text(Info + "/label_remain_num"));
        Assert.True(Shown(Info + "/layer_sweep/btn_sweep_once"));
        Assert.Equal(string.Format(DataMngr.GetText("UITXT_MISSION_SAO_DANG_10"), 10), TestGame.Text(Info + "/layer_sweep/btn_sweep_times/label_sweep_times"));

        const string Sweep = TestGame.UiPanel + "/ui_sweep_dialog(Clone)/scroll_view/Grid/ui_sweep_reward_item_";
        TestGame.Click(Info + "/layer_sweep/btn_sweep_once");
        Assert.True(Await(() => TestGame.Text(Sweep + "0/container_reward0/label_name") == "Upgrade Stone"));
        Assert.Equal("150", TestGame.Text(Sweep + "0/label_coin_num"));
        Assert.Null(TestGame.Text(Sweep + "1/label_count"));
        Assert.Equal(stones + 1, acc.items[20]);
        Assert.True(Await(() => TestGame.Text(Info + "/label_remain_num") == "9/10"));

        TestGame.Click(TestGame.UiPanel + "/ui_mask(Clone)/objBox");
        Assert.Equal(string.Format(DataMngr.GetText("UITXT_MISSION_SAO_DANG_10"), 9), TestGame.Text(Info + "/layer_sweep/btn_sweep_times/label_sweep_times"));
        TestGame.Click(Info + "/layer_sweep/btn_sweep_times");
        Assert.True(Await(() => TestGame.Text(Sweep + "8/container_reward0/label_name") == "Upgrade Stone"));
        Assert.Equal(DataMngr.GetText("UITXT_MISSION_SAO_DANG_CHANG").Replace("{0}", "9"), TestGame.Text(Sweep + "8/label_count"));
        Assert.Null(TestGame.Text(Sweep + "9/label_count"));
        Assert.Equal(stones + 10, acc.items[20]);
        Assert.Equal(0, acc.data.stamina);
        Assert.Equal(money + 10 * 150, acc.data.money);
        Assert.Equal(10, acc.mission.records[102].dailyCount);
    }

    // Job 13: with no plays left today, reset asks for its gold and, confirmed, takes it and gives the
    // plays back.
    [Fact]
    public void ResetTakesTheGoldAndGivesThePlaysBack()
    {
        Stub.Account acc = ReachHome(101);
        acc.mission.records[101].dailyCount = 10;
        int gold = acc.data.gold;
        LogInAgain();
        OpenChapter();
        TestGame.Click(Row("Road Ambush") + "/btn_select");
        Assert.Equal("0/10", TestGame.Text(Info + "/label_remain_num"));
        Assert.True(Shown(Info + "/btn_reset_mission"));
        TestGame.Click(Info + "/btn_reset_mission");
        Assert.Equal(string.Format(DataMngr.GetText("UITXT_MISSION_CHONG_ZHI_TEXT"), 20), TestGame.Text(TestGame.UiPanel + "/ui_pop_msg_box(Clone)/content/label_msg"));
        TestGame.Click(TestGame.UiPanel + "/ui_pop_msg_box(Clone)/content/btn_ok");
        Assert.True(Await(() => TestGame.Text(Info + "/label_remain_num") == "10/10"));
        Assert.Equal(gold - 20, acc.data.gold);
        Assert.Equal(gold - 20, Game.GetInstance().home.logicMainChar.gold);
        Assert.Equal(1, acc.mission.records[101].dailyRefresh);
    }

    // Job 14: once every mission of a difficulty is won its chest is claimed once: the gift box opens
    // into its loot, which the drop box shows and the account gets.
    [Fact]
    public void ChapterChestGivesItsLootOnce()
    {
        Stub.Account acc = ReachHome(101, 102, 103);
        int gold = acc.data.gold, potions = acc.items.GetValueOrDefault(10);
        OpenChapter();
        Assert.Equal("Chapter 1 Nightmare", TestGame.Text(Info + "/label_name"));
        TestGame.Click(MissionWin + "/ui_content_difficulty/btn_difficulty_01");
        string chest = Row("Gift Box");
        Assert.Equal("6/6", TestGame.Text(chest + "/layer_item/label_title"));
        TestGame.Click(chest + "/layer_item/btn_use");
        const string Box = TestGame.UiPanel + "/ui_dropbox(Clone)/layer_mid/content_item/ui_dropbox_item_0/content_0";
        Assert.True(Await(() => TestGame.Text(Box + "/ui_item0/label_name") == "Gold"));
        Assert.Equal("50", TestGame.Text(Box + "/ui_item0/label_num"));
        Assert.Equal("Small Exp Potion", TestGame.Text(Box + "/ui_item1/label_name"));
        Assert.Equal("2", TestGame.Text(Box + "/ui_item1/label_num"));
        Assert.Equal(gold + 50, acc.data.gold);
        Assert.Equal(potions + 2, acc.items[10]);
        Assert.True(Await(() => TestGame.Text(chest + "/layer_item/btn_use/label_used") == DataMngr.GetText("UITXT_COMMON_GET_HAVED")));
        Assert.False(PlayerHost.Find(chest + "/layer_item/btn_use").GetComponent<SUIImageButton>().isEnabled);
    }

    // Job 16 (and the level tip of a mission above the player's level): below the trials' level the
    // trial hall's daily trial gives the level tip; at level 10 the day's trial lists its missions,
    // the one of level 20 locked with its level, and the open one is fought to the result; the trial
    // then counts one of its plays, and after a new login the map shows the plays left and the
    // cooldown.
    [Fact]
    public void DailyTrialRunsAndALevelLockedOneShowsItsLevel()
    {
        const string JobList = TestGame.UiPanel + "/ui_job_list(Clone)/content_main/scroll_view/jobgroup";
        const string TrialMap = TestGame.UiPanel + "/ui_daily_mission_map(Clone)/content_main/content_mission/scroll_view/grid/ui_mission_item_0";
        const string Trial = TestGame.UiPanel + "/ui_daily_mission(Clone)/content_main";
        const string Cells = Trial + "/ui_content_missionitem/scroll_view/grid/ui_mission_cell_";
        Stub.Account acc = ReachHome();
        Game.GetInstance().home.TriggerFuncBuilding(Home.NAME_SHI_LIAN);
        TestGame.Click(JobList + "/tx_daily_mission");
        Assert.Equal(string.Format(DataMngr.GetText("UITXT_TIPS_TE_DING_LV_KAI_FANG"), 10), TestGame.Text(TestGame.Tip));

        acc.MainChar.level = 10;
        LogInAgain();
        int money = acc.data.money;
        Game.GetInstance().home.TriggerFuncBuilding(Home.NAME_SHI_LIAN);
        TestGame.Click(JobList + "/tx_daily_mission");
        Assert.True(Await(() => TestGame.Text(TrialMap + "/content_info/content_state/label_count") == "3/3"));
        TestGame.Click(TrialMap + "/texture_bg");
        Assert.Equal("Gold Trial I", TestGame.Text(Cells + "0/layer_fight/label_title"));
        Assert.Equal("Gold Trial II", TestGame.Text(Cells + "1/layer_lock/label_title"));
        Assert.Equal(string.Format(DataMngr.GetText("UITXT_MISSION_LV_OPEN"), 20), TestGame.Text(Cells + "1/layer_lock/label_level"));
        Assert.Equal("Gold Trial I", TestGame.Text(Trial + "/ui_content_missioninfo/layer_desc/label_name"));

        TestGame.Click(Trial + "/ui_content_missioninfo/btn_fight");
        FightStage();
        Assert.True(Await(() => TestGame.Text(Reward + "/layer_money/label_money_num") == "+1500"));
        Assert.Equal(money + 1500 + 1, acc.data.money);
        Assert.Equal(1, acc.mission.trialPlays[10001]);
        Assert.Equal(1, Game.GetInstance().home.logicMainChar.myActivity.GetActivityRecord(10001).completeCount);

        LogInAgain();
        Game.GetInstance().home.TriggerFuncBuilding(Home.NAME_SHI_LIAN);
        TestGame.Click(JobList + "/tx_daily_mission");
        Assert.True(Await(() => TestGame.Text(TrialMap + "/content_info/content_state/label_count") == "2/3"));
        Assert.True(PlayerHost.Find(TrialMap + "/content_info/content_state/label_cd").GetComponent<UILabel>().enabled);
    }

    // Job 17: an exp potion's drop guide, opened from a hero's level-up items, lists the missions it
    // drops in; "go fight" on one already won starts that mission's battle; one not won yet is locked.
    [Fact]
    public void DropGuideGoFightStartsTheRightMission()
    {
        const string Hero = TestGame.UiPanel + "/ui_character(Clone)";
        const string Guide = TestGame.UiPanel + "/ui_drops_guide(Clone)/content_right/content_list/scroll_view/grid/ui_item_";
        Stub.Account acc = ReachHome(101);
        TestGame.Click(TestGame.UiPanel + "/ui_main(Clone)/layerBottom/layerButton/layer_char/btn_char");
        TestGame.Click(TestGame.UiPanel + "/ui_character_list(Clone)/content_right/content_list/content_char_list/scroll_view/grid/ui_item_0/ui_frame_1");
        TestGame.Click(Hero + "/content_right/content_char/layer_tab_content/tab_3");
        TestGame.Click(Hero + "/content_left/content_lvup/content/layer_item/item_frame_0/btn_tips");
        Assert.True(Await(() => TestGame.Text(Guide + "1/layer_mission/label_effect") == "Road Ambush"));
        Assert.Equal("Bandit Chief", TestGame.Text(Guide + "2/layer_mission/label_effect"));
        Assert.True(Shown(Guide + "2/layer_mission/label_lock"));
        Assert.False(Shown(Guide + "2/layer_mission/btn_fight"));

        TestGame.Click(Guide + "1/layer_mission/btn_fight");
        Assert.True(Await(() => In(GameStateEnum.LEVEL_LOAD)));
        Assert.Equal(101, Game.GetInstance().battle.curLevelId);
        FightStage();
        Assert.True(Await(() => TestGame.Text(Reward + "/layer_money/label_money_num") == "+150"));
        Assert.Equal(1, acc.mission.records[101].dailyCount);
    }

    // Job 49: a new account (the server's tutorial option) is sent from home into the opening
    // dream battle, the two local replays of mission 300000, and back home with the step saved.
    [Fact]
    public void OpeningBattleRunsForANewAccount()
    {
        server.data.tutorial = true;
        TestGame.LogIn(server.Port);
        Assert.True(Await(() => In(GameStateEnum.CHAR_CREATE)));
        TestGame.CreateCharacter("Nova");
        Assert.True(Await(() => In(GameStateEnum.LEVEL_LOAD)));
        Assert.Equal(BattleTypeEnum.LOCAL, Game.GetInstance().battle.type);
        Assert.Equal(300000, Game.GetInstance().battle.curLevelId);
        Assert.True(Await(() => In(GameStateEnum.REPLAY)));
        Assert.Equal("Dream, part 1", TestGame.Text(BattleUi + "/layer_top/layer_right_bar/label_name"));
        Assert.True(TestGame.RunUntil(() => In(GameStateEnum.REPLAY) && Game.GetInstance().battle.curBattleIdx == 1, 1000));
        Assert.Equal("Dream, part 2", TestGame.Text(BattleUi + "/layer_top/layer_right_bar/label_name"));
        Assert.True(Await(() => In(GameStateEnum.HOME) && TestGame.Text(TestGame.UiPanel + "/ui_guide(Clone)/layer_text/layer_text_bottom/label_text_left") != null));
        Assert.True(Game.GetInstance().home.logicMainChar.myGuide.IsGuideCompleted("引导_梦境战斗"));
        Assert.True(Await(() => Account.data.guides.Any(g => g.groupID == 1 && g.guideID == 101)));
    }
}
