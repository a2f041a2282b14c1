// Stand-in for the game server: fights against other players (the data file's players) and the
// replays of logged fights. A fight puts the account's formation on the own side of the replay
// (cells 0-8) and the other player's data-file formation on the enemy side; the stronger side
// wins, or, in a logged fight's replay, the side the log names. A logged fight's replay (of any
// log: the fragment log's, the arena's) is saved under a save id (its saveID), which
// REQUEST_REPLAY asks for.
using System.Collections.Generic;
using Elvaro.Proto;

namespace GameServer
{
    public partial class Server
    {
        readonly Dictionary<int, BattleReplay> savedReplays = new Dictionary<int, BattleReplay>();   // by saveID, for REQUEST_REPLAY

        void RegisterReplay()
        {
            On<RequestReplay>(CmdType.REQUEST_REPLAY, OnRequestReplay);
        }

        /// <summary>Keeps a logged fight's replay (numbered in its saveID) for REQUEST_REPLAY.</summary>
        void SaveReplay(BattleReplay replay)
        {
            replay.saveID = savedReplays.Count + 1;
            savedReplays[replay.saveID] = replay;
        }

        void OnRequestReplay(Connection conn, RequestReplay req)
        {
            BattleReplay replay;
            if (!savedReplays.TryGetValue(req.replaySaveID, out replay))
            {
                conn.Send(MsgType.FEEDBACK, new Feedback { code = ErrorCode.REPLAY_NOT_FOUND });
                return;
            }
            conn.Send(MsgType.REQUEST_REPLAY_REPLY, new RequestReplayReply { replay = replay });
        }

        /// <summary>A data-file player's id as the client holds it (PlayerSnapshot.mcID): its position + 1.</summary>
        PlayerData PlayerByID(int mcID)
        {
            return mcID >= 1 && mcID <= data.players.Count ? data.players[mcID - 1] : null;
        }

        static CharDetailInfo PlayerChar(PlayerData p, CellData cell)
        {
            return cell.main ? p.characters[0] : p.characters.Find(c => c != p.characters[0] && c.prototype == cell.hero);
        }

        /// <summary>A data-file player as others see it: name, leader, fight power and line-up.</summary>
        PlayerSnapshot PlayerSnapshotOf(int index)
        {
            PlayerData p = data.players[index];
            PlayerSnapshot s = new PlayerSnapshot { mcID = index + 1, playerName = p.name };
            foreach (CellData cell in p.formation)
            {
                CharDetailInfo c = PlayerChar(p, cell);
                s.cellInfo.Add(new PlayerSnapshot.CellInfo { index = cell.cell, charPrototypeID = c.prototype, isMainChar = cell.main, level = c.level });
                s.fightPower += c.fightscore;
                if (cell.leader)
                {
                    s.leaderPrototypeID = c.prototype;
                }
            }
            return s;
        }

        /// <summary>A data-file player's formation on the enemy side of a fight; its characters take the
        /// instance ids of their cells, -(cell + 9).</summary>
        List<Fighter> PlayerFighters(int index)
        {
            PlayerData p = data.players[index];
            List<Fighter> side = new List<Fighter>();
            foreach (CellData cell in p.formation)
            {
                side.Add(ReplayBuilder.Enemy(PlayerChar(p, cell), cell.cell, -(cell.cell + ReplayBuilder.EnemyCell), cell.main ? p.name : ""));
            }
            return side;
        }

        /// <summary>The replay of the account's fight with a data-file player: won by the stronger side, or
        /// as logged when accountWins is given.</summary>
        BattleReplay FightReplay(Account acc, int player, bool? accountWins = null)
        {
            return ReplayBuilder.Build(ReplayBuilder.Formation(acc), PlayerFighters(player), acc.name, data.players[player].name, accountWins);
        }
    }
}
