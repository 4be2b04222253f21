using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Each test starts the game as the host does: the host's home scene, driven by the host's commands
/// without sleeping, with its own PlayerPrefs file.</summary>
public abstract class GameTest : IDisposable
{
    protected readonly StringWriter Out = new StringWriter();
    protected Commands Host;
    readonly string _prefs = Path.Combine(Path.GetTempPath(), "game-test-" + Guid.NewGuid().ToString("N") + ".txt");

    readonly Action<string> _sink = UnityEngine.Debug.Sink;
    readonly System.Collections.Generic.List<string> _exceptions = new System.Collections.Generic.List<string>();

    protected GameTest()
    {
        UnityEngine.Debug.Sink = line => { if (line.Contains("Exception")) _exceptions.Add(line); _sink(line); };
        Environment.SetEnvironmentVariable("PLAYERPREFS_PATH", _prefs);
        PlayerPrefs.Reload();
        UnityEngine.Random.InitState(1);
    }

    /// <summary>Starts the game (again): a new scene reading the saved progress.</summary>
    protected void Start()
    {
        PlayerPrefs.Reload();
        Scene.BuildHome();
        Host = new Commands(Out, realTime: false);
    }

    /// <summary>Saved progress as a start would find it, written before Start.</summary>
    protected static void Saved(string key, object value)
    {
        if (value is int i) PlayerPrefs.SetInt(key, i);
        else if (value is float f) PlayerPrefs.SetFloat(key, f);
        else PlayerPrefs.SetString(key, value.ToString());
        PlayerPrefs.Save();
    }

    /// <summary>Runs host command lines.</summary>
    protected void Run(params string[] lines)
    {
        foreach (var line in lines) Host.Run(line);
    }

    /// <summary>What `show PATH` prints.</summary>
    protected string Screen(string path = "")
    {
        var w = new StringWriter();
        new Commands(w, false).Show(path);
        return w.ToString();
    }

    protected static bool Active(string name) { return GameObject.Find(name) != null; }

    /// <summary>Ends the test; an exception the game logged (the engine goes on after one) fails it.</summary>
    public void Dispose()
    {
        UnityEngine.Debug.Sink = _sink;
        EngineLoop.Reset();
        EventsBus.Clear();
        Environment.SetEnvironmentVariable("PLAYERPREFS_PATH", null);
        PlayerPrefs.Reload();
        if (File.Exists(_prefs)) File.Delete(_prefs);
        Assert.Empty(_exceptions);
    }
}
