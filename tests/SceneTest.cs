/*
 * Base for the scene tests. Its constructor resets the engine host and registers the menu and game
 * scenes, so each test starts fresh; its helpers load a scene, find components, compare positions
 * and capture console output. Parallel runs are disabled because the engine host and Console.Out
 * are shared global state.
 */
using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts from a reset engine with the example's two scenes registered.
/// </summary>
public abstract class SceneTest
{
    protected SceneTest()
    {
        EngineHost.Reset();
        EngineHost.Register(0, Scenes.Menu);
        EngineHost.Register(1, Scenes.Game);
    }

    protected static T Find<T>() where T : UnityEngine.Object => UnityEngine.Object.FindObjectOfType<T>();

    protected static MainMenuController Menu()
    {
        EngineHost.Load(0);
        EngineHost.Step();
        return Find<MainMenuController>();
    }

    /// <summary>Scene 1 on the given level, after its first frame.</summary>
    protected static MyGameManager Game(int level)
    {
        // The level is saved before loading so the scene can read it on its first frame.
        PlayerPrefs.SetInt("CurrentLevel", level);
        EngineHost.Load(1);
        EngineHost.Step();
        return Find<MyGameManager>();
    }

    protected static Collider Body(GameObject go) => go.GetComponent<Collider>();

    protected static Collider Child(GameObject go, string name) => go.transform.FindChild(name).GetComponent<Collider>();

    /// <summary>
    /// Positions closer than 0.01 units count as equal.
    /// </summary>
    protected static bool Near(Vector3 a, Vector3 b) => Vector3.Distance(a, b) < 0.01f;

    protected static string Printed(Action action)
    {
        var writer = new StringWriter();
        TextWriter console = Console.Out;
        Console.SetOut(writer);
        // The finally restores the console even when an assertion inside the action throws, so
        // later output is not lost.
        try { action(); }
        finally { Console.SetOut(console); }
        return writer.ToString();
    }
}
