/*
 * Drives the running client through recharge, VIP, the first-charge reward, settings, the gift
 * code and the handbooks by clicking UI paths, then checks both the client's view (Me) and the
 * server's Account record of the same player. Every test first reaches home as a new character
 * "Nova" on the server's port. The path constants are joined with indexes or names into concrete
 * widget paths, and Frame and Marked locate handbook entries by the text they show. Payment on the
 * billing side is switched by DeviceActivity.PayForTest, which Dispose turns off again.
 * OrderListener keeps the order id from the prepare reply, so a test can send validation for that
 * order a second time.
 */
extern alias server;
using System;
using System.Collections.Generic;
using System.Linq;
using Elvaro.Proto;
using UnityEngine;
using Xunit;
using Stub = server::GameServer;

// Jobs 36, 37, 38, 39 and 40 of the job list: recharge and VIP, the first-charge reward, settings,
// the gift code (CDKEY) and the handbooks, against the server stand-in started here. The billing
// stand-in answers unpaid unless a test makes it pay (DeviceActivity.PayForTest).
[Collection("Engine")]
public class RechargeSettingsTests : ServerGameTest
{
    const string Main = Panel + "/ui_main(Clone)";
    const string Gold = Main + "/content_top/layer_gold/label_num";
    const string Recharge = Panel + "/ui_recharge_vip(Clone)/content_main";
    /// <summary>
    /// A prefix that a pack index completes: Pack + 1 + "/btn_buy" is the buy button of the second
    /// listed pack.
    /// </summary>
    const string Pack = Recharge + "/content_recharge/scroll_view/grid/ui_recharge_item_";
    const string First = Panel + "/ui_first_charge(Clone)/content_main/content_item";
    const string Settings = Panel + "/ui_settings(Clone)";
    const string Cdkey = Panel + "/ui_CDKEY(Clone)";
    const string HeroBook = Panel + "/ui_manual_character(Clone)/content_right/content_list/content_char_all";
    const string EquipBook = Panel + "/ui_manual_equipment(Clone)/content_right/content_list/content_char_all";

    /// <summary>
    /// xUnit disposes each test's instance after it runs, so billing goes back to unpaid even when
    /// a paying test fails partway and cannot leak into later tests.
    /// </summary>
    public override void Dispose()
    {
        DeviceActivity.PayForTest(false);
        base.Dispose();
    }

    // The path of the list frame whose name label reads name.
    static string Frame(string list, string name)
    {
        // Picks the first label whose path starts with list, ends in "/label_name" and reads name;
        // First throws if none matches, which fails the test. The last segment is then cut, so
        // "a/b/label_name" gives the frame "a/b".
        string label = PlayerHost.Labels().First(l => l.Key.StartsWith(list) && l.Key.EndsWith("/label_name") && l.Value == name).Key;
        return label.Substring(0, label.LastIndexOf('/'));
    }

    static bool Marked(string frame)
    {
        // A frame counts as marked only when its icon's color equals Color.white exactly; any tint
        // counts as unmarked.
        return PlayerHost.Find(frame + "/sp_icon").GetComponent<UISprite>().color.Equals(Color.white);
    }

    class OrderListener : Observer
    {
        /// <summary>
        /// Holds the order id of the latest CHARGE_ORDER_PREPARE_REPLY, and stays null until one
        /// arrives.
        /// </summary>
        public string order;

        public OrderListener()
        {
            RegisterEvent((int)UIMsgEnum.CHARGE_ORDER_PREPARE_REPLY, (param, sender) => order = ((ChargeOrderPrepareReply)param).cpOrderID);
        }
    }

    static void OpenSettings()
    {
        TestGame.Click(Main + "/layerBottom/layerButton/layer_setting/btn_setting");
    }

