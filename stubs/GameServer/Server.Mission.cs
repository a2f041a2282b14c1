// Stand-in for the game server: the campaign and its battles (flow-and-jobs.md jobs 9-17). A
// mission (mission table) is started, each of its battlefields (战场列表) is fought with a BATTLE_START
// that gets a replay the stronger side wins (ReplayBuilder: the fighters sent against the
// battlefield's npcs). A lost battle ends the mission (MissionOver FAIL) with nothing given or
// taken; after the last one won, the mission's rewards go to the account: 通关经验/铜币/乾坤令 with
// each battlefield's 战斗经验/铜币/乾坤令, one of each drop it shows (掉落显示), three stars, a play
// today and its stamina (精力消耗). The campaign's maps (mission_map) are sent as MISSION_SYNC; a
// map's difficulty opens when the one before it is cleared, and a difficulty's chest (通关奖励) when
// all its missions are. Trials (关联活动编号) count against their activity's 每日次数限制 and
// 活动冷却时间 instead (ACTIVITY_RECORD_SYNC).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using Elvaro.Proto;

namespace GameServer
{
    public partial class Server
    {
        static readonly string[] Difficulties = { "普通", "噩梦", "地狱", "炼狱" };

        void RegisterMission()
        {
            On<MissionStart>(CmdType.MISSION_START, OnMissionStart);
            On<BattleStart>(CmdType.BATTLE_START, OnBattleStart);
            On<MissionSweep>(CmdType.MISSION_SWEEP, OnMissionSweep);
            On<MissionResetDailyCount>(CmdType.MISSION_RESET_DAILY_COUNT, OnMissionReset);
            On<MissionTakeReward>(CmdType.MISSION_TAKE_REWARD, OnMissionTakeReward);
        }

        /// <summary>The account's campaign progress, its daily counts started again on a new server day.</summary>
        MissionState Missions(Account acc)
        {
            MissionState m = acc.mission;
            if (m.day != Now.Date)
            {
                m.day = Now.Date;
                foreach (MissionState.Record r in m.records.Values)
                {
                    r.dailyCount = 0;
                    r.dailyRefresh = 0;
                }
                m.trialPlays.Clear();
            }
            return m;
        }

        static Dictionary<string, string> MissionRow(int id)
        {
            return TableFile.Get("mission").Find("关卡编号", id.ToString());
        }

        /// <summary>The names in a cell like "(a)(b)".</summary>
        static List<string> Names(string cell)
        {
            return Regex.Matches(cell, @"\(([^)]*)\)").Select(m => m.Groups[1].Value).ToList();
        }

        static Dictionary<string, string> TrialRow(Dictionary<string, string> mission)
        {
            return mission["关联活动编号"].Length == 0 ? null : TableFile.Get("activity").Find("活动编号", mission["关联活动编号"]);
        }

        void MissionFeedback(Connection conn, ErrorCode code)
        {
            conn.Send(MsgType.FEEDBACK, new Feedback { code = code });
        }

        /// <summary>Whether the mission can be played now: level, stamina, and plays left today.</summary>
        ErrorCode CanPlay(Account acc, Dictionary<string, string> mission, int times)
        {
            MissionState m = Missions(acc);
            if (acc.MainChar.level < TableFile.Int(mission, "进入等级"))
            {
                return ErrorCode.MISSION_NO_LEVEL;
            }
            if (acc.data.stamina < times * TableFile.Int(mission, "精力消耗"))
            {
                return ErrorCode.NO_STAMINA;
            }
            Dictionary<string, string> trial = TrialRow(mission);
            if (trial != null)
            {
                int id = TableFile.Int(trial, "活动编号");
                if (m.trialPlays.GetValueOrDefault(id) + times > TableFile.Int(trial, "每日次数限制"))
                {
                    return ErrorCode.ACTIVITY_COUNT_LIMITED;
                }
                if (m.trialReady.ContainsKey(id) && Now < m.trialReady[id])
                {
                    return ErrorCode.ACTIVITY_PREPARING;
                }
                return ErrorCode.OK;
            }
            MissionState.Record r = m.records.GetValueOrDefault(TableFile.Int(mission, "关卡编号"));
            if ((r == null ? 0 : r.dailyCount) + times > TableFile.Int(mission, "每日通关次数"))
            {
                return ErrorCode.MISSION_MAX_DAILY_COUNT;
            }
            return ErrorCode.OK;
        }

