extern alias server;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;
using Stub = server::GameServer;
using Proto = server::Elvaro.Proto;

// Jobs 25 and 26 of the job list: the formation window (line-up, leader, formation choice, level
// up, reset) and the equipment windows (equip, unequip, strengthen, evolve, break), against the
// server stand-in started here on a free loopback port.
[Collection("Engine")]
public class FormationEquipTests : ServerGameTest
{
    const string SetWin = Panel + "/ui_setformation_win(Clone)";
    const string Block = SetWin + "/content_left/content_formation";
    const string HeroList = SetWin + "/content_right/content_herolist/layer_char_list";
    const string Vanguard = SetWin + "/content_right/content_vanguard";
    const string FormList = Panel + "/ui_formation_list(Clone)";
    const string Forms = FormList + "/content_right/content_list/scroll_view/grid";
    const string Hero = Panel + "/ui_character(Clone)";
    const string Slot0 = Hero + "/content_right/content_char/layer_equip/0";
    const string Equip = Panel + "/ui_equipment(Clone)";
    const string EquipTabs = Equip + "/content_right/content_list/layer_tab_content";
    const string Sell = Panel + "/ui_equipment_sell(Clone)/content_right/content_list";
    const string Broken = Panel + "/ui_equip_break_dialog(Clone)/scroll_view/Grid/ui_equip_break_item_0";
    const string BoxOk = Panel + "/ui_pop_msg_box(Clone)/content/btn_ok";
    const string BoxMsg = Panel + "/ui_pop_msg_box(Clone)/content/label_msg";
    const int ZhaoYun = 11, DiaoChan = 13;   // character 编号
    const int Stone = 20;                    // item 道具编号 of the upgrade stone

    // A click and one frame for it to take effect.
    static new void Click(string path)
    {
        TestGame.Click(path);
        EngineLoop.Frame();
    }

    static long Id(Stub.Account acc, int prototype)
    {
        return acc.characters.First(c => c.prototype == prototype).instanceID;
    }

    // Job 25: with the line-up full (main character and Zhao Yun, two at level 1) Diao Chan is
    // refused with the level it takes; Zhao Yun leads the line-up from the start, then leaves, and
    // Diao Chan takes the free cell and the lead, the only leader. The Guard formation is chosen,
    // levelled up for its coins and sky tokens, and reset for gold, giving the tokens back.
    [Fact]
    public void FormationPlacesHeroesSetsLeaderAndLevelsFormation()
    {
        Stub.Account acc = ReachHome();
        LogicMainChar main = Game.GetInstance().home.logicMainChar;
        Click(Panel + "/ui_main(Clone)/layerBottom/layerButton/layer_formation/btn_formation");
        Click(Block + "/block_bg01");
        string diaoChan = Enumerable.Range(0, 3).Select(i => HeroList + "/scroll_view/grid/ui_item_0/ui_frame_" + i).First(f => Text(f + "/label_name") == "Diao Chan");
        Click(diaoChan);
        FormatioCharNumTable.Template next = DataMngr.GetFormationCharNumTemplateByNum(3);
        Assert.Equal(string.Format(DataMngr.GetText("UITXT_FORMATION_LEVEL_TIPS"), next.charLevel, next.charNum), Text(TestGame.Tip));
        Assert.Equal(2, main.formationCharList.Count);

        // closing the window sends the line-up; the FORMATION_SYNC_CHARS answer replaces the list
        List<FormationChar> sent = main.formationCharList;
        Click(SetWin + "/content_top/button_close");
        Assert.True(Await(() => main.formationCharList != sent));
        Assert.Equal(Id(acc, ZhaoYun), acc.formationChars.Single(c => c.isLeader).charInstanceID);
        Assert.Equal(Id(acc, ZhaoYun), main.formationCharList.Single(c => c.isLeader).character.instanceID);

        Click(Panel + "/ui_main(Clone)/layerBottom/layerButton/layer_formation/btn_formation");
        Click(Block + "/layer_block/block2");
        Click(Panel + "/ui_Hero_dialog(Clone)/btn_leave");
        Click(Block + "/block_bg01");
        Click(diaoChan);
        sent = main.formationCharList;
        Click(HeroList + "/btn_confirm");
        Assert.True(Await(() => main.formationCharList != sent));
        Assert.Equal(new[] { acc.MainChar.instanceID, Id(acc, DiaoChan) }, acc.formationChars.Select(c => c.charInstanceID));
        Assert.Equal(new[] { 4, 0 }, acc.formationChars.Select(c => c.cellIndex));
        Assert.Equal(new[] { 4, 0 }, main.formationCharList.Select(c => c.cell));
        Assert.Equal(Id(acc, DiaoChan), acc.formationChars.Single(c => c.isLeader).charInstanceID);

        Click(Vanguard + "/layer_formation/btn_formation");
        Click(Forms + "/ui_item_2/bg");
        Click(FormList + "/content_left/content_detial/btn_use");
        Assert.True(Await(() => main.currentFormation.formation.prototypeID == 3));
        Assert.Equal(3, acc.data.currentFormation);
        Assert.Equal("Guard Formation", Text(FormList + "/content_left/content_detial/content/label_name"));

        Click(FormList + "/content_right/content_list/layer_tab_content/tab_1");
        Assert.Equal("200", Text(FormList + "/content_left/content_lvup/content/layer_consum/label_consum_money"));
        Click(FormList + "/content_left/content_lvup/btn_lvUp");
        Assert.True(Await(() => Text(Forms + "/ui_item_2/label_level") == "Lv.2"));
        Assert.Equal("800", Text(FormList + "/content_top/layer_money/label_num"));
        Assert.Equal("5", Text(FormList + "/content_top/layer_sky_stone/label_num"));

        Click(FormList + "/content_right/content_list/layer_tab_content/tab_0");
        Click(FormList + "/content_left/content_detial/btn_reset");
        Click(BoxOk);
        Assert.True(Await(() => Text(Panel + "/ui_Obtain_dialog(Clone)/layer_mid/content_item/ui_Obtain_item_0/ui_item0/label_num") == "5"));
        Assert.Equal("Lv.1", Text(Forms + "/ui_item_2/label_level"));
        Assert.Equal("50", Text(FormList + "/content_top/layer_gold/label_num"));
        Assert.Equal(10, acc.data.skyStone);
    }

