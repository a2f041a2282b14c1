using System;
using System.Collections.Generic;
using Elvaro.Proto;
using UnityEngine;

class ShopUIItem
{
    public int protoID = 0;
    public int price = 0;
    public int tagType = 0;
    public int purchased = 0;
    public ShopTable.Template template = null;
    public int isSaleOut = 0;
    public int isResValid = 1;
}

class Merchant
{
    public ShopMerchantTable.Template template = null;
    public int refreshCount = 0;
    public long updateSecond = 0;
    public Dictionary<int, int> onSaleItemMap = new Dictionary<int, int>();//itemid--purchasecount
    public List<ShopUIItem> listSaleItem = new List<ShopUIItem>();//包括卖光的道具
}

class MyShop
{
    public MyShop()
    {
        Dictionary<int, ShopTable.Template> templates = DataMngr.GetShopFullTemplates();
        foreach (KeyValuePair<int, ShopTable.Template> keyValue in templates)
        {
            ShopTable.Template t = keyValue.Value;
            // Merchant goods are never kept in the fixed shop lists; they arrive per store through
            // OnMerchantItemSync and live in merchantItemDict.
            if (t.refreshType == LogicDef.SHOP_DAY_MERCHANT)
            {
                continue;
            }

            ShopUIItem shopItem = new ShopUIItem();
            shopItem.protoID = t.protoId;
            shopItem.template = t;

            // Items are grouped by saleType so a single purchase only re-sorts and refreshes the
            // list that holds that item.
            List<ShopUIItem> shopItemList = null;
            if (!this.shopItemDict.TryGetValue(t.saleType, out shopItemList))
            {
                shopItemList = new List<ShopUIItem>();
                shopItemDict.Add(t.saleType, shopItemList);
            }
            shopItemList.Add(shopItem);
        }
    }

    /// <summary>
    /// Sorts items that are still for sale (isSaleOut 0) ahead of sold-out ones (1), then orders by
    /// the table's itemOrder. The subtraction is fine only while itemOrder values stay small enough
    /// not to overflow.
    /// </summary>
    public class ShopUIItemComparer : System.Collections.Generic.IComparer<ShopUIItem>
    {
        public int Compare(ShopUIItem x, ShopUIItem y)
        {
            if (x.isSaleOut != y.isSaleOut)
            {
                return x.isSaleOut - y.isSaleOut;
            }

            return x.template.itemOrder - y.template.itemOrder;
        }
    }
    /// <summary>
    /// Merchant lists ignore isSaleOut and keep table order, so sold-out merchant goods keep their
    /// position.
    /// </summary>
    public class MerchantUIItemComparer : System.Collections.Generic.IComparer<ShopUIItem>
    {
        public int Compare(ShopUIItem x, ShopUIItem y)
        {
            return x.template.itemOrder - y.template.itemOrder;
        }
    }

    /// <summary>
    /// Holds purchase counts for the normal shop only; merchant counts are kept in each
    /// Merchant.onSaleItemMap.
    /// </summary>
    Dictionary<int, int> purchasedItemDict = new Dictionary<int, int>();//itemid--purchasecount
    /// <summary>
    /// Holds server-side price and tag by protoId. A second SetOnSaleItem for the same id keeps the
    /// first entry and drops the new one.
    /// </summary>
    Dictionary<int, ShopDBItem> onSaleItemDict = new Dictionary<int, ShopDBItem>();
    Dictionary<int, List<ShopUIItem>> shopItemDict = new Dictionary<int, List<ShopUIItem>>();//saletype--shopitem
    Dictionary<int, Merchant> merchantItemDict = new Dictionary<int, Merchant>();//saletype--shopitem(商商)

    public void ClearPurchasedItem()
    {
        purchasedItemDict.Clear();
    }

    public void SetPurchasedItem(int itemID, int purchasedCount)
    {
        if (this.purchasedItemDict.ContainsKey(itemID))
        {
            this.purchasedItemDict[itemID] = purchasedCount;
        }
        else
        {
            this.purchasedItemDict.Add(itemID, purchasedCount);
        }
    }

