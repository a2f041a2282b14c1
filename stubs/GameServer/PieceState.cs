// Stand-in for the game server: an account's fragments (piece battles, job 18): the parts held of
// each piece, the sets composed, and the log of the fights others fought for its fragments. The
// account's start in account.json may hold both (a log entry names its attacker, one of the
// other players, and how long ago it was fought).
using System.Collections.Generic;

namespace GameServer
{
    public class PieceState
    {
        public Dictionary<int, List<int>> pieces = new Dictionary<int, List<int>>();   // piece 编号 -> count held of each part
        public Dictionary<int, int> composed = new Dictionary<int, int>();               // piece 编号 -> sets composed
        public List<Log> logs = new List<Log>();                                          // oldest first

        /// <summary>A fight another player fought for one of the account's parts.</summary>
        public class Log
        {
            public string attacker;         // the other player's name
            public int piece, pos;          // piece 编号 and part (0-based)
            public bool defended, lost;     // the account won; the part went to the attacker
            public int hoursAgo;            // (start data) when it was fought
            public int id, replay;          // 0 until the server has logged it: log id, saved replay
            public long time;               // ms since 1970
            public bool read;
        }
    }
}
