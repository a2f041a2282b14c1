using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

// Starts the game as the player does (stubs/Player: PlayerHost) and drives it by object paths.
static class TestGame
{
    public const string UiPanel = "ui_root/ui_camera/ui_anchor/ui_main_panel";
    public const string Login = UiPanel + "/ui_login(Clone)";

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
}
