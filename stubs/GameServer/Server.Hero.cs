// Stand-in for the game server: gacha and heroes (flow-and-jobs.md jobs 21-24). Draws take the
// recruitable heroes of the hero_soul table in turn (no randomness): a new hero joins, an owned one
// turns into its souls, and the copper draw gives souls; souls recruit and heroes split back into
// souls; soul guards are refreshed with the star-reset item and improved with souls (soulguardexp);
// a hero stars up with its character_evolution materials; talent points are bought with gold and
// spent with coins (talent_lev_up) on a talent; the equipment a hero wears is strengthened in one
// tap; the main character activates and changes shapes.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Elvaro.Proto;

namespace GameServer
{
    /// <summary>One gacha type (0 copper, 1 silver, 2 gold) as account.json's "gacha" sets it.</summary>
    public class GachaData
    {
        public int payGold, dailyFree;
        public int souls;         // a draw gives this many souls of the drawn hero; 0: the hero itself
        public int bonusEvery;    // paid draws from one bonus draw to the next (0: none)
    }

    /// <summary>An account's hero state that the data file does not start.</summary>
    public class HeroState
    {
        public int draws;                       // every draw so far: the next one takes the hero after
        public int[] freeUsed = new int[3];     // free draws taken today, by gacha type
        public int[] paid = new int[3];         // paid draws, by gacha type
        public int talentBuys;
        public int shape;                       // the main character's current shape (shape table row)
        public List<int> shapesEnabled = new List<int> { 0 };
    }

    public partial class Server
    {
        const string StarResetItem = "材料_星宿重置";

        void RegisterHero()
        {
            On<GachaRequest>(CmdType.GACHA_REQUEST, OnGacha);
            On<HeroSoulRecruitRequest>(CmdType.HERO_SOUL_RECRUIT_REQUEST, OnSoulRecruit);
            On<HeroSoulSplitRequest>(CmdType.HERO_SOUL_SPLIT_REQUEST, OnSoulSplit);
            On<HeroSoulRefreshGuard>(CmdType.HERO_SOUL_REFRESH_GUARD, OnGuardRefresh);
            On<HeroSoulImprove>(CmdType.HERO_SOUL_IMPROVE, OnGuardImprove);
            On<CharacterEvolve>(CmdType.CHARACTER_EVOLVE, OnCharacterEvolve);
            On<TalentBuyPoint>(CmdType.TALENT_BUY_POINT, OnTalentBuy);
            On<TalentLevelUp>(CmdType.TALENT_LEVEL_UP, OnTalentLevelUp);
            On<ShapeActive>(CmdType.SHAPE_ACTIVE, OnShapeActive);
            On<ShapeChange>(CmdType.SHAPE_CHANGE, OnShapeChange);
            On<EquipLevelUpAll>(CmdType.EQUIP_LEVEL_UP_ALL, OnEquipLevelUpAll);
        }

        /// <summary>The hero part of the sync after login: gacha, souls, talent points, shapes.</summary>
        void SendHeroSync(Connection conn, Account acc)
        {
            for (int type = 0; type < data.gacha.Count; type++)
            {
                SendGachaSync(conn, acc, type);
            }
            SendSouls(conn, acc, acc.data.heroSouls.Keys.ToArray());
            SendTalentPoints(conn, acc);
            SendShapes(conn, acc);
        }

        // ---- gacha, recruiting, splitting ----

        const int QuestGacha = 8;   // LogicDef.QUEST_GACHA_UTIL

