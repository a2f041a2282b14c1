// Stand-in for the game server: the babel tower (flow-and-jobs.md job 19). The tower's floors are
// the rows of babelmatch; each floor is fought against one of the data file's players, matched by
// fight power (the weakest on the first floor, the strongest on the top). The stronger side wins a
// fight (ReplayBuilder); a won one gives the floor times the data file's score, the floor's reward
// is its 掉落显示 drops, and then the next floor is open, or, on the top, the climb is over; a lost
// one ends the climb. A lost or finished climb starts again at the first floor by a reset, which
// costs the params' gold of the resets taken today. Score rewards are babelscoregift's 掉落显示
// drops. The ladder ranks everyone with a tower score (the data file's players' babelScore, the
// accounts' scores).
using System;
using System.Collections.Generic;
using System.Linq;
using Elvaro.Proto;

namespace GameServer
{
    public partial class Server
    {
        void RegisterTower()
        {
            On<BabelMatchOpponent>(CmdType.BABEL_MATCH_OPPONENT, OnBabelMatch);
            On<BabelFightOpponent>(CmdType.BABEL_FIGHT_OPPONENT, OnBabelFight);
            On<BabelQueryLevelReward>(CmdType.BABEL_QUERY_LEVEL_REWARD, OnBabelLevelReward);
            On<BabelQueryScoreReward>(CmdType.BABEL_QUERY_SCORE_REWARD, OnBabelScoreReward);
            On<BabelReset>(CmdType.BABEL_RESET, OnBabelReset);
            On<BabelQueryLadder>(CmdType.BABEL_QUERY_LADDER, OnBabelLadder);
        }

        /// <summary>The account's climb; on a new server day it starts again at the first floor with no climbs ended.</summary>
        BabelState Babel(Account acc)
        {
            BabelState b = acc.data.babel;
            if (b.day != Now.Date)
            {
                b.day = Now.Date;
                b.floor = 1;
                b.status = BabelState.ToFight;
                b.opponent = -1;
                b.challengeCount = 0;
            }
            return b;
        }

        static void BabelFeedback(Connection conn, ErrorCode code)
        {
            conn.Send(MsgType.FEEDBACK, new Feedback { code = code });
        }

        /// <summary>The drops_object 物品索引 in a cell like "(a)(b)".</summary>
        static List<string> TowerDrops(string cell)
        {
            return cell.Split(new[] { '(', ')' }, StringSplitOptions.RemoveEmptyEntries).ToList();
        }

        void SendBabel(Connection conn, Account acc)
        {
            BabelState b = Babel(acc);
            BabelSync sync = new BabelSync { challengeCount = b.challengeCount, totalScore = b.score };
            sync.levelGroup.Add(new BabelLevel { curLevel = b.floor, status = b.status });
            sync.scoreReward.AddRange(b.scoreRewards);
            if (b.opponent >= 0)
            {
                sync.opponent = PlayerSnapshotOf(b.opponent);
            }
            conn.Send(MsgType.BABEL_SYNC, sync);
        }

        /// <summary>The floor's opponent: the players by fight power, spread over the floors.</summary>
        int FloorOpponent(int floor)
        {
            List<int> byPower = Enumerable.Range(0, data.players.Count).OrderBy(i => PlayerSnapshotOf(i).fightPower).ToList();
            return byPower[(floor - 1) * byPower.Count / TableFile.Get("babelmatch").rows.Count];
        }

        void OnBabelMatch(Connection conn, BabelMatchOpponent req)
        {
            Account acc = accounts[conn.session.uid];
            BabelState b = Babel(acc);
            if (b.status == BabelState.ToFight && b.opponent < 0)
            {
                b.opponent = FloorOpponent(b.floor);
            }
            SendBabel(conn, acc);
        }

        void OnBabelFight(Connection conn, BabelFightOpponent req)
        {
            Account acc = accounts[conn.session.uid];
            BabelState b = Babel(acc);
            if (b.status != BabelState.ToFight)
            {
                BabelFeedback(conn, b.status == BabelState.Won ? ErrorCode.BABEL_LEVEL_REWARD_REMAIN : b.status == BabelState.Lost ? ErrorCode.BABEL_CHALLENGE_FAILED : ErrorCode.BABEL_CHALLENGE_LEVEL_END);
                return;
            }
            if (b.opponent < 0)
            {
                BabelFeedback(conn, ErrorCode.BABEL_LEVEL_NO_OPPONENT);
                return;
            }
            BattleReplay replay = FightReplay(acc, b.opponent);
            bool won = replay.winner == 0;
            BabelFightResult result = new BabelFightResult { replay = replay, result = won, star = won ? 3 : 0, score = won ? b.floor * data.trial.floorScore : 0 };
            b.score += result.score;
            if (won)
            {
                b.status = BabelState.Won;
                b.opponent = -1;
            }
            else
            {
                b.status = BabelState.Lost;
                b.challengeCount++;
            }
            // the client adds the score to its own total, so the sync that sets it comes after
            conn.Send(MsgType.BABEL_FIGHT_RESULT, result);
            SendBabel(conn, acc);
        }

