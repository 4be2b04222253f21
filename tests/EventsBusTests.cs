/*
 * Exercises the static EventsBus on its own. A publish reaches only the listeners of its event
 * type. A publish or a removal made inside a handler takes effect only after the current dispatch
 * ends. TutorialController.SetTutorialStep both saves a step and announces it. Since the bus and
 * PlayerPrefs are shared, each test removes its own listeners and the saved step at the end.
 */
using System.Collections.Generic;
using Xunit;

public class EventsBusTests
{
    class PingEvent : IEvent { }
    class PongEvent : IEvent { }

    [Fact]
    public void PublishReachesOnlyTheListenersOfTheEventType()
    {
        var got = new List<string>();
        EventsBus.Handler ping = e => got.Add("ping");
        EventsBus.Handler pong = e => got.Add("pong");
        EventsBus.AddEventListener(typeof(PingEvent), ping);
        EventsBus.AddEventListener(typeof(PongEvent), pong);

        EventsBus.Publish(new PingEvent());

        Assert.Equal(new[] { "ping" }, got);
        EventsBus.RemoveEventListener(ping);
        EventsBus.RemoveEventListener(pong);
    }

    [Fact]
    public void PublishAndRemoveInsideAHandlerTakeEffectAfterTheDispatch()
    {
        var got = new List<string>();
        // The handler is declared null first so that its lambda can refer to itself when it
        // removes itself.
        EventsBus.Handler first = null;
        first = e =>
        {
            got.Add("first");
            EventsBus.RemoveEventListener(first);
            EventsBus.Publish(new PongEvent());
            got.Add("first end");
        };
        EventsBus.Handler second = e => got.Add("second");
        EventsBus.Handler pong = e => got.Add("pong");
        EventsBus.AddEventListener(typeof(PingEvent), first);
        EventsBus.AddEventListener(typeof(PingEvent), second);
        EventsBus.AddEventListener(typeof(PongEvent), pong);

        EventsBus.Publish(new PingEvent());
        // The nested pong runs only after the whole ping dispatch, and removing first during it
        // still lets second receive that ping.
        Assert.Equal(new[] { "first", "first end", "second", "pong" }, got);

        got.Clear();
        EventsBus.Publish(new PingEvent());
        // On the next ping the removal has taken effect, so only second answers.
        Assert.Equal(new[] { "second" }, got);
        EventsBus.RemoveEventListener(second);
        EventsBus.RemoveEventListener(pong);
    }

    [Fact]
    public void SettingATutorialStepSavesItAndTellsTheListeners()
    {
        int told = -1;
        EventsBus.Handler listener = e => told = ((TutorialStepUpdated)e).StepID;
        EventsBus.AddEventListener(typeof(TutorialStepUpdated), listener);

        TutorialController.SetTutorialStep(7);

        Assert.Equal(7, told);
        Assert.Equal(7, TutorialController.GetTutorialStep());
        Assert.Equal(7, UnityEngine.PlayerPrefs.GetInt("TutorialStep"));
        EventsBus.RemoveEventListener(listener);
        UnityEngine.PlayerPrefs.DeleteKey("TutorialStep");
    }
}