        void OnGacha(Connection conn, GachaRequest req)
        {
            Account acc = accounts[conn.session.uid];
            AccountData d = acc.data;
            GachaData g = data.gacha[req.gachaType];
            HeroState h = acc.hero;
            if (h.freeUsed[req.gachaType] < g.dailyFree)
            {
                h.freeUsed[req.gachaType]++;
            }
            else if (d.gold < g.payGold)
            {
                HeroFeedback(conn, ErrorCode.NO_GOLD);
                return;
            }
            else
            {
                d.gold -= g.payGold;
                h.paid[req.gachaType]++;
                conn.Send(MsgType.MAIN_CHARACTER_UPDATE, new MainCharacterUpdate { gold = d.gold });
            }

            List<Dictionary<string, string>> pool = TableFile.Get("hero_soul").rows.FindAll(r => TableFile.Int(r, "是否可招募") == 1);
            Dictionary<string, string> soulRow = pool[h.draws++ % pool.Count];
            int soul = TableFile.Int(soulRow, "将魂编号");
            Dictionary<string, string> charRow = TableFile.Get("character").Find("武将索引", soulRow["招募武将"]);
            GachaReply reply = new GachaReply { gachaType = req.gachaType };
            if (g.souls > 0 || HeroOfSoul(acc, soul) != null)
            {
                int count = g.souls > 0 ? g.souls : TableFile.Int(charRow, "突破需求魂数");
                d.heroSouls[soul] = d.heroSouls.GetValueOrDefault(soul) + count;
                SendSouls(conn, acc, soul);
                reply.heroSoulPID = soul;
                reply.heroSoulCount = count;
                reply.heroSplit = g.souls == 0;
            }
            else
            {
                reply.charInstanceID = JoinHero(conn, acc, charRow, soul).instanceID;
            }
            SendGachaSync(conn, acc, req.gachaType);
            conn.Send(MsgType.GACHA_REPLY, reply);
            AddQuestProgress(acc, QuestGacha, 1);
        }

        void OnSoulRecruit(Connection conn, HeroSoulRecruitRequest req)
        {
            Account acc = accounts[conn.session.uid];
            Dictionary<string, string> soulRow = TableFile.Get("hero_soul").Find("将魂编号", req.prototypeID.ToString());
            int need = TableFile.Int(soulRow, "招募需求魂数");
            if (TableFile.Int(soulRow, "是否可招募") != 1)
            {
                HeroFeedback(conn, ErrorCode.FAIL);
                return;
            }
            if (HeroOfSoul(acc, req.prototypeID) != null)
            {
                HeroFeedback(conn, ErrorCode.CHAR_RECRUIT_EXIST);
                return;
            }
            if (acc.data.heroSouls.GetValueOrDefault(req.prototypeID) < need)
            {
                HeroFeedback(conn, ErrorCode.NO_HERO_SOUL);
                return;
            }
            acc.data.heroSouls[req.prototypeID] -= need;
            CharDetailInfo hero = JoinHero(conn, acc, TableFile.Get("character").Find("武将索引", soulRow["招募武将"]), req.prototypeID);
            conn.Send(MsgType.HERO_SOUL_RECRUIT_REPLY, new HeroSoulRecruitReply { charInstanceID = hero.instanceID });
        }

        /// <summary>A hero that is not the main character nor in the formation leaves for half the souls its star-up needs.</summary>
        void OnSoulSplit(Connection conn, HeroSoulSplitRequest req)
        {
            Account acc = accounts[conn.session.uid];
            CharDetailInfo c = acc.characters.Find(x => x.instanceID == req.charInstanceID);
            if (c == null || c == acc.MainChar || acc.formationChars.Any(f => f.charInstanceID == c.instanceID))
            {
                HeroFeedback(conn, ErrorCode.CHAR_SPLIT_SOUL_INVALID_CHAR);
                return;
            }
            int soul = SoulOfHero(c.prototype);
            int count = TableFile.Int(CharRow(c.prototype), "突破需求魂数") / 2;
            acc.characters.Remove(c);
            conn.Send(MsgType.CHARACTER_REMOVE, new CharacterRemove { charInstanceID = c.instanceID });
            acc.data.heroSouls[soul] = acc.data.heroSouls.GetValueOrDefault(soul) + count;
            SendSouls(conn, acc, soul);
            conn.Send(MsgType.HERO_SOUL_SPLIT_REPLY, new HeroSoulSplitReply { prototypeID = soul, count = count });
        }

