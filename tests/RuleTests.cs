/*
 * Checks single rules in isolation. The first three tests build their own SiEventManager to pin
 * down dispatch: handlers run for the raised object's own type, each handler is held once, and a
 * handler added during a raise waits for the next raise. The rest start a run with Panel.Begin and
 * often raise input events straight on Singleton.SiEventManager instead of dragging or clicking.
 * They collect what the game raises back with Panel.Record, covering the knob and slider
 * thresholds, which endings survive a reset, the corner order, the sockets, diode timing, the
 * reset lever and the lock on inputs after an ending.
 */
using System.Collections.Generic;
using Xunit;
using Finish = GameManager.FinishTypes;

/// <summary>The rules that the paths through the game rest on.</summary>
public class RuleTests
{
    /// <summary>
    /// These two event classes let a test raise a derived type while a handler waits on its base
    /// type.
    /// </summary>
    private class BaseEvent
    {
    }

    private class DerivedEvent : BaseEvent
    {
    }

    [Fact]
    public void EventBusCallsTheHandlersOfTheRaisedObjectsOwnType()
    {
        SiEventManager bus = new SiEventManager();
        int baseCalls = 0;
        int derivedCalls = 0;
        bus.RegisterEventHandler<BaseEvent>(raised => baseCalls++);
        bus.RegisterEventHandler<DerivedEvent>(raised => derivedCalls++);
        bus.RaiseSiEvent(new DerivedEvent());

        // Raising a DerivedEvent calls the DerivedEvent handler once and leaves the BaseEvent
        // handler at zero calls.
        Assert.Equal(0, baseCalls);
        Assert.Equal(1, derivedCalls);
    }

    [Fact]
    public void EventBusDefersHandlersAddedOrRemovedDuringARaise()
    {
        SiEventManager bus = new SiEventManager();
        List<string> calls = new List<string>();
        SiEventManager.SiEventHandler<string> late = raised => calls.Add("late " + raised);
        SiEventManager.SiEventHandler<string> leaving = raised => calls.Add("leaving " + raised);
        bus.RegisterEventHandler<string>(raised =>
        {
            if (raised == "first")
            {
                bus.RegisterEventHandler(late);
                bus.UnregisterEventHandler(leaving);
            }
        });
        bus.RegisterEventHandler(leaving);
        bus.RaiseSiEvent("first");
        bus.RaiseSiEvent("second");
        // Trace: on "first" the anonymous handler adds late and removes leaving. leaving is not
        // called, even though it was registered after the anonymous handler, and late is not
        // called on "first" because it was added mid-raise. On "second" only late runs, so the
        // list holds just "late second".
        Assert.Equal(new[] { "late second" }, calls);

        // Once Update has removed the old entry, unregistering a second registration works too.
        bus.Update();
        // Outside a raise, a fresh registration followed at once by its removal leaves leaving
        // uncalled on "third".
        bus.RegisterEventHandler(leaving);
        bus.UnregisterEventHandler(leaving);
        bus.RaiseSiEvent("third");
        Assert.Equal(new[] { "late second", "late third" }, calls);
    }

    [Fact]
    public void EventBusHoldsEachHandlerOnceAndDropsAPendingOneThatLeaves()
    {
        SiEventManager bus = new SiEventManager();
        int calls = 0;
        SiEventManager.SiEventHandler<string> counter = raised => calls++;
        SiEventManager.SiEventHandler<string> pending = raised => calls += 100;
        bus.RegisterEventHandler(counter);
        bus.RegisterEventHandler(counter);
        bus.RegisterEventHandler<string>(raised =>
        {
            if (raised == "first")
            {
                bus.RegisterEventHandler(counter);
                bus.RegisterEventHandler(pending);
                bus.UnregisterEventHandler(pending);
            }
        });
        bus.RaiseSiEvent("first");
        bus.RaiseSiEvent("second");
        // counter is registered twice and re-registered during "first", yet it runs once per
        // raise: 1 on "first" and 2 on "second". pending is added and removed within the same
        // raise, so the 100 never lands.
        Assert.Equal(2, calls);

        // One unregister removes counter entirely, which shows the duplicate registrations were
        // never stored twice; "third" leaves calls at 2.
        bus.UnregisterEventHandler(counter);
        bus.RaiseSiEvent("third");
        Assert.Equal(2, calls);
    }