        void OnMissionStart(Connection conn, MissionStart req)
        {
            Account acc = accounts[conn.session.uid];
            Dictionary<string, string> mission = MissionRow(req.missionID);
            ErrorCode code = mission == null ? ErrorCode.FAIL : CanPlay(acc, mission, 1);
            if (code != ErrorCode.OK)
            {
                MissionFeedback(conn, code);
                return;
            }
            MissionState m = Missions(acc);
            m.current = req.missionID;
            m.nextBattle = 0;
            m.fighters.Clear();
            conn.Send(MsgType.MISSION_START_REPLY, new MissionStartReply { missionID = req.missionID });
        }

        /// <summary>A battle of the mission started: the request's cells against the battlefield's enemies,
        /// the stronger side winning; after a lost battle or the last battlefield, the mission is over.</summary>
        void OnBattleStart(Connection conn, BattleStart req)
        {
            Account acc = accounts[conn.session.uid];
            MissionState m = Missions(acc);
            List<string> battlefields = req.missionID == m.current ? Names(MissionRow(m.current)["战场列表"]) : null;
            if (battlefields == null || req.BattleIndex != m.nextBattle || req.BattleIndex >= battlefields.Count)
            {
                MissionFeedback(conn, ErrorCode.FAIL);
                return;
            }
            List<Fighter> own = new List<Fighter>();
            foreach (BattleStart.CellInfo cell in req.cells)
            {
                CharDetailInfo c = acc.characters.Find(x => x.instanceID == cell.instanceID);
                if (c != null)
                {
                    own.Add(ReplayBuilder.Own(c, cell.index, c == acc.MainChar ? acc.name : ""));
                    if (!m.fighters.Contains(c.instanceID))
                    {
                        m.fighters.Add(c.instanceID);
                    }
                }
            }
            BattleReplay replay = ReplayBuilder.Build(own, ReplayBuilder.Battlefield(battlefields[req.BattleIndex]), acc.name, "");
            conn.Send(MsgType.BATTLE_START_REPLY, new BattleStartReply { missionID = req.missionID, BattleIndex = req.BattleIndex, replay = replay });
            m.nextBattle++;
            bool lost = replay.winner != 0;
            if (lost || m.nextBattle == battlefields.Count)
            {
                MissionOver over = new MissionOver { result = lost ? MissionOver.ResultType.FAIL : MissionOver.ResultType.COMPLETE, missionID = m.current };
                if (!lost)
                {
                    over.missionReward = Win(conn, acc, MissionRow(m.current), 1, 3)[0];
                }
                m.current = 0;
                conn.Send(MsgType.MISSION_OVER, over);
            }
        }

