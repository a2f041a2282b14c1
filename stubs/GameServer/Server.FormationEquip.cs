// Stand-in for the game server: the formation (line-up, formation choice, level up, reset) and the
// equipment (equip, unequip, strengthen, evolve, break) requests of flow-and-jobs.md 4.3, jobs 25
// and 26. Costs, stats and returns come from the data tables (formation, item_equipment,
// item_equipment_up, item_equipment_evolution, item, drops_normal); a character's stats grow by
// the pieces it wears. A level row holds the cost of leaving that level, as the client shows it.
using System.Collections.Generic;
using System.Linq;
using Elvaro.Proto;

namespace GameServer
{
    public partial class Server
    {
        void RegisterFormationEquip()
        {
            On<FormationChangeChars>(CmdType.FORMATION_CHANGE_CHARACTERS, OnFormationChangeChars);
            On<FormationChange>(CmdType.FORMATION_CHANGE, OnFormationChange);
            On<FormationLevelUp>(CmdType.FORMATION_LEVEL_UP, OnFormationLevelUp);
            On<FormationReset>(CmdType.FORMATION_RESET, OnFormationReset);
            On<EquipToChar>(CmdType.EQUIP_TO_CHAR, OnEquipToChar);
            On<EquipUnequip>(CmdType.EQUIP_UNEQUIP, OnEquipUnequip);
            On<EquipLevelUp>(CmdType.EQUIP_LEVEL_UP, OnEquipLevelUp);
            On<EquipEvolve>(CmdType.EQUIP_EVOLVE, OnEquipEvolve);
            On<EquipBreak>(CmdType.EQUIP_BREAK, OnEquipBreak);
        }

        // ---- formation ----

        void OnFormationChangeChars(Connection conn, FormationChangeChars req)
        {
            Account acc = accounts[conn.session.uid];
            if (req.charInfos.Count > acc.data.maxFightChar)
            {
                // refused: the line-up sent back below is the account's
                FormationEquip.Refuse(conn, ErrorCode.FIGHT_CHAR_OVER_NUM);
            }
            else
            {
                acc.formationChars = req.charInfos.Select(c => new FormationSyncChars.CharInfo { charInstanceID = c.charInstanceID, cellIndex = c.cellIndex, isLeader = c.isLeader }).ToList();
            }
            FormationSyncChars sync = new FormationSyncChars();
            sync.charInfos.AddRange(acc.formationChars);
            conn.Send(MsgType.FORMATION_SYNC_CHARS, sync);
        }

        void OnFormationChange(Connection conn, FormationChange req)
        {
            Account acc = accounts[conn.session.uid];
            if (!FormationEquip.FormationOpen(acc, req.prototypeID))
            {
                FormationEquip.Refuse(conn, ErrorCode.FORMATION_NO_LEV);
                return;
            }
            FormationEquip.SendFormation(conn, FormationEquip.OwnFormation(acc, req.prototypeID));
            acc.data.currentFormation = req.prototypeID;
            conn.Send(MsgType.FORMATION_CURRENT, new FormationCurrent { prototypeID = req.prototypeID });
        }

        void OnFormationLevelUp(Connection conn, FormationLevelUp req)
        {
            Account acc = accounts[conn.session.uid];
            AccountData d = acc.data;
            if (!FormationEquip.FormationOpen(acc, req.prototypeID))
            {
                FormationEquip.Refuse(conn, ErrorCode.FORMATION_NO_LEV);
                return;
            }
            List<Dictionary<string, string>> rows = FormationEquip.FormationRows(req.prototypeID);
            FormationSync.FMInfo f = d.formations.Find(x => x.prototypeID == req.prototypeID);
            int level = f != null ? f.level : 1;
            int done = 0;
            ErrorCode stop = ErrorCode.FORMATION_MAX_LEV;
            // upCount 0: as many levels as the account can pay for
            while ((req.upCount == 0 || done < req.upCount) && level < rows.Count)
            {
                Dictionary<string, string> row = rows.Find(r => TableFile.Int(r, "等级") == level);
                int money = TableFile.Int(row, "升级消耗_金钱");
                int skyStone = TableFile.Int(row, "升级消耗_乾坤令");
                if (d.money < money) { stop = ErrorCode.NO_MONEY; break; }
                if (d.skyStone < skyStone) { stop = ErrorCode.NO_SKYSTONE; break; }
                d.money -= money;
                d.skyStone -= skyStone;
                level++;
                done++;
            }
            if (done == 0)
            {
                FormationEquip.Refuse(conn, stop);
                return;
            }
            f = FormationEquip.OwnFormation(acc, req.prototypeID);
            f.level = level;
            conn.Send(MsgType.MAIN_CHARACTER_UPDATE, new MainCharacterUpdate { money = d.money, skyStone = d.skyStone });
            FormationEquip.SendFormation(conn, f);
            conn.Send(MsgType.FORMATION_LEVEL_UP_REPLY, new FormationLevUpReply());
        }

