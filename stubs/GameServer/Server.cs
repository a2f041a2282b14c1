// Stand-in for the game server: TCP on 127.0.0.1, one thread per connection, and a table
// CmdType -> handler. Handlers run one at a time under one lock; each feature adds its handlers
// in its own file (a part of this class) and registers them in the constructor.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using Elvaro.Proto;
using ProtoBuf;

namespace GameServer
{
    public partial class Server : IDisposable
    {
        public readonly ServerData data;
        public readonly Dictionary<string, Account> accounts = new Dictionary<string, Account>();
        readonly Dictionary<string, Session> sessions = new Dictionary<string, Session>();
        readonly Dictionary<CmdType, Action<Connection, MemoryStream>> handlers = new Dictionary<CmdType, Action<Connection, MemoryStream>>();
        readonly List<Connection> connections = new List<Connection>();
        readonly object sync = new object();
        TcpListener listener;

        public int Port { get; private set; }

        public Server(ServerData data)
        {
            this.data = data;
            RegisterLogin();
            RegisterArena();
            RegisterMission();
            RegisterFormationEquip();
            RegisterMail();
            RegisterShop();
            RegisterHero();
            RegisterItem();
            RegisterRecharge();
            RegisterSettings();
            RegisterActivity();
            RegisterTower();
            RegisterPiece();
            RegisterReplay();
        }

        void On<T>(CmdType cmd, Action<Connection, T> handler)
        {
            handlers[cmd] = (conn, body) => handler(conn, Serializer.Deserialize<T>(body));
        }

        /// <summary>Listens on 127.0.0.1:port (0 picks a free port, see Port).</summary>
        public void Start(int port)
        {
            listener = new TcpListener(IPAddress.Loopback, port);
            listener.Start();
            Port = ((IPEndPoint)listener.LocalEndpoint).Port;
            new Thread(AcceptLoop) { IsBackground = true, Name = "GameServer accept" }.Start();
        }

        void AcceptLoop()
        {
            while (true)
            {
                Socket socket;
                try { socket = listener.AcceptSocket(); }
                catch (Exception) { return; }
                Connection conn = new Connection(socket);
                lock (sync)
                {
                    connections.Add(conn);
                }
                new Thread(() => ReadLoop(conn)) { IsBackground = true, Name = "GameServer connection" }.Start();
            }
        }

        void ReadLoop(Connection conn)
        {
            CmdType cmd;
            MemoryStream body;
            while (conn.Receive(out cmd, out body))
            {
                lock (sync)
                {
                    Action<Connection, MemoryStream> handler;
                    if (cmd != CmdType.HEARTBEAT_REQ)
                    {
                        Console.WriteLine("GameServer: {0}", cmd);
                    }
                    // a connection that has not logged in gets only LOGIN and the heartbeat; the rest is dropped
                    bool allowed = conn.session != null || cmd == CmdType.LOGIN || cmd == CmdType.HEARTBEAT_REQ;
                    if (allowed && handlers.TryGetValue(cmd, out handler))
                    {
                        handler(conn, body);
                    }
                }
            }
            lock (sync)
            {
                connections.Remove(conn);
                if (conn.session != null && conn.session.connection == conn)
                {
                    conn.session.connection = null;
                }
            }
            conn.Close();
        }

        public void Dispose()
        {
            listener.Stop();
            lock (sync)
            {
                foreach (Connection conn in connections)
                {
                    conn.Close();
                }
            }
        }
    }
}