    //商店购买回复
    public void OnShopBuyReturn(int itemID, int purchasedCount)
    {
        ShopTable.Template t = DataMngr.GetShopTemplate(itemID);
        // Items with stockNum 0 have no purchase limit, so the server sends no count worth
        // recording for them.
        if (t != null && t.stockNum > 0)
        {
            if (t.refreshType == LogicDef.SHOP_DAY_MERCHANT)
            {
                //商商，有出售限制的要更新信息
                //没有出售限制的不会有购买记录的
                Merchant m = null;
                if (this.merchantItemDict.TryGetValue(t.saleType, out m))
                {
                    // Only ids from the last merchant sync get updated; a purchase reply for any
                    // other id does not add a new entry.
                    if (m.onSaleItemMap.ContainsKey(itemID) == true)
                    {
                        m.onSaleItemMap[itemID] = purchasedCount;
                    }
                    this._BuildOnSaleItem(m.listSaleItem);
                } 
            }
            else
            {
                //记录购买
                this.SetPurchasedItem(itemID, purchasedCount);

                //更新状态
                List<ShopUIItem> itemList = null;
                if (this.shopItemDict.TryGetValue(t.saleType, out itemList))
                {
                    this._BuildOnSaleItem(itemList);
                }
            }
        }
    }

    public void ClearOnSaleItem()
    {
        this.onSaleItemDict.Clear();
    }

    public void SetOnSaleItem(int itemID, int price, int tagtype)
    {
        ShopDBItem item = new ShopDBItem();
        item.protoID = itemID;
        item.price = price;
        item.tagType = tagtype;

        // The first price received wins. Call ClearOnSaleItem before a full resync or old prices
        // will remain.
        if (!this.onSaleItemDict.ContainsKey(itemID))
        {
            this.onSaleItemDict.Add(item.protoID, item);
        }
    }

    public void BuildOnSaleItem()
    {
        foreach (KeyValuePair<int, List<ShopUIItem>> item in this.shopItemDict)
        {
            _BuildOnSaleItem(item.Value);
        }
    }

    /// <summary>
    /// Refreshes price, sold-out and affordability flags on every item of one list, then re-sorts
    /// that list in place. isSaleOut and isResValid are reset and recomputed on each pass for
    /// every item that gets a price, and so is purchased for items outside the merchant.
    /// </summary>
    void _BuildOnSaleItem(List<ShopUIItem> itemList)
    {
        if(itemList == null)
        {
            return;
        }

        bool bMerchantSale = false;

        for (int i = 0; i < itemList.Count; i++)
        {
            ShopUIItem item = itemList[i];

            //销售数据
            ShopDBItem dbItem = null;
            // An item the server did not send is skipped unless it is eternal; eternal items fall
            // back to the table's discountValue and tagType.
            if (!this.onSaleItemDict.TryGetValue(item.template.protoId, out dbItem))//已售完的商品的保留，不下架
            {
                if (item.template.isEternal == false)
                {
                    continue;
                }
                item.price = item.template.discountValue;
                item.tagType = item.template.tagType;
            }
            else
            {
                item.price = dbItem.price;
                item.tagType = dbItem.tagType;
            }

            item.isSaleOut = 0;
            item.isResValid = 1;

            // The sold-out check applies only when stockNum > 0. Example: stockNum 3 with
            // purchased 3 gives isSaleOut = 1.
            if (item.template.stockNum > 0)
            {
                if (item.template.refreshType == LogicDef.SHOP_DAY_MERCHANT)
                {
                    //商商不会有显示不显示的问题，按有无刷新信息显示即可
                    Merchant m = null;
                    if (this.merchantItemDict.TryGetValue(item.template.saleType, out m))
                    {
                        int purchaseCount = 0;
                        if (m.onSaleItemMap.TryGetValue(item.template.protoId, out purchaseCount))
                        {
                            if (purchaseCount >= item.template.stockNum)
                            {
                                item.isSaleOut = 1;   
                            }
                        }
                        else//无信息则认为已售完
                        {
                            item.isSaleOut = 1;   
                        }
                    }
                    else//无信息则认为已售完
                    {
                        item.isSaleOut = 1; 
                    }
                    // If any item is a merchant item, the whole list uses the merchant comparer.
                    bMerchantSale = true;
                }
                else
                {
                    item.purchased = 0;
                    if (this.purchasedItemDict.ContainsKey(item.template.protoId))
                    {
                        item.purchased = this.purchasedItemDict[item.template.protoId];
                        if (item.purchased >= item.template.stockNum)
                        {
                            item.isSaleOut = 1;
                        }
                    }
                }
            }

            // Level, VIP level and currency checks all clear the same flag, so isResValid = 0
            // cannot tell which requirement failed.
            if (Game.GetInstance().home.logicMainChar.character.level < item.template.levelLimit)
            {
                item.isResValid = 0;
            }

            if (Game.GetInstance().home.logicMainChar.VIPLevel < item.template.vipLvLimit)
            {
                item.isResValid = 0;
            }

            //资源不足灰化
            if (item.template.costType == LogicDef.SHOP_COST_TYPE_GOLD)
            {
                if (Game.GetInstance().home.logicMainChar.gold < item.price)
                {
                    item.isResValid = 0;
                }
            }
            else if (item.template.costType == LogicDef.SHOP_COST_TYPE_MONEY)
            {
                if (Game.GetInstance().home.logicMainChar.money < item.price)
                {
                    item.isResValid = 0;
                }
            }
            else
            {
                if (Game.GetInstance().home.logicMainChar.myArena.honor < item.price)
                {
                    item.isResValid = 0;
                }
            }
        }
        
        //已售完的排到最后
        if (bMerchantSale)
        {
            itemList.Sort(new MerchantUIItemComparer());
        }
        else
        {
            itemList.Sort(new ShopUIItemComparer());
        }
    }