        /// <summary>The won floor's reward (coins as the money amount), then the next floor, or the climb's end on the top.</summary>
        void OnBabelLevelReward(Connection conn, BabelQueryLevelReward req)
        {
            Account acc = accounts[conn.session.uid];
            BabelState b = Babel(acc);
            if (b.status != BabelState.Won)
            {
                BabelFeedback(conn, ErrorCode.BABEL_LEVEL_NO_REWARD);
                return;
            }
            BabelLevelRewardResult result = new BabelLevelRewardResult();
            List<KeyValuePair<string, int>> drops = TowerDrops(TableFile.Get("babelmatch").Find("关卡层数", b.floor.ToString())["掉落显示"]).Select(n => new KeyValuePair<string, int>(n, 1)).ToList();
            foreach (KeyValuePair<string, int> drop in drops)
            {
                DropsInfo info = DropInfo(drop);
                if (TableFile.Get("drops_object").Find("物品索引", drop.Key)["类型"] == "铜币")
                {
                    result.moneyAmount += info.dropsNum;
                }
                else
                {
                    result.drops.Add(info);
                }
            }
            GiveDrops(conn, acc, drops);
            result.iscomplete = b.floor == TableFile.Get("babelmatch").rows.Count;
            if (result.iscomplete)
            {
                b.status = BabelState.Cleared;
                b.challengeCount++;
            }
            else
            {
                b.floor++;
                b.status = BabelState.ToFight;
                b.opponent = FloorOpponent(b.floor);
            }
            conn.Send(MsgType.BABEL_LEVEL_REWARD_RESULT, result);
            SendBabel(conn, acc);
        }

        void OnBabelScoreReward(Connection conn, BabelQueryScoreReward req)
        {
            Account acc = accounts[conn.session.uid];
            BabelState b = Babel(acc);
            Dictionary<string, string> row = TableFile.Get("babelscoregift").Find("奖励条件", req.score.ToString());
            if (row == null || b.score < req.score)
            {
                BabelFeedback(conn, ErrorCode.BABEL_SCORE_NOT_ENOUGH);
                return;
            }
            if (b.scoreRewards.Contains(req.score))
            {
                BabelFeedback(conn, ErrorCode.BABEL_SCORE_GAINED);
                return;
            }
            b.scoreRewards.Add(req.score);
            List<KeyValuePair<string, int>> drops = TowerDrops(row["掉落显示"]).Select(n => new KeyValuePair<string, int>(n, 1)).ToList();
            GiveDrops(conn, acc, drops);
            BabelScoreRewardResult result = new BabelScoreRewardResult { score = req.score };
            result.drops.AddRange(drops.Select(DropInfo));
            conn.Send(MsgType.BABEL_SCORE_REWARD_RESULT, result);
        }

        /// <summary>A lost or finished climb starts again at the first floor, for the gold of the resets taken today.</summary>
        void OnBabelReset(Connection conn, BabelReset req)
        {
            Account acc = accounts[conn.session.uid];
            BabelState b = Babel(acc);
            List<int> gold = data.@params.resetBabelGold;
            if (b.status != BabelState.Lost && b.status != BabelState.Cleared)
            {
                BabelFeedback(conn, ErrorCode.FAIL);
                return;
            }
            if (b.challengeCount - 1 >= gold.Count)
            {
                BabelFeedback(conn, ErrorCode.BABEL_CHALLENGE_ENOUGH);
                return;
            }
            int cost = gold[b.challengeCount - 1];
            if (acc.data.gold < cost)
            {
                BabelFeedback(conn, ErrorCode.NO_GOLD);
                return;
            }
            acc.data.gold -= cost;
            conn.Send(MsgType.MAIN_CHARACTER_UPDATE, new MainCharacterUpdate { gold = acc.data.gold });
            b.floor = 1;
            b.status = BabelState.ToFight;
            b.opponent = FloorOpponent(1);
            conn.Send(MsgType.BABEL_RESET_RESULT, new BabelResetResult { result = 0 });
            SendBabel(conn, acc);
        }

        /// <summary>Everyone with a tower score, the highest first (ties: the higher level); ids: the data
        /// file's players by position + 1, then the accounts in the order they were made.</summary>
        void OnBabelLadder(Connection conn, BabelQueryLadder req)
        {
            Account self = accounts[conn.session.uid];
            List<KeyValuePair<BabelLadderSync.Brief, Account>> all = new List<KeyValuePair<BabelLadderSync.Brief, Account>>();
            for (int i = 0; i < data.players.Count; i++)
            {
                PlayerData p = data.players[i];
                all.Add(new KeyValuePair<BabelLadderSync.Brief, Account>(new BabelLadderSync.Brief { playerName = p.name, playerID = i + 1, score = p.babelScore, level = p.characters[0].level }, null));
            }
            int id = data.players.Count;
            foreach (Account acc in accounts.Values)
            {
                all.Add(new KeyValuePair<BabelLadderSync.Brief, Account>(new BabelLadderSync.Brief { playerName = acc.name, playerID = ++id, score = Babel(acc).score, level = acc.MainChar.level }, acc));
            }
            List<KeyValuePair<BabelLadderSync.Brief, Account>> ranked = all.Where(e => e.Key.score > 0).OrderByDescending(e => e.Key.score).ThenByDescending(e => e.Key.level).ToList();
            BabelLadderSync ladder = new BabelLadderSync { selfRank = ranked.FindIndex(e => e.Value == self) + 1 };
            ladder.briefs.AddRange(ranked.Select(e => e.Key));
            conn.Send(MsgType.BABEL_LADDER_SYNC, ladder);
        }
    }
}
