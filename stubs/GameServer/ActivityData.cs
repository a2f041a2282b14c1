// Stand-in for the game server: the server-wide part of the activity features in account.json:
// what a meal of the daily feast gives, the notices shown after login and the marquee texts.
using System.Collections.Generic;
using Elvaro.Proto;

namespace GameServer
{
    public class ActivityData
    {
        public int foodStamina, foodGold;
        public List<LoginNotice.Notice> notices = new List<LoginNotice.Notice>();
        public List<string> scrollMessages = new List<string>();
    }
}
