// Stand-in for the game server: an account's campaign progress (jobs 9-17): each mission's best
// stars and today's plays and resets, the chapter chests taken, the mission being fought, and the
// daily trial's plays and cooldown.
using System;
using System.Collections.Generic;

namespace GameServer
{
    public class MissionState
    {
        public DateTime day;                                                  // the server day the daily counts belong to
        public Dictionary<int, Record> records = new Dictionary<int, Record>();   // mission 关卡编号 -> record
        public HashSet<string> chestsTaken = new HashSet<string>();           // "map/difficulty" chests taken
        public int current;                                                   // the mission started, 0 when none
        public int nextBattle;                                                // the next battle index of that mission
        public List<long> fighters = new List<long>();                        // own characters sent into its battles
        public Dictionary<int, int> trialPlays = new Dictionary<int, int>();  // activity 活动编号 -> trials won today
        public Dictionary<int, DateTimeOffset> trialReady = new Dictionary<int, DateTimeOffset>();

        public class Record
        {
            public int star, dailyCount, dailyRefresh;
        }
    }
}