        /// <summary>Adds the hero of the character row and sends it, with its souls now bound to it.</summary>
        CharDetailInfo JoinHero(Connection conn, Account acc, Dictionary<string, string> charRow, int soul)
        {
            CharDetailInfo hero = acc.Add(NewHero(charRow));
            HeroStats(hero);
            CharacterAdd add = new CharacterAdd();
            add.charInfos.Add(hero);
            conn.Send(MsgType.CHARACTER_ADD, add);
            List<CollectionUpdate> collected = new List<CollectionUpdate>();
            Collect(acc.collection.heroes, CollectionHero, hero.prototype, collected);
            foreach (CollectionUpdate update in collected)
            {
                conn.Send(MsgType.COLLECTION_UPDATE, update);
            }
            if (acc.data.heroSouls.ContainsKey(soul))
            {
                SendSouls(conn, acc, soul);
            }
            return hero;
        }

        // ---- soul guards, star up ----

        /// <summary>The guard at the 1-based position becomes the next guard of the soulguard table, at level 1.</summary>
        void OnGuardRefresh(Connection conn, HeroSoulRefreshGuard req)
        {
            Account acc = accounts[conn.session.uid];
            CharDetailInfo c = acc.characters.Find(x => x.instanceID == req.charInstanceID);
            if (c == null || req.soulGuardPos < 1 || req.soulGuardPos > c.hsGuards.Count)
            {
                HeroFeedback(conn, ErrorCode.INVALID_SOUL_GUARD_POS);
                return;
            }
            int item = ItemID(StarResetItem);
            if (acc.items.GetValueOrDefault(item) < 1)
            {
                HeroFeedback(conn, ErrorCode.ITEM_NOT_ENOUGH);
                return;
            }
            acc.items[item]--;
            HSGuardInfo guard = c.hsGuards[req.soulGuardPos - 1];
            List<Dictionary<string, string>> guards = TableFile.Get("soulguard").rows;
            int at = guards.FindIndex(r => TableFile.Int(r, "编号") == guard.guardId);
            guard.guardId = TableFile.Int(guards[(at + 1) % guards.Count], "编号");
            guard.level = 1;
            guard.exp = 0;
            SendItemCounts(conn, acc, item);
            conn.Send(MsgType.CHARACTER_UPDATE, new CharacterUpdate { charInfo = c });
            conn.Send(MsgType.HERO_SOUL_GUARD_REFRESH_REPLY, new HeroSoulGuardRefreshReply { charInstanceID = c.instanceID, soulGuardPos = req.soulGuardPos });
        }

        /// <summary>The souls give their 炼魂经验 to the guard, which levels up as far as soulguardexp and the hero's level let it.</summary>
        void OnGuardImprove(Connection conn, HeroSoulImprove req)
        {
            Account acc = accounts[conn.session.uid];
            AccountData d = acc.data;
            CharDetailInfo c = acc.characters.Find(x => x.instanceID == req.charInstanceID);
            if (c == null || req.soulGuardPos < 1 || req.soulGuardPos > c.hsGuards.Count)
            {
                HeroFeedback(conn, ErrorCode.INVALID_SOUL_GUARD_POS);
                return;
            }
            if (req.soulInfos.Any(s => s.count < 1 || d.heroSouls.GetValueOrDefault(s.prototypeID) < s.count))
            {
                HeroFeedback(conn, ErrorCode.NO_HERO_SOUL);
                return;
            }
            HSGuardInfo guard = c.hsGuards[req.soulGuardPos - 1];
            foreach (HeroSoulImprove.SoulInfo s in req.soulInfos)
            {
                d.heroSouls[s.prototypeID] -= s.count;
                guard.exp += s.count * TableFile.Int(TableFile.Get("hero_soul").Find("将魂编号", s.prototypeID.ToString()), "炼魂经验");
            }
            string quality = "经验上限" + TableFile.Int(TableFile.Get("soulguard").Find("编号", guard.guardId.ToString()), "品质");
            TableFile levels = TableFile.Get("soulguardexp");
            Func<int, Dictionary<string, string>> level = lv => levels.Find("级别", lv.ToString());
            while (level(guard.level) != null && guard.exp >= TableFile.Int(level(guard.level), quality)
                && c.level >= TableFile.Int(level(guard.level), "升级所需等级"))
            {
                guard.exp -= TableFile.Int(level(guard.level), quality);
                guard.level++;
            }
            if (level(guard.level) == null)
            {
                guard.exp = 0;
            }
            SendSouls(conn, acc, req.soulInfos.Select(s => s.prototypeID).ToArray());
            conn.Send(MsgType.CHARACTER_UPDATE, new CharacterUpdate { charInfo = c });
            conn.Send(MsgType.HERO_SOUL_GUARD_IMPROVE_REPLY, new HeroSoulGuardImproveReply { charInstanceID = c.instanceID, soulGuardPos = req.soulGuardPos });
        }

