// Stand-in for the game server: a gift code (CDKEY) of the data file (account.json "giftCards"):
// the code and what it gives, rows of the drops table (drops_object 物品索引) with their counts.
using System.Collections.Generic;

namespace GameServer
{
    public class GiftCardData
    {
        public string code;
        public List<Reward> rewards = new List<Reward>();

        public class Reward
        {
            public string item;
            public int count;
        }
    }
}
