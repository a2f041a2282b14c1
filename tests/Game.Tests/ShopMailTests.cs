extern alias server;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;
using Stub = server::GameServer;

// Jobs 27, 28, 30 and 31 of the job list: the package, the mall, the wandering merchant and the
// mailbox, against the server stand-in started here on a free loopback port.
[Collection("Engine")]
public class ShopMailTests : ServerGameTest
{
    /// <summary>
    /// Each path is matched exactly against PlayerHost's object and label paths, so a renamed
    /// window or node breaks the lookup; rows of a grid differ only by their numeric suffix.
    /// </summary>
    const string Pack = Panel + "/ui_package(Clone)";
    const string PackList = Pack + "/content_right/content_list/scroll_view/grid";
    const string Store = Panel + "/ui_store_win(Clone)/content_main";
    const string ItemTab = Store + "/content_item/scroll_view/grid/ui_prop_item_0";
    const string GiftTab = Store + "/content_gift/scroll_view/grid/ui_prop_item_0";
    const string ItemDialog = Panel + "/ui_item_dialog(Clone)";
    const string GiftDialog = Panel + "/ui_gift_dialog(Clone)";
    const string Wander = Panel + "/ui_wander_store_win(Clone)/content_main";
    const string WanderList = Wander + "/content_honor/scroll_view/grid/ui_prop_item_0";
    const string Mails = Panel + "/ui_mail_list(Clone)/content_right/content_list/content_mail_list/scroll_view/grid";
    const string MailDialog = Panel + "/ui_mail_dialog(Clone)";
    // item prototypes of Resources/Data/item
    const int SmallExpPotion = 10, StaminaPotion = 30, GiftBox = 40, Rose = 50;

    /// <summary>
    /// The count of item prototype `item` on the client; a null ItemInfo counts as zero, so a
    /// used-up stack reads 0 instead of throwing.
    /// </summary>
    static int Held(int item)
    {
        ItemInfo info = Me.myItem.GetItem(item);
        return info == null ? 0 : info.count;
    }

    /// <summary>
    /// True when any active label, at any path, reads exactly `text`; it is used where the
    /// message's window path is not pinned down.
    /// </summary>
    static bool Shows(string text)
    {
        return PlayerHost.Labels().Any(l => l.Value == text);
    }

    // Job 27: the usable tab lists the stamina potions and the gift boxes held; a potion is used
    // (its 道具价值 20 of stamina), and a gift box opens into its drops (50 gold, 2 small exp
    // potions), shown in the drop box.
    [Fact]
    public void PackageUsesAnItemAndOpensAChest()
    {
        Stub.Account acc = ReachHome();
        // Starting potions, boxes, stamina and gold come from the server account, so the checks
        // below hold whatever the account starts with.
        int potions = acc.items[StaminaPotion], boxes = acc.items[GiftBox], stamina = acc.data.stamina, gold = acc.data.gold;
        TestGame.Click(TestGame.UiPanel + "/ui_main(Clone)/layerBottom/layerButton/layer_pack/btn_pack");
        TestGame.Click(Pack + "/content_right/content_list/layer_tab/tab_2");
        Assert.Equal("Stamina Potion", TestGame.Text(PackList + "/ui_item_0/label_name"));
        Assert.Equal(potions.ToString(), TestGame.Text(PackList + "/ui_item_0/label_num"));
        Assert.Equal("Gift Box", TestGame.Text(PackList + "/ui_item_1/label_name"));
        Assert.Equal(boxes.ToString(), TestGame.Text(PackList + "/ui_item_1/label_num"));

        // No row is clicked first: the use button works on the entry the tab starts with, the
        // stamina potion at row 0.
        TestGame.Click(Pack + "/content_left/content_detial/btn_use");
        Assert.True(TestGame.Await(() => TestGame.Text(TestGame.Tip) == "Used: stamina"));
        // Checked on both sides: Me.stamina is the client's value and acc.data.stamina the
        // server's record; both rise by the potion's 20.
        Assert.Equal(stamina + 20, Me.stamina);
        Assert.Equal(stamina + 20, acc.data.stamina);
        Assert.Equal((potions - 1).ToString(), TestGame.Text(PackList + "/ui_item_0/label_num"));

        // Selecting the gift box row makes the next use open the box instead of using another
        // potion.
        TestGame.Click(PackList + "/ui_item_1/bg");
        TestGame.Click(Pack + "/content_left/content_detial/btn_use");
        const string Drops = Panel + "/ui_dropbox(Clone)/layer_mid/content_item/ui_dropbox_item_0/content_0";
        Assert.True(TestGame.Await(() => TestGame.Text(Drops + "/ui_item0/label_name") == "Gold"));
        Assert.Equal("50", TestGame.Text(Drops + "/ui_item0/label_num"));
        Assert.Equal("Small Exp Potion", TestGame.Text(Drops + "/ui_item1/label_name"));
        Assert.Equal("2", TestGame.Text(Drops + "/ui_item1/label_num"));
        Assert.Equal(gold + 50, Me.gold);
        // Held reads the client's count and acc.items the server's; both must drop by exactly one
        // box.
        Assert.Equal(boxes - 1, Held(GiftBox));
        Assert.Equal(boxes - 1, acc.items[GiftBox]);
    }