        /// <summary>The hero becomes its character_evolution 进阶武将, spending the 进阶材料 items and the souls.</summary>
        void OnCharacterEvolve(Connection conn, CharacterEvolve req)
        {
            Account acc = accounts[conn.session.uid];
            AccountData d = acc.data;
            CharDetailInfo c = acc.characters.Find(x => x.instanceID == req.charInstanceID);
            Dictionary<string, string> evo = c == null ? null : TableFile.Get("character_evolution").Find("进阶索引", CharRow(c.prototype)["进阶索引"]);
            if (evo == null)
            {
                HeroFeedback(conn, ErrorCode.FAIL);
                return;
            }
            if (c.level < TableFile.Int(evo, "进阶等级"))
            {
                HeroFeedback(conn, ErrorCode.CHAR_EVOLVE_NOT_LEVEL);
                return;
            }
            Dictionary<int, int> materials = new Dictionary<int, int>();
            for (int i = 1; evo.ContainsKey("进阶材料" + i) && evo["进阶材料" + i].Length > 0; i++)
            {
                materials[ItemID(evo["进阶材料" + i])] = TableFile.Int(evo, "需求数量" + i);
            }
            int soul = TableFile.Int(TableFile.Get("hero_soul").Find("将魂索引", evo["消耗将魂"]), "将魂编号");
            int souls = TableFile.Int(evo, "将魂数量");
            if (materials.Any(m => acc.items.GetValueOrDefault(m.Key) < m.Value))
            {
                HeroFeedback(conn, ErrorCode.ITEM_NOT_ENOUGH);
                return;
            }
            if (d.heroSouls.GetValueOrDefault(soul) < souls)
            {
                HeroFeedback(conn, ErrorCode.NO_HERO_SOUL);
                return;
            }
            foreach (KeyValuePair<int, int> m in materials)
            {
                acc.items[m.Key] -= m.Value;
            }
            // the main character and its shapes star up with no soul
            if (souls > 0)
            {
                d.heroSouls[soul] -= souls;
                SendSouls(conn, acc, soul);
            }
            c.prototype = TableFile.Int(TableFile.Get("character").Find("武将索引", evo["进阶武将"]), "编号");
            HeroStats(c);
            SendItemCounts(conn, acc, materials.Keys.ToArray());
            conn.Send(MsgType.CHARACTER_UPDATE, new CharacterUpdate { charInfo = c });
            conn.Send(MsgType.CHARACTER_EVOLVE_REPLY, new CharacterEvolveReply { charInstanceID = c.instanceID });
        }

        // ---- talents ----

        /// <summary>A purchase (as many a day as the VIP level allows) fills the talent points up to the VIP level's limit.</summary>
        void OnTalentBuy(Connection conn, TalentBuyPoint req)
        {
            Account acc = accounts[conn.session.uid];
            AccountData d = acc.data;
            Dictionary<string, string> vip = TableFile.Get("vip").Find("VIP级别", d.vipLev.ToString());
            int price = data.@params.talentPointBasePrice + acc.hero.talentBuys * data.@params.talentPointPriceIncrement;
            if (acc.hero.talentBuys >= TableFile.Int(vip, "天赋点购买次数"))
            {
                HeroFeedback(conn, ErrorCode.TALENT_MAX_BUY_COUNT);
                return;
            }
            if (d.gold < price)
            {
                HeroFeedback(conn, ErrorCode.NO_GOLD);
                return;
            }
            d.gold -= price;
            acc.hero.talentBuys++;
            d.talentPoint = TableFile.Int(vip, "天赋点上限");
            conn.Send(MsgType.MAIN_CHARACTER_UPDATE, new MainCharacterUpdate { gold = d.gold });
            SendTalentPoints(conn, acc);
            conn.Send(MsgType.TALENT_BUY_POINT_REPLY, new TalentBuyPointReply());
        }