    /// <summary>
    /// Builds a new item every call, so the returned object is not the one held in the shop lists
    /// and changes to it do not carry back.
    /// </summary>
    public ShopUIItem QueryShopItem(string itemIndex)
    {
        ShopTable.Template template = DataMngr.GetShopTemplate(itemIndex);
        if (template == null)
        {
            return null;
        }

        ShopUIItem outItem = null;
        ShopDBItem outDBItem = null;
        // The fallback rule matches _BuildOnSaleItem: a missing server entry is valid only for
        // eternal items.
        if (!this.onSaleItemDict.TryGetValue(template.protoId, out outDBItem))
        {
            if (template.isEternal == false)
            {
                return null;
            }
            outItem = new ShopUIItem();
            outItem.price = template.discountValue;
            outItem.tagType = template.tagType;
        }
        else
        {
            outItem = new ShopUIItem();//特权礼包的临时对象
            outItem.price = outDBItem.price;
            outItem.tagType = outDBItem.tagType;
        }
        outItem.template = template;

        //have restrict
        if (template.stockNum > 0)
        {
            if (outItem.template.refreshType == LogicDef.SHOP_DAY_MERCHANT)
            {
                Merchant m = null;
                if (this.merchantItemDict.TryGetValue(outItem.template.saleType, out m))
                {
                    int purchaseCount = 0;
                    if (m.onSaleItemMap.TryGetValue(outItem.template.protoId, out purchaseCount))
                    {
                        if (purchaseCount >= outItem.template.stockNum)
                        {
                            outItem.isSaleOut = 1;
                        }
                    }
                    else//无信息则认为已售完
                    {
                        outItem.isSaleOut = 1;
                    }
                }
                else//无信息则认为已售完
                {
                    outItem.isSaleOut = 1;
                }
            }
            else
            {
                if (this.purchasedItemDict.ContainsKey(template.protoId))
                {
                    outItem.purchased = this.purchasedItemDict[template.protoId];
                    if (outItem.purchased >= template.stockNum)
                    {
                        outItem.isSaleOut = 1;
                    }
                }
            }
        }

        if (Game.GetInstance().home.logicMainChar.character.level < template.levelLimit)
        {
            outItem.isResValid = 0;
        }

        if (Game.GetInstance().home.logicMainChar.VIPLevel < template.vipLvLimit)
        {
            outItem.isResValid = 0;
        }

        //资源不足灰化
        if (template.costType == LogicDef.SHOP_COST_TYPE_GOLD)
        {
            if (Game.GetInstance().home.logicMainChar.gold < outItem.price)
            {
                outItem.isResValid = 0;
            }
        }
        else if (template.costType == LogicDef.SHOP_COST_TYPE_MONEY)
        {
            if (Game.GetInstance().home.logicMainChar.money < outItem.price)
            {
                outItem.isResValid = 0;
            }
        }
        else
        {
            if (Game.GetInstance().home.logicMainChar.myArena.honor < outItem.price)
            {
                outItem.isResValid = 0;
            }
        }

        return outItem;
    }

