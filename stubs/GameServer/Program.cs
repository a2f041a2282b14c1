// Stand-in for the game server: `dotnet run --project stubs/GameServer -- 5000` listens on
// 127.0.0.1:5000 with the account data of account.json beside it, until the process is stopped.
// With `-- 5000 --tutorial`, new accounts start the tutorial from its beginning (the opening battle).
using System;
using System.Threading;

namespace GameServer
{
    public static class Program
    {
        public static void Main(string[] args)
        {
            Server server = new Server(ServerData.Load(ServerData.DefaultPath));
            server.data.tutorial = Array.IndexOf(args, "--tutorial") > 0;
            server.Start(int.Parse(args[0]));
            Console.WriteLine("GameServer: listening on 127.0.0.1:{0}", server.Port);
            Thread.Sleep(Timeout.Infinite);
        }
    }
}