        void OnFormationReset(Connection conn, FormationReset req)
        {
            Account acc = accounts[conn.session.uid];
            AccountData d = acc.data;
            FormationSync.FMInfo f = d.formations.Find(x => x.prototypeID == req.prototypeID);
            if (f == null || f.level <= 1)
            {
                FormationEquip.Refuse(conn, ErrorCode.FORMATION_CANNOT_RESET_1LEV);
                return;
            }
            int price = data.@params.formationResetGold;
            if (d.gold < price)
            {
                FormationEquip.Refuse(conn, ErrorCode.NO_GOLD);
                return;
            }
            // the sky tokens spent on its levels come back
            int skyStone = FormationEquip.FormationRows(f.prototypeID)
                .Where(r => TableFile.Int(r, "等级") < f.level)
                .Sum(r => TableFile.Int(r, "升级消耗_乾坤令"));
            d.gold -= price;
            d.skyStone += skyStone;
            f.level = 1;
            conn.Send(MsgType.MAIN_CHARACTER_UPDATE, new MainCharacterUpdate { gold = d.gold, skyStone = d.skyStone });
            FormationEquip.SendFormation(conn, f);
            conn.Send(MsgType.FORMATION_RESET_REPLY, new FormationResetReply { prototypeID = f.prototypeID, skyStone = skyStone });
        }

        // ---- equipment ----

        void OnEquipToChar(Connection conn, EquipToChar req)
        {
            Account acc = accounts[conn.session.uid];
            EquipInfo e = acc.equips.Find(x => x.equipInstanceID == req.equipInstanceID);
            if (e == null)
            {
                FormationEquip.Refuse(conn, ErrorCode.EQUIP_NOT_EXIST);
                return;
            }
            if (acc.characters.Find(c => c.instanceID == req.charInstanceID) == null)
            {
                FormationEquip.Refuse(conn, ErrorCode.EQUIP_CHAR_NOT_EXIST);
                return;
            }
            // the piece the character wears on that part comes off
            int part = FormationEquip.Part(e.prototypeID);
            List<EquipInfo> changed = acc.equips.FindAll(x => x.charInstanceID == req.charInstanceID && x != e && FormationEquip.Part(x.prototypeID) == part);
            changed.ForEach(x => x.charInstanceID = -1);
            changed.Add(e);
            List<long> chars = new List<long> { req.charInstanceID };
            if (e.charInstanceID != -1)
            {
                chars.Add(e.charInstanceID);
            }
            e.charInstanceID = req.charInstanceID;
            FormationEquip.SendEquips(conn, changed);
            FormationEquip.SendCharacterEquips(conn, acc, chars);
            conn.Send(MsgType.EQUIP_TO_CHAR_REPLY, new EquipToCharReply { equipInstanceID = e.equipInstanceID, charInstanceID = e.charInstanceID });
        }

