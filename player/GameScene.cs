/*
 * Builds the menu and the game scene in code and registers both with Engine.Scenes, so Register
 * has to run before any scene is loaded. Build makes the Singleton object with its sound clips,
 * the camera, the console with its inputs and puzzles, the hatch and hinge, and then the endings
 * and the DeathManager that holds them. Make, Clickable, PushButton and Curtain build on each
 * other: Make places an object and can give it a named blank sprite, and Clickable adds a box
 * collider so a mouse ray can hit it. Scripts are wired by setting their fields directly, so one
 * object, such as the dead parrot or the flash curtain, can be held by several scripts at once.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The menu and "GameScene" as the Unity scenes hold them, built in code: objects, their components
/// and every field that a script reads. Art and sounds are blank placeholders named after their use.
/// </summary>
public static class GameScene
{
    /// <summary>
    /// Build turns each name into an AudioClip in SoundManager.clips, and SoundManager finds clips
    /// by name, so a name that is not listed here finds no clip.
    /// </summary>
    private static readonly string[] Sounds = { "BackgroundNoise", "ShowUp", "ButtonPress", "LedButtonPress", "Switch",
        "LEDError", "CablePlug", "ResetLever", "ElectricZap", "ParrotSqueakDouble", "GasLeak", "Brains", "Laser", "FootStomp" };

    /// <summary>
    /// Engine.Load looks up Scenes[name], so a scene name that was never registered throws
    /// KeyNotFoundException.
    /// </summary>
    public static void Register()
    {
        // The menu is a single object, and Program.Start finds it by the name "menu".
        Engine.Scenes["Menu"] = () => new GameObject("menu").AddComponent<MenuManager>();
        Engine.Scenes["GameScene"] = Build;
    }

    /// <summary>
    /// A sprite carries nothing but its name, which is what Look prints for each drawn object.
    /// </summary>
    private static Sprite Blank(string name)
    {
        Sprite sprite = new Sprite();
        sprite.name = name;
        return sprite;
    }

    /// <summary>An object at x, y from its parent; one that draws has a blank sprite of its name.</summary>
    private static GameObject Make(string name, GameObject parent, float x, float y, bool draws = true, bool active = true)
    {
        GameObject made = new GameObject(name);
        if (parent != null)
            made.transform.parent = parent.transform;
        made.transform.localPosition = new Vector3(x, y);
        if (draws)
            made.AddComponent<SpriteRenderer>().sprite = Blank(name);
        // Engine.Load wakes only objects that are active in the hierarchy, so an object made
        // inactive here gets Awake only on the first Frame after it is switched on.
        made.SetActive(active);
        return made;
    }

    private static GameObject Clickable(string name, GameObject parent, float x, float y, float width = 1f, float height = 1f)
    {
        GameObject made = Make(name, parent, x, y);
        // The box is centred on the object, so a 2 by 2 collider catches a press anywhere within 1
        // unit of the object's position.
        made.AddComponent<BoxCollider>().size = new Vector3(width, height, 1f);
        return made;
    }

    /// <summary>A button that springs back after a press.</summary>
    private static T PushButton<T>(string name, GameObject parent, float x, float y) where T : Button, new()
    {
        // The on and off sprites are named after the button, so Look shows "bigRedButtonOn" or
        // "bigRedButtonOff" to tell its state.
        T button = Clickable(name, parent, x, y).AddComponent<T>();
        button.on = Blank(name + "On");
        button.off = Blank(name + "Off");
        button.isJumping = true;
        return button;
    }

    private static SkeletonAnimation Parrot(string name, string skin, bool active)
    {
        // A parrot has no SpriteRenderer, but Look still lists it through its SkeletonAnimation.
        // Only the "dead" parrot starts active, and all three stand at y 7.
        SkeletonAnimation parrot = Make(name, null, 0f, 7f, false, active).AddComponent<SkeletonAnimation>();
        parrot.initialSkinName = skin;
        parrot.AnimationName = "idle";
        parrot.loop = true;
        return parrot;
    }

    private static FlashCurtain Curtain(string name, GameObject parent, float x, float y, float alphaStart, float alphaEnd, float duration)
    {
        // A curtain needs draws true, because FlashCurtain fades the alpha of its SpriteRenderer.
        // Each curtain starts inactive.
        FlashCurtain curtain = Make(name, parent, x, y, true, false).AddComponent<FlashCurtain>();
        curtain.alphaStart = alphaStart;
        curtain.alphaEnd = alphaEnd;
        curtain.duration = duration;
        return curtain;
    }

    private static void Build()
    {
        // SoundManager calls GetComponent<AudioSource>() on its own object, so the AudioSource has
        // to share this object with it.
        GameObject singleton = Make("Singleton", null, 0f, 0f, false);
        singleton.AddComponent<Singleton>();
        singleton.AddComponent<AudioSource>();
        SoundManager soundManager = singleton.AddComponent<SoundManager>();
        foreach (string sound in Sounds)
        {
            AudioClip clip = new AudioClip();
            clip.name = sound;
            soundManager.clips.Add(clip);
        }
        // MouseDown and Slider.OnMouseDrag go through Camera.main, which looks up this camera, and
        // its ScreenToWorldPoint makes mouse coordinates the same as world coordinates.
        Make("camera", null, 0f, 0f, false).AddComponent<Camera>();

        GameObject console = Make("console", null, 0f, 0f);
        console.AddComponent<Console>();
        BuildTopRow(console);
        BuildPuzzles(console);
        BuildWires(console);

        // With gravity off and no drag, the hatch keeps whatever velocity it has, which starts at
        // zero.
        Make("hatch", null, -0.39f, -8.47f).AddComponent<Rigidbody>().useGravity = false;
        GameObject hinge = Make("hinge", null, 2.34f, -7.45f);
        Rigidbody hingeBody = hinge.AddComponent<Rigidbody>();
        hingeBody.useGravity = false;
        // Engine.Frame scales velocity by max(0, 1 - drag × deltaTime), so with drag 10 any frame
        // of 0.1 s or longer stops the hinge dead. hatchPhysic.falloff sets drag to 0 and turns
        // gravity on.
        hingeBody.drag = 10f;
        hinge.AddComponent<hatchPhysic>();

        BuildEndings();
    }

    /// <summary>
    /// Lays out five inputs in one row at local y 2, from x -4 to x 4.5.
    /// </summary>
    private static void BuildTopRow(GameObject console)
    {
        PushButton<BigRedButton>("bigRedButton", console, -4f, 2f);

        Switch toggle = Clickable("switch", console, -2f, 2f).AddComponent<Switch>();
        toggle.switchSprite = Make("switchLever", toggle.gameObject, 0f, 0f);

        Knob knob = Clickable("knob", console, 0f, 2f, 2f, 2f).AddComponent<Knob>();
        // The knob's centre is only a reference point and has no sprite. The dot sits 0.6 units to
        // its right.
        knob.centerPosition = Make("knobCenter", knob.gameObject, 0f, 0f, false);
        knob.dotIcon = Make("knobDot", knob.gameObject, 0.6f, 0f);

        // The 2.4 unit collider covers the track, which runs from -1 to 1, with 0.2 to spare at
        // each end. The handle starts at the top, the same place Slider.Reset puts it.
        Slider slider = Clickable("slider", console, 2.5f, 2f, 0.6f, 2.4f).AddComponent<Slider>();
        slider.top = Make("sliderTop", slider.gameObject, 0f, 1f, false);
        slider.bottom = Make("sliderBottom", slider.gameObject, 0f, -1f, false);
        slider.handle = Make("sliderHandle", slider.gameObject, 0f, 1f);

        PushButton<NukeButton>("nukeButton", console, 4.5f, 2f);
    }

    private static void BuildPuzzles(GameObject console)
    {
        DiodePuzzle diodePuzzle = Make("diodePuzzle", console, -3f, -0.5f, false).AddComponent<DiodePuzzle>();
        for (int i = 1; i <= 4; i++)
        {
            // Column i sits at x i - 2.5, which gives -1.5, -0.5, 0.5 and 1.5, so buttons[k] is
            // directly below diodes[k] in the same column.
            diodePuzzle.buttons.Add(PushButton<Button>("diodeButton" + i, diodePuzzle.gameObject, i - 2.5f, -0.5f).gameObject);
            Diode diode = Make("diode" + i, diodePuzzle.gameObject, i - 2.5f, 0.5f).AddComponent<Diode>();
            diode.on = Blank("diodeOn");
            diode.off = Blank("diodeOff");
            diodePuzzle.diodes.Add(diode.gameObject);
        }
        // Holds each number from 1 to 4 once, one for each of the four buttons made above.
        diodePuzzle.combination.AddRange(new[] { 2, 4, 1, 3 });

        ColorButtons colorButtons = Make("colorButtons", console, 3f, -0.5f, false).AddComponent<ColorButtons>();
        colorButtons.buttonYellow = ColorButton("yellowButton", colorButtons.gameObject, -0.6f);
        colorButtons.buttonBlue = ColorButton("blueButton", colorButtons.gameObject, 0.6f);

        GameObject cornerMother = Make("cornerMother", console, 0f, 0f, false);
        cornerMother.AddComponent<CornerMother>();
        // The four corner buttons sit at x ±6 and y 4 or -10, and each one is tagged with its
        // CornerID.
        PushButton<Corner>("cornerTL", cornerMother, -6f, 4f).thisID = Corner.CornerID.TL;
        PushButton<Corner>("cornerTR", cornerMother, 6f, 4f).thisID = Corner.CornerID.TR;
        PushButton<Corner>("cornerBL", cornerMother, -6f, -10f).thisID = Corner.CornerID.BL;
        PushButton<Corner>("cornerBR", cornerMother, 6f, -10f).thisID = Corner.CornerID.BR;

        BinarySwitchPuzzle binarySwitchPuzzle = Make("binarySwitchPuzzle", console, 0f, -3f, false).AddComponent<BinarySwitchPuzzle>();
        for (int i = 1; i <= 6; i++)
        {
            // Bit i sits at x i - 3.5, from -2.5 to 2.5, and its dot starts at the Bottom marker.
            singleBoolButton bit = Clickable("bit" + i, binarySwitchPuzzle.gameObject, i - 3.5f, 0f, 0.8f, 1.6f).AddComponent<singleBoolButton>();
            bit.Top = Make("bit" + i + "Top", bit.gameObject, 0f, 0.5f, false);
            bit.Bottom = Make("bit" + i + "Bottom", bit.gameObject, 0f, -0.5f, false);
            bit.dot = Make("bit" + i + "Dot", bit.gameObject, 0f, -0.5f);
            binarySwitchPuzzle.switches.Add(bit.gameObject);
        }
        // The first bit is on, so the reset that turns every bit off never matches the code.
        binarySwitchPuzzle.code.AddRange(new[] { true, false, true, true, false, true });

        // The back plate and the three lever positions are separate sprites, and all of them start
        // active.
        ResetLever resetLever = Clickable("reset", console, 5f, -3f, 1f, 2f).AddComponent<ResetLever>();
        Make("resetBack", resetLever.gameObject, 0f, 0f);
        resetLever.LeverUP = Make("resetUp", resetLever.gameObject, 0f, 0.5f);
        resetLever.LeverMiddle = Make("resetMiddle", resetLever.gameObject, 0f, 0f);
        resetLever.LeverDown = Make("resetDown", resetLever.gameObject, 0f, -0.5f);
    }

    /// <summary>
    /// Sets a button up the same way as PushButton, but returns its object, since buttonYellow and
    /// buttonBlue hold GameObjects.
    /// </summary>
    private static GameObject ColorButton(string name, GameObject parent, float x)
    {
        ColorButton button = Clickable(name, parent, x, 0f).AddComponent<ColorButton>();
        button.on = Blank(name + "On");
        button.off = Blank(name + "Off");
        button.isJumping = true;
        return button.gameObject;
    }

    private static void BuildWires(GameObject console)
    {
        GameObject puzzle = Make("wirePuzzle", console, 0f, -8.5f);
        WirePuzzle wirePuzzle = puzzle.AddComponent<WirePuzzle>();
        // WirePuzzle and cableEnd share the one puzzle object.
        cableEnd ends = puzzle.AddComponent<cableEnd>();
        string[] colours = { "Orange", "Blue", "Green" };
        List<Wire> wires = new List<Wire>();
        for (int i = 0; i < 3; i++)
        {
            Wire wire = Clickable("wire" + colours[i], puzzle, 1.5f * i - 1.5f, 0.5f, 1f, 0.8f).AddComponent<Wire>();
            // The colour comes from the loop index, so the order of the colours array has to match
            // the order of Wire.WireColor: the orange wire gets value 0.
            wire.Color = (Wire.WireColor)i;
            wire.WireSprite = Blank("wire" + colours[i]);
            wire.WireSpriteActive = Blank("wire" + colours[i] + "Active");
            wire.to1 = Blank("wire" + colours[i] + "To1");
            wire.to2 = Blank("wire" + colours[i] + "To2");
            wire.to3 = Blank("wire" + colours[i] + "To3");
            wires.Add(wire);
        }
        // Every wire holds all three wires, itself included, always in the order orange, blue,
        // green. This has to run after all three exist.
        foreach (Wire wire in wires)
        {
            wire.cable1 = wires[0].gameObject;
            wire.cable2 = wires[1].gameObject;
            wire.cable3 = wires[2].gameObject;
        }
        wirePuzzle.WireOrange = wires[0];
        wirePuzzle.WireBlue = wires[1];
        wirePuzzle.WireGreen = wires[2];
        ends.start1 = wires[0].gameObject;
        ends.start2 = wires[1].gameObject;
        ends.start3 = wires[2].gameObject;

        GameObject[] sockets = new GameObject[3];
        for (int i = 0; i < 3; i++)
        {
            sockets[i] = Clickable("socket" + (i + 1), puzzle, 1.5f * i - 1.5f, -0.7f, 1f, 0.8f);
            // Each socket sits below the wire with the same index, and its end spot is cast from
            // that index, 0 to 2.
            sockets[i].AddComponent<endClick>().actualEndSpot = (endClick.NumberOfEndingSpot)i;
        }
        ends.end1 = sockets[0];
        ends.end2 = sockets[1];
        ends.end3 = sockets[2];
    }

    /// <summary>
    /// The one "dead" parrot goes to every ending and to DeathManager. The flash curtain, which
    /// fades from 1 to 0 over 0.5 s, is shared by five endings.
    /// </summary>
    private static void BuildEndings()
    {
        SkeletonAnimation parrot = Parrot("parrot", "dead", true);
        SkeletonAnimation parrotAlive = Parrot("parrotAlive", "alive", false);
        SkeletonAnimation parrotZombie = Parrot("parrotZombie", "zombie", false);
        FlashCurtain flash = Curtain("flash", null, 0f, 0f, 1f, 0f, 0.5f);

        GameObject gun = Make("gun", null, 0f, 7f, false);
        gun.AddComponent<ShakeBehaviour>();
        ElectrocuteGunAnimation electrocute = gun.AddComponent<ElectrocuteGunAnimation>();
        AliveAnimation alive = gun.AddComponent<AliveAnimation>();
        // The chained assignment gives the electrocution and the alive animation the same three
        // beam objects.
        electrocute.beam1 = alive.beam1 = Make("beam1", gun, -1f, 0f, true, false);
        electrocute.beam2 = alive.beam2 = Make("beam2", gun, 0f, 0f, true, false);
        electrocute.beam3 = alive.beam3 = Make("beam3", gun, 1f, 0f, true, false);
        electrocute.ashes = Make("ashes", null, 0f, 7f, true, false);
        electrocute.parrotAnimation = alive.parrotAnimation = parrot;
        alive.parrotAlive = parrotAlive;
        electrocute.curtain = alive.curtain = flash;

        GasDeathAnimation gas = Make("gas", null, 0f, 0f, false).AddComponent<GasDeathAnimation>();
        // The gas curtain fades from 0 to 1 over 1 s. Its tint has alpha 0, so it stays clear
        // until the fade raises the alpha.
        gas.curtain = Curtain("gasCurtain", null, 0f, 0f, 0f, 1f, 1f).gameObject;
        gas.curtain.GetComponent<SpriteRenderer>().color = new Color(0.105882354F, 0.64705884F, 0.08627451F, 0);
        gas.animDead = parrot;
        gas.animZombie = parrotZombie;

        FootDeathAnimation foot = Make("footDeath", null, 0f, 0f, false).AddComponent<FootDeathAnimation>();
        // The foot starts active at y 16, and endPoint is at y 8.
        foot.foot = Make("foot", null, 0f, 16f);
        foot.endPoint = new Vector3(0f, 8f, 0f);

        LaserGunAnimation laser = Make("laser", null, 0f, 0f, false).AddComponent<LaserGunAnimation>();
        laser.laserbeam = Make("laserBeam", null, -3f, 7f, true, false);
        laser.roasted = Make("roastedParrot", null, 0f, 7f, true, false);
        laser.parrotAnimation = parrot;
        laser.curtain = flash;

        TransmogAnimation transmog = Make("transmog", null, 0f, 0f, false).AddComponent<TransmogAnimation>();
        transmog.mutant = Make("mutant", null, 0f, 7f, true, false);
        transmog.parrotAnimation = parrot;
        transmog.curtain = flash;

        GameObject microwavesObject = Make("microwaves", null, 0f, 7f, false);
        MicrowavesAnimation microwaves = microwavesObject.AddComponent<MicrowavesAnimation>();
        microwaves.curtainMicrowaves = Curtain("microwaveCurtain", null, 0f, 0f, 0f, 0.5f, 1f);
        // The waves are children of the microwaves object, at local y 1.8, 0 and -1.3, and each
        // fades from 0 to 1 over 0.3 s. The microwave curtain only reaches 0.5.
        microwaves.wave1 = Curtain("wave1", microwavesObject, 0f, 1.8f, 0f, 1f, 0.3f).gameObject;
        microwaves.wave2 = Curtain("wave2", microwavesObject, 0f, 0f, 0f, 1f, 0.3f).gameObject;
        microwaves.wave3 = Curtain("wave3", microwavesObject, 0f, -1.3f, 0f, 1f, 0.3f).gameObject;
        microwaves.rabbit = Make("rabbit", null, 0f, 7f, true, false);
        microwaves.parrotAnimation = parrot;
        microwaves.curtain = flash;

        // DeathManager is handed every ending built above, together with the dead parrot.
        DeathManager deathManager = Make("deathManager", null, 0f, 0f, false).AddComponent<DeathManager>();
        deathManager.parrotAnimation = parrot;
        deathManager.elektroGunAnim = electrocute;
        deathManager.alive = alive;
        deathManager.foot = foot;
        deathManager.gas = gas;
        deathManager.laser = laser;
        deathManager.trans = transmog;
        deathManager.micro = microwaves;
    }
}
