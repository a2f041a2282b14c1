// Stand-in for the game server: a signed-in uid's session, kept after a drop so that a login
// carrying its serialNum resumes it (the messages the client has not counted yet are sent again).
using System.Collections.Generic;

namespace GameServer
{
    public class Session
    {
        public string uid;
        public Connection connection;
        public List<byte[]> sent = new List<byte[]>();   // every message the client counts in serialNum, in order
    }
}
