// Stand-in for the game server: an account's recharge state (flow-and-jobs.md job 36, 37): the
// orders prepared and not yet paid, which packs were ever paid, the first-charge reward and the
// month card, as ORDER_STATE_SYNC carries them.
using System.Collections.Generic;

namespace GameServer
{
    public class ChargeState
    {
        public Dictionary<string, int> orders = new Dictionary<string, int>();   // prepared order id -> pack (currency_exchange 编号)
        public HashSet<int> paidPacks = new HashSet<int>();
        public int firstPayFlag;          // 0 nothing paid yet, 1 first-charge reward waiting, 2 reward taken
        public long monthCardExpiry;      // Unix milliseconds; 0 when never bought
        public int nextOrder = 1;
    }
}
