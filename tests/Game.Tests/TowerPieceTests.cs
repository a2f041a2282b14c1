extern alias server;
using System.Collections.Generic;
using System.Linq;
using Xunit;
using Stub = server::GameServer;

// Jobs 15, 18 and 19 of the job list: the trial hall, the fragment battles and the babel tower,
// against the server stand-in started here.
[Collection("Engine")]
public class TowerPieceTests : ServerGameTest
{
    const string Jobs = Panel + "/ui_job_list(Clone)/content_main/scroll_view/jobgroup";
    const string Piece = Panel + "/ui_piece(Clone)/content_main/content_piece";
    const string Dual = Panel + "/ui_piece_dual(Clone)/content_main/content_enemy";
    const string Log = Panel + "/ui_piece_record_dialog(Clone)/scroll_view/grid/ui_piece_record_list_item(Clone)";
    const string Tower = Panel + "/ui_babel_win(Clone)/content_main";
    const string Floor = Tower + "/content_fight/layer_fight";
    const string Box = Panel + "/ui_pop_msg_box(Clone)/content";

    // Waits for the tip that reads text.
    static new bool Tipped(string text)
    {
        return Await(() => TestGame.Text(Tip) == text);
    }

    // The texts of every active label at path (rows of a list may share one path).
    static List<string> Texts(string path)
    {
        return PlayerHost.Labels().Where(l => l.Key == path).Select(l => l.Value).ToList();
    }

    static void OpenHall()
    {
        PlayerHost.Tap(Home.NAME_SHI_LIAN);
        Assert.True(Await(() => Game.GetInstance().uiJobList.IsOpen()));
    }

    // Job 15: the trial hall opens from its building, asks for the activities, and its closed
    // entries give their tips: the tower and the daily trials by level, "next" coming soon, and the
    // fragments only once some are held.
    [Fact]
    public void TrialHallOpensAndItsClosedEntriesTip()
    {
        TestGame.ReachHome(server.Port, "Nova");
        OpenHall();
        Assert.True(Shown(Jobs + "/tx_piece/layerNum"));   // the fragment log has unread fights
        TestGame.Click(Jobs + "/tx_babel");
        Assert.True(Tipped(string.Format(DataMngr.GetText("UITXT_TIPS_TE_DING_LV_KAI_FANG"), 20)));
        TestGame.Click(Jobs + "/tx_daily_mission");
        Assert.True(Tipped(string.Format(DataMngr.GetText("UITXT_TIPS_TE_DING_LV_KAI_FANG"), 10)));
        TestGame.Click(Jobs + "/tx_next");
        Assert.True(Tipped(DataMngr.GetText("UITXT_TIPS_WEI_KAI_FANG")));

        Account.data.piece.pieces.Clear();
        LogInAgain();
        OpenHall();
        TestGame.Click(Jobs + "/tx_piece");
        Assert.True(Tipped(DataMngr.GetText("UITXT_PIECE_WU_SUIPIAN")));
        Assert.False(Game.GetInstance().uiPiece.IsOpen());
    }

    // Plays the fight's replay to its result screen (which shows the exp given, where exp is named)
    // and goes on, back to the home town.
    static void PlayBattleToResult(string exp = null)
    {
        Assert.True(TestGame.RunUntil(() => TestGame.In(GameStateEnum.REPLAY), 3000), "no replay, in " + Game.GetInstance().curStateType);
        Assert.True(TestGame.RunUntil(() => TestGame.In(GameStateEnum.BATTLE_END), 30000), "no battle end, in " + Game.GetInstance().curStateType);
        Assert.True(Await(() => Shown(Panel + "/ui_battle_end(Clone)/btn_continue") && PlayerHost.Find(Panel + "/ui_battle_end(Clone)/btn_continue").GetComponent<SUIImageButton>().isEnabled), "no result");
        if (exp != null)
        {
            Assert.Equal(exp, TestGame.Text(Panel + "/ui_battle_end(Clone)/layer_mission_reward/layer_char/ui_char_0/label_exp"));
        }
        TestGame.Click(Panel + "/ui_battle_end(Clone)/btn_continue");
        Assert.True(Await(() => TestGame.In(GameStateEnum.HOME)), "not home");
    }