    // Job 36: the recharge window lists the recharge table's packs and has the VIP tab; buying a
    // pack prepares its order on the server, the billing side answers unpaid, and the gold stays.
    [Fact]
    public void RechargeListsPacksAndUnpaidBuyKeepsGold()
    {
        TestGame.ReachHome(server.Port, "Nova");
        TestGame.Click(Main + "/content_top/layerHead/btn_recharge");
        // The row order is taken to follow the order of the table's Values, so row i is checked
        // against template i.
        List<RechargeTable.Template> packs = DataMngr.GetAllRechargeTemplate().Values.ToList();
        for (int i = 0; i < packs.Count; i++)
        {
            Assert.Equal(packs[i].mName, TestGame.Text(Pack + i + "/label_name"));
            Assert.Equal(packs[i].mPriceString, TestGame.Text(Pack + i + "/label_pay_value"));
        }

        TestGame.Click(Recharge + "/top/btn_vip");
        Assert.Equal("VIP1", TestGame.Text(Recharge + "/content_vip/layer_vip_info/label_vip_level"));
        Assert.Equal(DataMngr.GetVipTemplate(1).shopTemplate.discountValue.ToString(), TestGame.Text(Recharge + "/content_vip/layer_vip_info/layer_reward/label_gold_num"));
        TestGame.Click(Recharge + "/top/btn_recharge");

        // Read before buying, because an unpaid answer must leave this amount unchanged.
        int gold = Account.data.gold;
        TestGame.Click(Pack + "0/btn_buy");
        Assert.True(Tipped("UITXT_TIPS_CHONG_ZHI_SHI_BAI"));
        // The order was prepared but never paid, so it stays in the server's order map, whose
        // single value is the pack's id.
        Assert.Equal(new[] { packs[0].prototypeID }, Account.charge.orders.Values);
        Assert.Equal(gold, Account.data.gold);
        // Me is the client's copy, so the unchanged gold is checked on both sides and on the
        // window's own label.
        Assert.Equal(gold, Me.gold);
        Assert.Equal(gold.ToString(), TestGame.Text(Panel + "/ui_recharge_vip(Clone)/content_top/layer_gold/label_num"));
    }

    // Jobs 36 and 37 paid: with the billing side paying, a pack brings its gold (tripled the first
    // time) and VIP experience; the first-charge reward becomes claimable and its claim gives the
    // reward once. The delivered order is not delivered again.
    [Fact]
    public void PaidChargeRaisesGoldAndVipAndFirstChargeClaimWorks()
    {
        TestGame.ReachHome(server.Port, "Nova");
        RechargeTable.Template pack = DataMngr.GetRechargeTemplate(2);
        int gold = Me.gold;
        int heroes = Account.characters.Count;
        int equips = Account.equips.Count;
        TestGame.Click(Main + "/content_top/layerHead/btn_recharge");
        OrderListener listener = new OrderListener();
        UILogic.GetInstance().RegisterObserver(listener);
        // Must be switched on before the click, so that the buy goes through as paid.
        DeviceActivity.PayForTest(true);
        TestGame.Click(Pack + "1/btn_buy");
        // The first charge multiplies the pack's gold. For example, with 50 gold before, a pack of
        // 100 gold and a factor of 3, the label must reach 50 + 100 * 3 = 350.
        int paid = gold + pack.mGoldNum * pack.mFirstTimeReward;
        Assert.True(Await(() => TestGame.Text(Panel + "/ui_recharge_vip(Clone)/content_top/layer_gold/label_num") == paid.ToString()));
        Assert.Equal("VIP1", TestGame.Text(Recharge + "/top/label_vip_level_value"));
        Assert.Equal(1, Me.VIPLevel);
        // VIP experience keeps only what is left over after reaching VIP1, which is the pack's
        // gold minus VIP0's experience limit.
        Assert.Equal(pack.mGoldNum - DataMngr.GetVipTemplate(0).expLimit, Me.vipExp);
        // Removed once the order has arrived, so the listener does not stay registered with the
        // shared UILogic instance.
        UILogic.GetInstance().UnregisterObserver(listener);
        Assert.NotNull(listener.order);
        // A delivered order is removed from the server's map, and that is what later refuses a
        // second delivery.
        Assert.Empty(Account.charge.orders);
        Assert.True(Me.myOrderState.IsFirstPayRewardGainable());

        // The recharge window is hidden so the first-charge button on the main screen can be
        // clicked.
        Game.GetInstance().uiRecharge.HideSelf();
        TestGame.Click(Main + "/content_top/layerHead/btn_first");
        Assert.Equal(DataMngr.GetText("UITXT_SHOUCHONG_TEXT6"), TestGame.Text(First + "/btn_ok/Label"));
        TestGame.Click(First + "/btn_ok");
        // Waits for both the client's claimed flag and a drop box label showing the reward hero.
        Assert.True(Await(() => Me.myOrderState.isGetFirstPayReward() && PlayerHost.Labels().Any(l => l.Key.StartsWith(Panel + "/ui_dropbox(Clone)") && l.Value == "Zhao Yun")));
        // The expected gold is read from the server's first_pay_res table rather than written out,
        // so the test follows the table data.
        int firstGold = Stub.TableFile.Int(Stub.TableFile.Get("first_pay_res").Find("物品", "显示_元宝"), "数量");
        Assert.True(Await(() => Me.gold == paid + firstGold));
        Assert.Equal(heroes + 1, Account.characters.Count);
        Assert.Equal(equips + 1, Account.equips.Count);

        // A second claim is refused with code 880, and validation sent again for the delivered
        // order is refused with code 1; the gold stays at paid + firstGold.
        UILogic.GetInstance().QueryFirstPayReward();
        Assert.True(Tipped("UITXT_ERROR_880"));
        UILogic.GetInstance().ChargeValidationData(listener.order);
        Assert.True(Tipped("UITXT_ERROR_1"));
        Assert.Equal(paid + firstGold, Account.data.gold);
    }

