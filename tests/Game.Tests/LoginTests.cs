extern alias server;
using System.Linq;
using Elvaro.Proto;
using UnityEngine;
using Xunit;
using Stub = server::GameServer;

// Jobs 5, 7, 8, 47 and 48 of the job list: game login, character creation, the home town, quitting
// and the kick-out / resume, against the server stand-in started here on a free loopback port.
[Collection("Engine")]
public class LoginTests : ServerGameTest
{
    const string Top = TestGame.UiPanel + "/ui_main(Clone)/content_top";
    const string Head = TestGame.Head;

    void LogIn()
    {
        TestGame.LogIn(server.Port);
    }

    static void CreateCharacter(string name)
    {
        TestGame.CreateCharacter(name);
    }

    void ReachHome(string name)
    {
        TestGame.ReachHome(server.Port, name);
    }

    // Job 5: a uid the server does not know logs in and is sent to character creation, where the
    // name and start controls wait for a sex to be picked.
    [Fact]
    public void NewUserLogsInToCharacterCreation()
    {
        LogIn();
        Assert.True(Await(() => In(GameStateEnum.CHAR_CREATE)));
        Assert.False(PlayerHost.Find(TestGame.Create + "/btn_star_game").activeInHierarchy);
        Assert.Equal(SystemInfo.deviceUniqueIdentifier, Game.GetInstance().home.logicMainChar.accountName);
        Assert.Empty(server.accounts);
    }

    // Job 7: an empty name and a name another player holds are refused with their tips; a new
    // name creates the account with it and the chosen sex, and the game goes home.
    [Fact]
    public void CharacterCreationChecksTheName()
    {
        LogIn();
        Assert.True(Await(() => In(GameStateEnum.CHAR_CREATE)));
        CreateCharacter(" ");
        Assert.Equal(DataMngr.GetText("UITXT_TIPS_NICKNAME_EMPTY"), TestGame.Text(Tip));
        CreateCharacter(server.data.players[0].name);
        Assert.True(Await(() => TestGame.Text(Tip) == DataMngr.GetText("UITXT_MAIN_CHAR_CREATE_ERROR_NAME")));
        Assert.Empty(server.accounts);

        CreateCharacter("Nova");
        Assert.True(Await(() => In(GameStateEnum.HOME)));
        Stub.Account account = server.accounts[SystemInfo.deviceUniqueIdentifier];
        Assert.Equal("Nova", account.name);
        Assert.Equal(LogicDef.SEX_MALE, account.sex);
        Assert.Equal("Nova", Game.GetInstance().home.logicMainChar.charName);
    }

    // Job 7: the female model picked, the name is drawn from the girl list and the account is
    // created with sex 1.
    [Fact]
    public void FemalePickDrawsAGirlNameAndCreatesSexOne()
    {
        LogIn();
        Assert.True(Await(() => In(GameStateEnum.CHAR_CREATE)));
        PlayerHost.Tap(CharacterCreateState.MODELS[LogicDef.SEX_FEMALE]);
        string name = TestGame.Text(TestGame.Create + "/layerName/input/Label");
        UserNameTable.Template names = DataMngr.GetUsernameTemplate();
        Assert.Matches("^(" + string.Join("|", names.firstNameArray) + ")(" + string.Join("|", names.girlNameArray) + "){1,2}$", name);
        TestGame.Click(TestGame.Create + "/btn_star_game");
        Assert.True(Await(() => In(GameStateEnum.HOME)));
        Stub.Account account = server.accounts[SystemInfo.deviceUniqueIdentifier];
        Assert.Equal(name, account.name);
        Assert.Equal(LogicDef.SEX_FEMALE, account.sex);
    }

    // Job 8: home shows the synced name, level, gold and fight power (the formation's sum); a
    // second login goes straight home.
    [Fact]
    public void HomeShowsTheAccountAndReturningUserGoesStraightHome()
    {
        ReachHome("Nova");
        Stub.Account account = server.accounts[SystemInfo.deviceUniqueIdentifier];
        int fight = account.formationChars.Sum(f => account.characters.First(c => c.instanceID == f.charInstanceID).fightscore);
        Assert.Equal(account.MainChar.level.ToString(), TestGame.Text(Head + "/label_level"));
        Assert.Equal(fight.ToString(), TestGame.Text(Head + "/label_fightValue"));
        Assert.Equal(account.data.gold.ToString(), TestGame.Text(Top + "/layer_gold/label_num"));

        bool created = false;
        LogIn();
        Assert.True(Await(() => (created |= In(GameStateEnum.CHAR_CREATE)) || TestGame.Text(Head + "/label_name") == "Nova"));
        Assert.False(created);
        Assert.Equal(GameStateEnum.HOME, Game.GetInstance().curStateType);
    }

    // Job 47: Escape at home goes through the platform's exit, which ends the program.
    [Fact]
    public void EscapeAtHomeQuits()
    {
        ReachHome("Nova");
        PlayerHost.Key(KeyCode.Escape);
        Assert.True(EngineLoop.QuitRequested);
    }

    class Listener : Observer
    {
        public int reconnects;

        public Listener()
        {
            RegisterEvent((int)UIMsgEnum.NET_MSG_RECONNECT, (param, sender) => reconnects++);
        }
    }

    // Job 48: a dropped connection logs in again with its serialNum and is resumed; a second login
    // of the same uid puts the game out with the kick-out message.
    [Fact]
    public void DropIsResumedAndSecondLoginKicksOut()
    {
        ReachHome("Nova");
        Listener listener = new Listener();
        UILogic.GetInstance().RegisterObserver(listener);
        NetMsg.GetInstance().net.Disconnect();
        Assert.True(Await(() => listener.reconnects == 1));
        UILogic.GetInstance().UnregisterObserver(listener);
        Assert.Equal(GameStateEnum.HOME, Game.GetInstance().curStateType);

        NetClient other = new NetClient();
        other.Initialize();
        other.Connect("127.0.0.1", server.Port);
        NetClient.NetEvent connected = null;
        Assert.True(Await(() => (connected = connected ?? other.PollEvent()) != null));
        other.SendData(CmdType.LOGIN, new Login { uid = SystemInfo.deviceUniqueIdentifier, session = "" });
        Assert.True(Await(() => TestGame.Text(TestGame.UiPanel + "/ui_kickout_msg_box(Clone)/content/label_msg") == DataMngr.GetText("UITXT_KICKOUT_1")));
        Assert.False(RunParam.GetInstance().needReconnect);
        other.Disconnect();
    }
}
