using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Example;
using UnityEngine;
using Xunit;

// The stand-in engine is one global world, so tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Starts the example's scenes on fresh PlayerPrefs and a fixed seed, records the log and fails
/// the test when the run logged an exception.
/// </summary>
public abstract class GameTest : IDisposable
{
    protected readonly List<string> Log = new List<string>();
    private readonly List<string> exceptions = new List<string>();
    protected readonly string PrefsPath = Path.Combine(Path.GetTempPath(), "arena-test-" + Guid.NewGuid().ToString("N") + ".txt");

    protected GameTest()
    {
        Debug.Logged += Record;
    }

    private void Record(LogType type, string message)
    {
        Log.Add(message);
        if (type == LogType.Exception) exceptions.Add(message);
    }

    protected static GameManager Game => GameManager.Instance;
    protected static Player Me => GameManager.Instance.CurrentPlayer;

    /// <summary>Saved values to begin with, then the start from the Loader scene.</summary>
    protected void Start(string platform = "LinuxEditor", Action prefs = null, string scene = "Loader")
    {
        PlayerPrefs.FilePath = PrefsPath;
        prefs?.Invoke();
        PlayerPrefs.Save();
        Host.Start(platform, scene, PrefsPath, 7);
    }

    protected static string Run(params string[] commands) => string.Join("\n", commands.Select(Host.Execute));

    protected static GameObject Find(string name) => Host.Find(name);

    protected static T Find<T>(string name) where T : Component => Host.Find(name).GetComponent<T>();

    protected bool Logged(string text) => Log.Any(l => l.Contains(text));

    /// <summary>Starts a match from the title and waits for the countdown to end.</summary>
    protected void StartMatch()
    {
        Run("tap StartButton", "wait 4");
        Assert.Equal(GameManager.GameState.Gameplay, Game.State);
    }

    public void Dispose()
    {
        Debug.Logged -= Record;
        PlayerLoop.Reset();
        File.Delete(PrefsPath);
        Assert.Empty(exceptions);
    }
}
