// Stand-in for the game server: fragment (piece) battles (flow-and-jobs.md job 18). Each piece of
// the piece table comes in parts (需求总量); the other players of the data file hold parts too.
// A fight for a missing part is fought with a holder and takes the data file's spirit; the
// stronger side wins it (ReplayBuilder). Won, the part moves from the holder to the account, and
// the piece reward table gives exp by the main character's level. A full set composes into its
// item or equipment (合成类别, 合成索引), one of each part spent. The log lists the fights others
// fought for the account's parts, each with its replay.
using System;
using System.Collections.Generic;
using System.Linq;
using Elvaro.Proto;

namespace GameServer
{
    public partial class Server
    {
        void RegisterPiece()
        {
            On<QueryPieceEnemy>(CmdType.PIECE_QUERY_ENEMY, OnQueryPieceEnemy);
            On<FightForPiece>(CmdType.PIECE_FIGHT_APPLY, OnFightForPiece);
            On<PieceCompose>(CmdType.PIECE_COMPOSE, OnPieceCompose);
            On<PieceQueryLog>(CmdType.PIECE_QUERY_LOG, OnPieceQueryLog);
        }

        /// <summary>The account's fragments; start-data log entries are logged now (their time, id and replay).</summary>
        PieceState Pieces(Account acc)
        {
            PieceState ps = acc.data.piece;
            foreach (PieceState.Log log in ps.logs.Where(l => l.id == 0))
            {
                int player = data.players.FindIndex(p => p.name == log.attacker);
                log.id = ps.logs.Max(l => l.id) + 1;
                log.time = Now.AddHours(-log.hoursAgo).ToUnixTimeMilliseconds();
                BattleReplay replay = FightReplay(acc, player, log.defended);
                SaveReplay(replay);
                log.replay = replay.saveID;
            }
            return ps;
        }

        /// <summary>Part of the sync after login: the fragments, the log's counts and the tower.</summary>
        void SendTrialLoginSync(Connection conn, Account acc)
        {
            PieceState ps = Pieces(acc);
            PieceSync sync = new PieceSync { type = PieceSync.SyncType.PST_LOAD };
            sync.pieces.AddRange(ps.pieces.Keys.Select(id => PieceInfoOf(ps, id)));
            conn.Send(MsgType.PIECE_SYNC, sync);
            conn.Send(MsgType.PIECE_LOG_COUNT_SYNC, new PieceLogCountSync { unreadCount = ps.logs.Count(l => !l.read), totalCount = ps.logs.Count });
            SendBabel(conn, acc);
        }

        static PieceInfo PieceInfoOf(PieceState ps, int id)
        {
            PieceInfo info = new PieceInfo { prototypeID = id, composeNum = ps.composed.GetValueOrDefault(id) };
            info.parts.AddRange(ps.pieces[id]);
            return info;
        }

        static void PieceFeedback(Connection conn, ErrorCode code)
        {
            conn.Send(MsgType.FEEDBACK, new Feedback { code = code });
        }

        static bool Holds(PlayerData p, int piece, int pos)
        {
            List<int> parts;
            return p.pieces.TryGetValue(piece, out parts) && pos >= 0 && pos < parts.Count && parts[pos] > 0;
        }

        /// <summary>The other players holding the part.</summary>
        void OnQueryPieceEnemy(Connection conn, QueryPieceEnemy req)
        {
            PieceEnemySync enemies = new PieceEnemySync();
            for (int i = 0; i < data.players.Count; i++)
            {
                if (Holds(data.players[i], req.pieceprotoID, req.pos))
                {
                    enemies.enemies.Add(PlayerSnapshotOf(i));
                }
            }
            if (enemies.enemies.Count == 0)
            {
                PieceFeedback(conn, ErrorCode.ITEM_PIECE_NOPLAYER);
                return;
            }
            conn.Send(MsgType.PIECE_ENEMY_SYNC, enemies);
        }