        void OnEquipUnequip(Connection conn, EquipUnequip req)
        {
            Account acc = accounts[conn.session.uid];
            EquipInfo e = acc.equips.Find(x => x.equipInstanceID == req.equipInstanceID);
            if (e == null || e.charInstanceID == -1)
            {
                FormationEquip.Refuse(conn, ErrorCode.EQUIP_NOT_EXIST);
                return;
            }
            long owner = e.charInstanceID;
            e.charInstanceID = -1;
            FormationEquip.SendEquips(conn, new List<EquipInfo> { e });
            FormationEquip.SendCharacterEquips(conn, acc, new[] { owner });
            // the client reads this reply as an EquipToCharReply
            conn.Send(MsgType.EQUIP_UNEQUIP_REPLY, new EquipToCharReply { equipInstanceID = e.equipInstanceID, charInstanceID = owner });
        }

        void OnEquipLevelUp(Connection conn, EquipLevelUp req)
        {
            Account acc = accounts[conn.session.uid];
            AccountData d = acc.data;
            EquipInfo e = acc.equips.Find(x => x.equipInstanceID == req.instanceID);
            if (e == null)
            {
                FormationEquip.Refuse(conn, ErrorCode.EQUIP_NOT_EXIST);
                return;
            }
            int done = 0;
            ErrorCode stop = ErrorCode.EQUIP_MAX_LEVEL;
            List<int> itemsUsed = new List<int>();
            // upCount 0: as many levels as the account can pay for
            while ((req.upCount == 0 || done < req.upCount) && e.level < e.maxLevel)
            {
                Dictionary<string, string> row = FormationEquip.UpRow(e.prototypeID, e.level);
                int money = TableFile.Int(row, "铜币消耗");
                int item = FormationEquip.ItemID(row["消耗道具"]);
                int count = TableFile.Int(row, "道具数量");
                if (d.money < money) { stop = ErrorCode.NO_MONEY; break; }
                if (acc.items.GetValueOrDefault(item) < count) { stop = ErrorCode.ITEM_NOT_ENOUGH; break; }
                d.money -= money;
                if (count > 0)
                {
                    acc.items[item] -= count;
                    itemsUsed.Add(item);
                }
                e.level++;
                done++;
            }
            if (done == 0)
            {
                FormationEquip.Refuse(conn, stop);
                return;
            }
            FormationEquip.SetStats(e);
            conn.Send(MsgType.MAIN_CHARACTER_UPDATE, new MainCharacterUpdate { money = d.money });
            SendItemCounts(conn, acc, itemsUsed.ToArray());
            FormationEquip.SendEquips(conn, new List<EquipInfo> { e });
            if (e.charInstanceID != -1)
            {
                FormationEquip.SendCharacterEquips(conn, acc, new[] { e.charInstanceID });
            }
            conn.Send(MsgType.EQUIP_LEVEL_UP_REPLY, new EquipLevelUpReply { instanceID = e.equipInstanceID, level = e.level });
        }

        void OnEquipEvolve(Connection conn, EquipEvolve req)
        {
            Account acc = accounts[conn.session.uid];
            EquipInfo e = acc.equips.Find(x => x.equipInstanceID == req.instanceID);
            if (e == null)
            {
                FormationEquip.Refuse(conn, ErrorCode.EQUIP_NOT_EXIST);
                return;
            }
            Dictionary<string, string> evo = FormationEquip.EvolutionRow(e.prototypeID);
            if (evo == null)
            {
                FormationEquip.Refuse(conn, ErrorCode.EQUIP_CAN_NOT_EVOLVE);
                return;
            }
            Dictionary<int, int> cost = FormationEquip.EvolutionCost(evo);
            if (cost.Any(c => acc.items.GetValueOrDefault(c.Key) < c.Value))
            {
                FormationEquip.Refuse(conn, ErrorCode.ITEM_NOT_ENOUGH);
                return;
            }
            foreach (KeyValuePair<int, int> c in cost)
            {
                acc.items[c.Key] -= c.Value;
            }
            // the next tier is a new piece, at the same level and on the same character
            EquipInfo next = new EquipInfo
            {
                equipInstanceID = FormationEquip.NewEquipID(acc),
                prototypeID = TableFile.Int(TableFile.Get("item_equipment").Find("道具索引", evo["下阶装备"]), "道具编号"),
                level = e.level,
                charInstanceID = e.charInstanceID,
            };
            FormationEquip.SetStats(next);
            acc.equips[acc.equips.IndexOf(e)] = next;
            SendItemCounts(conn, acc, cost.Keys.ToArray());
            conn.Send(MsgType.EQUIP_REMOVE, new EquipRemove { instanceID = e.equipInstanceID });
            FormationEquip.SendEquips(conn, new List<EquipInfo> { next });
            if (next.charInstanceID != -1)
            {
                FormationEquip.SendCharacterEquips(conn, acc, new[] { next.charInstanceID });
            }
            conn.Send(MsgType.EQUIP_EVOLVE_REPLY, new EquipEvolveReply { instanceID = next.equipInstanceID });
        }

