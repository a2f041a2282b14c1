// Stand-in for the game server: the shops of Resources/Data/shop (each row sells 商品数量 of a drop
// object for 基础折扣价 in its 货币: 1 gold, 2 money, 3 honour; 库存 > 0 limits the purchases, kept
// for ever (刷新类别 1) or for the day (2)). The mall's tabs are the rows' 分类 values; merchants
// (刷新类别 3) are the 分类 values of Resources/Data/shop_merchant: each offers 上架商品种类 of its rows,
// chosen again at its refresh times (seconds of the day) and by a paid refresh (刷新价格n, in gold).
// QUERY_SHOP_ITEM lists every row's price; BUY_FROM_SHOP takes the price and gives the goods;
// QUERY_SHOP_MERCHANT / REFRESH_SHOP_MERCHANT list a merchant's goods.
using System;
using System.Collections.Generic;
using System.Linq;
using Elvaro.Proto;

namespace GameServer
{
    public partial class Server
    {
        internal const int ShopRefreshDaily = 2, ShopMerchant = 3;   // 刷新类别
        const int CostGold = 1, CostMoney = 2, CostHonour = 3;   // 货币

        void RegisterShop()
        {
            On<QueryShopItem>(CmdType.QUERY_SHOP_ITEM, OnQueryShopItem);
            On<BuyFromShop>(CmdType.BUY_FROM_SHOP, OnBuyFromShop);
            On<QueryShopMerchant>(CmdType.QUERY_SHOP_MERCHANT, (conn, req) => SendMerchant(conn, accounts[conn.session.uid], req.merchantID));
            On<RefreshShopMerchant>(CmdType.REFRESH_SHOP_MERCHANT, OnRefreshShopMerchant);
        }

        /// <summary>The purchases of the limited goods outside the merchants, as at login.</summary>
        void SendShopRecord(Connection conn, Account acc)
        {
            ShopRecordInfoSync sync = new ShopRecordInfoSync();
            foreach (KeyValuePair<int, int> p in acc.shop.Purchases(Now.DateTime))
            {
                sync.items.Add(new ShopRecordItem { shopprotoid = p.Key, purchasedcount = p.Value });
            }
            conn.Send(MsgType.SHOP_RECORD_SYNC, sync);
        }

        void OnQueryShopItem(Connection conn, QueryShopItem req)
        {
            ShopInfoSync sync = new ShopInfoSync { stamp = req.stamp };
            foreach (Dictionary<string, string> row in TableFile.Get("shop").rows)
            {
                sync.items.Add(new ShopItem { shopprotoid = TableFile.Int(row, "编号"), price = TableFile.Int(row, "基础折扣价"), tagtype = TableFile.Int(row, "商品标签类别") });
            }
            conn.Send(MsgType.SHOP_INFO_SYNC, sync);
        }

        void OnBuyFromShop(Connection conn, BuyFromShop req)
        {
            Account acc = accounts[conn.session.uid];
            AccountData d = acc.data;
            DateTime now = Now.DateTime;
            Dictionary<string, string> row = TableFile.Get("shop").Find("编号", req.itemid.ToString());
            if (row == null || req.itemcount < 1)
            {
                SendFailure(conn, ErrorCode.FAIL);
                return;
            }
            Dictionary<int, int> purchases = acc.shop.Purchases(now);
            if (TableFile.Int(row, "刷新类别") == ShopMerchant)
            {
                purchases = Merchant(acc, TableFile.Int(row, "分类"), now).goods;
                if (!purchases.ContainsKey(req.itemid))
                {
                    SendFailure(conn, ErrorCode.SHOP_ITEM_NOT_ON_SALE);
                    return;
                }
            }
            int bought;
            purchases.TryGetValue(req.itemid, out bought);
            int stock = TableFile.Int(row, "库存");
            int price = TableFile.Int(row, "基础折扣价") * req.itemcount;
            int currency = TableFile.Int(row, "货币");
            ErrorCode error = ErrorCode.OK;
            if (stock > 0 && bought + req.itemcount > stock) error = ErrorCode.SHOP_ITEM_SOLD_OUT;
            else if (acc.MainChar.level < TableFile.Int(row, "等级限制")) error = ErrorCode.LEVEL_NOT_ENOUGH;
            else if (d.vipLev < TableFile.Int(row, "VIP等级限制")) error = ErrorCode.VIP_LEVEL_NOT_ENOUGH;
            else if (currency == CostGold && d.gold < price) error = ErrorCode.NO_GOLD;
            else if (currency == CostMoney && d.money < price) error = ErrorCode.NO_MONEY;
            else if (currency == CostHonour && d.honor < price) error = ErrorCode.NO_HONOR;
            if (error != ErrorCode.OK)
            {
                SendFailure(conn, error);
                return;
            }
            switch (currency)
            {
                case CostGold: d.gold -= price; break;
                case CostMoney: d.money -= price; break;
                case CostHonour: d.honor -= price; break;
            }
            purchases[req.itemid] = bought + req.itemcount;
            GiveDrops(conn, acc, new[] { new KeyValuePair<string, int>(row["商品索引"], TableFile.Int(row, "商品数量") * req.itemcount) });
            SendPurse(conn, acc);
            if (currency == CostHonour)
            {
                SendArenaSync(conn, acc);
            }
            conn.Send(MsgType.SHOP_BUY_RESULT, new ShopBuyResult { shopprotoid = req.itemid, purchasedcount = bought + req.itemcount });
        }