    /// <summary>
    /// The rows fix strict bounds: 315.1 and 74.9 electrocute, 80.1 and 99.9 give HappyEnd, and
    /// each bound itself (315, 75, 80 and 100) raises no ending.
    /// </summary>
    [Theory]
    [InlineData(315.1f, Finish.Electrocuted)]
    [InlineData(74.9f, Finish.Electrocuted)]
    [InlineData(80.1f, Finish.HappyEnd)]
    [InlineData(99.9f, Finish.HappyEnd)]
    [InlineData(315f, Finish.None)]
    [InlineData(75f, Finish.None)]
    [InlineData(80f, Finish.None)]
    [InlineData(100f, Finish.None)]
    public void BigRedButtonReadsTheKnobAngle(float angle, Finish expected)
    {
        Panel.Begin();
        List<Finish> finishes = Panel.Record<Finish>();
        // Raises the knob's angle event directly instead of dragging the knob, then presses the
        // button without the switch.
        Singleton.SiEventManager.RaiseSiEvent(new Knob.KnobRotationAngleChange(angle));
        Program.Click("bigRedButton");

        // None is never raised here, so the expected list is empty in that case and holds one
        // ending otherwise.
        Assert.Equal(expected == Finish.None ? new Finish[0] : new[] { expected }, finishes);
    }

    /// <summary>
    /// The rows show that 20 does nothing, 20.1 and 94.9 open the hatch without an ending, and 95
    /// brings the foot with no hatch.
    /// </summary>
    [Theory]
    [InlineData(20f, false, false)]
    [InlineData(20.1f, true, false)]
    [InlineData(94.9f, true, false)]
    [InlineData(95f, false, true)]
    public void NukeReadsTheSliderValue(float value, bool hatch, bool foot)
    {
        Panel.Begin();
        Panel.SolveDiodes();
        List<Finish> finishes = Panel.Record<Finish>();
        Singleton.SiEventManager.RaiseSiEvent(new Slider.SliderValue(value));
        Program.Click("nukeButton");

        // The wire puzzle is shown only once the hatch has opened.
        Assert.Equal(hatch, Panel.Shown("wirePuzzle"));
        Assert.Equal(foot ? new[] { Finish.Foot } : new Finish[0], finishes);
    }

    [Fact]
    public void EndingsStayUnlockedThroughAResetButTheHappyEndIsNotStored()
    {
        Panel.Begin();
        Singleton.SiEventManager.RaiseSiEvent(Finish.Electrocuted);
        Singleton.SiEventManager.RaiseSiEvent(Finish.HappyEnd);
        Program.Click("reset");
        Program.Wait(1f);

        // Both endings are raised straight on the bus; after the reset lever has run, Electrocuted
        // still reads as unlocked but HappyEnd never does.
        Assert.True(Panel.Unlocked(Finish.Electrocuted));
        Assert.False(Panel.Unlocked(Finish.HappyEnd));
    }

    [Fact]
    public void CornersCountOnlyInOrderFromEachResetAndTopLeftStartsAgain()
    {
        Panel.Begin();
        List<CornerMother.CornerDone> done = Panel.Record<CornerMother.CornerDone>();
        Corner.CornerID[] wrongCornerInTheMiddle = { Corner.CornerID.TL, Corner.CornerID.BL, Corner.CornerID.BR, Corner.CornerID.TR, Corner.CornerID.BR };
        Corner.CornerID[] topLeftStartsAgain = { Corner.CornerID.TL, Corner.CornerID.BL, Corner.CornerID.TL, Corner.CornerID.BL, Corner.CornerID.TR, Corner.CornerID.BR };
        foreach (Corner.CornerID corner in wrongCornerInTheMiddle)
            Singleton.SiEventManager.RaiseSiEvent(new Corner.CornerClick(corner));
        // TL, BL, then BR out of order breaks the run, and the TR, BR that follow don't finish it,
        // so no CornerDone is raised.
        Assert.Empty(done);

        foreach (Corner.CornerID corner in topLeftStartsAgain)
            Singleton.SiEventManager.RaiseSiEvent(new Corner.CornerClick(corner));
        // In the second list, the repeated TL starts the count again, so TL, BL, TR, BR at the end
        // give exactly one CornerDone.
        Assert.Single(done);

        // The reset asks for the whole order again, and after another ending no corner takes a click.
        string[] inOrder = { "cornerTL", "cornerBL", "cornerTR", "cornerBR" };
        Program.Click("reset");
        Program.Wait(1f);
        Panel.SolveWires();
        // A wrong corner and then the yellow button's ending come before the ordered clicks, so
        // the count stays at one.
        Program.Click("cornerBR");
        Program.Wait(0.3f);
        Program.Click("yellowButton");
        foreach (string corner in inOrder)
            Program.Click(corner);
        Assert.Single(done);

        Program.Click("reset");
        Program.Wait(1f);
        Panel.SolveWires();
        // With no ending after this reset, the same four clicks count, which brings the total to
        // two.
        foreach (string corner in inOrder)
            Program.Click(corner);
        Assert.Equal(2, done.Count);
    }

