using System;
using System.Linq;
using System.IO;
using UnityEngine;
using UnityStandIn;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Base of every test: the engine stand-in's state is global, so each test starts a fresh run with empty prefs
// kept in a folder of its own.
public abstract class EngineTest
{
    static EngineTest()
    {
        string dir = Path.Combine(Path.GetTempPath(), "standin-tests-" + Guid.NewGuid().ToString("N"));
        Environment.SetEnvironmentVariable("UNITY_STANDIN_DATA", dir);
    }

    protected EngineTest()
    {
        Loop.Reset();
        PlayerPrefs.DeleteAll();
        UnityEngine.Random.InitState(1234);
    }

    /// <summary>A scene object built inactive, so that its fields can be set before Awake, as a scene file would.</summary>
    internal static GameObject Inactive(string name, string tag = null)
    {
        var go = new GameObject(name);
        go.SetActive(false);
        if (tag != null) go.tag = tag;
        return go;
    }

    protected static T Add<T>(string name) where T : Component { return new GameObject(name).AddComponent<T>(); }

    protected static int Named(string name) { return UnityEngine.Object.FindObjectsOfType<Transform>().Count(t => t.name == name); }
}