    // Job 36, VIP tab: a VIP pack sells once to a player of its VIP level, for its gold; the pack of
    // a higher level is refused by the server too.
    [Fact]
    public void VipPackSellsOnceAtItsVipLevel()
    {
        TestGame.ReachHome(server.Port, "Nova");
        TestGame.Click(Main + "/content_top/layerHead/btn_recharge");
        // Pays for one pack to reach VIP1, then turns paying off again so that only the gold
        // purchase below is measured.
        DeviceActivity.PayForTest(true);
        TestGame.Click(Pack + "1/btn_buy");
        Assert.True(Await(() => Me.VIPLevel == 1));
        DeviceActivity.PayForTest(false);

        ShopTable.Template vip1 = DataMngr.GetVipTemplate(1).shopTemplate;
        int gold = Account.data.gold;
        // The item given by the VIP pack, which is the item inside the shop entry, counted before
        // the purchase.
        int box = vip1.itemTemplate.itemTemplate.prototypeID;
        int boxes = Account.items.GetValueOrDefault(box);
        TestGame.Click(Recharge + "/top/btn_vip");
        TestGame.Click(Recharge + "/content_vip/layer_vip_info/layer_reward/btn_buy");
        Assert.True(Tipped("UITXT_SHOP_GOU_MAI_WIN"));
        // Once bought, the button's label turns to the "bought" text.
        Assert.Equal(DataMngr.GetText("UITXT_SHOP_YI_GOU_MAI"), TestGame.Text(Recharge + "/content_vip/layer_vip_info/layer_reward/btn_buy/label_buy"));
        Assert.Equal(gold - vip1.discountValue, Account.data.gold);
        Assert.Equal(boxes + vip1.itemCount, Account.items[box]);
        Assert.True(Await(() => Me.gold == gold - vip1.discountValue));

        // Sent straight to the network, past the UI, so the server's own checks are exercised:
        // code 750 for a repeat purchase and code 112 for the VIP2 pack.
        NetMsg.GetInstance().net.SendData(CmdType.BUY_FROM_SHOP, new BuyFromShop { itemid = vip1.protoId, itemcount = 1 });
        Assert.True(Tipped("UITXT_ERROR_750"));
        NetMsg.GetInstance().net.SendData(CmdType.BUY_FROM_SHOP, new BuyFromShop { itemid = DataMngr.GetVipTemplate(2).shopTemplate.protoId, itemcount = 1 });
        Assert.True(Tipped("UITXT_ERROR_112"));
        Assert.Equal(gold - vip1.discountValue, Account.data.gold);
    }