        /// <summary>A fight with a holder for a part of a piece the account collects.</summary>
        void OnFightForPiece(Connection conn, FightForPiece req)
        {
            Account acc = accounts[conn.session.uid];
            AccountData d = acc.data;
            PieceState ps = Pieces(acc);
            List<int> parts;
            if (!ps.pieces.TryGetValue(req.pieceprotoID, out parts) || req.pos < 0 || req.pos >= parts.Count)
            {
                PieceFeedback(conn, ErrorCode.ITEM_PIECE_INVALID);
                return;
            }
            PlayerData holder = PlayerByID(req.mcID);
            if (holder == null || !Holds(holder, req.pieceprotoID, req.pos))
            {
                PieceFeedback(conn, ErrorCode.ITEM_PIECE_NOPLAYER);
                return;
            }
            if (d.sprite < data.trial.pieceSprite)
            {
                PieceFeedback(conn, ErrorCode.NO_SPIRITE);
                return;
            }
            d.sprite -= data.trial.pieceSprite;
            conn.Send(MsgType.MAIN_CHARACTER_UPDATE, new MainCharacterUpdate { sprite = d.sprite });
            BattleReplay replay = FightReplay(acc, req.mcID - 1);
            bool won = replay.winner == 0;
            int exp = 0;
            if (won)
            {
                holder.pieces[req.pieceprotoID][req.pos]--;
                parts[req.pos]++;
                PieceSync sync = new PieceSync { type = PieceSync.SyncType.PST_SYNC };
                sync.pieces.Add(PieceInfoOf(ps, req.pieceprotoID));
                conn.Send(MsgType.PIECE_SYNC, sync);
                Dictionary<string, string> reward = TableFile.Get("piecereward").Find("等级", acc.MainChar.level.ToString());
                exp = reward == null ? 0 : TableFile.Int(reward, "经验");
                GainExp(conn, acc, acc.formationChars.Select(f => f.charInstanceID), exp);
            }
            conn.Send(MsgType.PIECE_FIGHT_RESULT, new PieceFightResult
            {
                replay = replay,
                bfresult = won,
                dropresult = won,
                targetname = holder.name,
                star = won ? 3 : 0,
                exp = exp,
            });
        }

        /// <summary>A full set becomes its item or equipment; a piece with no part left is removed.</summary>
        void OnPieceCompose(Connection conn, PieceCompose req)
        {
            Account acc = accounts[conn.session.uid];
            PieceState ps = Pieces(acc);
            List<int> parts;
            if (!ps.pieces.TryGetValue(req.pieceprotoID, out parts) || parts.Any(n => n <= 0))
            {
                PieceFeedback(conn, ErrorCode.ITEM_PIECE_INVALID);
                return;
            }
            Dictionary<string, string> row = TableFile.Get("piece").Find("编号", req.pieceprotoID.ToString());
            string type = row["合成类别"];
            Dictionary<string, string> made = TableFile.Get(type == "道具" ? "item" : "item_equipment").Find("道具索引", row["合成索引"]);
            Dictionary<string, string> drop = TableFile.Get("drops_object").rows.Find(r => r["类型"] == type && r["索引"] == row["合成索引"]);
            for (int i = 0; i < parts.Count; i++)
            {
                parts[i]--;
            }
            ps.composed[req.pieceprotoID] = ps.composed.GetValueOrDefault(req.pieceprotoID) + 1;
            GiveDrops(conn, acc, new[] { new KeyValuePair<string, int>(drop["物品索引"], 1) });
            if (parts.All(n => n == 0))
            {
                ps.pieces.Remove(req.pieceprotoID);
                conn.Send(MsgType.PIECE_REMOVE, new PieceRemove { prototypeID = req.pieceprotoID });
            }
            else
            {
                PieceSync sync = new PieceSync { type = PieceSync.SyncType.PST_SYNC };
                sync.pieces.Add(PieceInfoOf(ps, req.pieceprotoID));
                conn.Send(MsgType.PIECE_SYNC, sync);
            }
            conn.Send(MsgType.PIECE_COMPOSE_RESULT, new PieceComposeResult
            {
                prototypeID = req.pieceprotoID,
                composeID = TableFile.Int(made, "道具编号"),
                composetype = type == "道具" ? 0 : 1,
            });
        }

        /// <summary>The log entries after the client's last one; all are read from now on.</summary>
        void OnPieceQueryLog(Connection conn, PieceQueryLog req)
        {
            Account acc = accounts[conn.session.uid];
            PieceState ps = Pieces(acc);
            PieceLogSync sync = new PieceLogSync();
            foreach (PieceState.Log log in ps.logs.Where(l => l.id > req.logid))
            {
                PlayerData attacker = data.players.Find(p => p.name == log.attacker);
                sync.logs.Add(new PieceLogInfo
                {
                    logid = log.id,
                    prototypeID = log.piece,
                    pos = log.pos,
                    attackerName = log.attacker,
                    attackerLv = attacker.characters[0].level,
                    bfresult = log.defended,
                    dropresult = log.lost,
                    timestamp = log.time,
                    isread = log.read,
                    replayID = log.replay,
                });
            }
            ps.logs.ForEach(l => l.read = true);
            conn.Send(MsgType.PIECE_LOG_SYNC, sync);
            conn.Send(MsgType.PIECE_LOG_COUNT_SYNC, new PieceLogCountSync { unreadCount = 0, totalCount = ps.logs.Count });
        }
    }
}
