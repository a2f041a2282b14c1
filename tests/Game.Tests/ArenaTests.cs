extern alias server;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;
using Stub = server::GameServer;

// Jobs 20, 29 and 46 of the job list: the arena, its honour shop and another player's hero, against
// the server stand-in started here on a free loopback port. The arena opens at the data file's
// arenaOpenLev (10): the account is made here before its first login, from the data file's account
// start with its main character at that level. The ranking starts with the data file's six other
// players (SimaYi, SunQuan, XiaoQiao, ZhouYu, GuanYu, HuangZhong), the account joining at rank 7; a
// search lists the next three others in turn; the stronger line-up wins a fight, a won one gives 20
// score and 30 honour.
[Collection("Engine")]
public class ArenaTests : ServerGameTest
{
    const string Pvp = Panel + "/ui_pvp_win(Clone)/content_main";
    const string Race = Pvp + "/content_race";
    const string Enemies = Race + "/grid";
    const string Ranks = Pvp + "/content_rank/scroll_view/grid";
    const string Enemy = Panel + "/ui_enemy_dialog(Clone)";
    const string Challenge = Panel + "/ui_challenge_dialog(Clone)";
    const string Log = Panel + "/ui_record_dialog(Clone)/scroll_view/grid/ui_record_list_item0";
    const string End = Panel + "/ui_battle_end(Clone)";
    const string Hero = Panel + "/ui_character(Clone)/content_right/content_char";
    const string Honour = Panel + "/ui_honor_store_win(Clone)/content_main/content_honor/scroll_view/grid/ui_prop_item_0";
    const string ItemDialog = Panel + "/ui_item_dialog(Clone)";
    const int ZhaoYunSoul = 1, ExpPotion = 11;   // hero_soul 将魂编号, item 道具编号

    // The account "Nova" with its main character at the arena's level and this honour, logged in,
    // in the arena.
    Stub.Account EnterArena(int honor = 0)
    {
        string uid = SystemInfo.deviceUniqueIdentifier;
        Stub.Account acc = Stub.Account.Create(server.data.NewAccountData(), uid, "Nova", 0);
        acc.MainChar.level = server.data.@params.arenaOpenLev;
        acc.data.honor = honor;
        server.accounts[uid] = acc;
        TestGame.LogIn(server.Port);
        Assert.True(Await(() => Text(TestGame.Head + "/label_name") == "Nova"));
        PlayerHost.Tap(Home.NAME_LEI_TAI);
        Assert.True(Await(() => Text(Enemies + "/ui_enemy_item0/label_name") != null));
        return acc;
    }

    // Job 20, below the arena's level: the building only tells the level it opens at.
    [Fact]
    public void ArenaBuildingBelowItsLevelTellsTheLevel()
    {
        TestGame.ReachHome(server.Port, "Nova");
        PlayerHost.Tap(Home.NAME_LEI_TAI);
        Assert.Equal(string.Format(DataMngr.GetText("UITXT_TIPS_TE_DING_LV_KAI_FANG"), 10), Text(TestGame.Tip));
        Assert.Null(PlayerHost.Find(Panel + "/ui_pvp_win(Clone)"));
    }