    // Job 18: the fragment window lists the fragments held; a missing part finds its holders;
    // composing the incomplete set is refused; a fight won (by a line-up stronger than the holder's)
    // brings the part and the exp of the level's piecereward row to the line-up, the full set
    // composes into its equipment; the log lists the fights fought for the account's parts and
    // replays one.
    [Fact]
    public void FragmentsAreFoughtForComposedAndLogged()
    {
        TestGame.ReachHome(server.Port, "Nova");
        Account.MainChar.fightscore = 600;   // with Zhao Yun's 300, above XiaoQiao's 850
        Account.MainChar.level = 10;
        Account.data.activity.levelRewarded = 10;
        LogInAgain();
        OpenHall();
        TestGame.Click(Jobs + "/tx_piece");
        Assert.True(Await(() => TestGame.Text(Piece + "/content_part/ui_part_3/label_intro") == DataMngr.GetText("UITXT_PIECE_CAN_PIAN_ZHI") + "2"));
        Assert.Equal(2, Me.myPiece.GetPieceCount());
        Assert.True(Shown(Panel + "/ui_piece(Clone)/content_main/content_tab/scroll_view/grid/ui_piece_1"));
        Assert.Equal("1", TestGame.Text(Piece + "/content_part/ui_part_1/label_count"));
        Assert.Equal("30/30", TestGame.Text(Piece + "/content_sprite/label_spritecount"));

        // the sword lacks its second part: the combine button is off, and the server refuses too
        Assert.False(PlayerHost.Find(Piece + "/content_compose/button").GetComponent<SUIImageButton>().isEnabled);
        UILogic.GetInstance().ComposePiece(1);
        Assert.True(Tipped(DataMngr.GetText("UITXT_ERROR_309")));
        Assert.Equal(new[] { 1, 0, 1 }, Account.data.piece.pieces[1]);

        TestGame.Click(Piece + "/content_part/ui_part_3");
        Assert.True(Await(() => Texts(Dual + "/ui_piece_enemy_0/label_name").Count == 1));
        string[] holders = Enumerable.Range(0, 3).Select(i => TestGame.Text(Dual + "/ui_piece_enemy_" + i + "/label_name")).OrderBy(n => n).ToArray();
        Assert.Equal(new[] { "SimaYi", "SunQuan", "XiaoQiao" }, holders);
        int row = Enumerable.Range(0, 3).First(i => TestGame.Text(Dual + "/ui_piece_enemy_" + i + "/label_name") == "XiaoQiao");
        TestGame.Click(Dual + "/ui_piece_enemy_" + row + "/btn_challenge");
        PlayBattleToResult("+5500");
        Assert.Equal(11, Account.MainChar.level);
        Assert.True(Await(() => TestGame.Text(Box + "/label_msg") == string.Format(DataMngr.GetText("UITXT_PIECE_QIANG_WIN1"), "Iron Sword" + DataMngr.GetText("UITXT_PIECE_CAN_PIAN") + "2")));
        TestGame.Click(Box + "/btn_ok");
        Assert.Equal(new[] { 1, 1, 1 }, Account.data.piece.pieces[1]);
        Assert.Equal(new[] { 0, 0, 1 }, server.data.players.Find(p => p.name == "XiaoQiao").pieces[1]);
        Assert.Equal(28, Account.data.sprite);
        Assert.Equal("28/30", TestGame.Text(Piece + "/content_sprite/label_spritecount"));

        TestGame.Click(Piece + "/content_compose/button");
        Assert.True(Await(() => Me.myPiece.getPiece(1) == null));
        Assert.Equal(1, Me.myPiece.GetPieceCount());
        Assert.Contains(Account.equips, e => e.prototypeID == 1);   // the Iron Sword
        Assert.False(Account.data.piece.pieces.ContainsKey(1));

        TestGame.Click(Piece + "/content_log/btn_log");
        Assert.True(Await(() => Texts(Log + "/label_text").Count == 2));
        Assert.Equal(new[] { "You defended Large Exp Potion fragment 3.", "You lost Iron Sword fragment 2." }, Texts(Log + "/label_text"));
        Assert.Equal(new[] { "2 hours ago", "5 hours ago" }, Texts(Log + "/label_time"));
        Assert.Equal(0, Me.myPiece.GetUnreadPieceLogCount());
        TestGame.Click(Log + "/btn_record");
        Assert.True(TestGame.RunUntil(() => TestGame.In(GameStateEnum.REPLAY), 3000));
        Assert.Equal(BattleTypeEnum.PIECE, Game.GetInstance().battle.type);
        Assert.True(TestGame.RunUntil(() => TestGame.In(GameStateEnum.HOME), 30000));
    }

