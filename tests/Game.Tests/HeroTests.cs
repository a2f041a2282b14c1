extern alias server;
using System.Linq;
using Xunit;
using Stub = server::GameServer;

// Jobs 21, 22, 23 and 24 of the job list: the recruit building's gacha, the hero list with its
// souls, a hero's window and the main character's shapes, against the server stand-in started
// here on a free loopback port. The new account holds Zhao Yun (in the formation, one soul guard)
// and Diao Chan, 5 Zhao Yun and 20 Hua Tuo souls, exp potions, a star-guard reset item and two
// evolve materials (stubs/GameServer/account.json); draws take the hero_soul table's recruitable
// heroes in turn: Zhao Yun, Diao Chan, Hua Tuo, Lu Bu.
[Collection("Engine")]
public class HeroTests : ServerGameTest
{
    const string Gacha = Panel + "/ui_gacha(Clone)/content_main";
    const string Result = Panel + "/ui_gacha_result(Clone)/content_main";
    const string List = Panel + "/ui_character_list(Clone)";
    const string Heroes = List + "/content_right/content_list/content_char_list/scroll_view/grid/ui_item_0";
    const string Souls = List + "/content_right/content_list/content_soul_list/scroll_view/grid/ui_item_0";
    const string Hero = Panel + "/ui_character(Clone)";
    const string Tabs = Hero + "/content_right/content_char/layer_tab_content";
    const string Left = Hero + "/content_left";
    const string Attr = Left + "/content_attribute/content/layer_view/layer_detial_attr";
    const string Feed = Panel + "/ui_character_soul(Clone)";
    const string Box = Panel + "/ui_pop_msg_box(Clone)/content";
    const string Shapes = Panel + "/ui_main_char_talent(Clone)";
    const int ZhaoYunSoul = 1, DiaoChanSoul = 2, HuaTuoSoul = 3;   // hero_soul 将魂编号
    const int ExpPotion = 10, StarReset = 21, EvolveMaterial = 22; // item 道具编号

    static int SoulCount(int soul)
    {
        HeroSoulInfo info = Me.myHeroSoul.GetHeroSoul(soul);
        return info == null ? 0 : info.count;
    }

    static void Draw(string type, string button)
    {
        Click(Gacha + "/" + type + "/" + button);
    }

    // Job 21: the recruit building opens the gacha with a free draw of each type. The copper draw
    // gives Zhao Yun's souls, the silver one Diao Chan, who is held already and comes as her souls,
    // the gold one Hua Tuo, who joins. With the free draws used, a paid silver draw takes 50 of the
    // 100 gold and brings Lu Bu; a paid gold draw (280) is refused with the recharge prompt.
    [Fact]
    public void RecruitBuildingDrawsWithEachType()
    {
        Stub.Account acc = ReachHome();
        Game.GetInstance().home.TriggerFuncBuilding(Home.NAME_ZHAO_JIANG);
        Assert.True(Await(() => Text(Gacha + "/obj_copper/label_gachaTime") == string.Format(DataMngr.GetText("UITXT_GACHA_FREE_NUMBER"), 1, 1)));

        Draw("obj_copper", "btn_freeGacha");
        Assert.True(Await(() => Text(Result + "/layer_soul/label_num") == "5"));
        Assert.Equal("Zhao Yun", Text(Result + "/layer_title/label_name"));
        Assert.Equal(10, SoulCount(ZhaoYunSoul));
        Assert.Equal(DataMngr.GetText("UITXT_GACHA_FREE_NUMBER_NULL"), Text(Gacha + "/obj_copper/label_gachaTime"));
        Click(Result + "/btn_gacha_center");

        Draw("obj_silver", "btn_freeGacha");
        Assert.True(Await(() => Text(Result + "/layer_title/label_name") == "Diao Chan"));
        Assert.Equal("10", Text(Result + "/layer_soul/label_num"));
        Assert.Equal(DataMngr.GetText("UITXT_GACHA_DECOMPOSITION"), Text(Result + "/layer_soul/label_soul_tip"));
        Assert.Equal(10, SoulCount(DiaoChanSoul));
        Click(Result + "/btn_gacha_center");

        Draw("obj_gold", "btn_freeGacha");
        Assert.True(Await(() => Text(Result + "/layer_title/label_name") == "Hua Tuo"));
        Assert.Null(Text(Result + "/layer_soul/label_num"));
        Assert.Contains(Me.mCharList, c => c.prototype == 14);
        Click(Result + "/btn_gacha");

        Draw("obj_silver", "btn_gacha");
        Assert.True(Await(() => Text(Result + "/layer_title/label_name") == "Lu Bu"));
        Assert.Equal(50, Me.gold);
        Assert.Equal(50, acc.data.gold);
        Click(Result + "/btn_gacha");

        Draw("obj_gold", "btn_gacha");
        Assert.True(PlayerHost.Find(Panel + "/ui_first_charge_dialog(Clone)").activeInHierarchy);
        Assert.Equal(50, acc.data.gold);
        Assert.Equal(new[] { 1, 11, 13, 14, 15 }, acc.characters.Select(c => c.prototype).ToArray());
    }

