// Test helpers: each test starts from a cleared engine and the example's scene loaders.
using System;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public abstract class Host : IDisposable
{
    /// <summary>
    /// Engine, prefs path and Random are static and shared, so the assembly runs its tests one at a
    /// time.
    /// </summary>
    protected Host()
    {
        PlayerPrefs.path = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "NinjaWarrior.Tests.prefs");
        Engine.Reset();
        UnityEngine.Random.InitState(7);
        ApplicationModel.backHomeAndLoadLevel = false;
        // A fresh app: the Purchaser's static store is not set up yet.
        foreach (var name in new[] { "m_StoreController", "m_StoreExtensionProvider" })
            typeof(CompleteProject.Purchaser).GetField(name, BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
        Scenes.Register();
    }

    /// <summary>
    /// Any error the engine logged during the test fails it here.
    /// </summary>
    public virtual void Dispose() => Assert.Empty(Engine.errors);

    protected static void Load(string scene, float seconds = 0.1f)
    {
        Engine.Load(scene);
        Scenes.Wait(seconds);
    }

    /// <summary>
    /// This throws when nothing has the name, unlike the example's Find, which prints and returns
    /// null.
    /// </summary>
    protected static GameObject Find(string name) => Engine.objects.First(o => o.name == name);
    protected static T Get<T>(string name) => Find(name).GetComponent<T>();
    // What the game logs while the action runs.
    protected static string Log(Action action)
    {
        var was = System.Console.Out;
        var log = new System.IO.StringWriter();
        System.Console.SetOut(log);
        try { action(); }
        finally { System.Console.SetOut(was); }
        return log.ToString();
    }

    protected static int Count(string name) => Engine.objects.Count(o => o.name == name);
}
