// Stand-in for the game server: the arena (flow-and-jobs.md jobs 20 and 46). The ranking holds the
// other players of the data file in their order, then each account from the first time it is seen at
// the arena's open level (at the bottom). A search lists the next three other entrants in turn. A
// fight is won by the stronger side (ReplayBuilder's replay, the opponent's formation on the enemy
// side); a winning challenger takes the opponent's rank when it is better and gains account.json's
// arena score and honour, a losing one gains nothing; both sides' fight counts and the accounts'
// fight logs follow, the replay saved for REQUEST_REPLAY. The daily reward is the arena_day_rewards
// row of the rank, once a day; the arena level is the arena_level row the score reaches; the VIP
// row's 每日竞技次数 limits the day's fights.
using System;
using System.Collections.Generic;
using System.Linq;
using Elvaro.Proto;

namespace GameServer
{
    /// <summary>The arena's numbers in account.json's "arena".</summary>
    public class ArenaData
    {
        public int winScore, winHonor;   // what a won fight gives the challenger
        public int ranksPerPage;         // entrants on a page of the rank list
    }

    /// <summary>An arena entrant: another player of the data file, or an account, with its arena state.</summary>
    public class ArenaEntrant
    {
        public int mcID;
        public PlayerData player;
        public Account account;
        public int score, totalFights, wins, losses;
        public int dailyFights, yesterdayRank, searches;
        public DateTime day;                  // the day dailyFights and rewardTaken count for
        public bool rewardTaken;              // the daily rank reward, today
        public List<ArenaRecord> logs = new List<ArenaRecord>();   // newest first (accounts only)

        public string Name
        {
            get { return account != null ? account.name : player.name; }
        }

        public List<CharDetailInfo> Characters
        {
            get { return account != null ? account.characters : player.characters; }
        }

        /// <summary>The formation: each character with its cell and whether it leads.</summary>
        public List<FormationSyncChars.CharInfo> Formation
        {
            get
            {
                if (account != null)
                {
                    return account.formationChars;
                }
                return player.formation.Select(cell => new FormationSyncChars.CharInfo
                {
                    charInstanceID = (cell.main ? player.characters[0] : player.characters.Skip(1).First(c => c.prototype == cell.hero)).instanceID,
                    cellIndex = cell.cell,
                    isLeader = cell.leader,
                }).ToList();
            }
        }

        public CharDetailInfo Char(long instanceID)
        {
            return Characters.Find(c => c.instanceID == instanceID);
        }
    }

    /// <summary>A fight in an account's log: the time it was fought, and the log as the client reads it.</summary>
    public class ArenaRecord
    {
        public DateTimeOffset time;
        public ArenaLog log;
    }

    public partial class Server
    {
        const int QuestArenaFight = 6;   // LogicDef.QUEST_ARENA_FIGHT
        List<ArenaEntrant> arenaRanking;   // by rank, the first is rank 1

        void RegisterArena()
        {
            On<ArenaSearch>(CmdType.ARENA_SEARCH, OnArenaSearch);
            On<ArenaFight>(CmdType.ARENA_FIGHT, OnArenaFight);
            On<ArenaViewRankList>(CmdType.ARENA_VIEW_RANKLIST, OnArenaRankList);
            On<ArenaViewRankListDetail>(CmdType.ARENA_VIEW_RANKLIST_DETAIL, OnArenaRankDetail);
            On<ArenaTakeReward>(CmdType.ARENA_TAKE_REWARD, OnArenaTakeReward);
            On<ArenaRequestLogListReply>(CmdType.ARENA_REQUEST_LOG_LIST, OnArenaLogList);
            On<ViewOtherDetail>(CmdType.VIEW_OTHER_DETAIL, OnViewOtherDetail);
        }

        /// <summary>
        /// The ranking, started with the data file's other players: their characters numbered from 1,
        /// with the six equipment slots (empty) that an account's characters have.
        /// </summary>
        List<ArenaEntrant> ArenaRanking
        {
            get
            {
                if (arenaRanking == null)
                {
                    arenaRanking = new List<ArenaEntrant>();
                    foreach (PlayerData p in data.players)
                    {
                        for (int i = 0; i < p.characters.Count; i++)
                        {
                            p.characters[i].instanceID = i + 1;
                            while (p.characters[i].equips.Count < 6)
                            {
                                p.characters[i].equips.Add(new EquipSnapshot());
                            }
                        }
                        arenaRanking.Add(new ArenaEntrant { mcID = arenaRanking.Count + 1, player = p });
                    }
                }
                return arenaRanking;
            }
        }

        int Rank(ArenaEntrant e)
        {
            return ArenaRanking.IndexOf(e) + 1;
        }