    // The server delivers only orders it prepared: validation data naming no order gives nothing.
    [Fact]
    public void ValidationWithoutAPreparedOrderGivesNothing()
    {
        TestGame.ReachHome(server.Port, "Nova");
        int gold = Account.data.gold;
        int vipExp = Account.data.vipExp;
        // An order id that was never prepared, so the server has nothing to deliver.
        UILogic.GetInstance().ChargeValidationData("forged-order");
        Assert.True(Tipped("UITXT_ERROR_1"));
        Assert.Equal(gold, Account.data.gold);
        Assert.Equal(vipExp, Account.data.vipExp);
        // firstPayFlag stays 0, so the failed validation also does not count as a first charge.
        Assert.Equal(0, Account.charge.firstPayFlag);
    }

    // Job 37: the first-charge window shows its rewards; before a paid charge its button leads to
    // recharge, and a claim sent anyway is refused by the server.
    [Fact]
    public void FirstChargeWindowShowsAndClaimIsRefusedBeforePaying()
    {
        TestGame.ReachHome(server.Port, "Nova");
        TestGame.Click(Main + "/content_top/layerHead/btn_first");
        Assert.Equal(DataMngr.GetText("UITXT_SHOUCHONG_TEXT1"), TestGame.Text(First + "/label_1"));
        Assert.Equal("Zhao Yun", TestGame.Text(First + "/items/ui_item1/label_name"));
        Assert.Equal(DataMngr.GetText("UITXT_SHOUCHONG_TEXT5"), TestGame.Text(First + "/btn_ok/Label"));
        // Before any paid charge, this button opens the recharge window instead of claiming.
        TestGame.Click(First + "/btn_ok");
        Assert.True(Game.GetInstance().uiRecharge.IsOpen());

        int gold = Account.data.gold;
        int heroes = Account.characters.Count;
        // The claim is sent directly, skipping the button, to check that the server refuses it on
        // its own.
        UILogic.GetInstance().QueryFirstPayReward();
        Assert.True(Tipped("UITXT_ERROR_1"));
        Assert.Equal(0, Account.charge.firstPayFlag);
        Assert.Equal(gold, Account.data.gold);
        Assert.Equal(heroes, Account.characters.Count);
    }

    // Job 37, the prompt: "out of gold" before any charge offers the first-charge gift, and still
    // does after logging out and in again.
    [Fact]
    public void FirstChargePromptShowsAgainAfterLoggingOut()
    {
        const string Prompt = Panel + "/ui_first_charge_dialog(Clone)";
        TestGame.ReachHome(server.Port, "Nova");
        // Opens the "out of gold" prompt directly, without needing to run out of gold.
        SUIMessagebox.GetInstance().ShowRechargeGold();
        Assert.Equal(DataMngr.GetText("UITXT_SHOP_NO_MONEY"), TestGame.Text(Prompt + "/layer_top/label_tip"));
        TestGame.Click(Prompt + "/layer_bottom/btn_cancel");

        OpenSettings();
        // Logs out, waits until the login screen's server label has text, then logs in again as
        // the same device.
        TestGame.Click(Settings + "/layer_bottom/btn_back_login");
        Assert.True(TestGame.RunUntil(() => TestGame.Text(TestGame.Login + "/layerLogin/server/label_server") != null));
        TestGame.Click(TestGame.Login + "/layerLogin/btn_login");
        Assert.True(Await(() => TestGame.Text(TestGame.Head + "/label_name") == "Nova"));
        SUIMessagebox.GetInstance().ShowRechargeGold();
        Assert.Equal(DataMngr.GetText("UITXT_SHOP_NO_MONEY"), TestGame.Text(Prompt + "/layer_top/label_tip"));
        TestGame.Click(Prompt + "/layer_bottom/btn_ok");
        Assert.True(Game.GetInstance().uiRecharge.IsOpen());
    }