    //查询商品列表
    public List<ShopUIItem> QueryItemsByType(int type)
    {
        List<ShopUIItem> itemList = null;
        this.shopItemDict.TryGetValue(type, out itemList);
        return itemList;
    }

    //查询商商商品列表
    public List<ShopUIItem> QueryMerchantItemsByType(int type)
    {
        Merchant m = null;
        if (this.merchantItemDict.TryGetValue(type, out m))
        {
            return m.listSaleItem;
        }
        return null;
    }
    //查询商商及商品列表
    public Merchant QueryMerchantByType(int type)
    {
        Merchant m = null;
        merchantItemDict.TryGetValue(type, out m);
        return m;
    }

    /// <summary>
    /// Counts only eternal items that are not sold out and would pass the buy check. Lacking gold
    /// or money still counts, so an item the player cannot afford yet is still counted.
    /// </summary>
    public int GetItemsOnSaleCount(int type)
    {
        int count = 0;
        List<ShopUIItem> itemList = this.QueryItemsByType(type);
        if (itemList == null)
        {
            return 0;
        }
        else
        {
            for (int i = 0; i < itemList.Count; i++)
            {
                ShopUIItem item = itemList[i];
                if (item.template.isEternal == false)
                {
                    //非特权礼包不是永久在售，不在此统计
                    continue;
                }
                
                // The empty branch is the sold-out case, which is not counted.
                if (item.template.stockNum > 0 && this.purchasedItemDict.ContainsKey(item.template.protoId) && this.purchasedItemDict[item.template.protoId] >= item.template.stockNum)    //uniqueitem is already purchased
                {
                }
                else
                {
                    ErrorCode ret = this.PreviewItemBuy(item.template.protoId, 1);
                    if (ret == ErrorCode.OK || ret == ErrorCode.NO_GOLD || ret == ErrorCode.NO_MONEY)
                    {
                        count += 1;
                    }
                }
            }
        }
        return count;
    }