        /// <summary>The account's entrant, joining at the bottom if new (joined tells); its day rolled on.</summary>
        ArenaEntrant Entrant(Account acc, out bool joined)
        {
            ArenaEntrant e = ArenaRanking.Find(x => x.account == acc);
            joined = e == null;
            if (joined)
            {
                e = new ArenaEntrant { mcID = ArenaRanking.Count + 1, account = acc, day = Now.Date };
                ArenaRanking.Add(e);
                e.yesterdayRank = Rank(e);
            }
            if (e.day != Now.Date)
            {
                e.day = Now.Date;
                e.dailyFights = 0;
                e.rewardTaken = false;
                e.yesterdayRank = Rank(e);
            }
            return e;
        }

        ArenaEntrant Entrant(Account acc)
        {
            bool joined;
            return Entrant(acc, out joined);
        }

        /// <summary>Part of the sync after login, once the arena is open: the arena state and the unread log count.</summary>
        void SendArenaLoginSync(Connection conn, Account acc)
        {
            if (acc.MainChar.level < data.@params.arenaOpenLev)
            {
                return;
            }
            ArenaEntrant e = Entrant(acc);
            SendArenaSync(conn, acc);
            conn.Send(MsgType.ARENA_REQUEST_LOG_COUNT_REPLY, new ArenaRequestLogCount { count = e.logs.Count(r => !r.log.isRead) });
        }

        /// <summary>ARENA_SYNC: score, rank, arena level, fight counts, the daily reward of the rank, honour.</summary>
        void SendArenaSync(Connection conn, Account acc)
        {
            ArenaEntrant e = Entrant(acc);
            ArenaSync sync = new ArenaSync
            {
                score = e.score,
                rank = Rank(e),
                yesterdayRank = e.yesterdayRank,
                arenaLev = ArenaLevel(e.score),
                dailyFightCount = e.dailyFights,
                totalFightCount = e.totalFights,
                winCount = e.wins,
                loseCount = e.losses,
                rewardInfo = new ArenaRewardInfo(),
                honor = acc.data.honor,
            };
            Dictionary<string, string> day = DayReward(Rank(e));
            if (day != null)
            {
                sync.rewardInfo.dailyRewards.Add(new ArenaRewardInfo.UnitInfo { prototypeID = TableFile.Int(day, "奖励编号"), isOkCondition = true, hasReceived = e.rewardTaken });
            }
            conn.Send(MsgType.ARENA_SYNC, sync);
        }

        /// <summary>The arena_day_rewards row whose rank range holds the rank, or null.</summary>
        static Dictionary<string, string> DayReward(int rank)
        {
            return TableFile.Get("arena_day_rewards").rows.Find(r => TableFile.Int(r, "竞技排名起始") <= rank && rank <= TableFile.Int(r, "竞技排名截止"));
        }

        /// <summary>The last arena_level row whose 竞技积分 the score reaches.</summary>
        static int ArenaLevel(int score)
        {
            return TableFile.Get("arena_level").rows.Where(r => TableFile.Int(r, "竞技积分") <= score).Max(r => TableFile.Int(r, "竞技等级"));
        }

        static void ArenaFeedback(Connection conn, ErrorCode code)
        {
            conn.Send(MsgType.FEEDBACK, new Feedback { code = code });
        }

        // ---- opponents ----

        void OnArenaSearch(Connection conn, ArenaSearch req)
        {
            Account acc = accounts[conn.session.uid];
            bool joined;
            ArenaEntrant e = Entrant(acc, out joined);
            if (joined)
            {
                SendArenaSync(conn, acc);
            }
            List<ArenaEntrant> others = ArenaRanking.Where(x => x != e).ToList();
            ArenaSearchReply reply = new ArenaSearchReply();
            for (int i = 0; i < Math.Min(3, others.Count); i++)
            {
                reply.players.Add(ArenaPlayerOf(others[(e.searches * 3 + i) % others.Count]));
            }
            e.searches++;
            conn.Send(MsgType.ARENA_SEARCH_REPLY, reply);
        }

        ArenaPlayer ArenaPlayerOf(ArenaEntrant e)
        {
            return new ArenaPlayer
            {
                playerSP = Snapshot(e),
                arenaLev = ArenaLevel(e.score),
                rank = Rank(e),
                totalFightCount = e.totalFights,
                winCount = e.wins,
                loseCount = e.losses,
            };
        }