        /// <summary>
        /// The mission won times (a sweep wins it several times, with its best stars): per win its exp,
        /// money, sky stones and drops are given, and the stamina and plays are taken; the syncs follow.
        /// </summary>
        List<MissionReward> Win(Connection conn, Account acc, Dictionary<string, string> mission, int times, int stars)
        {
            MissionState m = Missions(acc);
            AccountData d = acc.data;
            List<Dictionary<string, string>> bfs = Names(mission["战场列表"]).Select(n => TableFile.Get("battlefield").Find("战场索引", n) ?? TableFile.Get("battlefield_event").Find("战场索引", n)).ToList();
            int exp = TableFile.Int(mission, "通关经验") + bfs.Sum(b => TableFile.Int(b, "战斗经验"));
            int money = TableFile.Int(mission, "通关铜币") + bfs.Sum(b => TableFile.Int(b, "战斗铜币"));
            int skyStone = TableFile.Int(mission, "通关乾坤令") + bfs.Sum(b => TableFile.Int(b, "战斗乾坤令"));
            List<string> drops = Names(mission["掉落显示"]);

            List<MissionReward> rewards = new List<MissionReward>();
            for (int i = 0; i < times; i++)
            {
                MissionReward reward = new MissionReward { star = stars, exp = exp, money = money, skyStone = skyStone };
                foreach (string drop in drops)
                {
                    Dictionary<string, string> obj = TableFile.Get("drops_object").Find("物品索引", drop);
                    reward.dropsList.Add(new DropsInfo { prototypeID = TableFile.Int(obj, "物品编号"), dropsType = DropType(obj["类型"]), dropsNum = TableFile.Int(obj, "数量") });
                }
                rewards.Add(reward);
            }

            d.stamina -= times * TableFile.Int(mission, "精力消耗");
            d.money += times * money;
            d.skyStone += times * skyStone;
            conn.Send(MsgType.MAIN_CHARACTER_UPDATE, new MainCharacterUpdate { stamina = d.stamina, money = d.money, skyStone = d.skyStone });
            GainExp(conn, acc, acc.mission.fighters, times * exp);
            GiveDrops(conn, acc, drops.Select(n => new KeyValuePair<string, int>(n, times)));

            Dictionary<string, string> trial = TrialRow(mission);
            if (trial != null)
            {
                int id = TableFile.Int(trial, "活动编号");
                m.trialPlays[id] = m.trialPlays.GetValueOrDefault(id) + times;
                m.trialReady[id] = Now.AddSeconds(TableFile.Int(trial, "活动冷却时间"));
                ActivityRecordGroup records = new ActivityRecordGroup { isFullUpdate = false };
                records.activities.Add(TrialRecord(m, id));
                conn.Send(MsgType.ACTIVITY_RECORD_SYNC, records);
            }
            else
            {
                int id = TableFile.Int(mission, "关卡编号");
                MissionState.Record r;
                if (!m.records.TryGetValue(id, out r))
                {
                    r = m.records[id] = new MissionState.Record();
                }
                r.star = Math.Max(r.star, stars);
                r.dailyCount += times;
                SendMissionSync(conn, acc);
            }
            AddQuestProgress(acc, 1, times);   // 目标类别 1: missions won
            return rewards;
        }

        /// <summary>A daily trial's activity record: today's plays and the cooldown left (ms).</summary>
        ActivityRecord TrialRecord(MissionState m, int id)
        {
            DateTimeOffset ready;
            long wait = m.trialReady.TryGetValue(id, out ready) && ready > Now ? (long)(ready - Now).TotalMilliseconds : 0;
            return new ActivityRecord { activityID = id, completecount = m.trialPlays.GetValueOrDefault(id), cdlasttime = wait };
        }

        /// <summary>Exp for each character that fought: the exp table (its 升级类型 column) levels it up.</summary>
        void GainExp(Connection conn, Account acc, IEnumerable<long> fighters, int exp)
        {
            int mainLevel = acc.MainChar.level;
            CharacterUpdateExp exps = new CharacterUpdateExp();
            foreach (long id in fighters)
            {
                CharDetailInfo c = acc.characters.Find(x => x.instanceID == id);
                if (c == null)
                {
                    continue;
                }
                c.exp += exp;
                if (LevelUp(c))
                {
                    conn.Send(MsgType.CHARACTER_UPDATE, new CharacterUpdate { charInfo = c });
                }
                else
                {
                    exps.charInfos.Add(new CharacterUpdateExp.CharInfo { charInstanceID = c.instanceID, exp = c.exp });
                }
            }
            if (exps.charInfos.Count > 0)
            {
                conn.Send(MsgType.CHARACTER_UPDATE_EXP, exps);
            }
            if (acc.MainChar.level != mainLevel)
            {
                SendLevelUpRewards(conn, acc);
            }
        }

        /// <summary>Levels the character up by the exp table (its 升级类型 column) as far as its exp and
        /// 等级上限 go, and recomputes its stats when it rose; true when it did.</summary>
        static bool LevelUp(CharDetailInfo c)
        {
            Dictionary<string, string> charRow = CharRow(c.prototype);
            string column = "ABCDEF"[TableFile.Int(charRow, "升级类型") - 1] + "型经验";
            List<Dictionary<string, string>> levels = TableFile.Get("exp").rows;
            int level = c.level;
            while (c.level < TableFile.Int(charRow, "等级上限") && c.level <= levels.Count && c.exp >= TableFile.Int(levels[c.level - 1], column))
            {
                c.exp -= TableFile.Int(levels[c.level - 1], column);
                c.level++;
            }
            if (c.level == level)
            {
                return false;
            }
            HeroStats(c);
            return true;
        }

