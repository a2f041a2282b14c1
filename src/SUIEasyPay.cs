using System.Collections.Generic;

/// <summary>
/// What a screen offers when the player runs out of stamina, spirit, arena fights, upgrade stones or
/// star-change items. Stamina, spirit and arena fights come back by using an item: an owned one is
/// used at once (the open screen shows the result on ITEM_USE_REPLY), otherwise the shop's item is
/// offered in the purchase dialog, which itself turns to recharging when gold is short; with none on
/// sale the VIP page shows, as VIP raises those limits. Stones and star-change items are offered in
/// the purchase dialog, or else in the guide to where they drop.
/// </summary>
class SUIEasyPay
{
    private static SUIEasyPay instance = null;

    public static SUIEasyPay GetInstance()
    {
        if (instance == null)
        {
            instance = new SUIEasyPay();
        }
        return instance;
    }

    public void EasyStamina()
    {
        EasyUse(LogicDef.ITEM_USE_TYPE_STAMINA, LogicDef.ITEM_USE_TYPE_STAMINA_LIMITED);
    }

    public void EasySpirit()
    {
        EasyUse(LogicDef.ITEM_USE_TYPE_SPIRIT, LogicDef.ITEM_USE_TYPE_SPRITE_LIMITED);
    }

    public void EasyPVPFight()
    {
        EasyUse(LogicDef.ITEM_USE_TYPE_PVP);
    }

    public void EasyEquipStone()
    {
        EasyBuy(LogicDef.UP_STONE_PROTOTYPE_STR);
    }

    public void EasyChangeStar()
    {
        EasyBuy(LogicDef.STAR_ITEM_PROTOTYPE_STR);
    }

    private void EasyUse(params int[] useTypes)
    {
        LogicMainChar mainChar = Game.GetInstance().home.logicMainChar;
        foreach (KeyValuePair<int, ItemInfo> kv in mainChar.myItem.itemDict)
        {
            ItemInfo item = kv.Value;
            if (item.count > 0 && System.Array.IndexOf(useTypes, item.template.effectType) >= 0)
            {
                SUIWaiting.GetInstance().ShowSelf();
                UILogic.GetInstance().ItemUse(item.template.prototypeID);
                return;
            }
        }

        ShopUIItem shopItem = FindShopItem(delegate(ItemTable.Template t)
        {
            return System.Array.IndexOf(useTypes, t.effectType) >= 0;
        });
        if (shopItem != null)
        {
            SUIPurchaseItemDialog.GetInstance().ShowWithShopItem(shopItem);
            return;
        }
        Game.GetInstance().uiRecharge.ShowWithVipContent();
    }

    private void EasyBuy(string itemIndex)
    {
        ShopUIItem shopItem = FindShopItem(delegate(ItemTable.Template t)
        {
            return t.prototypeStr == itemIndex;
        });
        if (shopItem != null)
        {
            SUIPurchaseItemDialog.GetInstance().ShowWithShopItem(shopItem);
            return;
        }
        SUIDropsGuideDialog.GetInstance().ShowWithItemTemp(DataMngr.GetItemTemplate(itemIndex));
    }

    /// <summary>
    /// The first item of the item shop that is on sale (has a price and is not sold out) and sells
    /// an item matching the test.
    /// </summary>
    private ShopUIItem FindShopItem(System.Predicate<ItemTable.Template> match)
    {
        List<ShopUIItem> itemList = Game.GetInstance().home.logicMainChar.myShop.QueryItemsByType(LogicDef.SHOP_ITEM_TYPE_ITEM);
        if (itemList == null)
        {
            return null;
        }
        foreach (ShopUIItem shopItem in itemList)
        {
            DropsObjectTable.Template dropsObj = shopItem.template.itemTemplate;
            if (shopItem.price > 0 && shopItem.isSaleOut == 0 && dropsObj != null && dropsObj.itemTemplate != null && match(dropsObj.itemTemplate))
            {
                return shopItem;
            }
        }
        return null;
    }
}