        void OnEquipBreak(Connection conn, EquipBreak req)
        {
            Account acc = accounts[conn.session.uid];
            AccountData d = acc.data;
            List<EquipInfo> pieces = req.equipInstanceIDs.Select(id => acc.equips.Find(x => x.equipInstanceID == id)).ToList();
            if (pieces.Any(e => e == null || e.charInstanceID != -1 || FormationEquip.Equip(e.prototypeID)["拆解索引"].Length == 0))
            {
                FormationEquip.Refuse(conn, ErrorCode.EQUIP_CAN_NOT_SELL);
                return;
            }
            EquipBreakReply reply = new EquipBreakReply();
            List<int> stones = new List<int>();
            List<KeyValuePair<string, int>> drops = new List<KeyValuePair<string, int>>();
            foreach (EquipInfo e in pieces)
            {
                Dictionary<string, string> row = FormationEquip.Equip(e.prototypeID);
                // its sell price, and the stones spent on strengthening it, come back
                BreakInfo info = new BreakInfo { equipPrototypeID = e.prototypeID, equipLevel = e.level, moneyCount = TableFile.Int(row, "出售价格") };
                foreach (Dictionary<string, string> up in FormationEquip.UpRows(e.prototypeID).Where(r => TableFile.Int(r, "强化等级") < e.level && TableFile.Int(r, "道具数量") > 0))
                {
                    info.stonePrototypeID = FormationEquip.ItemID(up["消耗道具"]);
                    info.stoneCount += TableFile.Int(up, "道具数量");
                }
                d.money += info.moneyCount;
                if (info.stoneCount > 0)
                {
                    acc.items[info.stonePrototypeID] = acc.items.GetValueOrDefault(info.stonePrototypeID) + info.stoneCount;
                    stones.Add(info.stonePrototypeID);
                }
                // and so do the drops of its break index (drops_normal 物品N / 数量N)
                Dictionary<string, string> dropRow = TableFile.Get("drops_normal").Find("掉落索引", row["拆解索引"]);
                for (int n = 1; dropRow.ContainsKey("物品" + n) && dropRow["物品" + n].Length > 0; n++)
                {
                    string obj = dropRow["物品" + n];
                    int count = TableFile.Int(dropRow, "数量" + n);
                    info.dropsList.Add(new DropsInfo { prototypeID = TableFile.Int(TableFile.Get("drops_object").Find("物品索引", obj), "物品编号"), dropsType = 0, dropsNum = count });
                    drops.Add(new KeyValuePair<string, int>(obj, count));
                }
                acc.equips.Remove(e);
                reply.breakList.Add(info);
            }
            conn.Send(MsgType.MAIN_CHARACTER_UPDATE, new MainCharacterUpdate { money = d.money });
            SendItemCounts(conn, acc, stones.ToArray());
            GiveDrops(conn, acc, drops);
            foreach (EquipInfo e in pieces)
            {
                conn.Send(MsgType.EQUIP_REMOVE, new EquipRemove { instanceID = e.equipInstanceID });
            }
            conn.Send(MsgType.EQUIP_BREAK_REPLY, reply);
        }

        /// <summary>The table lookups these requests share, the equipment's stats, and the syncs they send.</summary>
        internal static class FormationEquip
        {
            const int EquipParts = 6;   // the character window's equipment slots 0..5