        /// <summary>Part of the sync after login, and sent again when the progress changes: each map of
        /// mission_map with its open difficulty, medals, progress, missions played and chests.</summary>
        void SendMissionSync(Connection conn, Account acc)
        {
            MissionState m = Missions(acc);
            MissionSync sync = new MissionSync();
            foreach (IGrouping<string, Dictionary<string, string>> map in TableFile.Get("mission_map").rows.GroupBy(r => r["副本编号"]))
            {
                int mapID = int.Parse(map.Key);
                List<Dictionary<string, string>>[] missions = new List<Dictionary<string, string>>[Difficulties.Length];
                string[] chests = new string[Difficulties.Length];
                foreach (Dictionary<string, string> row in map)
                {
                    missions[Array.IndexOf(Difficulties, row["模式"])] = MapMissions(row);
                    chests[Array.IndexOf(Difficulties, row["模式"])] = row["通关奖励"];
                }
                MissionSync.MapInfo info = new MissionSync.MapInfo { mapID = mapID };
                bool open = true;
                for (int df = 0; df < missions.Length; df++)
                {
                    if (missions[df] == null)
                    {
                        continue;
                    }
                    bool cleared = missions[df].All(x => Star(m, x) > 0);
                    if (open)
                    {
                        info.difficulty = df;
                    }
                    open = open && cleared;
                    if (cleared)
                    {
                        info.mapMedal++;
                    }
                    info.dfRewards.Add(new MissionSync.RewardInfo { objProtoID = TableFile.Int(TableFile.Get("drops_object").Find("物品索引", chests[df]), "物品编号"), status = m.chestsTaken.Contains(mapID + "/" + df) ? 2 : cleared ? 1 : 0 });
                    foreach (Dictionary<string, string> x in missions[df])
                    {
                        MissionState.Record r;
                        if (m.records.TryGetValue(TableFile.Int(x, "关卡编号"), out r))
                        {
                            info.missionInfos.Add(new MissionSync.MissionInfo { missionID = TableFile.Int(x, "关卡编号"), star = r.star, dailyCount = r.dailyCount, dailyRefresh = r.dailyRefresh });
                        }
                    }
                }
                info.progress = missions[0].Count(x => Star(m, x) > 0) * 100 / missions[0].Count;
                sync.mapInfos.Add(info);
            }
            conn.Send(MsgType.MISSION_SYNC, sync);
        }

        /// <summary>A mission_map row's missions (关卡1, 关卡2, ... by 关卡索引).</summary>
        static List<Dictionary<string, string>> MapMissions(Dictionary<string, string> mapRow)
        {
            List<Dictionary<string, string>> missions = new List<Dictionary<string, string>>();
            for (int i = 1; mapRow.ContainsKey("关卡" + i); i++)
            {
                if (mapRow["关卡" + i].Length > 0)
                {
                    missions.Add(TableFile.Get("mission").Find("关卡索引", mapRow["关卡" + i]));
                }
            }
            return missions;
        }

        static int Star(MissionState m, Dictionary<string, string> mission)
        {
            MissionState.Record r;
            return m.records.TryGetValue(TableFile.Int(mission, "关卡编号"), out r) ? r.star : 0;
        }

        /// <summary>A sweep wins a three-star mission count times at once, each win's loot in the reply.</summary>
        void OnMissionSweep(Connection conn, MissionSweep req)
        {
            Account acc = accounts[conn.session.uid];
            Dictionary<string, string> mission = MissionRow(req.missionID);
            MissionState.Record r = Missions(acc).records.GetValueOrDefault(req.missionID);
            ErrorCode code = mission == null || r == null || r.star < 3 || req.count < 1 ? ErrorCode.CAN_NOT_SWEEP : CanPlay(acc, mission, req.count);
            if (code != ErrorCode.OK)
            {
                MissionFeedback(conn, code);
                return;
            }
            acc.mission.fighters = acc.formationChars.Select(f => f.charInstanceID).ToList();
            MissionSweepReply reply = new MissionSweepReply { missionID = req.missionID, count = req.count };
            reply.rewards.AddRange(Win(conn, acc, mission, req.count, r.star));
            conn.Send(MsgType.MISSION_SWEEP_REPLY, reply);
        }

