/*
 * Plays whole routes through the game from the menu. Panel.Begin loads the Menu scene and presses
 * start, then Program's Click, Drag and Wait drive the panel as a player would. The asserts read
 * which objects are shown, where they sit, their colours and which endings are unlocked. Shown
 * finds only objects active in the hierarchy, while Panel.Get finds an object by name whether it
 * is shown or hidden. A test may call Panel.Begin again to start a new run; every run shares the
 * static Singleton, so the tests never run in parallel.
 */
using UnityEngine;
using Xunit;
using Finish = GameManager.FinishTypes;

/// <summary>One test a path through the game, from the menu's start button.</summary>
public class JobTests
{
    [Fact]
    public void StartOpensThePanelWithMusic()
    {
        Panel.Begin();

        // Shown goes through GameObject.Find, so an object counts only when it and all its parents
        // are active; these three are the only inputs a new run offers.
        Assert.True(Panel.Shown("bigRedButton") && Panel.Shown("switch") && Panel.Shown("reset"));
        Assert.False(Panel.Shown("knob") || Panel.Shown("slider") || Panel.Shown("nukeButton") || Panel.Shown("diodePuzzle") || Panel.Shown("wirePuzzle"));
        // Get finds the object even while it is hidden, so the music source is read whatever its
        // object's state.
        AudioSource music = Panel.Get<AudioSource>("Singleton");
        Assert.Equal("BackgroundNoise", music.clip.name);
        Assert.True(music.loop);
    }

    [Fact]
    public void BigRedButtonWithTheKnobAtItsStartElectrocutes()
    {
        Panel.Begin();
        Program.Click("bigRedButton");
        Assert.True(Panel.Shown("beam1"));
        Program.Wait(2f);

        Assert.True(Panel.Unlocked(Finish.Electrocuted));
        Assert.True(Panel.Shown("ashes"));
        // GameObject.Find returns null for a hidden object, so this line also requires the gun to
        // be shown.
        Assert.Equal(7f, GameObject.Find("gun").transform.position.y);
        Assert.False(Panel.Shown("parrot") || Panel.Shown("beam1") || Panel.Shown("flash"));
        Assert.Equal(0.5f, Panel.Get<SpriteRenderer>("switch").color.r);
        Assert.Equal(1f, Panel.Get<SpriteRenderer>("resetUp").color.r);
    }

    [Fact]
    public void DiodeButtonsInTheCombinationLightTheDiodesAndShowTheNextInputs()
    {
        Panel.Begin();
        Program.Click("switch");
        Program.Click("bigRedButton");
        Assert.True(Panel.Shown("diodePuzzle"));

        int pressed = 0;
        foreach (int button in new[] { 2, 4, 1, 3 })
        {
            Program.Click("diodeButton" + button);
            pressed++;
            // Diode n must be lit exactly when n presses have been made: after button 2 only
            // diode1 is lit, after 4 diodes 1 and 2, and so on until all four are lit after button
            // 3.
            for (int diode = 1; diode <= 4; diode++)
                Assert.Equal(diode <= pressed, Panel.Get<Diode>("diode" + diode).state == Diode.DiodeStates.LIGHT);
        }
        Program.Wait(0.5f);

        foreach (string input in new[] { "slider", "knob", "nukeButton" })
            Assert.Equal(1f, GameObject.Find(input).transform.localScale.x);
    }

    [Fact]
    public void KnobAtNinetyDegreesLetsTheParrotLive()
    {
        Panel.Begin();
        Panel.SolveDiodes();
        Program.Drag("knob", 0f, 4f);
        // 270 degrees lies in the blocked gap: the dot stays at 90.
        Program.Drag("knob", 0f, 0f);
        // The float 2.6f widens to a double slightly below 2.6, so the comparison rounds to three
        // decimals instead of testing for exact equality.
        Assert.Equal(2.6f, GameObject.Find("knobDot").transform.position.y, 3);
        Program.Click("switch");
        Program.Click("bigRedButton");
        Program.Wait(2f);

        Assert.True(Panel.Shown("parrotAlive"));
        Assert.False(Panel.Shown("parrot"));
    }