    // Job 38: settings toggles music and sound together (kept in PlayerPrefs), opens the notices
    // and both handbooks, and logs out to the login screen.
    [Fact]
    public void SettingsToggleMusicOpenNoticesAndHandbooksAndLogOut()
    {
        TestGame.ReachHome(server.Port, "Nova");
        OpenSettings();
        // Starts from the current mute state, because PlayerPrefs may keep it from before the
        // test.
        bool muted = RunParam.GetInstance().MusicMute;
        // Two clicks turn the sound off and back on (or the other way), so both directions are
        // checked and the test ends in the state it started from.
        for (int i = 0; i < 2; i++)
        {
            TestGame.Click(Settings + "/content_music/sp_music");
            muted = !muted;
            // A condition that never holds with a budget of 1 lets the loop run before the check,
            // so the click's effects are applied.
            TestGame.RunUntil(() => false, 1);
            Assert.Equal(muted, RunParam.GetInstance().MusicMute);
            Assert.Equal(muted, RunParam.GetInstance().SoundMute);
            // The default of -1 makes a missing key fail both the 0 and the 1 expectation.
            Assert.Equal(muted ? 1 : 0, PlayerPrefs.GetInt("music_mute", -1));
            Assert.Equal(muted ? 1 : 0, PlayerPrefs.GetInt("sound_mute", -1));
            Assert.Equal(muted ? "switch_music_1" : "switch_music_0", PlayerHost.Find(Settings + "/content_music/sp_music").GetComponent<UISprite>().spriteName);
        }

        // the notices the server sent at login, or one as LOGIN_NOTICE brings it
        if (Me.myNotice.loginNotice.Count == 0)
        {
            // Used only when the login brought no notices, so the notice window has at least one
            // title to show.
            LoginNotice notice = new LoginNotice();
            notice.notices.Add(new LoginNotice.Notice { id = 1, title = "Welcome", content = "Hello" });
            Me.myNotice.OnSycnNotice(notice);
        }
        TestGame.Click(Settings + "/layer_bottom/btn_notice");
        Assert.True(Game.GetInstance().uiNotice.IsOpen());
        Assert.Contains(PlayerHost.Labels(), l => l.Key.StartsWith(Panel + "/ui_notice(Clone)") && l.Value == Me.myNotice.loginNotice[0].title);
        Game.GetInstance().uiNotice.HideSelf();

        OpenSettings();
        TestGame.Click(Settings + "/content_manual_character/sp_manual");
        // Frame fails if no entry with this name exists, so the hero handbook must list the
        // starting hero.
        Assert.Equal("Zhao Yun", TestGame.Text(Frame(HeroBook, "Zhao Yun") + "/label_name"));
        OpenSettings();
        TestGame.Click(Settings + "/content_manual_equipment/sp_manual");
        Assert.Equal("Iron Sword", TestGame.Text(Frame(EquipBook, "Iron Sword") + "/label_name"));

        OpenSettings();
        TestGame.Click(Settings + "/layer_bottom/btn_back_login");
        Assert.True(TestGame.RunUntil(() => TestGame.Text(TestGame.Login + "/layerLogin/server/label_server") != null));
    }

