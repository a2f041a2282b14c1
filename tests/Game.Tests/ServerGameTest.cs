extern alias server;
using System;
using System.Threading;
using UnityEngine;
using Xunit;
using Stub = server::GameServer;

// What the feature tests share: the server stand-in started here on a free loopback port for each
// test and stopped after it, the account it holds for this device, the main character, and thin
// wrappers over TestGame.
public abstract class ServerGameTest : IDisposable
{
    protected const string Panel = TestGame.UiPanel;
    protected const string Tip = TestGame.Tip;
    protected readonly Stub.Server server = new Stub.Server(Stub.ServerData.Load(Stub.ServerData.DefaultPath));

    protected ServerGameTest()
    {
        server.Start(0);
    }

    public virtual void Dispose()
    {
        server.Dispose();
    }

    protected Stub.Account Account
    {
        get { return server.accounts[SystemInfo.deviceUniqueIdentifier]; }
    }

    private protected static LogicMainChar Me
    {
        get { return Game.GetInstance().home.logicMainChar; }
    }

    protected static bool Await(Func<bool> done)
    {
        return TestGame.Await(done);
    }

    protected static string Text(string path)
    {
        return TestGame.Text(path);
    }

    protected static void Click(string path)
    {
        TestGame.Click(path);
    }

    protected static bool In(GameStateEnum state)
    {
        return TestGame.In(state);
    }

    protected static bool Shown(string path)
    {
        GameObject go = PlayerHost.Find(path);
        return go != null && go.activeInHierarchy;
    }

    // Waits for the tip that reads the text of key.
    protected static bool Tipped(string key)
    {
        return Await(() => TestGame.Text(Tip) == DataMngr.GetText(key));
    }

    // A few frames and a pause, so that a request the game sent has reached the server.
    protected static void SettleServer()
    {
        EngineLoop.Run(3);
        Thread.Sleep(200);
    }

    // A new account "Nova" logged in and at home.
    protected Stub.Account ReachHome()
    {
        TestGame.ReachHome(server.Port, "Nova");
        return Account;
    }

    // Logs the account in again and waits for the home town.
    protected void LogInAgain()
    {
        TestGame.LogIn(server.Port);
        Assert.True(Await(() => TestGame.Text(TestGame.Head + "/label_level") == Account.MainChar.level.ToString()));
    }
}
