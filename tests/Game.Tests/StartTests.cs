using UnityEngine;
using Xunit;

// Jobs 1, 3 and 4 of the job list: the start up to the login screen, the device's sign-in and the
// server pick.
[Collection("Engine")]
public class StartTests
{
    // Job 1: the version check shows the update window and hands on to the update, which ends on
    // the login screen; before loading, Escape quits.
    [Fact]
    public void VersionCheckAndUpdateEndOnTheLoginScreen()
    {
        TestGame.Start();
        EngineLoop.Frame();
        Assert.Equal(GameStateEnum.VERSION_UPDATE, Game.GetInstance().curStateType);
        Assert.True(Game.GetInstance().versionCheckPassed);
        Assert.Equal(RunParam.GetInstance().loginLocalizationWord["TXT_CHECK_UPDATE"],
            TestGame.Text(TestGame.UiPanel + "/ui_Update/labelup_txt"));

        Assert.True(TestGame.RunUntil(() => TestGame.Text(TestGame.Login + "/label_version") != null));
        Assert.Equal(GameStateEnum.LOGIN, Game.GetInstance().curStateType);
        Assert.Equal("v " + RunParam.GetInstance().clientVersion, TestGame.Text(TestGame.Login + "/label_version"));
        Assert.Null(TestGame.Text(TestGame.UiPanel + "/ui_Update/labelup_txt"));

        TestGame.Start();
        EngineLoop.Frame();
        PlayerHost.Key(KeyCode.Escape);
        Assert.True(EngineLoop.QuitRequested);
    }

    // Job 3: the device signs in as itself; the login screen shows that user. Escape once loaded
    // goes to the device's exit dialog, which answers yes.
    [Fact]
    public void DeviceSignInShowsOnTheLoginScreen()
    {
        TestGame.Start();
        Assert.True(TestGame.RunUntil(() => TestGame.Text(TestGame.Login + "/layerLogin/user/label_user") != null));

        string device = SystemInfo.deviceUniqueIdentifier;
        Assert.True(PlatformMngr.GetInstance().IsLogined());
        Assert.Equal(device, PlatformMngr.GetInstance().mUserID);
        Assert.Equal(device, TestGame.Text(TestGame.Login + "/layerLogin/user/label_user"));

        PlayerHost.Key(KeyCode.Escape);
        Assert.True(EngineLoop.QuitRequested);
    }

    // Job 4: the server button lists the servers of the settings file; a closed one is refused
    // with a tip before anything is saved or sent.
    [Fact]
    public void ClosedServerIsRefused()
    {
        TestGame.Start();
        Assert.True(TestGame.RunUntil(() => TestGame.Text(TestGame.Login + "/layerLogin/server/label_server") != null));
        ServerData closed = RunParam.GetInstance().serverList.Find(s => s.state == SERVER_STATE.SERVER_STATE_CLOSE);
        Assert.Contains(RunParam.GetInstance().serverList[0].name, TestGame.Text(TestGame.Login + "/layerLogin/server/label_server"));

        TestGame.Click(TestGame.Login + "/layerLogin/server/btnServer");
        string grid = TestGame.Login + "/layerServer/panel_list/ui_drag_panel/ui_grid";
        int index = RunParam.GetInstance().serverList.IndexOf(closed);
        Assert.Contains(closed.name + DataMngr.GetText("UI_TXT_SERVER_CLOSE"), TestGame.Text(grid + "/ui_item_" + index + "/label_name"));

        TestGame.Click(grid + "/ui_item_" + index);
        Assert.Contains(closed.name, TestGame.Text(TestGame.Login + "/layerLogin/server/label_server"));
        TestGame.Click(TestGame.Login + "/layerLogin/btn_login");
        Assert.Equal(DataMngr.GetText("UITXT_LOGIN_SERVER_UNCONNECTED"), TestGame.Text(TestGame.UiPanel + "/ui_pop_tips(Clone)/label_tips"));
        Assert.False(PlayerPrefs.HasKey("last_server_id"));
    }
}
