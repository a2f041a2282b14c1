// Stand-in for the game server: fights against other players (the data file's players) and the
// replays of logged fights. A fight puts the winner's line-up on the own side of the replay (cells
// 0-8, as the replay builder's own side always wins) and the loser's on the enemy side; an account
// fights with its formation, another player with its data-file formation. A logged fight's replay
// (of any log: the fragment log's, the arena's) is saved under a save id (its saveID), which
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

        /// <summary>The account's formation on the enemy side of a fight.</summary>
        static List<Fighter> AccountEnemies(Account acc)
        {
            List<Fighter> side = new List<Fighter>();
            foreach (FormationSyncChars.CharInfo f in acc.formationChars)
            {
                CharDetailInfo c = acc.characters.Find(x => x.instanceID == f.charInstanceID);
                side.Add(ReplayBuilder.Enemy(c, f.cellIndex, -(f.cellIndex + ReplayBuilder.EnemyCell), c == acc.MainChar ? acc.name : ""));
            }
            return side;
        }

        /// <summary>A data-file player's formation as one side of a fight; its characters take instance
        /// ids of their cells (own side 100 + cell, enemy side -(cell + 9)), apart from the account's.</summary>
        List<Fighter> PlayerFighters(int index, bool winner)
        {
            PlayerData p = data.players[index];
            List<Fighter> side = new List<Fighter>();
            foreach (CellData cell in p.formation)
            {
                CharDetailInfo c = PlayerChar(p, cell);
                string name = cell.main ? p.name : "";
                if (winner)
                {
                    Fighter f = ReplayBuilder.Own(c, cell.cell, name);
                    f.instanceID = 100 + cell.cell;
                    side.Add(f);
                }
                else
                {
                    side.Add(ReplayBuilder.Enemy(c, cell.cell, -(cell.cell + ReplayBuilder.EnemyCell), name));
                }
            }
            return side;
        }

        /// <summary>The replay of the account's fight with a data-file player.</summary>
        BattleReplay FightReplay(Account acc, int player, bool accountWins)
        {
            string other = data.players[player].name;
            return accountWins
                ? ReplayBuilder.Build(ReplayBuilder.Formation(acc), PlayerFighters(player, false), acc.name, other)
                : ReplayBuilder.Build(PlayerFighters(player, true), AccountEnemies(acc), other, acc.name);
        }
    }
}