    // Job 28: with 100 gold, the gift tab's daily gift box (30 gold, 2 a day) is bought twice and
    // then refused as sold out; the item tab buys 2 stamina potions (20 gold each, 5 a day); with
    // no gold left a small exp potion (10 gold) is refused with the recharge prompt.
    [Fact]
    public void MallBuysOnEachTabAndRefusesOverStockAndWithoutGold()
    {
        Stub.Account acc = ReachHome();
        // The 100 gold fixes the arithmetic below: 100 − 30 − 30 = 40 after both gift boxes, then
        // 40 − 2 × 20 = 0 after the potions, so the 10-gold potion must be refused.
        Assert.Equal(100, acc.data.gold);
        int boxes = acc.items[GiftBox], potions = acc.items[StaminaPotion];
        // The mall is opened by triggering its building in code, not by tapping it.
        Game.GetInstance().home.TriggerFuncBuilding(Home.NAME_SHANG_CHEN);
        Assert.True(TestGame.Await(() => TestGame.Text(ItemTab + "/ui_shopitem_frame1/label_name") == "Stamina Potion"));
        Assert.Equal("5/5", TestGame.Text(ItemTab + "/ui_shopitem_frame1/label_check"));

        TestGame.Click(Store + "/top/btn_gift");
        Assert.Equal("2/2", TestGame.Text(GiftTab + "/ui_shopitem_frame1/label_check"));
        TestGame.Click(GiftTab + "/ui_shopitem_frame1/btn_detail");
        TestGame.Click(GiftDialog + "/btn_buy");
        // Await holds until the reply turns the stock label from 2/2 to 1/2; gold is then 100 − 30
        // = 70.
        Assert.True(TestGame.Await(() => TestGame.Text(GiftTab + "/ui_shopitem_frame1/label_check") == "1/2"));
        Assert.Equal(70, Me.gold);
        TestGame.Click(GiftTab + "/ui_shopitem_frame1/btn_detail");
        TestGame.Click(GiftDialog + "/btn_buy");
        // After the second purchase the stock label shows the bought text instead of a 0/2 count.
        Assert.True(TestGame.Await(() => TestGame.Text(GiftTab + "/ui_shopitem_frame1/label_check") == DataMngr.GetText("UITXT_SHOP_YI_GOU_MAI")));
        Assert.Equal(boxes + 2, Held(GiftBox));
        Assert.Equal(40, acc.data.gold);

        TestGame.Click(GiftTab + "/ui_shopitem_frame1/btn_detail");
        // When sold out the buy button is disabled; clicking it anyway and then settling shows no
        // request changed the server's gold or boxes.
        Assert.False(PlayerHost.Find(GiftDialog + "/btn_buy").GetComponent<SUIImageButton>().isEnabled);
        TestGame.Click(GiftDialog + "/btn_buy");
        SettleServer();
        Assert.Equal(40, acc.data.gold);
        Assert.Equal(boxes + 2, acc.items[GiftBox]);

        TestGame.Click(Store + "/top/btn_item");
        TestGame.Click(ItemTab + "/ui_shopitem_frame1/btn_detail");
        // btn_add raises the amount to buy to 2, checked on the label before buying.
        TestGame.Click(ItemDialog + "/layer_buy/btn_add");
        Assert.Equal("2", TestGame.Text(ItemDialog + "/layer_buy/label_buy_num"));
        TestGame.Click(ItemDialog + "/btn_buy");
        // 5/5 less the two bought gives 3/5, and 40 − 2 × 20 leaves 0 gold.
        Assert.True(TestGame.Await(() => TestGame.Text(ItemTab + "/ui_shopitem_frame1/label_check") == "3/5"));
        Assert.Equal(potions + 2, Held(StaminaPotion));
        Assert.Equal(0, Me.gold);

        // The count is read before the attempt; GetValueOrDefault lets the server check pass when
        // the account holds none of the item at all.
        int exp = Held(SmallExpPotion);
        TestGame.Click(ItemTab + "/ui_shopitem_frame0/btn_detail");
        TestGame.Click(ItemDialog + "/btn_buy");
        Assert.True(Shows(DataMngr.GetText("UITXT_SHOP_NO_MONEY")));
        SettleServer();
        Assert.Equal(exp, acc.items.GetValueOrDefault(SmallExpPotion));
    }