    // Job 22: the hero list shows the three heroes and the souls tab Zhao Yun's 5 souls and Hua
    // Tuo's 20 of 20; Hua Tuo is recruited with them and joins the list, his souls spent.
    [Fact]
    public void HeroListRecruitsFromSouls()
    {
        Stub.Account acc = ReachHome();
        Click(Panel + "/ui_main(Clone)/layerBottom/layerButton/layer_char/btn_char");
        Assert.Equal("Zhao Yun", Text(Heroes + "/ui_frame_1/label_name"));
        Assert.Equal("Diao Chan", Text(Heroes + "/ui_frame_2/label_name"));

        Click(List + "/content_right/content_list/layer_tab/tab_1");
        Assert.Equal("Zhao Yun", Text(Souls + "/ui_frame_0/label_name"));
        Assert.Equal("5", Text(Souls + "/ui_frame_0/label_num"));
        Assert.Equal("Hua Tuo", Text(Souls + "/ui_frame_1/label_name"));
        Click(Souls + "/ui_frame_1");
        Assert.Equal("20/20", Text(List + "/content_left/content_soul/content/layer_gacha/label_need_num"));

        Click(List + "/content_left/content_soul/btn_gacha");
        Assert.True(Await(() => Text(Result + "/layer_title/label_name") == "Hua Tuo"));
        Assert.Equal(0, SoulCount(HuaTuoSoul));
        Assert.Equal(0, acc.data.heroSouls[HuaTuoSoul]);
        Assert.Null(Text(Souls + "/ui_frame_1/label_name"));
        Click(Result + "/btn_gacha");
        Click(List + "/content_right/content_list/layer_tab/tab_0");
        Assert.Contains(new[] { "ui_frame_1", "ui_frame_2" }, f => Text(Heroes + "/" + f + "/label_name") == "Hua Tuo");
        Assert.Contains(acc.characters, c => c.prototype == 14);
    }