        /// <summary>The entrant's formation as others see it: leader, power (the formation's fight scores), formation and cells.</summary>
        static PlayerSnapshot Snapshot(ArenaEntrant e)
        {
            PlayerSnapshot sp = new PlayerSnapshot { mcID = e.mcID, playerName = e.Name };
            if (e.account != null)
            {
                AccountData d = e.account.data;
                sp.fmPrototypeID = d.currentFormation;
                sp.fmLev = d.formations.Find(f => f.prototypeID == d.currentFormation).level;
            }
            else
            {
                sp.fmPrototypeID = e.player.formationID;
                sp.fmLev = e.player.formationLevel;
            }
            foreach (FormationSyncChars.CharInfo f in e.Formation)
            {
                CharDetailInfo c = e.Char(f.charInstanceID);
                sp.fightPower += c.fightscore;
                if (f.isLeader)
                {
                    sp.leaderPrototypeID = c.prototype;
                }
                sp.cellInfo.Add(new PlayerSnapshot.CellInfo { index = f.cellIndex, charPrototypeID = c.prototype, isMainChar = c == e.Characters[0], level = c.level });
            }
            return sp;
        }

        ArenaEntrant EntrantOf(int mcID)
        {
            return ArenaRanking.Find(x => x.mcID == mcID);
        }

        // ---- fights, logs, replays ----

        void OnArenaFight(Connection conn, ArenaFight req)
        {
            Account acc = accounts[conn.session.uid];
            ArenaEntrant me = Entrant(acc);
            ArenaEntrant enemy = EntrantOf(req.mcID);
            if (enemy == null || enemy == me)
            {
                ArenaFeedback(conn, ErrorCode.FAIL);
                return;
            }
            Dictionary<string, string> vip = TableFile.Get("vip").Find("VIP级别", acc.data.vipLev.ToString());
            if (me.dailyFights >= TableFile.Int(vip, "每日竞技次数"))
            {
                ArenaFeedback(conn, ErrorCode.ARENA_MAX_DAILY_COUNT);
                return;
            }
            BattleReplay replay = ArenaReplay(me, enemy);
            SaveReplay(replay);

            bool won = replay.winner == 0;
            int score = won ? data.arena.winScore : 0, honor = won ? data.arena.winHonor : 0;
            int oldRank = Rank(me), enemyRank = Rank(enemy);
            if (won && enemyRank < oldRank)
            {
                ArenaRanking[enemyRank - 1] = me;
                ArenaRanking[oldRank - 1] = enemy;
            }
            me.dailyFights++;
            me.totalFights++;
            enemy.totalFights++;
            if (won)
            {
                me.wins++;
                enemy.losses++;
            }
            else
            {
                me.losses++;
                enemy.wins++;
            }
            me.score += score;
            acc.data.honor += honor;
            Log(me, enemy, true, won, score, oldRank, replay.saveID);
            Log(enemy, me, false, !won, 0, enemyRank, replay.saveID);
            AddQuestProgress(acc, QuestArenaFight, 1);

            SendArenaSync(conn, acc);
            conn.Send(MsgType.ARENA_REQUEST_LOG_COUNT_REPLY, new ArenaRequestLogCount { count = me.logs.Count(r => !r.log.isRead) });
            conn.Send(MsgType.ARENA_FIGHT_REPLY, new ArenaFightReply
            {
                replay = replay,
                star = won ? 3 : 0,   // the builder's winners lose no one
                score = score,
                honor = honor,
                oldRank = oldRank,
                newRank = Rank(me),
            });
        }

        /// <summary>
        /// The challenger's formation fighting the opponent's (its cells + 9, instance ids -cell as the
        /// enemy side's npcs have, its main character under the player's name).
        /// </summary>
        static BattleReplay ArenaReplay(ArenaEntrant me, ArenaEntrant enemy)
        {
            List<Fighter> enemies = enemy.Formation.Select(f =>
            {
                CharDetailInfo c = enemy.Char(f.charInstanceID);
                return ReplayBuilder.Enemy(c, f.cellIndex, -(f.cellIndex + ReplayBuilder.EnemyCell), c == enemy.Characters[0] ? enemy.Name : "");
            }).ToList();
            return ReplayBuilder.Build(ReplayBuilder.Formation(me.account), enemies, me.Name, enemy.Name);
        }

        /// <summary>A fight into an account's log (other players keep none), unread.</summary>
        void Log(ArenaEntrant e, ArenaEntrant target, bool challenger, bool won, int scoreDiff, int oldRank, int saveID)
        {
            if (e.account == null)
            {
                return;
            }
            e.logs.Insert(0, new ArenaRecord
            {
                time = Now,
                log = new ArenaLog
                {
                    isChallenger = challenger,
                    targetName = target.Name,
                    targetLev = target.Characters[0].level,
                    scoreDiff = scoreDiff,
                    oldRank = oldRank,
                    newRank = Rank(e),
                    isWin = won,
                    replaySaveID = saveID,
                },
            });
        }