    // Job 20: the arena lists three opponents and refresh the next three; the rank list's first page
    // holds every entrant; the daily reward of rank 7 (1 gold, 1 coin) is taken once, a second take
    // refused.
    [Fact]
    public void ArenaListsOpponentsRanksAndGivesTheDailyRewardOnce()
    {
        Stub.Account acc = EnterArena();
        Assert.Equal("SimaYi", Text(Enemies + "/ui_enemy_item0/label_name"));
        Assert.Equal("1", Text(Enemies + "/ui_enemy_item0/label_rank"));
        Assert.Equal("SunQuan", Text(Enemies + "/ui_enemy_item1/label_name"));
        Assert.Equal("XiaoQiao", Text(Enemies + "/ui_enemy_item2/label_name"));
        Assert.Equal("7", Text(Race + "/label_rank"));
        Assert.Equal("10/10", Text(Race + "/label_challenge_amount"));

        TestGame.Click(Race + "/btn_refresh");
        Assert.True(Await(() => Text(Enemies + "/ui_enemy_item0/label_name") == "ZhouYu"));
        Assert.Equal("GuanYu", Text(Enemies + "/ui_enemy_item1/label_name"));
        Assert.Equal("HuangZhong", Text(Enemies + "/ui_enemy_item2/label_name"));
        Assert.Equal("6", Text(Enemies + "/ui_enemy_item2/label_rank"));

        TestGame.Click(Pvp + "/top/btn_rank");
        Assert.True(Await(() => Text(Ranks + "/ui_rank_list_item_0/label_name") == "SimaYi"));
        Assert.Equal("SunQuan", Text(Ranks + "/ui_rank_list_item_1/label_name"));
        Assert.Equal("4.", Text(Ranks + "/ui_rank_list_item_3/label_rank"));
        Assert.Equal("ZhouYu", Text(Ranks + "/ui_rank_list_item_3/label_name"));
        Elvaro.Proto.ArenaViewRankListReply page = Me.myArena.rankListReply;
        Assert.Equal(new[] { 1, 2, 3, 4, 5, 6, 7 }, page.briefs.Select(b => b.rank));
        Assert.Equal("Nova", page.briefs[6].playerName);
        Assert.Equal(1, page.maxPage);
        Assert.Equal(7, page.selfRank);

        int gold = acc.data.gold, money = acc.data.money;
        TestGame.Click(Pvp + "/top/btn_award");
        const string Got = Panel + "/ui_Obtain_dialog(Clone)/layer_mid/content_item/ui_Obtain_item_0";
        Assert.True(Await(() => Text(Got + "/ui_item0/label_name") == "Gold"));
        Assert.Equal("Coins", Text(Got + "/ui_item1/label_name"));
        Assert.Equal(gold + 1, Me.gold);
        Assert.Equal(money + 1, Me.money);
        Assert.True(Me.myArena.GetDailyRewardsInfo().hasReceived);
        TestGame.Click(Pvp + "/top/btn_award");
        Assert.Equal(DataMngr.GetText("UITXT_REWARDS_RECEIVEED"), Text(TestGame.Tip));
        SettleServer();
        Assert.Equal(gold + 1, acc.data.gold);
        Assert.Equal(money + 1, acc.data.money);
    }

    // Job 29: the honour shop (from the arena) sells Zhao Yun souls for 100 honour; with the 20 left
    // the exp potion (50) is refused.
    [Fact]
    public void HonourShopSellsForHonourAndRefusesWithoutIt()
    {
        Stub.Account acc = EnterArena(120);
        int souls = acc.data.heroSouls[ZhaoYunSoul], potions = acc.items.GetValueOrDefault(ExpPotion);
        TestGame.Click(Race + "/btn_store");
        Assert.True(Await(() => Text(Honour + "/ui_shopitem_frame1/label_name") == "Zhao Yun Soul"));
        Assert.Equal("100", Text(Honour + "/ui_shopitem_frame1/layer_single_price/label_price_single"));
        Assert.Equal("Exp Potion", Text(Honour + "/ui_shopitem_frame0/label_name"));
        Assert.Equal("120", Text(Panel + "/ui_honor_store_win(Clone)/content_top/layer_honour/label_num"));

        TestGame.Click(Honour + "/ui_shopitem_frame1/btn_detail");
        TestGame.Click(ItemDialog + "/btn_buy");
        Assert.True(Await(() => Text(Honour + "/ui_shopitem_frame1/label_check") == DataMngr.GetText("UITXT_SHOP_YI_GOU_MAI")));
        Assert.Equal("20", Text(Panel + "/ui_honor_store_win(Clone)/content_top/layer_honour/label_num"));
        Assert.Equal(20, acc.data.honor);
        Assert.Equal(souls + 5, acc.data.heroSouls[ZhaoYunSoul]);
        Assert.Equal(souls + 5, Me.myHeroSoul.GetHeroSoul(ZhaoYunSoul).count);

        TestGame.Click(Honour + "/ui_shopitem_frame0/btn_detail");
        TestGame.Click(ItemDialog + "/btn_buy");
        Assert.Equal(DataMngr.GetText("UITXT_ERROR_118"), Text(TestGame.Tip));
        SettleServer();
        Assert.Equal(20, acc.data.honor);
        Assert.Equal(potions, acc.items.GetValueOrDefault(ExpPotion));
    }

