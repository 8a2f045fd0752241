/*
 * Registers the scenes, loads the menu and then reads standard input one line at a time until it
 * ends. Each line is split into words and run as a command. Any exception is printed as "error:"
 * and the loop goes on. Start, click and drag each run one frame, and wait runs as many frames as
 * its seconds need.
 */
using System;
using System.Globalization;
using UnityEngine;

/// <summary>
/// Plays the engine's part: opens the menu, then runs one command a line from standard input, each
/// for at least one frame.
/// </summary>
public static class Program
{
    public static void Main()
    {
        GameScene.Register();
        Application.LoadLevel("Menu");
        string line;
        while ((line = System.Console.ReadLine()) != null)
        {
            try
            {
                // RemoveEmptyEntries merges runs of spaces, so a blank line gives an empty array.
                Run(line.Split(' ', StringSplitOptions.RemoveEmptyEntries));
            }
            catch (Exception e)
            {
                System.Console.WriteLine("error: " + e.Message);
            }
        }
    }

    private static void Run(string[] words)
    {
        switch (words.Length == 0 ? "" : words[0])
        {
            case "": break;
            case "start": Start(); break;
            // A missing argument throws IndexOutOfRangeException, which Main prints as an error.
            case "click": Click(words[1]); break;
            case "drag": Drag(words[1], Number(words[2]), Number(words[3])); break;
            case "wait": Wait(Number(words[1])); break;
            case "look": Look(); break;
            default: System.Console.WriteLine("commands: start, click NAME, drag NAME X Y, wait SECONDS, look"); break;
        }
    }

    private static float Number(string word)
    {
        // The invariant culture makes "0.5" parse the same way in any locale. A bad number throws
        // FormatException.
        return float.Parse(word, CultureInfo.InvariantCulture);
    }

    private static GameObject Find(string name)
    {
        GameObject found = GameObject.Find(name);
        if (found == null)
            throw new ArgumentException(name + " is not on screen");
        return found;
    }

    /// <summary>Presses the menu's start button.</summary>
    public static void Start()
    {
        Find("menu").GetComponent<MenuManager>().StartGame();
        Engine.Frame();
    }

    public static void Click(string name)
    {
        // The press lands on the object's own position, which is the centre of its collider, so
        // the ray hits it unless another collider is hit there.
        Engine.MouseDown(Find(name).transform.position);
        Engine.MouseUp();
        Engine.Frame();
    }

    public static void Drag(string name, float x, float y)
    {
        Engine.MouseDown(Find(name).transform.position);
        // Exactly one OnMouseDrag is sent, with the mouse at x, y. Slider reads that point to
        // place its handle.
        Engine.MouseMove(new Vector3(x, y));
        Engine.MouseUp();
        Engine.Frame();
    }

    public static void Wait(float seconds)
    {
        // The 0.001 stops float error from adding an extra frame. For example, with a deltaTime of
        // 0.02, a wait of 0.5 runs 25 frames rather than 26. Zero or negative seconds run no
        // frames.
        for (int frame = 0; frame < Math.Ceiling(seconds / Time.deltaTime - 0.001); frame++)
            Engine.Frame();
    }

    /// <summary>Every active object that draws, with where and how it is drawn.</summary>
    public static void Look()
    {
        foreach (GameObject shown in Engine.Objects)
        {
            SpriteRenderer sprite = shown.GetComponent<SpriteRenderer>();
            SkeletonAnimation skeleton = shown.GetComponent<SkeletonAnimation>();
            // Children of an inactive parent are skipped too, because activeInHierarchy checks
            // every ancestor.
            if (!shown.activeInHierarchy || (sprite == null && skeleton == null))
                continue;
            Vector3 position = shown.transform.position;
            Vector3 scale = shown.transform.localScale;
            string line = shown.name + " at " + Show(position.x, position.y) + " scale " + Show(scale.x, scale.y);
            if (sprite != null)
                line += " sprite " + sprite.sprite.name + " colour " + Show(sprite.color.r, sprite.color.g, sprite.color.b, sprite.color.a);
            if (skeleton != null)
                line += " animation " + skeleton.AnimationName + " skin " + skeleton.initialSkinName;
            System.Console.WriteLine(line);
        }
    }

    private static string Show(params float[] values)
    {
        // "0.##" keeps at most two decimals and drops trailing zeros, so 1 prints as "1" and
        // 0.105882354 as "0.11".
        return "(" + string.Join(", ", Array.ConvertAll(values, value => value.ToString("0.##", CultureInfo.InvariantCulture))) + ")";
    }
}