    // Job 39: a gift code of the server's list gives its items with the success tip, once; an
    // unknown code gives the error tip.
    [Fact]
    public void CdkeyFromTheListGivesItsItemsAndUnknownGivesError()
    {
        TestGame.ReachHome(server.Port, "Nova");
        Stub.GiftCardData card = server.data.giftCards[0];
        int gold = Me.gold;
        // The potion is looked up by its template key, and its count is taken before the code is
        // used.
        int potion = DataMngr.GetItemTemplate("经验药_01").prototypeID;
        int potions = Account.items.GetValueOrDefault(potion);
        int equips = Account.equips.Count;
        OpenSettings();
        TestGame.Click(Settings + "/layer_bottom/btn_CDKEY");
        PlayerHost.Type(PlayerHost.Find(Cdkey + "/input"), card.code);
        // On this window, btn_back_login is the button that submits the typed code.
        TestGame.Click(Cdkey + "/btn_back_login");
        Assert.True(Tipped("UITXT_ERROR_882"));
        Assert.Equal(potions + 5, Me.myItem.GetItem(potion).count);
        Assert.Equal(gold + 50, Me.gold);
        Assert.Equal(gold + 50, Account.data.gold);
        Assert.Equal(equips + 1, Account.equips.Count);
        Assert.Equal("equip_armor_1", DataMngr.GetEquipTemplate(Account.equips.Last().prototypeID).prototypeStr);

        // Waits, up to a budget of 200, for the success tip to clear, so that the next Tipped
        // check sees a new tip and not the old one.
        TestGame.RunUntil(() => TestGame.Text(Tip) == null, 200);
        TestGame.Click(Cdkey + "/btn_back_login");
        // The code is still in the input field, so this is the same card again; a used code gets
        // the same error (883) as an unknown one.
        Assert.True(Tipped("UITXT_ERROR_883"));
        PlayerHost.Type(PlayerHost.Find(Cdkey + "/input"), "NO-SUCH-CODE");
        TestGame.RunUntil(() => TestGame.Text(Tip) == null, 200);
        TestGame.Click(Cdkey + "/btn_back_login");
        Assert.True(Tipped("UITXT_ERROR_883"));
        Assert.Equal(gold + 50, Account.data.gold);
    }

    // Job 40: the handbooks mark what COLLECTION_SYNC says was collected (the account's heroes and
    // equipment from the start); a piece of equipment gained later is marked too, and the settings
    // count follows.
    [Fact]
    public void HandbooksMarkTheCollection()
    {
        TestGame.ReachHome(server.Port, "Nova");
        List<int> heroes = Account.collection.heroes;
        int equips = Account.collection.equips.Count;
        Assert.NotEmpty(heroes);
        OpenSettings();
        // Both counts use the "(collected/total)" format, with the totals coming from the handbook
        // sorters.
        Assert.Equal(string.Format("({0}/{1})", heroes.Count, SUIManualCharSort.GetInstance().numChar), TestGame.Text(Settings + "/content_manual_character/label_manual_num"));
        Assert.Equal(string.Format("({0}/{1})", equips, SUIManualEquipSort.GetInstance().numEquip), TestGame.Text(Settings + "/content_manual_equipment/label_manual_num"));
        TestGame.Click(Settings + "/content_manual_character/sp_manual");
        List<CharTable.Template> book = SUIManualCharSort.GetInstance().CharSort(0);
        // Makes sure at least one hero is not collected, so the loop below also checks the
        // unmarked case.
        Assert.Contains(book, c => !heroes.Contains(c.prototypeID));
        foreach (CharTable.Template c in book)
        {
            Assert.Equal(heroes.Contains(c.prototypeID), Marked(Frame(HeroBook, c.name)));
        }

        EquipTable.Template armor = DataMngr.GetEquipTemplate("equip_armor_1");
        // The armor is not collected before the gift code, so any mark it gets afterwards comes
        // from the card.
        Assert.DoesNotContain(armor.prototypeID, Account.collection.equips);
        OpenSettings();
        TestGame.Click(Settings + "/layer_bottom/btn_CDKEY");
        PlayerHost.Type(PlayerHost.Find(Cdkey + "/input"), server.data.giftCards[0].code);
        TestGame.Click(Cdkey + "/btn_back_login");
        Assert.True(Tipped("UITXT_ERROR_882"));
        OpenSettings();
        // The equipment count goes up by exactly one, which is the armor from the card.
        Assert.Equal(string.Format("({0}/{1})", equips + 1, SUIManualEquipSort.GetInstance().numEquip), TestGame.Text(Settings + "/content_manual_equipment/label_manual_num"));
        TestGame.Click(Settings + "/content_manual_equipment/sp_manual");
        Assert.True(Marked(Frame(EquipBook, armor.name)));
        Assert.True(Marked(Frame(EquipBook, "Iron Sword")));   // a starting piece
        // Equipment that was never held stays unmarked.
        Assert.False(Marked(Frame(EquipBook, DataMngr.GetEquipTemplate("equip_sword_2").name)));
    }
}