    // The attribute panel finds its labels by name among the prefab's labels, and a prefab is a
    // blank placeholder here: the test gives the placeholder the labels the panel reads, as the
    // real prefab holds them, before the window is first made.
    // Job 23: Zhao Yun's window shows his attributes; one exp potion takes him to level 2 and all
    // the rest to level 6 (3400 exp by the exp table), raising his strength. His soul guard is
    // changed with the reset item and then fed 15 Hua Tuo souls up to level 2. Star up without
    // enough souls is refused and his souls' slot opens the drop guide; with a copper draw's 5
    // more souls he stars up. A talent point purchase fills the points, one raises a talent, and
    // Diao Chan, outside the formation, is split into 5 souls.
    [Fact]
    public void HeroWindowLevelsGuardsStarsTalentsAndSplits()
    {
        Stub.Account acc = ReachHome();
        Click(Panel + "/ui_main(Clone)/layerBottom/layerButton/layer_char/btn_char");
        Click(Heroes + "/ui_frame_1");
        Assert.True(Await(() => Text(Attr + "/attr_phys_atk") == "110"));
        Assert.Equal("55", Text(Attr + "/label_strength"));
        Assert.Equal(DataMngr.GetText("UITXT_ATTRIBUTE_PHYS_ATK"), Text(Attr + "/attr_name_phys_atk"));

        Click(Tabs + "/tab_3");
        Click(Left + "/content_lvup/content/layer_item/item_frame_0/sp_icon");
        Assert.True(Await(() => Text(Left + "/content_lvup/content/layer_head/label_lv") == "2"));
        Assert.Equal("4", Text(Left + "/content_lvup/content/layer_item/item_frame_0/label_num"));
        Click(Left + "/content_lvup/content/btn_useExp");
        Assert.True(Await(() => Text(Left + "/content_lvup/content/layer_head/label_lv") == "6"));
        Assert.Equal("500/1850", Text(Hero + "/content_right/content_char/layer_info/bar_exp/label_exp"));
        Assert.Equal(0, acc.items[ExpPotion]);
        Click(Tabs + "/tab_0");
        Assert.Equal("80", Text(Attr + "/label_strength"));

        const string Star = Left + "/content_star";
        Click(Tabs + "/tab_4");
        Assert.Equal("Star of Might Lv.1", Text(Star + "/content/layer_info/label_name"));
        Click(Star + "/btn_change");
        Assert.True(Await(() => Text(Star + "/content/layer_info/label_name") == "Star of Life Lv.1"));
        Assert.Equal(0, acc.items[StarReset]);
        Click(Star + "/btn_lvUp");
        for (int i = 0; i < 15; i++)
        {
            Click(Feed + "/content_right/content_list/scroll_view/grid/ui_item_0/ui_frame_1");
        }
        Assert.Equal("Lv.2", Text(Feed + "/content_left/content_lvup/content/layer_current/label_lv"));
        Click(Feed + "/content_left/content_lvup/btn_lvUp");
        Assert.True(Await(() => Text(Feed + "/content_left/content_lvup/content/label_name") == "Star of Life Lv.2"));
        Assert.Equal(5, SoulCount(HuaTuoSoul));
        Assert.Equal(2, acc.characters[1].hsGuards[0].level);
        Click(Feed + "/content_top/button_close");
        Click(Panel + "/ui_main(Clone)/layerBottom/layerButton/layer_char/btn_char");
        Click(Heroes + "/ui_frame_1");

        const string StarUp = Left + "/content_starup";
        Click(Tabs + "/tab_2");
        Assert.True(Await(() => Text(StarUp + "/content/layer_consum/item_0/layer_item/label_num") == "5/10"));
        Click(StarUp + "/btn_starUp");
        Assert.True(Await(() => Text(TestGame.Tip) == DataMngr.GetText("UITXT_ERROR_105")));
        Click(StarUp + "/content/layer_consum/item_0/layer_item");
        Assert.Equal("Zhao Yun", Text(Panel + "/ui_drops_guide(Clone)/content_left/content_detial_soul/content/label_name"));
        Game.GetInstance().home.TriggerFuncBuilding(Home.NAME_ZHAO_JIANG);
        Draw("obj_copper", "btn_freeGacha");
        Assert.True(Await(() => SoulCount(ZhaoYunSoul) == 10));
        Click(Result + "/btn_gacha_center");
        Click(Gacha.Replace("/content_main", "/content_top/button_close"));
        Click(Panel + "/ui_main(Clone)/layerBottom/layerButton/layer_char/btn_char");
        Click(Heroes + "/ui_frame_1");
        Click(Tabs + "/tab_2");
        Assert.True(Await(() => Text(StarUp + "/content/layer_consum/item_0/layer_item/label_num") == "10/10"));
        Click(StarUp + "/btn_starUp");
        Assert.True(Await(() => Text(Panel + "/ui_character_starup_dialog(Clone)/layer_item/item2/container_levelup/label_attr_new") != null));
        Assert.Equal(12, acc.characters[1].prototype);
        Assert.Equal(0, acc.items[EvolveMaterial]);
        Assert.Equal(0, SoulCount(ZhaoYunSoul));
        Assert.True(Await(() => Text(StarUp + "/content/label_max") != null));

        const string Talent = Left + "/content_talent/content";
        Click(Tabs + "/tab_1");
        Assert.Equal("3", Text(Talent + "/layer_num/label_num"));
        Click(Talent + "/layer_num/btn_buy");
        Click(Box + "/btn_ok");
        Assert.True(Await(() => Text(Talent + "/layer_num/label_num") == "10"));
        Assert.Equal(90, Me.gold);
        Click(Talent + "/layer_talent/frame_0/layer_add/btn_add");
        Assert.True(Await(() => Text(Talent + "/layer_talent/frame_0/label_lv") == "Lv.2"));
        Assert.Equal("9", Text(Talent + "/layer_num/label_num"));
        Assert.Equal(900, acc.data.money);

        Click(Hero + "/btn_next");
        Assert.Equal("Diao Chan", Text(Hero + "/content_right/content_char/layer_name/label_name"));
        Click(Tabs + "/tab_0");
        Click(Left + "/content_attribute/btn_fenjie");
        Click(Box + "/btn_ok");
        Assert.True(Await(() => Text(Panel + "/ui_Obtain_dialog(Clone)/layer_mid/content_item/ui_Obtain_item_0/ui_item0/label_name") == "Diao Chan"));
        Assert.Equal("5", Text(Panel + "/ui_Obtain_dialog(Clone)/layer_mid/content_item/ui_Obtain_item_0/ui_item0/label_num"));
        Assert.Equal(5, SoulCount(DiaoChanSoul));
        Assert.DoesNotContain(acc.characters, c => c.prototype == 13);
        Assert.DoesNotContain(Me.mCharList, c => c.prototype == 13);
    }