    // Job 46: from the rank list, SunQuan's formation shows; his Zhao Yun (level 8) opens in the
    // hero window, and his main character under his name.
    [Fact]
    public void RankListShowsAnotherPlayersHeroes()
    {
        EnterArena();
        TestGame.Click(Pvp + "/top/btn_rank");
        Assert.True(Await(() => Text(Ranks + "/ui_rank_list_item_1/label_name") == "SunQuan"));
        TestGame.Click(Ranks + "/ui_rank_list_item_1/btn_formation");
        Assert.True(Await(() => Text(Enemy + "/label_player_name") == "SunQuan"));
        Assert.Equal("1350", Text(Enemy + "/label_power"));
        Assert.Equal("8", Text(Enemy + "/block1/layer_char_info/label_level"));
        Assert.False(PlayerHost.Find(Enemy + "/block0/layer_char_info").activeSelf);

        TestGame.Click(Enemy + "/block1/layer_char_info/btn_detail");
        Assert.True(Await(() => Text(Hero + "/layer_name/label_name") == "Zhao Yun"));
        Assert.Equal("8", Text(Hero + "/layer_info/label_level"));
        Assert.Equal("700", Text(Hero + "/layer_info/label_fightValue"));
    }

    // Job 20: SimaYi (rank 1) challenged from his formation's dialog (which sends the own line-up
    // first) runs the replay to the result (rank up by 6, 20 score, 30 honour), and back in the
    // arena the rank is 1; the log lists that fight (its mark cleared once read) and its replay plays
    // the same fight again.
    [Fact]
    public void ChallengeRunsTheReplayAndTheLogPlaysItAgain()
    {
        Stub.Account acc = EnterArena();
        acc.MainChar.fightscore = 2400;   // with Zhao Yun's 300, above SimaYi's 2600
        TestGame.Click(Enemies + "/ui_enemy_item0/btn_detail");
        Assert.True(Await(() => Text(Challenge + "/content_right/label_player_name") == "SimaYi"));
        Assert.Equal("Nova", Text(Challenge + "/content_left/content_formation/label_player_name"));
        Assert.Equal("11", Text(Challenge + "/content_right/enemy_block5/layer_char_info/label_level"));
        TestGame.Click(Challenge + "/btn_challenge");
        Assert.True(Await(() => TestGame.In(GameStateEnum.REPLAY)));
        Assert.Equal(BattleTypeEnum.ARENA, Game.GetInstance().battle.type);
        int commands = Game.GetInstance().battle.replay.cmdList.Count;
        Assert.True(TestGame.RunUntil(() => Text(End + "/layer_arena/label_rank") != null, 3000));
        Assert.Equal(string.Format(DataMngr.GetText("UITXT_ARENA_RANK_RISEN_TIP"), 6), Text(End + "/layer_arena/label_rank"));
        Assert.Equal("+20", Text(End + "/layer_arena/label_score"));
        Assert.Equal("+30", Text(End + "/layer_arena/label_honor"));
        Assert.Equal(30, acc.data.honor);

        Assert.True(TestGame.RunUntil(() => PlayerHost.Find(End + "/btn_continue").GetComponent<SUIImageButton>().isEnabled));
        TestGame.Click(End + "/btn_continue");
        Assert.True(Await(() => Text(Race + "/label_rank") == "1"));
        Assert.Equal("30", Text(Race + "/label_honor"));
        Assert.Equal("9/10", Text(Race + "/label_challenge_amount"));
        Assert.True(PlayerHost.Find(Race + "/btn_record/sp_mark").activeSelf);

        TestGame.Click(Race + "/btn_record");
        Assert.True(Await(() => Text(Log + "/label_name") == "SimaYi"));
        Assert.Equal(string.Format(DataMngr.GetText("UITXT_ARENA_RANK_RISEN_TIP"), 6), Text(Log + "/label_rank"));
        Assert.Equal("[3be40f]+20", Text(Log + "/label_score"));
        Assert.Equal(DataMngr.GetText("UITXT_ZHAN_BAO_GANG_GANG"), Text(Log + "/label_time"));
        Assert.False(PlayerHost.Find(Race + "/btn_record/sp_mark").activeSelf);

        TestGame.Click(Log + "/btn_record");
        Assert.True(Await(() => TestGame.In(GameStateEnum.REPLAY)));
        Assert.Equal(commands, Game.GetInstance().battle.replay.cmdList.Count);
        Assert.True(TestGame.RunUntil(() => TestGame.In(GameStateEnum.HOME), 3000));
        Assert.True(Await(() => Text(Race + "/label_rank") == "1"));
    }
}