    // Job 30: the merchant lists its first two goods; the rose (10 gold) is sold and marked bought;
    // a paid refresh (20 gold) brings the next two goods.
    [Fact]
    public void WanderingMerchantListsRefreshesAndSells()
    {
        Stub.Account acc = ReachHome();
        // The rose costs 10 and the refresh 20, so gold is expected at gold − 10 and then gold −
        // 30.
        int gold = acc.data.gold;
        Game.GetInstance().home.TriggerFuncBuilding(Home.NAME_SHANGE_REN);
        Assert.True(TestGame.Await(() => TestGame.Text(WanderList + "/ui_shopitem_frame1/label_name") == "Rose"));
        Assert.Equal("Upgrade Stone", TestGame.Text(WanderList + "/ui_shopitem_frame0/label_name"));
        Assert.Equal("1/1", TestGame.Text(WanderList + "/ui_shopitem_frame1/label_check"));

        TestGame.Click(WanderList + "/ui_shopitem_frame1/btn_detail");
        TestGame.Click(ItemDialog + "/btn_buy");
        Assert.True(TestGame.Await(() => TestGame.Text(WanderList + "/ui_shopitem_frame1/label_check") == DataMngr.GetText("UITXT_SHOP_YI_GOU_MAI")));
        Assert.Equal(1, Held(Rose));
        Assert.Equal(gold - 10, Me.gold);

        TestGame.Click(Wander + "/top/btn_refresh");
        // The confirm box formats the refresh cost, 20, into the text under that key.
        Assert.Equal(string.Format(DataMngr.GetText("UITXT_SHOP_REFRESH_QUEREN"), 20), TestGame.Text(Panel + "/ui_pop_msg_box(Clone)/content/label_msg"));
        TestGame.Click(Panel + "/ui_pop_msg_box(Clone)/content/btn_ok");
        Assert.True(TestGame.Await(() => TestGame.Text(WanderList + "/ui_shopitem_frame0/label_name") == "Small Exp Potion"));
        Assert.Equal("Stamina Potion", TestGame.Text(WanderList + "/ui_shopitem_frame1/label_name"));
        Assert.Equal("1/1", TestGame.Text(WanderList + "/ui_shopitem_frame1/label_check"));
        Assert.Equal(gold - 30, Me.gold);
        // One paid refresh leaves refreshCount at 1 on the merchant of that type.
        Assert.Equal(1, Me.myShop.QueryMerchantByType(LogicDef.SHOP_ITEM_TYPE_MERCHANT_2).refreshCount);
    }

    // Job 31: the mailbox lists the three mails, unread first; opening the one without
    // attachments marks it read; taking a mail's attachments (50 gold, 2 stamina potions) adds
    // them and removes the mail.
    [Fact]
    public void MailboxReadsMailAndTakesAttachments()
    {
        Stub.Account acc = ReachHome();
        int gold = acc.data.gold, potions = acc.items[StaminaPotion];
        // The mail count comes from the server after login, so the label is awaited until it reads
        // 3.
        Assert.True(TestGame.Await(() => TestGame.Text(TestGame.UiPanel + "/ui_main(Clone)/content_top/layerHead/btn_mail/layerNum/Label") == "3"));
        TestGame.Click(TestGame.UiPanel + "/ui_main(Clone)/content_top/layerHead/btn_mail");
        Assert.Equal("Newcomer's supplies", TestGame.Text(Mails + "/ui_mail_0/label_name"));
        Assert.Equal("Maintenance gift", TestGame.Text(Mails + "/ui_mail_1/label_name"));
        Assert.Equal("Welcome", TestGame.Text(Mails + "/ui_mail_2/label_name"));

        // Row 2 is "Welcome", the mail without attachments; opening it drops the unread count from
        // 3 to 2, and the server's readTime is awaited because the read request is sent
        // asynchronously.
        TestGame.Click(Mails + "/ui_mail_2/bg");
        Assert.Equal("Welcome to the Three Kingdoms, my lord.", TestGame.Text(MailDialog + "/layer_middle/content/label_text"));
        Assert.True(Me.myMail.GetMail(2).IsRead());
        Assert.Equal(2, Me.myMail.GetMailUnReadCount());
        Assert.True(TestGame.Await(() => acc.mails.Single(m => m.title == "Welcome").readTime > 0));
        TestGame.Click(MailDialog + "/layer_bottom/btn_close");

        // Row 1, "Maintenance gift", holds 50 gold and 2 stamina potions; gaining them opens the
        // obtain dialog with the potions in its second slot.
        TestGame.Click(Mails + "/ui_mail_1/bg");
        Assert.Equal("Gold", TestGame.Text(MailDialog + "/layer_attachment/ui_tooltip_item_1/label_name"));
        Assert.Equal("50", TestGame.Text(MailDialog + "/layer_attachment/ui_tooltip_item_1/label_num"));
        TestGame.Click(MailDialog + "/layer_bottom/btn_gain");
        const string Obtained = Panel + "/ui_Obtain_dialog(Clone)/layer_mid/content_item/ui_Obtain_item_0";
        Assert.True(TestGame.Await(() => TestGame.Text(Obtained + "/ui_item1/label_name") == "Stamina Potion"));
        Assert.Equal("2", TestGame.Text(Obtained + "/ui_item1/label_num"));
        // Taking the attachments removes the mail, so "Welcome" moves up from row 2 to row 1, and
        // the server holds 2 mails.
        Assert.Equal(2, Me.myMail.GetMailCount());
        Assert.Equal("Welcome", TestGame.Text(Mails + "/ui_mail_1/label_name"));
        Assert.Equal(gold + 50, Me.gold);
        Assert.Equal(potions + 2, Held(StaminaPotion));
        Assert.Equal(2, acc.mails.Count);
    }
}
