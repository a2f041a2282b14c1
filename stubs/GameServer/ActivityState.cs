// Stand-in for the game server: an account's progress in tasks, sign-in, the 7-day gift, the
// activity hall, level-up rewards and red-dot tips (jobs 32-35, 44, 45), kept with its data.
using System;
using System.Collections.Generic;

namespace GameServer
{
    public class ActivityState
    {
        public DateTime day;                                                      // the server day the daily counts belong to
        public Dictionary<int, int> questCounts = new Dictionary<int, int>();     // daily quest 目标类别 -> progress today
        public HashSet<int> questsTaken = new HashSet<int>();                     // daily quest 编号 claimed today
        public Dictionary<int, int> achieveCounts = new Dictionary<int, int>();   // achievement 目标类别 -> progress (level: the main character's)
        public Dictionary<int, int> achieveTaken = new Dictionary<int, int>();    // achievement 目标类别 -> stages claimed
        public int signMonth, signTimes;                                          // sign-ins in the month signMonth (year * 12 + month)
        public long signLast;                                                     // the last sign-in, ms since 1970
        public int loginDays;                                                     // days logged in, the 7-day gift's day
        public bool dayRewardTaken;
        public int foodAte;                                                       // a bit per meal window eaten today
        public int rescueCount, rescueReward = -1;                                // rescues rewarded today, the won drops_object 物品编号
        public DateTimeOffset rescueReady;
        public List<Gift> gifts = new List<Gift>();
        public int lastGiftID;
        public int levelRewarded;                                                 // the level up to which lev_up_reward rows were given

        /// <summary>A rescued girl's gift: girl 编号, ready from then on.</summary>
        public class Gift
        {
            public int id, girl;
            public DateTimeOffset ready;
        }
    }
}
