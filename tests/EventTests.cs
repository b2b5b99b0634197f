/*
 * Checks the event dispatcher and the Common debug helpers. A post reaches only the listeners
 * registered for its ID when the post begins, even if a listener edits the list during it, and a
 * scene load drops every listener. The helpers log formatted text, warn only on a false condition
 * and throw on a failed assert.
 */
#define ASSERT
using System;
using System.Collections.Generic;
using DemoObserver;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class EventTests
{
    [Fact]
    public void APostReachesTheListenersOfItsIdAtThatMomentOnly()
    {
        new TestGame(null);
        var got = new List<object>();
        Action<object> first = param => got.Add(param);
        Action<object> late = param => got.Add("late " + param);
        // Registered before first, so during the post of 1 it removes first and adds late. first
        // still gets 1 and late does not, which shows the post works on the listeners present when
        // it began.
        EventDispatcher.Instance.RegisterListener(EventID.StartGame, param =>
        {
            EventDispatcher.Instance.RemoveListener(EventID.StartGame, first);
            EventDispatcher.Instance.RegisterListener(EventID.StartGame, late);
        });
        EventDispatcher.Instance.RegisterListener(EventID.StartGame, first);

        EventDispatcher.Instance.PostEvent(EventID.StartGame, 1);
        Assert.Equal(new object[] { 1 }, got);
        EventDispatcher.Instance.PostEvent(EventID.UpdateCoin, 2);
        EventDispatcher.Instance.PostEvent(EventID.StartGame, 3);
        Assert.Equal(new object[] { 1, "late 3" }, got);

        SceneManager.RegisterScene("Empty", () => { });
        // After a scene load and one frame no listener is left, so the post of 4 adds nothing and
        // the count stays 2.
        SceneManager.LoadScene(0);
        EngineLoop.Frame(EngineLoop.FrameTime);
        EventDispatcher.Instance.PostEvent(EventID.StartGame, 4);
        Assert.Equal(2, got.Count);
    }

    [Fact]
    public void DebugHelpersLogWarnOnlyOnAFalseConditionAndAssertsThrow()
    {
        var game = new TestGame(null);
        Common.Log("count {0}", 3);
        Common.Warning(true, "quiet");
        Common.Warning(false, "loud");
        Assert.Contains("count 3", game.Log);
        Assert.DoesNotContain("quiet", game.Log);
        Assert.Contains("Warning: loud", game.Log);
        Common.Assert(true, "fine");
        // Common.Assert throws UnityException carrying the message exactly as given.
        Assert.Equal("broken", Assert.Throws<UnityException>(() => Common.Assert(false, "broken")).Message);
    }
}