    [Fact]
    public void SliderAndNukeGasStompOrOpenTheHatch()
    {
        Panel.Begin();
        Panel.SolveDiodes();
        // Dragging the slider to height 1.2 ends in the gas, whereas Panel.OpenWires drags it to 2
        // and opens the hatch.
        Program.Drag("slider", 2.5f, 1.2f);
        Program.Wait(2.5f);
        Assert.True(Panel.Shown("parrotZombie"));
        Assert.False(Panel.Shown("parrot"));
        Assert.True(Panel.Unlocked(Finish.Gassed));

        Panel.Begin();
        Panel.SolveDiodes();
        // With no slider drag in this run, pressing the nuke ends in the foot.
        Program.Click("nukeButton");
        Program.Wait(2.5f);
        Assert.Equal(8f, GameObject.Find("foot").transform.position.y, 1);
        Assert.True(Panel.Unlocked(Finish.Foot));

        Panel.Begin();
        Panel.OpenWires();
        Assert.True(Panel.Shown("wireOrange"));
        // The reset test puts the hatch and hinge back at -8.47 and -7.45, so these bounds show
        // both have dropped below their starting heights.
        Assert.True(GameObject.Find("hatch").transform.position.y < -8.5f);
        Assert.True(GameObject.Find("hinge").transform.position.y < -7.5f);
    }

    [Fact]
    public void WiresPluggedRightShowTheLastInputsAndWrongRoastTheParrot()
    {
        Panel.Begin();
        Panel.SolveWires();
        Assert.True(Panel.Shown("yellowButton") && Panel.Shown("blueButton") && Panel.Shown("cornerTL"));
        Assert.False(Panel.Shown("roastedParrot"));

        Panel.Begin();
        Panel.OpenWires();
        // Panel.SolveWires plugs Orange into 1, Blue into 3 and Green into 2; this swaps every
        // socket, so the wiring is wrong.
        Panel.Plug("Orange", 2);
        Panel.Plug("Blue", 1);
        Panel.Plug("Green", 3);
        Program.Wait(2f);
        Assert.True(Panel.Shown("roastedParrot"));
        Assert.False(Panel.Shown("parrot") || Panel.Shown("yellowButton"));
    }

    [Fact]
    public void ColourButtonsSwitchesAndCornersEndTheGame()
    {
        Panel.Begin();
        Panel.SolveWires();
        Program.Click("yellowButton");
        Program.Wait(1f);
        Assert.True(Panel.Shown("mutant"));
        Assert.True(Panel.Unlocked(Finish.Transmog));

        Panel.Begin();
        Panel.SolveWires();
        Program.Click("blueButton");
        Program.Wait(0.5f);
        foreach (int bit in new[] { 1, 3, 4, 6 })
            Program.Click("bit" + bit);
        Program.Wait(2f);
        Assert.True(Panel.Shown("parrotAlive"));

        Panel.Begin();
        Panel.SolveWires();
        // Top-left, bottom-left, top-right, bottom-right is the same order that RuleTests counts
        // as one CornerDone.
        foreach (string corner in new[] { "TL", "BL", "TR", "BR" })
            Program.Click("corner" + corner);
        Program.Wait(3f);
        Assert.True(Panel.Shown("rabbit"));
        Assert.False(Panel.Shown("parrot"));
        // The waves slid for about a second at 3 units per second.
        Assert.InRange(Panel.Get<FlashCurtain>("wave1").transform.localPosition.x, 2.5f, 3.5f);
    }

    [Fact]
    public void ResetLeverBringsThePanelBackToItsStart()
    {
        Panel.Begin();
        Panel.OpenWires();
        Program.Click("switch");
        Program.Click("bigRedButton");
        Program.Wait(2f);
        Program.Click("reset");
        Program.Wait(1f);

        Assert.True(Panel.Shown("bigRedButton") && Panel.Shown("switch") && Panel.Shown("parrot"));
        Assert.False(Panel.Shown("wirePuzzle") || Panel.Shown("knob") || Panel.Shown("diodePuzzle") || Panel.Shown("ashes"));
        // A precision of 2 compares after rounding to two decimals, which lets the floats read
        // back after moving still match.
        Assert.Equal(-8.47f, GameObject.Find("hatch").transform.position.y, 2);
        Assert.Equal(-7.45f, GameObject.Find("hinge").transform.position.y, 2);
        // The stub Transform starts with an all-zero quaternion, so a w of 1 shows that the reset
        // wrote the rotation back.
        Assert.Equal(1f, GameObject.Find("hatch").transform.rotation.w);
        Assert.Equal(1f, GameObject.Find("hinge").transform.rotation.w);
        Assert.Equal(1f, Panel.Get<SpriteRenderer>("switch").color.r);

        // Played again: the diode puzzle shows, at full colour again.
        Program.Click("switch");
        Program.Click("bigRedButton");
        // The diode button must again have full red, not a colour left over from the earlier run.
        Assert.Equal(1f, Panel.Get<SpriteRenderer>("diodeButton1").color.r);
    }
}
