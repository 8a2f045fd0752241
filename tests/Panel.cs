using System.Collections.Generic;
using UnityEngine;
using Xunit;

// The game's Singleton is static, so the tests run one after another.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>The moves that several tests share, played through player/ as a person would.</summary>
public static class Panel
{
    /// <summary>Opens the menu and presses start.</summary>
    public static void Begin()
    {
        GameScene.Register();
        Application.LoadLevel("Menu");
        Program.Start();
    }

    public static bool Shown(string name)
    {
        return GameObject.Find(name) != null;
    }

    /// <summary>A component of the named object, shown or hidden.</summary>
    public static T Get<T>(string name) where T : Component
    {
        return Engine.Objects.Find(found => found.name == name).GetComponent<T>();
    }

    public static bool Unlocked(GameManager.FinishTypes ending)
    {
        return Singleton.GameManager.isFinishAlreadyUnlocked(ending);
    }

    /// <summary>Every event of type T raised from now on.</summary>
    public static List<T> Record<T>()
    {
        List<T> raised = new List<T>();
        Singleton.SiEventManager.RegisterEventHandler<T>(raised.Add);
        return raised;
    }

    public static void SolveDiodes()
    {
        Program.Click("switch");
        Program.Click("bigRedButton");
        Program.Wait(0.5f);
        foreach (int button in new[] { 2, 4, 1, 3 })
            Program.Click("diodeButton" + button);
        Program.Wait(0.5f);
    }

    /// <summary>The slider halfway, then the nuke: the hatch falls and the wires show.</summary>
    public static void OpenWires()
    {
        SolveDiodes();
        Program.Drag("slider", 2.5f, 2f);
        Program.Click("nukeButton");
        Program.Wait(0.5f);
    }

    public static void Plug(string wire, int socket)
    {
        Program.Click("wire" + wire);
        Program.Click("socket" + socket);
    }

    public static void SolveWires()
    {
        OpenWires();
        Plug("Orange", 1);
        Plug("Blue", 3);
        Plug("Green", 2);
        Program.Wait(0.5f);
    }
}