            public static void Refuse(Connection conn, ErrorCode code)
            {
                conn.Send(MsgType.FEEDBACK, new Feedback { code = code });
            }

            public static List<Dictionary<string, string>> FormationRows(int id)
            {
                return TableFile.Get("formation").rows.FindAll(r => TableFile.Int(r, "阵法编号") == id);
            }

            /// <summary>The formation exists and the main character has its opening level.</summary>
            public static bool FormationOpen(Account acc, int id)
            {
                List<Dictionary<string, string>> rows = FormationRows(id);
                return rows.Count > 0 && acc.MainChar.level >= TableFile.Int(rows[0], "开放等级");
            }

            public static FormationSync.FMInfo OwnFormation(Account acc, int prototypeID)
            {
                FormationSync.FMInfo f = acc.data.formations.Find(x => x.prototypeID == prototypeID);
                if (f == null)
                {
                    f = new FormationSync.FMInfo { prototypeID = prototypeID, level = 1 };
                    acc.data.formations.Add(f);
                }
                return f;
            }

            public static void SendFormation(Connection conn, FormationSync.FMInfo f)
            {
                FormationSync sync = new FormationSync();
                sync.infos.Add(f);
                conn.Send(MsgType.FORMATION_SYNC, sync);
            }

            public static Dictionary<string, string> Equip(int id)
            {
                return TableFile.Get("item_equipment").Find("道具编号", id.ToString());
            }

            public static int Part(int id)
            {
                return TableFile.Int(Equip(id), "装配部位");
            }

            public static int ItemID(string index)
            {
                Dictionary<string, string> row = TableFile.Get("item").Find("道具索引", index);
                return row == null ? 0 : TableFile.Int(row, "道具编号");
            }

            public static int NewEquipID(Account acc)
            {
                return acc.equips.Count == 0 ? 1 : acc.equips.Max(x => x.equipInstanceID) + 1;
            }

            /// <summary>A new piece of equipment enters the account unequipped, with its stats.</summary>
            public static EquipInfo Keep(Account acc, EquipInfo e)
            {
                e.equipInstanceID = NewEquipID(acc);
                e.charInstanceID = -1;
                SetStats(e);
                acc.equips.Add(e);
                return e;
            }

            public static List<Dictionary<string, string>> UpRows(int equipID)
            {
                string up = Equip(equipID)["强化类型"];
                return TableFile.Get("item_equipment_up").rows.FindAll(r => r["强化索引"] == up);
            }

            /// <summary>The cost of strengthening from that level.</summary>
            public static Dictionary<string, string> UpRow(int equipID, int level)
            {
                return UpRows(equipID).Find(r => TableFile.Int(r, "强化等级") == level);
            }

            public static Dictionary<string, string> EvolutionRow(int equipID)
            {
                string evo = Equip(equipID)["进阶类型"];
                return evo.Length == 0 ? null : TableFile.Get("item_equipment_evolution").Find("进阶索引", evo);
            }

            /// <summary>Item id -> count of the row's 消耗道具N / 消耗数量N pairs.</summary>
            public static Dictionary<int, int> EvolutionCost(Dictionary<string, string> evo)
            {
                Dictionary<int, int> cost = new Dictionary<int, int>();
                for (int n = 1; evo.ContainsKey("消耗道具" + n) && evo["消耗道具" + n].Length > 0; n++)
                {
                    cost[ItemID(evo["消耗道具" + n])] = TableFile.Int(evo, "消耗数量" + n);
                }
                return cost;
            }

