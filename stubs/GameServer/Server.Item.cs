// Stand-in for the game server: using items (flow-and-jobs.md jobs 23, 27). Exp items used on a hero
// give their 道具价值 as exp, and the hero levels up by the exp table (the 升级类型 column of its
// character row) up to its 等级上限; stamina and spirit potions (使用效果 1, 2) give their 道具价值; an item
// with a 掉落索引 (a chest) opens into its drops_normal row.
using System.Collections.Generic;
using System.Linq;
using Elvaro.Proto;

namespace GameServer
{
    public partial class Server
    {
        void RegisterItem()
        {
            On<ItemUse>(CmdType.ITEM_USE, OnItemUse);
            On<ItemBatchUse>(CmdType.ITEM_BATCH_USE, (conn, req) => UseExpItems(conn, accounts[conn.session.uid], req.charInstanceID, req.prototypeIDs, true));
        }

        void SendItemCounts(Connection conn, Account acc, params int[] items)
        {
            ItemSync sync = new ItemSync();
            foreach (int item in items.Distinct())
            {
                sync.itemInfos.Add(new ItemSync.ItemInfo { prototypeID = item, count = acc.items.GetValueOrDefault(item) });
            }
            if (sync.itemInfos.Count > 0)
            {
                conn.Send(MsgType.ITEM_SYNC, sync);
            }
        }

        void OnItemUse(Connection conn, ItemUse req)
        {
            Account acc = accounts[conn.session.uid];
            if (req.charInstanceID != 0)
            {
                UseExpItems(conn, acc, req.charInstanceID, new List<int> { req.prototypeID }, false);
                return;
            }
            Dictionary<string, string> row = TableFile.Get("item").Find("道具编号", req.prototypeID.ToString());
            if (acc.items.GetValueOrDefault(req.prototypeID) < 1)
            {
                HeroFeedback(conn, ErrorCode.ITEM_NOT_ENOUGH);
                return;
            }
            int effect = row == null ? 0 : TableFile.Int(row, "使用效果");
            if (effect == 1 || effect == 2)   // LogicDef.ITEM_USE_TYPE_STAMINA, _SPIRIT: 道具价值 more
            {
                acc.items[req.prototypeID]--;
                if (effect == 1) acc.data.stamina += TableFile.Int(row, "道具价值"); else acc.data.sprite += TableFile.Int(row, "道具价值");
                SendItemCounts(conn, acc, req.prototypeID);
                conn.Send(MsgType.MAIN_CHARACTER_UPDATE, new MainCharacterUpdate { stamina = acc.data.stamina, sprite = acc.data.sprite });
                conn.Send(MsgType.ITEM_USE_REPLY, new ItemUseReply { prototypeID = req.prototypeID });
                return;
            }
            Dictionary<string, string> drop = row == null ? null : TableFile.Get("drops_normal").Find("掉落索引", row["掉落索引"]);
            if (drop == null)
            {
                HeroFeedback(conn, ErrorCode.ITEM_NO_TARGET);
                return;
            }
            acc.items[req.prototypeID]--;
            List<KeyValuePair<string, int>> drops = new List<KeyValuePair<string, int>>();
            ItemOpenReply reply = new ItemOpenReply();
            for (int i = 1; drop.ContainsKey("物品" + i) && drop["物品" + i].Length > 0; i++)
            {
                Dictionary<string, string> obj = TableFile.Get("drops_object").Find("物品索引", drop["物品" + i]);
                int count = TableFile.Int(drop, "数量" + i);
                drops.Add(new KeyValuePair<string, int>(drop["物品" + i], count));
                reply.dropsList.Add(new DropsInfo { prototypeID = TableFile.Int(obj, "物品编号"), dropsType = DropType(obj["类型"]), dropsNum = count * TableFile.Int(obj, "数量") });
            }
            GiveDrops(conn, acc, drops);
            SendItemCounts(conn, acc, req.prototypeID);
            conn.Send(MsgType.ITEM_OPEN_REPLY, reply);
        }

        /// <summary>
        /// Exp items on a hero other than the main character: one of the item, or with all, every one
        /// held of each item. The exp table gives the exp each level needs; exp left over stays.
        /// </summary>
        void UseExpItems(Connection conn, Account acc, long charInstanceID, List<int> items, bool all)
        {
            CharDetailInfo c = acc.characters.Find(x => x.instanceID == charInstanceID);
            if (c == null)
            {
                HeroFeedback(conn, ErrorCode.ITEM_NO_TARGET);
                return;
            }
            if (c == acc.MainChar)
            {
                HeroFeedback(conn, ErrorCode.ITEM_CAN_NOT_USE_ON_MAIN_CHAR);
                return;
            }
            Dictionary<int, int> used = items.Distinct().ToDictionary(i => i, i => all ? acc.items.GetValueOrDefault(i) : 1);
            if (used.Values.Sum() == 0 || used.Any(u => acc.items.GetValueOrDefault(u.Key) < u.Value))
            {
                HeroFeedback(conn, ErrorCode.ITEM_NOT_ENOUGH);
                return;
            }
            Dictionary<string, string> charRow = CharRow(c.prototype);
            if (c.level >= TableFile.Int(charRow, "等级上限"))
            {
                HeroFeedback(conn, ErrorCode.CHAR_MAX_LEVEL);
                return;
            }
            foreach (KeyValuePair<int, int> u in used)
            {
                acc.items[u.Key] -= u.Value;
                c.exp += u.Value * TableFile.Int(TableFile.Get("item").Find("道具编号", u.Key.ToString()), "道具价值");
            }
            bool rose = LevelUp(c);
            SendItemCounts(conn, acc, used.Keys.ToArray());
            if (rose)
            {
                conn.Send(MsgType.CHARACTER_UPDATE, new CharacterUpdate { charInfo = c });
            }
            else
            {
                CharacterUpdateExp exp = new CharacterUpdateExp();
                exp.charInfos.Add(new CharacterUpdateExp.CharInfo { charInstanceID = c.instanceID, exp = c.exp });
                conn.Send(MsgType.CHARACTER_UPDATE_EXP, exp);
            }
            conn.Send(MsgType.ITEM_USE_REPLY, new ItemUseReply { prototypeID = items.Last() });
            if (rose)
            {
                conn.Send(MsgType.ITEM_MAKE_CHAR_LEVELUP, new ItemUseReply { prototypeID = items.Last() });
            }
        }

        /// <summary>LogicDef.DROPS_OBJ_* for the 类型 word of a drops_object row.</summary>
        static int DropType(string type)
        {
            switch (type)
            {
            case "道具": return 0;
            case "装备": return 1;
            case "宝石": return 2;
            case "将魂": return 3;
            case "铜币": return 4;
            case "元宝": return 5;
            case "龙魂": return 6;
            case "乾坤令": return 7;
            case "碎片": return 8;
            case "武将": return 9;
            case "掉落": return 10;
            case "美女": return 12;
            default: return -1;
            }
        }
    }
}
