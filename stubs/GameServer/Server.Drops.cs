// Stand-in for the game server: giving an account what a reward names. A reward names a row of the
// drops table (drops_object: 物品索引, 类型, 索引, 数量), and its type says what it gives: gold,
// coins, dragon souls or sky tokens, an item (item table), a piece of equipment (item_equipment), a
// hero (character, with its talent's subitems) or hero souls (hero_soul), each sent with the sync
// the client reads; a new hero or piece of equipment also enters the collection (COLLECTION_UPDATE).
using System.Collections.Generic;
using System.Linq;
using Elvaro.Proto;

namespace GameServer
{
    public partial class Server
    {
        const int CollectionHero = 1, CollectionEquip = 2;   // LogicDef.COLLECTIONS_HERO / _EQUIP

        /// <summary>Gives each drop (drops_object 物品索引, count) to the account and sends the syncs.</summary>
        void GiveDrops(Connection conn, Account acc, IEnumerable<KeyValuePair<string, int>> drops)
        {
            AccountData d = acc.data;
            ItemSync items = new ItemSync();
            EquipSync equips = new EquipSync();
            CharacterAdd heroes = new CharacterAdd();
            List<CollectionUpdate> collected = new List<CollectionUpdate>();
            bool resources = false;
            foreach (KeyValuePair<string, int> drop in drops)
            {
                Dictionary<string, string> row = TableFile.Get("drops_object").Find("物品索引", drop.Key);
                int amount = drop.Value * TableFile.Int(row, "数量");
                string index = row["索引"];
                switch (row["类型"])
                {
                case "元宝": d.gold += amount; resources = true; break;
                case "铜币": d.money += amount; resources = true; break;
                case "龙魂": d.dragonSoul += amount; resources = true; break;
                case "乾坤令": d.skyStone += amount; resources = true; break;
                case "将魂":
                    int soul = TableFile.Int(TableFile.Get("hero_soul").Find("将魂索引", index), "将魂编号");
                    d.heroSouls[soul] = d.heroSouls.GetValueOrDefault(soul) + amount;
                    SendSouls(conn, acc, soul);
                    break;
                case "道具":
                    int item = TableFile.Int(TableFile.Get("item").Find("道具索引", index), "道具编号");
                    acc.items[item] = acc.items.GetValueOrDefault(item) + amount;
                    items.itemInfos.RemoveAll(i => i.prototypeID == item);
                    items.itemInfos.Add(new ItemSync.ItemInfo { prototypeID = item, count = acc.items[item] });
                    break;
                case "装备":
                    Dictionary<string, string> equipRow = TableFile.Get("item_equipment").Find("道具索引", index);
                    for (int n = 0; n < amount; n++)
                    {
                        EquipInfo e = FormationEquip.Keep(acc, new EquipInfo { prototypeID = TableFile.Int(equipRow, "道具编号"), level = 1 });
                        equips.equipInfos.Add(e);
                        Collect(acc.collection.equips, CollectionEquip, e.prototypeID, collected);
                    }
                    break;
                case "武将":
                    Dictionary<string, string> charRow = TableFile.Get("character").Find("武将索引", index);
                    for (int n = 0; n < amount; n++)
                    {
                        CharDetailInfo c = acc.Add(NewHero(charRow));
                        heroes.charInfos.Add(c);
                        Collect(acc.collection.heroes, CollectionHero, c.prototype, collected);
                    }
                    break;
                }
            }
            if (heroes.charInfos.Count > 0)
            {
                conn.Send(MsgType.CHARACTER_ADD, heroes);
            }
            if (equips.equipInfos.Count > 0)
            {
                conn.Send(MsgType.EQUIP_SYNC, equips);
            }
            if (items.itemInfos.Count > 0)
            {
                conn.Send(MsgType.ITEM_SYNC, items);
            }
            foreach (CollectionUpdate update in collected)
            {
                conn.Send(MsgType.COLLECTION_UPDATE, update);
            }
            if (resources)
            {
                conn.Send(MsgType.MAIN_CHARACTER_UPDATE, new MainCharacterUpdate { money = d.money, gold = d.gold, dragonSoul = d.dragonSoul, skyStone = d.skyStone });
            }
        }

        /// <summary>Part of the sync after login: the items and the equipment held.</summary>
        void SendHoldingsLoginSync(Connection conn, Account acc)
        {
            ItemSync items = new ItemSync();
            items.itemInfos.AddRange(acc.items.Select(i => new ItemSync.ItemInfo { prototypeID = i.Key, count = i.Value }));
            conn.Send(MsgType.ITEM_SYNC, items);
            EquipSync equips = new EquipSync();
            equips.equipInfos.AddRange(acc.equips);
            conn.Send(MsgType.EQUIP_SYNC, equips);
        }

        static void Collect(List<int> collection, int type, int prototype, List<CollectionUpdate> collected)
        {
            if (!collection.Contains(prototype))
            {
                collection.Add(prototype);
                collected.Add(new CollectionUpdate { type = type, prototypeID = prototype });
            }
        }

        /// <summary>A hero at the table's start: level and the three base stats, its talent's subitems at level 1.</summary>
        static CharDetailInfo NewHero(Dictionary<string, string> charRow)
        {
            CharDetailInfo c = new CharDetailInfo
            {
                prototype = TableFile.Int(charRow, "编号"),
                level = TableFile.Int(charRow, "等级"),
                strength = TableFile.Int(charRow, "武力"),
                intell = TableFile.Int(charRow, "智力"),
                strong = TableFile.Int(charRow, "体力"),
            };
            Dictionary<string, string> talent = TableFile.Get("talent").Find("天赋索引", charRow["天赋索引"]);
            for (int i = 1; talent.ContainsKey("天赋" + i); i++)
            {
                Dictionary<string, string> sub = TableFile.Get("talent_subitem").Find("天赋项索引", talent["天赋" + i]);
                c.talentSubitems.Add(new TalentSubitem { prototypeID = TableFile.Int(sub, "天赋项编号"), level = 1 });
            }
            return c;
        }
    }
}