    // Job 24: the main character's talent window opens a second shape (the bow), which level 1
    // allows, and changes to it: the main character becomes the bow shape's character.
    [Fact]
    public void MainCharacterActivatesAndChangesShape()
    {
        Stub.Account acc = ReachHome();
        Click(Panel + "/ui_main(Clone)/layerBottom/layerButton/layer_talent/btn_talent");
        Assert.Equal("Light Blade", Text(Shapes + "/content_left/content_char/content/layer_txt/label_name"));
        Click(Shapes + "/content_right/content_talent/layer_talent/ui_frame_1");
        Assert.Equal("Light Bow", Text(Shapes + "/content_left/content_char/content/layer_txt/label_name"));
        Assert.True(PlayerHost.Find(Shapes + "/content_right/content_talent/btn_active").activeSelf);
        Click(Shapes + "/content_right/content_talent/btn_active");
        Click(Box + "/btn_ok");
        Assert.True(Await(() => PlayerHost.Find(Shapes + "/content_right/content_talent/btn_change").activeSelf));
        Assert.True(Me.myTalent.shapeList[1].enable);
        Assert.False(PlayerHost.Find(Shapes + "/content_right/content_talent/btn_active").activeSelf);

        Click(Shapes + "/content_right/content_talent/btn_change");
        Assert.True(Await(() => Text(Box + "/label_msg") == DataMngr.GetText("UITXT_CHANGETYPE_1")));
        Assert.Equal(1, Me.myTalent.currShapeIndex);
        Assert.Equal(3, Me.character.prototype);
        Assert.Equal(3, acc.MainChar.prototype);
    }

    // Job 24 past the first star: the main character stars up (the tutorial's step) with the new
    // account's two evolve materials and no soul; the shapes then show and are taken at star 2.
    [Fact]
    public void MainCharacterStarsUpAndItsShapesFollowTheStar()
    {
        Stub.Account acc = ReachHome();
        Click(Panel + "/ui_main(Clone)/layerBottom/layerButton/layer_char/btn_char");
        Click(Heroes + "/ui_frame_0");
        Click(Tabs + "/tab_2");
        Assert.True(Await(() => Text(Left + "/content_starup/content/layer_consum/item_0/layer_item/label_num") == "0/0"));
        Click(Left + "/content_starup/btn_starUp");
        Assert.True(Await(() => Me.character.charTemplate.star == 2));
        Assert.Equal(0, acc.items[EvolveMaterial]);
        Assert.Equal(16, acc.MainChar.prototype);

        Click(Panel + "/ui_main(Clone)/layerBottom/layerButton/layer_talent/btn_talent");
        Click(Shapes + "/content_right/content_talent/layer_talent/ui_frame_1");
        Assert.Equal("Light Bow", Text(Shapes + "/content_left/content_char/content/layer_txt/label_name"));
        Click(Shapes + "/content_right/content_talent/btn_active");
        Click(Box + "/btn_ok");
        Assert.True(Await(() => PlayerHost.Find(Shapes + "/content_right/content_talent/btn_change").activeSelf));
        Click(Shapes + "/content_right/content_talent/btn_change");
        Assert.True(Await(() => Me.character.prototype == 18));
    }
}