    // Job 19: the tower matches an opponent and shows its line-up; the top floor's fight is won,
    // its reward taken and the climb is over; a reset (for gold) starts it again at the first
    // floor; the score reward is taken, and the ladder ranks the account by its score.
    [Fact]
    public void TowerIsClimbedRewardedResetAndRanked()
    {
        TestGame.ReachHome(server.Port, "Nova");
        Account.MainChar.level = 20;
        Account.data.activity.levelRewarded = 20;
        Account.data.babel.floor = 5;   // the top floor of babelmatch
        Account.MainChar.fightscore = 2400;   // with Zhao Yun's 300, above SimaYi's 2600
        LogInAgain();
        OpenHall();
        TestGame.Click(Jobs + "/tx_babel");
        Assert.True(Await(() => TestGame.Text(Floor + "/layer_form/label_player_name") == "SimaYi"));
        Assert.Equal("2600", TestGame.Text(Floor + "/layer_form/label_power"));
        Assert.Equal("12", TestGame.Text(Floor + "/layer_form/layer_block/block4/layer_char_info/label_level"));
        Assert.Equal("12", TestGame.Text(Floor + "/layer_form/layer_block/block1/layer_char_info/label_level"));
        Assert.Equal("11", TestGame.Text(Floor + "/layer_form/layer_block/block5/layer_char_info/label_level"));

        TestGame.Click(Floor + "/layer_form/btn_fight");
        PlayBattleToResult();
        Assert.True(Await(() => Shown(Tower + "/content_fight/layer_reward/btn_reward")));
        Assert.Equal(250, Account.data.babel.score);
        int stones = Account.items.GetValueOrDefault(20);
        TestGame.Click(Tower + "/content_fight/layer_reward/btn_reward");
        Assert.True(Await(() => Shown(Floor + "/layer_result/btn_reset")));
        Assert.True(Shown(Floor + "/layer_result/label_win"));
        Assert.Equal(stones + 1, Account.items[20]);   // the floor's upgrade stone
        Assert.Equal(LogicDef.BABEL_LEVEL_COMPLETE, Me.myBabel.GetCurLevelInfo().status);

        int gold = Account.data.gold;
        TestGame.Click(Floor + "/layer_result/btn_reset");
        Assert.True(Await(() => TestGame.Text(Box + "/label_msg") == string.Format(DataMngr.GetText("UITXT_TOWER_TIP0"), 50)));
        TestGame.Click(Box + "/btn_ok");
        Assert.True(Await(() => Me.myBabel.GetCurLevelInfo().curLevel == 1 && TestGame.Text(Floor + "/layer_form/label_player_name") == "XiaoQiao"));
        Assert.Equal(gold - 50, Account.data.gold);

        TestGame.Click(Tower + "/top/btn_score");
        Assert.True(Await(() => TestGame.Text(Tower + "/content_score/label_score") == "250"));
        Assert.True(Shown(Tower + "/content_score/layer_box/ui_box_0/layer_1"));
        Assert.True(Shown(Tower + "/content_score/layer_box/ui_box_2/layer_2"));
        TestGame.Click(Tower + "/content_score/layer_box/ui_box_0/layer_1");
        Assert.True(Await(() => Shown(Tower + "/content_score/layer_box/ui_box_0/layer_0")));
        Assert.Contains(100, Account.data.babel.scoreRewards);

        TestGame.Click(Tower + "/top/btn_rank");
        Assert.True(Await(() => TestGame.Text(Tower + "/content_rank/layer_info/label_rank") == "3"));
        Assert.Equal("Nova", TestGame.Text(Tower + "/content_rank/scroll_view/grid/ui_babel_rank_item_2/label_name"));
        Assert.Equal("250", TestGame.Text(Tower + "/content_rank/scroll_view/grid/ui_babel_rank_item_2/label_score"));

        Account.data.babel.score = 280;   // a new ladder reply: the same player on the same row, another score
        TestGame.Click(Tower + "/top/btn_score");
        TestGame.Click(Tower + "/top/btn_rank");
        Assert.True(Await(() => TestGame.Text(Tower + "/content_rank/scroll_view/grid/ui_babel_rank_item_2/label_score") == "280"));
    }
}