    /// <summary>
    /// Runs the client-side checks in this order: stock, whether on sale, level, VIP, cost. The
    /// first failure is the one returned.
    /// </summary>
    ErrorCode PreviewItemBuy(int itemid, int amount)
    {
        ShopTable.Template template = DataMngr.GetShopTemplate(itemid);
        if (template == null)
            return ErrorCode.FAIL;

        //check purchased count
        int purchased = 0;
        if (template.stockNum > 0)
        {
            if (template.refreshType == LogicDef.SHOP_DAY_MERCHANT)
            {
                //商商不会有显示不显示的问题，按有无刷新信息显示即可
                Merchant m = null;
                if (this.merchantItemDict.TryGetValue(template.saleType, out m))
                {
                    int purchaseCount = 0;
                    if (m.onSaleItemMap.TryGetValue(template.protoId, out purchaseCount))
                    {
                        // Example: stockNum 5 with 4 bought rejects amount 2, because 4 + 2 > 5.
                        if (purchaseCount + amount > template.stockNum)
                        {
                            return ErrorCode.SHOP_ITEM_SOLD_OUT;
                        }
                    }
                    else//无信息则认为已售完
                    {
                        // When no merchant sync is on record the item counts as not on sale, not
                        // as sold out.
                        return ErrorCode.SHOP_ITEM_NOT_ON_SALE;
                    }
                }
                else//无信息则认为已售完
                {
                    return ErrorCode.SHOP_ITEM_NOT_ON_SALE;
                }
            }
            else
            {
                if (this.purchasedItemDict.ContainsKey(itemid))
                {
                    purchased = this.purchasedItemDict[itemid];
                    if ((purchased + amount) > template.stockNum)
                    {
                        return ErrorCode.SHOP_ITEM_SOLD_OUT;
                    }
                }
            }
        }

        //check cost
        int cost = template.discountValue * amount;
        ShopDBItem dbItem = null;
        if (!this.onSaleItemDict.TryGetValue(itemid, out dbItem))//已售完的特权礼包不下架
        {
            if (template.isEternal == false)
            {
                return ErrorCode.SHOP_ITEM_NOT_ON_SALE;
            }
        }
        else
        {
            cost = dbItem.price * amount;
        }

        if (Game.GetInstance().home.logicMainChar.character.level < template.levelLimit)
        {
            return ErrorCode.LEVEL_NOT_ENOUGH;
        }

        if (Game.GetInstance().home.logicMainChar.VIPLevel < template.vipLvLimit)
        {
            return ErrorCode.VIP_LEVEL_NOT_ENOUGH;
        }

        if (template.costType == LogicDef.SHOP_COST_TYPE_GOLD)
        {
            if (Game.GetInstance().home.logicMainChar.gold < cost)
            {
                return ErrorCode.NO_GOLD;
            }
        }
        else if (template.costType == LogicDef.SHOP_COST_TYPE_MONEY)
        {
            if (Game.GetInstance().home.logicMainChar.money < cost)
            {
                return ErrorCode.NO_MONEY;
            }
        }
        else
        {
            if (Game.GetInstance().home.logicMainChar.myArena.honor < cost)
            {
                return ErrorCode.NO_HONOR;
            }
        }

        return ErrorCode.OK;
    }

    /// <summary>
    /// The request is sent only when the preview returns OK. Local state changes only later, when
    /// OnShopBuyReturn runs.
    /// </summary>
    public ErrorCode BuyItem(int itemid, int amount)
    {
        ErrorCode ret = PreviewItemBuy(itemid, amount);
        if (ret == ErrorCode.OK)
        {
            BuyFromShop req = new BuyFromShop();
            req.itemid = itemid;
            req.itemcount = amount;
            NetMsg.GetInstance().net.SendData<BuyFromShop>(CmdType.BUY_FROM_SHOP, req);
        }
        return ret;
    }

    //merchant
    public void OnMerchantItemSync(ShopMerchantItemSync msg)
    {
        Merchant m = null;
        // The merchant is stored only if its template exists, so a store id missing from the table
        // never gets into merchantItemDict.
        if (!this.merchantItemDict.TryGetValue(msg.storeID, out m))
        {
            m = new Merchant();
            m.template = DataMngr.GetShopMerchantTemplate(msg.storeID);
            if (m.template == null)
            {
                Debug.LogError(String.Format("OnMerchantItemSync saleType = {0}", msg.storeID));
                return;
            }
            this.merchantItemDict.Add(msg.storeID, m);
        }

        m.refreshCount = msg.refreshCount;
        m.updateSecond = msg.updateSecond;
        // Each sync replaces this merchant's whole item set.
        m.onSaleItemMap.Clear();
        m.listSaleItem.Clear();
        for (int i = 0; i < msg.items.Count; i++)
        {
            ShopRecordItem item = msg.items[i];
            ShopTable.Template shoptemplate = DataMngr.GetShopTemplate(item.shopprotoid);
            if (shoptemplate == null)
            {
                // An unknown shop id ends the loop here. Items after it are dropped and the list
                // is never rebuilt, so it stays partly filled and unsorted.
                return;
            }

            m.onSaleItemMap.Add(item.shopprotoid, item.purchasedcount);
            ShopUIItem shopItem = new ShopUIItem();
            shopItem.protoID = item.shopprotoid;
            shopItem.purchased = item.purchasedcount;
            shopItem.template = shoptemplate;
            m.listSaleItem.Add(shopItem);
        }

        this._BuildOnSaleItem(m.listSaleItem);
    }    
}