            /// <summary>Stats at the piece's level (base + growth for each level above 1), and its top level.</summary>
            public static void SetStats(EquipInfo e)
            {
                Dictionary<string, string> row = Equip(e.prototypeID);
                int up = e.level - 1;
                e.physAtk = TableFile.Int(row, "物攻") + TableFile.Int(row, "物攻成长") * up;
                e.physDef = TableFile.Int(row, "物防") + TableFile.Int(row, "物防成长") * up;
                e.magicAtk = TableFile.Int(row, "法攻") + TableFile.Int(row, "法攻成长") * up;
                e.magicDef = TableFile.Int(row, "法防") + TableFile.Int(row, "法防成长") * up;
                e.healPower = TableFile.Int(row, "回复") + TableFile.Int(row, "回复成长") * up;
                e.maxHp = TableFile.Int(row, "气血") + TableFile.Int(row, "气血成长") * up;
                e.hitLev = TableFile.Int(row, "命中等级") + TableFile.Int(row, "命中成长") * up;
                e.evasionLev = TableFile.Int(row, "闪避等级") + TableFile.Int(row, "闪避成长") * up;
                e.critHitLev = TableFile.Int(row, "暴击等级");
                e.ignoreCritHitLev = TableFile.Int(row, "免暴等级");
                e.critHitFactorLev = TableFile.Int(row, "会心等级");
                e.blockingLev = TableFile.Int(row, "格挡等级");
                e.ignoreBlockingLev = TableFile.Int(row, "击破等级");
                e.blockingFactorLev = TableFile.Int(row, "化解等级");
                e.maxLevel = UpRows(e.prototypeID).Select(r => TableFile.Int(r, "强化等级")).DefaultIfEmpty(e.level).Max();
            }

            public static void SendEquips(Connection conn, List<EquipInfo> equips)
            {
                EquipSync sync = new EquipSync();
                sync.equipInfos.AddRange(equips);
                conn.Send(MsgType.EQUIP_SYNC, sync);
            }

            /// <summary>
            /// Adds (sign 1) or takes away (sign -1) the stats of the pieces in the character's slots,
            /// each by its table row at its level, and their fight score as a character's follows
            /// from its stats: attack, physical defence and a twentieth of the health.
            /// </summary>
            public static void AddEquipStats(CharDetailInfo c, int sign)
            {
                foreach (EquipSnapshot slot in c.equips.Where(x => x.prototypeID > 0))
                {
                    EquipInfo e = new EquipInfo { prototypeID = slot.prototypeID, level = slot.level };
                    SetStats(e);
                    c.physAtk += sign * e.physAtk;
                    c.physDef += sign * e.physDef;
                    c.magicAtk += sign * e.magicAtk;
                    c.magicDef += sign * e.magicDef;
                    c.healPower += sign * e.healPower;
                    c.maxHp += sign * e.maxHp;
                    c.hitLev += sign * e.hitLev;
                    c.evasionLev += sign * e.evasionLev;
                    c.critHitLev += sign * e.critHitLev;
                    c.ignoreCritHitLev += sign * e.ignoreCritHitLev;
                    c.critHitFactorLev += sign * e.critHitFactorLev;
                    c.blockingLev += sign * e.blockingLev;
                    c.ignoreBlockingLev += sign * e.ignoreBlockingLev;
                    c.blockingFactorLev += sign * e.blockingFactorLev;
                    c.fightscore += sign * (e.physAtk + e.magicAtk + e.physDef + e.maxHp / 20);
                }
            }

            /// <summary>The characters' equipment slots 0..5 as the account holds them now, their stats
            /// following the pieces worn, each sent in CHARACTER_UPDATE.</summary>
            public static void SendCharacterEquips(Connection conn, Account acc, IEnumerable<long> chars)
            {
                foreach (long id in chars)
                {
                    CharDetailInfo c = acc.characters.Find(x => x.instanceID == id);
                    AddEquipStats(c, -1);
                    c.equips.Clear();
                    for (int part = 0; part < EquipParts; part++)
                    {
                        EquipInfo e = acc.equips.Find(x => x.charInstanceID == c.instanceID && Part(x.prototypeID) == part);
                        c.equips.Add(e == null ? new EquipSnapshot() : new EquipSnapshot { prototypeID = e.prototypeID, level = e.level, instanceID = e.equipInstanceID });
                    }
                    AddEquipStats(c, 1);
                    conn.Send(MsgType.CHARACTER_UPDATE, new CharacterUpdate { charInfo = c });
                }
            }
        }
    }
}