        /// <summary>Today's plays of a mission back to none, for the params' gold, as often a day as the
        /// account's VIP level (vip 关卡重置次数) allows.</summary>
        void OnMissionReset(Connection conn, MissionResetDailyCount req)
        {
            Account acc = accounts[conn.session.uid];
            AccountData d = acc.data;
            MissionState.Record r = Missions(acc).records.GetValueOrDefault(req.missionID);
            int resets = TableFile.Int(TableFile.Get("vip").Find("VIP级别", d.vipLev.ToString()), "关卡重置次数");
            if (r == null || r.dailyRefresh >= resets)
            {
                MissionFeedback(conn, ErrorCode.MISSION_MAX_RESET_COUNT);
                return;
            }
            if (d.gold < data.@params.missionResetGold)
            {
                MissionFeedback(conn, ErrorCode.NO_GOLD);
                return;
            }
            d.gold -= data.@params.missionResetGold;
            r.dailyCount = 0;
            r.dailyRefresh++;
            conn.Send(MsgType.MAIN_CHARACTER_UPDATE, new MainCharacterUpdate { gold = d.gold });
            SendMissionSync(conn, acc);
        }

        /// <summary>A cleared difficulty's chest (mission_map 通关奖励), taken once: a chest item opens into
        /// its drops (drops_normal), anything else is given as it is; the loot comes back as ITEM_OPEN_REPLY.</summary>
        void OnMissionTakeReward(Connection conn, MissionTakeReward req)
        {
            Account acc = accounts[conn.session.uid];
            MissionState m = Missions(acc);
            Dictionary<string, string> mapRow = req.dfID >= 0 && req.dfID < Difficulties.Length
                ? TableFile.Get("mission_map").rows.Find(r => r["副本编号"] == req.mapID.ToString() && r["模式"] == Difficulties[req.dfID]) : null;
            if (mapRow == null || m.chestsTaken.Contains(req.mapID + "/" + req.dfID) || !MapMissions(mapRow).All(x => Star(m, x) > 0))
            {
                MissionFeedback(conn, ErrorCode.FAIL);
                return;
            }
            m.chestsTaken.Add(req.mapID + "/" + req.dfID);
            List<KeyValuePair<string, int>> loot = new List<KeyValuePair<string, int>>();
            Dictionary<string, string> reward = TableFile.Get("drops_object").Find("物品索引", mapRow["通关奖励"]);
            Dictionary<string, string> item = reward["类型"] == "道具" ? TableFile.Get("item").Find("道具索引", reward["索引"]) : null;
            Dictionary<string, string> chest = item == null || item["掉落索引"].Length == 0 ? null : TableFile.Get("drops_normal").Find("掉落索引", item["掉落索引"]);
            if (chest == null)
            {
                loot.Add(new KeyValuePair<string, int>(mapRow["通关奖励"], 1));
            }
            for (int i = 1; chest != null && chest.ContainsKey("物品" + i) && chest["物品" + i].Length > 0; i++)
            {
                loot.Add(new KeyValuePair<string, int>(chest["物品" + i], TableFile.Int(chest, "数量" + i)));
            }
            GiveDrops(conn, acc, loot);
            ItemOpenReply reply = new ItemOpenReply();
            foreach (KeyValuePair<string, int> l in loot)
            {
                Dictionary<string, string> obj = TableFile.Get("drops_object").Find("物品索引", l.Key);
                reply.dropsList.Add(new DropsInfo { prototypeID = TableFile.Int(obj, "物品编号"), dropsType = DropType(obj["类型"]), dropsNum = l.Value * TableFile.Int(obj, "数量") });
            }
            SendMissionSync(conn, acc);
            conn.Send(MsgType.ITEM_OPEN_REPLY, reply);
        }
    }
}