        /// <summary>A talent goes up a level for a talent point and the coins of talent_lev_up, up to the hero's level less the talent's param.</summary>
        void OnTalentLevelUp(Connection conn, TalentLevelUp req)
        {
            Account acc = accounts[conn.session.uid];
            AccountData d = acc.data;
            CharDetailInfo c = acc.characters.Find(x => x.instanceID == req.charInstanceID);
            if (c == null || req.talentSubitemIndex < 0 || req.talentSubitemIndex >= c.talentSubitems.Count)
            {
                HeroFeedback(conn, ErrorCode.FAIL);
                return;
            }
            TalentSubitem sub = c.talentSubitems[req.talentSubitemIndex];
            ParamsSync.TalentSubitem param = data.@params.talentSubitems[req.talentSubitemIndex];
            List<Dictionary<string, string>> costs = TableFile.Get("talent_lev_up").rows;
            if (c.level < param.openLev)
            {
                HeroFeedback(conn, ErrorCode.LEVEL_NOT_ENOUGH);
                return;
            }
            if (sub.level >= Math.Min(costs.Count, c.level - param.maxLevParam))
            {
                HeroFeedback(conn, ErrorCode.TALENT_MAX_LEV);
                return;
            }
            if (d.talentPoint < 1)
            {
                HeroFeedback(conn, ErrorCode.TALENT_POINT_NOT_ENOUGH);
                return;
            }
            int type = TableFile.Int(TableFile.Get("talent_subitem").Find("天赋项编号", sub.prototypeID.ToString()), "升级类型");
            int money = TableFile.Int(costs[sub.level - 1], "铜币消耗" + type);
            if (d.money < money)
            {
                HeroFeedback(conn, ErrorCode.NO_MONEY);
                return;
            }
            d.money -= money;
            d.talentPoint--;
            sub.level++;
            conn.Send(MsgType.MAIN_CHARACTER_UPDATE, new MainCharacterUpdate { money = d.money });
            SendTalentPoints(conn, acc);
            conn.Send(MsgType.CHARACTER_UPDATE, new CharacterUpdate { charInfo = c });
            conn.Send(MsgType.TALENT_LEVEL_UP_REPLY, new TalentLevelUpReply { charInstanceID = c.instanceID, subitemIndex = req.talentSubitemIndex, level = sub.level });
        }

        // ---- the hero window's one-tap strengthen ----

