// Stand-in for the game server: an account's climb of the babel tower (job 19): the floor reached
// and its status (LogicDef.BABEL_LEVEL_*: 0 to fight, 1 won with the reward waiting, 2 lost,
// 3 the top cleared), the opponent matched for it, the climbs ended today, the score and the
// score rewards taken.
using System;
using System.Collections.Generic;

namespace GameServer
{
    public class BabelState
    {
        public const int ToFight = 0, Won = 1, Lost = 2, Cleared = 3;

        public DateTime day;                               // the server day the climb belongs to
        public int floor = 1, status;
        public int opponent = -1;                          // the matched player (index in the data's players), -1 none
        public int challengeCount;                         // climbs ended today (lost or cleared), the resets taken next
        public int score;
        public List<int> scoreRewards = new List<int>();   // babelscoregift 奖励条件 taken
    }
}