    [Fact]
    public void ATakenSocketUnplugsTheActiveCableAndASocketAloneDoesNothing()
    {
        Panel.Begin();
        Panel.OpenWires();
        List<WirePuzzle.WirePuzzleSolved> verdicts = Panel.Record<WirePuzzle.WirePuzzleSolved>();
        Panel.Plug("Orange", 1);
        // Socket 1 already holds Orange, so Blue is dropped back to NO_CONNECTION while Orange
        // keeps CONNECTION_1.
        Panel.Plug("Blue", 1);
        Assert.Equal(Wire.WireState.CONNECTION_1, Panel.Get<Wire>("wireOrange").State);
        Assert.Equal(Wire.WireState.NO_CONNECTION, Panel.Get<Wire>("wireBlue").State);

        // A socket clicked while no wire is picked connects nothing.
        Program.Click("socket2");
        Assert.Equal(Wire.WireState.NO_CONNECTION, Panel.Get<Wire>("wireGreen").State);

        // Blue is still unplugged, so the puzzle says nothing.
        Panel.Plug("Green", 2);
        // A verdict waits until all three wires are plugged, so none is raised while Blue hangs
        // loose.
        Assert.Empty(verdicts);
    }

    [Fact]
    public void AWrongDiodePressClearsTheAttemptHalfASecondLater()
    {
        Panel.Begin();
        Program.Click("switch");
        Program.Click("bigRedButton");
        Program.Click("diodeButton2");
        Program.Click("diodeButton1");
        Program.Wait(0.3f);
        // Button 2 lit diode1, and button 1 is out of order; the lit diode stays for a moment, so
        // it still shows LIGHT at 0.3 s and is NO_LIGHT by 0.6 s.
        Assert.Equal(Diode.DiodeStates.LIGHT, Panel.Get<Diode>("diode1").state);
        Program.Wait(0.3f);
        Assert.Equal(Diode.DiodeStates.NO_LIGHT, Panel.Get<Diode>("diode1").state);

        foreach (int button in new[] { 2, 4, 1, 3 })
            Program.Click("diodeButton" + button);
        // After the clear, the full order 2, 4, 1, 3 works again and the knob appears.
        Assert.True(Panel.Shown("knob"));
    }

    [Fact]
    public void ResetLeverIgnoresPressesWhileMovingAndResetsOnceBackUp()
    {
        Panel.Begin();
        List<ResetLever.ResetLeverChange> resets = Panel.Record<ResetLever.ResetLeverChange>();
        Program.Click("reset");
        Program.Wait(0.2f);
        // Two tenths of a second in, the lever is shown down, and the second press made during
        // that move raises nothing.
        Assert.True(Panel.Shown("resetDown"));
        Program.Click("reset");
        Assert.Empty(resets);

        Program.Wait(0.5f);
        // By 0.7 s one ResetLeverChange has been raised and the lever is up; at 1.7 s there is
        // still one, so the ignored press was not queued.
        Assert.Single(resets);
        Assert.True(Panel.Shown("resetUp"));
        Program.Wait(1f);
        Assert.Single(resets);
    }

    [Fact]
    public void AfterAnEndingTheInputsTakeNoClicksUntilTheReset()
    {
        Panel.Begin();
        Panel.SolveDiodes();
        Program.Click("switch");
        Program.Click("bigRedButton");
        // The counters are registered after the ending's press, so that press itself is not
        // counted.
        int inputs = 0;
        Singleton.SiEventManager.RegisterEventHandler<Switch.SwitchToggleEvent>(raised => inputs++);
        Singleton.SiEventManager.RegisterEventHandler<BigRedButton.BigRedButtonClick>(raised => inputs++);
        Singleton.SiEventManager.RegisterEventHandler<Knob.KnobRotationAngleChange>(raised => inputs++);
        Singleton.SiEventManager.RegisterEventHandler<Slider.SliderValue>(raised => inputs++);
        Singleton.SiEventManager.RegisterEventHandler<NukeButton.NukeButtonClick>(raised => inputs++);
        Program.Wait(0.5f);
        Program.Click("switch");
        Program.Click("bigRedButton");
        Program.Drag("knob", 0f, 4f);
        Program.Drag("slider", 2.5f, 2f);
        Program.Click("nukeButton");
        // Every click and drag after the ending raises none of the five input events.
        Assert.Equal(0, inputs);

        Program.Click("reset");
        Program.Wait(1f);
        Program.Click("switch");
        // After the reset, the first switch click raises its event again.
        Assert.Equal(1, inputs);
    }
}
