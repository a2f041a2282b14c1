using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Threading;
using UnityEngine;

// Starts the game as the player does (stubs/Player: PlayerHost) and drives it by object paths.
static class TestGame
{
    public const string UiPanel = "ui_root/ui_camera/ui_anchor/ui_main_panel";
    public const string Login = UiPanel + "/ui_login(Clone)";
    public const string Create = UiPanel + "/ui_create_mainchar(Clone)/content";
    public const string Head = UiPanel + "/ui_main(Clone)/content_top/layerHead/layerMainChar";
    public const string Tip = UiPanel + "/ui_pop_tips(Clone)/label_tips";

    // The repository: the nearest folder above the test binaries that holds Game.sln.
    public static string RepoRoot()
    {
        DirectoryInfo dir = new DirectoryInfo(AppContext.BaseDirectory);
        while (!File.Exists(Path.Combine(dir.FullName, "Game.sln")))
        {
            dir = dir.Parent;
        }
        return dir.FullName;
    }

    // A reset engine that loads its content from the repository's Resources folder.
    public static void UseRepoContent()
    {
        EngineLoop.Reset();
        EngineLoop.ContentFolder = Path.Combine(RepoRoot(), "Resources");
    }

    // A fresh engine with the first scene. A game that an earlier test left loaded first goes back
    // to the version check the way logging out does (UILogic.ToVersionCheckState), and the
    // platform forgets the signed-in user, so each start signs in again. The platform's message
    // dispatcher, made once per process, is made again in the fresh engine.
    public static void Start()
    {
        Game game = Game.GetInstance();
        if ((bool)typeof(Game).GetField("loaded", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(game))
        {
            UILogic.GetInstance().ToVersionCheckState();
        }
        typeof(PlatformMngr).GetProperty("mUserID").SetValue(PlatformMngr.GetInstance(), null);
        PlayerHost.Start(PlayerHost.FindContentFolder(AppContext.BaseDirectory));
        PlatformMsgDispatcher.Create();
    }

    // Runs frames until done() holds, at most maxFrames; returns done().
    public static bool RunUntil(Func<bool> done, int maxFrames = 300)
    {
        for (int i = 0; i < maxFrames && !done(); i++)
        {
            EngineLoop.Frame();
        }
        return done();
    }

    // The text of the active label at path, or null when no such label shows.
    public static string Text(string path)
    {
        foreach (KeyValuePair<string, string> label in PlayerHost.Labels())
        {
            if (label.Key == path) return label.Value;
        }
        return null;
    }

    public static void Click(string path)
    {
        GameObject go = PlayerHost.Find(path);
        if (go == null) throw new ArgumentException("no object " + path);
        PlayerHost.Click(go);
    }

    // Runs frames in real time, so the server can answer, until done() holds (at most 10 s).
    public static bool Await(Func<bool> done)
    {
        DateTime end = DateTime.Now.AddSeconds(10);
        while (!done() && DateTime.Now < end)
        {
            EngineLoop.Frame();
            Thread.Sleep(1);
        }
        return done();
    }

    public static bool In(GameStateEnum state)
    {
        return Game.GetInstance().curStateType == state;
    }

    // A fresh start up to the login screen, the settings' first server pointed at the stand-in, then login.
    public static void LogIn(int port)
    {
        Start();
        if (!RunUntil(() => Text(Login + "/layerLogin/server/label_server") != null)) throw new InvalidOperationException("no login screen");
        RunParam.GetInstance().serverList[0].port = port.ToString();
        Click(Login + "/layerLogin/btn_login");
    }

    // Picks the male model (a no-op once picked), names the character and starts.
    public static void CreateCharacter(string name)
    {
        PlayerHost.Tap(CharacterCreateState.MODELS[LogicDef.SEX_MALE]);
        PlayerHost.Type(PlayerHost.Find(Create + "/layerName/input"), name);
        Click(Create + "/btn_star_game");
    }

    // Logs in to the stand-in on port as a new account called name and waits for the home town.
    public static void ReachHome(int port, string name)
    {
        LogIn(port);
        if (!Await(() => In(GameStateEnum.CHAR_CREATE))) throw new InvalidOperationException("no character creation");
        CreateCharacter(name);
        if (!Await(() => Text(Head + "/label_name") == name)) throw new InvalidOperationException("not home");
    }
}
