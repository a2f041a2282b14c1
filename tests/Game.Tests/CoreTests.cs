/*
 * Tests two engine singletons: Game's state switching and UILogic's message queue. The constructor
 * points TestGame at the repository's content before each test. The nested Listener subclasses
 * Observer to record every parameter delivered for the message ids it registered. The second test
 * shows that SendMsg only queues messages, that Update delivers each one only to observers
 * registered for its id, and that removing an observer stops delivery even of messages queued
 * before it was removed.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

[Collection("Engine")]
public class CoreTests
{
    public CoreTests()
    {
        // xUnit builds a new instance for each test, so this runs before every test in the class.
        TestGame.UseRepoContent();
    }

    // Version check hands over to the update state and back: each time the new state's Start runs
    // (it logs; the update state also asks for the login level) and it becomes the current state.
    [Fact]
    public void ChangeStateHandsOverToTheNewState()
    {
        List<string> log = new List<string>();
        // Every Unity log line is collected here, so each state's Start can be recognised by the
        // message it logs.
        Application.RegisterLogCallback((text, stack, type) => log.Add(text));
        Game game = Game.GetInstance();

        game.ChangeState((int)GameStateEnum.VERSION_CHECK);
        Assert.Equal(GameStateEnum.VERSION_CHECK, game.curStateType);
        Assert.Contains("Start VesionCheckState", log);

        game.ChangeState((int)GameStateEnum.VERSION_UPDATE);
        Assert.Equal(GameStateEnum.VERSION_UPDATE, game.curStateType);
        // Checking only the last entry ties the message to this change rather than to an earlier
        // one.
        Assert.Equal("start updatestate", log[log.Count - 1]);
        Assert.True(Application.isLoadingLevel);

        game.ChangeState((int)GameStateEnum.VERSION_CHECK);
        Assert.Equal(GameStateEnum.VERSION_CHECK, game.curStateType);
        Assert.Equal("Start VesionCheckState", log[log.Count - 1]);
    }

    /// <summary>
    /// Each parameter delivered for a registered id is kept in arrival order, and OnMsg also
    /// asserts that the sender is the UILogic singleton.
    /// </summary>
    class Listener : Observer
    {
        public List<object> received = new List<object>();

        public void Listen(UIMsgEnum msg)
        {
            RegisterEvent((int)msg, OnMsg);
        }

        void OnMsg(object param, Subject sender)
        {
            Assert.Same(UILogic.GetInstance(), sender);
            received.Add(param);
        }
    }

    [Fact]
    public void UILogicDeliversQueuedMessagesOnUpdateToRegisteredObservers()
    {
        Listener listener = new Listener();
        listener.Listen(UIMsgEnum.SYNC_TALENT_CURRENT);
        UILogic.GetInstance().RegisterObserver(listener);

        UILogic.GetInstance().SendMsg(UIMsgEnum.SYNC_TALENT_CURRENT, "first");
        UILogic.GetInstance().SendMsg(UIMsgEnum.SYNC_TALENT, "other id");
        // Nothing arrives yet because SendMsg only queues the message; delivery waits for Update.
        Assert.Empty(listener.received);

        UILogic.GetInstance().Update();
        Assert.Equal(new object[] { "first" }, listener.received);

        UILogic.GetInstance().SendMsg(UIMsgEnum.SYNC_TALENT_CURRENT, "after unregister");
        // "after unregister" is already queued, but once the observer is removed, the next Update
        // delivers nothing to it.
        UILogic.GetInstance().UnregisterObserver(listener);
        UILogic.GetInstance().Update();
        Assert.Equal(new object[] { "first" }, listener.received);
    }
}
