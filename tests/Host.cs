// Test helpers: each test starts from a cleared engine and the example's scene loaders.
using System;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public abstract class Host : IDisposable
{
    protected Host()
    {
        PlayerPrefs.path = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "NinjaWarrior.Tests.prefs");
        Engine.Reset();
        UnityEngine.Random.InitState(7);
        ApplicationModel.backHomeAndLoadLevel = false;
        Scenes.Register();
    }

    public virtual void Dispose() => Assert.Empty(Engine.errors);

    protected static void Load(string scene, float seconds = 0.1f)
    {
        Engine.Load(scene);
        Scenes.Wait(seconds);
    }

    protected static GameObject Find(string name) => Engine.objects.First(o => o.name == name);
    protected static T Get<T>(string name) => Find(name).GetComponent<T>();
    protected static int Count(string name) => Engine.objects.Count(o => o.name == name);
}