        /// <summary>The unread count this reading leaves (0), then the log (minutes since each fight, read or not before), now read.</summary>
        void OnArenaLogList(Connection conn, ArenaRequestLogListReply req)
        {
            ArenaEntrant e = Entrant(accounts[conn.session.uid]);
            ArenaRequestLogListReply reply = new ArenaRequestLogListReply();
            foreach (ArenaRecord r in e.logs)
            {
                r.log.minutesFromFight = (int)(Now - r.time).TotalMinutes;
                reply.logs.Add(r.log);
            }
            conn.Send(MsgType.ARENA_REQUEST_LOG_COUNT_REPLY, new ArenaRequestLogCount { count = 0 });
            conn.Send(MsgType.ARENA_REQUEST_LOG_LIST_REPLY, reply);
            e.logs.ForEach(r => r.log.isRead = true);
        }

        // ---- rank list, other players' details ----

        void OnArenaRankList(Connection conn, ArenaViewRankList req)
        {
            ArenaEntrant me = Entrant(accounts[conn.session.uid]);
            int perPage = data.arena.ranksPerPage;
            ArenaViewRankListReply reply = new ArenaViewRankListReply
            {
                pageIndex = req.pageIndex,
                maxPage = (ArenaRanking.Count + perPage - 1) / perPage,
                selfRank = Rank(me),
            };
            List<Dictionary<string, string>> levels = TableFile.Get("arena_level").rows;
            foreach (ArenaEntrant e in ArenaRanking.Skip((req.pageIndex - 1) * perPage).Take(perPage))
            {
                int level = ArenaLevel(e.score);
                reply.briefs.Add(new ArenaViewRankListReply.Brief
                {
                    playerName = e.Name,
                    mcID = e.mcID,
                    rank = Rank(e),
                    vipLev = e.account != null ? e.account.data.vipLev : 0,
                    arenaLev = level,
                    currScore = e.score,
                    // the next level's score; the last level's own
                    nextLevScore = TableFile.Int(levels[Math.Min(level, levels.Count - 1)], "竞技积分"),
                });
            }
            conn.Send(MsgType.ARENA_VIEW_RANKLIST_REPLY, reply);
        }

        void OnArenaRankDetail(Connection conn, ArenaViewRankListDetail req)
        {
            ArenaEntrant e = EntrantOf(req.mcID);
            if (e == null)
            {
                ArenaFeedback(conn, ErrorCode.ARENA_INVAILD_VIEW);
                return;
            }
            conn.Send(MsgType.ARENA_VIEW_RANKLIST_DETAIL_REPLY, new ArenaViewRankListDetailReply { mcID = e.mcID, apInfo = ArenaPlayerOf(e) });
        }

        /// <summary>The characters of the entrant's formation, the asked one among them.</summary>
        void OnViewOtherDetail(Connection conn, ViewOtherDetail req)
        {
            ArenaEntrant e = EntrantOf(req.mcID);
            if (e == null)
            {
                ArenaFeedback(conn, ErrorCode.ARENA_INVAILD_VIEW);
                return;
            }
            PlayerSnapshotDetail detail = new PlayerSnapshotDetail { mcID = e.mcID, mainCharInstID = e.Characters[0].instanceID, playerName = e.Name };
            detail.charInfos.AddRange(e.Formation.Select(f => e.Char(f.charInstanceID)));
            conn.Send(MsgType.VIEW_OTHER_DETAIL_REPLY, new ViewOtherDetailReply { mcID = e.mcID, charProtoID = req.charProtoID, detailInfo = detail });
        }

        // ---- daily reward ----

        /// <summary>The daily reward of the account's rank, once a day; the sync that marks it taken goes before the reply.</summary>
        void OnArenaTakeReward(Connection conn, ArenaTakeReward req)
        {
            Account acc = accounts[conn.session.uid];
            ArenaEntrant e = Entrant(acc);
            Dictionary<string, string> row = DayReward(Rank(e));
            if (req.rewardType != ArenaRewardType.DAILY || row == null || TableFile.Int(row, "奖励编号") != req.rewardProtoytpeID || e.rewardTaken)
            {
                ArenaFeedback(conn, ErrorCode.FAIL);
                return;
            }
            e.rewardTaken = true;
            List<KeyValuePair<string, int>> drops = new List<KeyValuePair<string, int>>();
            string drop;
            for (int i = 1; row.TryGetValue("每日奖励" + i, out drop) && drop.Length > 0; i++)
            {
                drops.Add(new KeyValuePair<string, int>(drop, 1));
            }
            GiveDrops(conn, acc, drops);
            SendArenaSync(conn, acc);
            conn.Send(MsgType.ARENA_TAKE_REWARD_REPLY, new ArenaTakeRewardReply());
        }
    }
}