    // Job 25: Zhao Yun (cell 1) dragged onto the empty cell 0 moves there; the main character
    // (cell 4) dragged onto him swaps with him; closing the window sends the new cells.
    [Fact]
    public void FormationHeroesMoveAndSwapByDrag()
    {
        Stub.Account acc = ReachHome();
        Click(Panel + "/ui_main(Clone)/layerBottom/layerButton/layer_formation/btn_formation");
        PlayerHost.Drag(PlayerHost.Find(Block + "/layer_block/block2"), PlayerHost.Find(Block + "/block_bg01"));
        EngineLoop.Run(10);
        PlayerHost.Drag(PlayerHost.Find(Block + "/layer_block/block5"), PlayerHost.Find(Block + "/layer_block/block2"));
        EngineLoop.Run(10);
        Click(SetWin + "/content_top/button_close");
        Assert.True(Await(() => acc.formationChars.Any(c => c.cellIndex == 0)));
        Assert.Equal(new[] { 0, 4 }, acc.formationChars.Select(c => c.cellIndex));
        Assert.Equal(new[] { acc.MainChar.instanceID, Id(acc, ZhaoYun) }, acc.formationChars.Select(c => c.charInstanceID));
    }

    // Job 26: Zhao Yun's weapon slot puts an Iron Sword on him, raising his attack and fight power
    // by the sword's (the hero window's one-tap strengthen, job 23, without the coins gives their
    // tip), and takes it off again; the sword is strengthened once (100 coins, a stone) and then as
    // far as the coins go (to level 4, 300 coins left), where one more level is refused for coins;
    // 5 stones evolve it into a Steel Sword; the other Iron Sword is broken for its price and the
    // drops of its break index, where a better piece (the Steel Sword) is warned of first.
    [Fact]
    public void EquipmentIsWornStrengthenedEvolvedAndBroken()
    {
        Stub.Account acc = ReachHome();
        MyEquip myEquip = Game.GetInstance().home.logicMainChar.myEquip;
        Click(Panel + "/ui_main(Clone)/layerBottom/layerButton/layer_char/btn_char");
        Click(Panel + "/ui_character_list(Clone)/content_right/content_list/content_char_list/scroll_view/grid/ui_item_0/ui_frame_1");
        Assert.True(Shown(Slot0 + "/sp_flag_add"));   // a sword fits the empty slot
        Click(Slot0);
        Proto.EquipInfo sword = acc.equips[0];
        Click(Equip + "/content_left/content_detial/layer_change_equip/btn_equip");
        Assert.True(Await(() => Text(Slot0 + "/label_equip_level") == "1"));
        Assert.False(Shown(Slot0 + "/sp_flag_add"));
        Assert.Equal(Id(acc, ZhaoYun), sword.charInstanceID);
        Assert.Equal(Id(acc, ZhaoYun), myEquip.GetEquip(sword.equipInstanceID).charInstanceID);
        Assert.Equal("160", Text(Hero + "/content_left/content_attribute/content/layer_view/layer_detial_attr/attr_phys_atk"));
        Assert.Equal("350", Text(Hero + "/content_right/content_char/layer_info/label_fightValue"));
        acc.data.money = 50;
        Click(Hero + "/content_right/content_char/layer_equip/btn_level_up");
        Assert.True(Await(() => Text(TestGame.Tip) == DataMngr.GetText("UITXT_ERROR_102")));
        acc.data.money = 1000;
        TestGame.RunUntil(() => Text(TestGame.Tip) == null);

        LogicChar zhaoYun = Game.GetInstance().home.logicCharDict[Id(acc, ZhaoYun)];
        Assert.Equal(sword.equipInstanceID, zhaoYun.equipList[0].instanceID);
        Click(Slot0);
        Click(Equip + "/content_left/content_detial/layer_change_equip/btn_unequip");
        Assert.True(Await(() => zhaoYun.equipList[0].instanceID == -1));
        Assert.Equal(-1, myEquip.GetEquip(sword.equipInstanceID).charInstanceID);
        Assert.Equal(-1, sword.charInstanceID);

        Click(EquipTabs + "/tab_1");
        Click(Equip + "/content_left/content_lvup/btn_lvUp");
        Assert.True(Await(() => myEquip.GetEquip(sword.equipInstanceID).level == 2));
        Click(Equip + "/content_left/content_lvup/btn_lvUp_full");
        Assert.True(Await(() => Text(Equip + "/content_left/content_lvup/content/layer_consum/label_consum_money") == "800"));
        Assert.Equal(4, myEquip.GetEquip(sword.equipInstanceID).level);
        Assert.Equal(300, acc.data.money);
        Assert.Equal(7, acc.items[Stone]);
        Click(Equip + "/content_left/content_lvup/btn_lvUp");
        Assert.True(Await(() => Text(TestGame.Tip) == DataMngr.GetText("UITXT_ERROR_102")));
        Assert.Equal(4, sword.level);

        Click(EquipTabs + "/tab_2");
        Click(Equip + "/content_left/content_starup/btn_starUp");
        Assert.True(Await(() => Text(Panel + "/ui_equip_starup_dialog(Clone)/layer_icon/label_name") == "Steel Sword"));
        Assert.Equal(2, acc.items[Stone]);
        Assert.Null(myEquip.GetEquip(sword.equipInstanceID));
        Assert.Contains(myEquip.equipDict.Values, e => e.template.name == "Steel Sword" && e.level == 4);

        Click(Equip + "/content_top/button_close");
        Click(Panel + "/ui_main(Clone)/layerBottom/layerButton/layer_equip/btn_equip");
        Click(Equip + "/content_left/content_detial/btn_split");
        Assert.Equal("Iron Sword", Text(Sell + "/scroll_view/grid/ui_item_1/label_name"));
        Click(Sell + "/scroll_view/grid/ui_item_1/bg");
        Click(Sell + "/btn_sell");
        Assert.Equal("Break the selected equipment?", Text(BoxMsg));
        Click(BoxOk);
        Assert.True(Await(() => Text(Broken + "/container_reward1/label_num") == "500"));
        Assert.Equal("Iron Sword  Lv.1", Text(Broken + "/label_title"));
        Assert.Equal("50", Text(Broken + "/label_coin_num"));
        Assert.Equal("Upgrade Stone", Text(Broken + "/container_reward0/label_name"));
        Assert.Equal("2", Text(Broken + "/container_reward0/label_num"));
        Assert.Equal(850, acc.data.money);
        Assert.Equal(4, acc.items[Stone]);
        Assert.Equal(2, myEquip.equipDict.Count);

        Click(Sell + "/scroll_view/grid/ui_item_0/bg");
        Click(Sell + "/btn_sell");
        Assert.Equal("Good equipment is selected. Break it anyway?", Text(BoxMsg));   // the Steel Sword, quality 3
    }
}