        void OnRefreshShopMerchant(Connection conn, RefreshShopMerchant req)
        {
            Account acc = accounts[conn.session.uid];
            Dictionary<string, string> table = TableFile.Get("shop_merchant").Find("商店分类", req.merchantID.ToString());
            if (table == null)
            {
                SendFailure(conn, ErrorCode.FAIL);
                return;
            }
            MerchantState m = Merchant(acc, req.merchantID, Now.DateTime);
            // 刷新价格n is the price of the day's n-th refresh; there are no more than those
            string cost;
            if (!table.TryGetValue("刷新价格" + (m.refreshCount + 1), out cost) || cost.Length == 0)
            {
                SendFailure(conn, ErrorCode.FAIL);
                return;
            }
            if (acc.data.gold < int.Parse(cost))
            {
                SendFailure(conn, ErrorCode.NO_GOLD);
                return;
            }
            acc.data.gold -= int.Parse(cost);
            m.refreshCount++;
            Restock(m, req.merchantID, TableFile.Int(table, "上架商品种类"));
            SendPurse(conn, acc);
            conn.Send(MsgType.SHOP_MERCHANT_REFRESH_RESULT, new MerchantRefreshed());
            SendMerchant(conn, acc, req.merchantID);
        }

        /// <summary>The currencies after a purchase (honour goes out in the arena's sync).</summary>
        static void SendPurse(Connection conn, Account acc)
        {
            conn.Send(MsgType.MAIN_CHARACTER_UPDATE, new MainCharacterUpdate { gold = acc.data.gold, money = acc.data.money });
        }

        static void SendFailure(Connection conn, ErrorCode code)
        {
            conn.Send(MsgType.FEEDBACK, new Feedback { code = code });
        }

        void SendMerchant(Connection conn, Account acc, int merchantID)
        {
            if (TableFile.Get("shop_merchant").Find("商店分类", merchantID.ToString()) == null)
            {
                SendFailure(conn, ErrorCode.FAIL);
                return;
            }
            MerchantState m = Merchant(acc, merchantID, Now.DateTime);
            ShopMerchantItemSync sync = new ShopMerchantItemSync { storeID = merchantID, updateSecond = m.updateSecond, refreshCount = m.refreshCount };
            foreach (KeyValuePair<int, int> g in m.goods)
            {
                sync.items.Add(new ShopRecordItem { shopprotoid = g.Key, purchasedcount = g.Value });
            }
            conn.Send(MsgType.SHOP_MERCHANT_ITEM_SYNC, sync);
        }

        /// <summary>
        /// The merchant's state now: a new day forgets the paid refreshes; a refresh time of the
        /// table passed since the goods were chosen chooses them again.
        /// </summary>
        static MerchantState Merchant(Account acc, int merchantID, DateTime now)
        {
            Dictionary<string, string> table = TableFile.Get("shop_merchant").Find("商店分类", merchantID.ToString());
            MerchantState m;
            if (!acc.shop.merchants.TryGetValue(merchantID, out m))
            {
                m = new MerchantState { day = now.Date, updateSecond = -1 };
                acc.shop.merchants[merchantID] = m;
            }
            if (m.day != now.Date)
            {
                m.day = now.Date;
                m.refreshCount = 0;
                m.updateSecond = -1;
            }
            // the last refresh time of the day that has passed (0: none yet, the day's start)
            int secondOfDay = (int)now.TimeOfDay.TotalSeconds;
            int last = 0;
            string cell;
            for (int i = 1; table.TryGetValue("刷新时间" + i, out cell) && cell.Length > 0; i++)
            {
                int t = int.Parse(cell);
                if (t <= secondOfDay) last = Math.Max(last, t);
            }
            if (m.updateSecond != last)
            {
                m.updateSecond = last;
                Restock(m, merchantID, TableFile.Int(table, "上架商品种类"));
            }
            return m;
        }

        /// <summary>The next goods of the merchant's rows, in the table's order, none bought yet.</summary>
        static void Restock(MerchantState m, int merchantID, int count)
        {
            List<int> rows = TableFile.Get("shop").rows
                .Where(r => TableFile.Int(r, "分类") == merchantID && TableFile.Int(r, "刷新类别") == ShopMerchant)
                .Select(r => TableFile.Int(r, "编号")).ToList();
            m.goods.Clear();
            for (int i = 0; i < Math.Min(count, rows.Count); i++)
            {
                m.goods[rows[(m.stocked * count + i) % rows.Count]] = 0;
            }
            m.stocked++;
        }
    }

    /// <summary>An account's purchases: limited goods by shop row (those of 刷新类别 2 for the day), and the merchants.</summary>
    public class ShopState
    {
        readonly Dictionary<int, int> purchases = new Dictionary<int, int>();
        DateTime day;
        public readonly Dictionary<int, MerchantState> merchants = new Dictionary<int, MerchantState>();

        public Dictionary<int, int> Purchases(DateTime now)
        {
            if (day != now.Date)
            {
                day = now.Date;
                foreach (int id in purchases.Keys.ToList())
                {
                    if (TableFile.Int(TableFile.Get("shop").Find("编号", id.ToString()), "刷新类别") == Server.ShopRefreshDaily) purchases.Remove(id);
                }
            }
            return purchases;
        }
    }

    /// <summary>A merchant's goods (shop row to purchases), its paid refreshes today, and the refresh time its goods date from.</summary>
    public class MerchantState
    {
        public Dictionary<int, int> goods = new Dictionary<int, int>();
        public int refreshCount;
        public int updateSecond;
        public DateTime day;
        public int stocked;   // how many times goods were chosen: the next choice goes on from there
    }

    /// <summary>SHOP_MERCHANT_REFRESH_RESULT: the client reads no body.</summary>
    [ProtoBuf.ProtoContract]
    class MerchantRefreshed
    {
    }
}