        /// <summary>
        /// Each piece the hero wears goes up as many levels as its item_equipment_up rows' coins and
        /// stones allow, up to its maxLevel; the reply names the slots that went up. When none went up,
        /// the reason is answered as the single strengthen does (coins, stones, top level).
        /// </summary>
        void OnEquipLevelUpAll(Connection conn, EquipLevelUpAll req)
        {
            Account acc = accounts[conn.session.uid];
            AccountData d = acc.data;
            CharDetailInfo c = acc.characters.Find(x => x.instanceID == req.charInstanceID);
            if (c == null)
            {
                HeroFeedback(conn, ErrorCode.EQUIP_CHAR_NOT_EXIST);
                return;
            }
            EquipLevelUpAllReply reply = new EquipLevelUpAllReply { charInstanceID = c.instanceID };
            EquipSync sync = new EquipSync();
            List<int> stones = new List<int>();
            ErrorCode stop = ErrorCode.EQUIP_MAX_LEVEL;
            for (int slot = 0; slot < c.equips.Count; slot++)
            {
                EquipInfo e = acc.equips.Find(x => x.equipInstanceID == c.equips[slot].instanceID);
                if (e == null)
                {
                    continue;
                }
                Dictionary<string, string> row = TableFile.Get("item_equipment").Find("道具编号", e.prototypeID.ToString());
                List<Dictionary<string, string>> levels = TableFile.Get("item_equipment_up").rows.FindAll(r => r["强化索引"] == row["强化类型"]);
                int level = e.level;
                while (e.level < e.maxLevel && e.level <= levels.Count)
                {
                    Dictionary<string, string> up = levels[e.level - 1];
                    int money = TableFile.Int(up, "铜币消耗"), count = TableFile.Int(up, "道具数量");
                    int stone = count > 0 ? ItemID(up["消耗道具"]) : 0;
                    if (d.money < money || (count > 0 && acc.items.GetValueOrDefault(stone) < count))
                    {
                        stop = d.money < money ? ErrorCode.NO_MONEY : ErrorCode.ITEM_NOT_ENOUGH;
                        break;
                    }
                    d.money -= money;
                    if (count > 0)
                    {
                        acc.items[stone] -= count;
                        stones.Add(stone);
                    }
                    e.level++;
                }
                if (e.level != level)
                {
                    FormationEquip.SetStats(e);
                    sync.equipInfos.Add(e);
                    reply.parts.Add(slot);
                }
            }
            if (reply.parts.Count == 0)
            {
                HeroFeedback(conn, stop);
                return;
            }
            conn.Send(MsgType.MAIN_CHARACTER_UPDATE, new MainCharacterUpdate { money = d.money });
            if (stones.Count > 0)
            {
                SendItemCounts(conn, acc, stones.ToArray());
            }
            conn.Send(MsgType.EQUIP_SYNC, sync);
            FormationEquip.SendCharacterEquips(conn, acc, new[] { c.instanceID });
            conn.Send(MsgType.EQUIP_LEVEL_UP_ALL_REPLY, reply);
        }

        // ---- the main character's shapes ----

        /// <summary>A shape opens while fewer are open than the main character's level allows (params shapeEnableLev).</summary>
        void OnShapeActive(Connection conn, ShapeActive req)
        {
            Account acc = accounts[conn.session.uid];
            HeroState h = acc.hero;
            if (req.index < 0 || req.index >= TableFile.Get("shape").rows.Count || h.shapesEnabled.Contains(req.index)
                || h.shapesEnabled.Count >= ShapesAllowed(acc))
            {
                HeroFeedback(conn, ErrorCode.FAIL);
                return;
            }
            h.shapesEnabled.Add(req.index);
            SendShapes(conn, acc);
            conn.Send(MsgType.SHAPE_ACTIVE_REPLY, new ShapeActiveReply { index = req.index });
        }

        /// <summary>The main character takes an open shape: its character (by sex) becomes the main character's prototype.</summary>
        void OnShapeChange(Connection conn, ShapeChange req)
        {
            Account acc = accounts[conn.session.uid];
            if (!acc.hero.shapesEnabled.Contains(req.index))
            {
                HeroFeedback(conn, ErrorCode.FAIL);
                return;
            }
            acc.hero.shape = req.index;
            Dictionary<string, string> shape = TableFile.Get("shape").rows[req.index];
            Dictionary<string, string> row = TableFile.Get("character").Find("武将索引", shape[acc.sex == 0 ? "角色索引_男" : "角色索引_女"]);
            // the shape's character of the main character's star: its star-ups followed from the first
            for (int star = TableFile.Int(CharRow(acc.MainChar.prototype), "星阶"); star > 1; star--)
            {
                row = TableFile.Get("character").Find("武将索引", TableFile.Get("character_evolution").Find("进阶索引", row["进阶索引"])["进阶武将"]);
            }
            acc.MainChar.prototype = TableFile.Int(row, "编号");
            HeroStats(acc.MainChar);
            conn.Send(MsgType.CHARACTER_UPDATE, new CharacterUpdate { charInfo = acc.MainChar });
            SendShapes(conn, acc);
            conn.Send(MsgType.SHAPE_CHANGE_REPLY, new ShapeChangeReply { index = req.index });
        }

        int ShapesAllowed(Account acc)
        {
            return data.@params.shapeEnableLev.Count(lev => lev <= acc.MainChar.level);
        }

        // ---- syncs ----

        void SendGachaSync(Connection conn, Account acc, int type)
        {
            GachaData g = data.gacha[type];
            HeroState h = acc.hero;
            conn.Send(MsgType.GACHA_SYNC, new GachaSync
            {
                gachaType = type,
                payGold = g.payGold,
                freeCD = 0,
                dailyFreeCount = g.dailyFree - h.freeUsed[type],
                maxDailyFreeCount = g.dailyFree,
                hasPaid = h.paid[type] > 0,
                nextRepairDist = g.bonusEvery > 0 ? g.bonusEvery - h.paid[type] % g.bonusEvery : 0,
            });
        }

        /// <summary>The counts of these souls, each bound to the owned hero it recruits (or -1).</summary>
        void SendSouls(Connection conn, Account acc, params int[] souls)
        {
            HeroSoulSync sync = new HeroSoulSync();
            foreach (int soul in souls.Distinct())
            {
                CharDetailInfo owner = HeroOfSoul(acc, soul);
                sync.heroSoulInfos.Add(new HeroSoulSync.HeroSoulInfo
                {
                    prototypeID = soul,
                    count = acc.data.heroSouls.GetValueOrDefault(soul),
                    charInstanceID = owner == null ? -1 : owner.instanceID,
                });
            }
            conn.Send(MsgType.HERO_SOUL_SYNC, sync);
        }

        void SendTalentPoints(Connection conn, Account acc)
        {
            conn.Send(MsgType.TALENT_POINT_SYNC, new TalentPointSync { talentPoint = acc.data.talentPoint, restoreCD = 0, buyCount = acc.hero.talentBuys });
        }

        void SendShapes(Connection conn, Account acc)
        {
            ShapeSync sync = new ShapeSync { allowCount = ShapesAllowed(acc), currShapeIndex = acc.hero.shape };
            for (int i = 0; i < TableFile.Get("shape").rows.Count; i++)
            {
                sync.infos.Add(new ShapeSync.ShapeInfo { index = i, enable = acc.hero.shapesEnabled.Contains(i) });
            }
            conn.Send(MsgType.SHAPE_SYNC, sync);
        }

        static void HeroFeedback(Connection conn, ErrorCode code)
        {
            conn.Send(MsgType.FEEDBACK, new Feedback { code = code });
        }

        // ---- tables ----

        static Dictionary<string, string> CharRow(int prototype)
        {
            return TableFile.Get("character").Find("编号", prototype.ToString());
        }

        /// <summary>The hero_soul 将魂编号 of the character's 将魂索引, or 0 when it has none.</summary>
        static int SoulOfHero(int prototype)
        {
            Dictionary<string, string> soul = TableFile.Get("hero_soul").Find("将魂索引", CharRow(prototype)["将魂索引"]);
            return soul == null ? 0 : TableFile.Int(soul, "将魂编号");
        }

        static CharDetailInfo HeroOfSoul(Account acc, int soul)
        {
            return acc.characters.Find(c => SoulOfHero(c.prototype) == soul);
        }

        static int ItemID(string index)
        {
            return TableFile.Int(TableFile.Get("item").Find("道具索引", index), "道具编号");
        }

        /// <summary>The character's stats by its character row.</summary>
        static void HeroStats(CharDetailInfo c)
        {
            Stats(c, CharRow(c.prototype));
        }

        /// <summary>
        /// The stats at the character's level from its row (character or npc): 武力, 智力, 体力 with their
        /// growth per level, what follows from them (attack, defence, health, fight score), and what
        /// its worn equipment adds.
        /// </summary>
        internal static void Stats(CharDetailInfo c, Dictionary<string, string> row)
        {
            Func<string, int> stat = col => TableFile.Int(row, col) + (int)(double.Parse(row[col + "成长"], CultureInfo.InvariantCulture) * (c.level - 1));
            c.strength = stat("武力");
            c.intell = stat("智力");
            c.strong = stat("体力");
            c.physAtk = 2 * c.strength;
            c.physDef = c.strong;
            c.magicAtk = 2 * c.intell;
            c.magicDef = c.intell + c.strong / 2;
            c.maxHp = 20 * c.strong;
            c.fightscore = 2 * (c.strength + c.intell + c.strong);
            FormationEquip.AddEquipStats(c, 1);
        }
    }
}
