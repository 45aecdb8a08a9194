using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>One run of the game through host/, with a PlayerPrefs file of its own.</summary>
public sealed class Play : IDisposable
{
    public readonly string prefs = Path.Combine(Path.GetTempPath(), "prefs-" + Guid.NewGuid() + ".txt");
    readonly bool testMode;
    StringWriter log;
    public Host host;

    public Play(bool testMode = false)
    {
        this.testMode = testMode;
        Restart();
    }

    /// <summary>A new start of the program with the same PlayerPrefs file.</summary>
    public void Restart()
    {
        log = new StringWriter();
        host = new Host(prefs, testMode, log);
    }

    /// <summary>Runs the commands and returns what they printed.</summary>
    public string Do(params string[] commands)
    {
        int from = log.GetStringBuilder().Length;
        foreach (string command in commands) host.Run(command);
        return log.ToString().Substring(from);
    }

    public string Show() => Do("show");

    /// <summary>Title to GameScene; on a first run, the mode choice.</summary>
    public Play Game(bool speed = true)
    {
        Do("click StartButton", "wait 0.1");
        if (GameManager.instance.StopPlayer) Do(speed ? "click Canvas/SpeedModeUI/SpeedButton" : "click Canvas/SpeedModeUI/NormalButton", "wait 2.5");
        return this;
    }

    public void Walk(int x, int y) => Do($"move {x} {y}", "wait 0.5", "move 0 0");

    /// <summary>Talks (or goes on), then lets the line type out.</summary>
    public string Talk() => Do("talk", "wait 0.3");

    public ItemData Item(int id) => host.assets.items[id];

    /// <summary>Gives the player items, then lays the inventory out again as the game does after a change.</summary>
    public void Own(int id, int count, int otherId = -1, int otherCount = 0)
    {
        Item(id).ItemCount = count;
        if (otherId >= 0) Item(otherId).ItemCount = otherCount;
        ItemInventoryManager.instance.InitInventory();
    }

    public FairyData Fairy(int n) => host.assets.fairies[n];

    public string Text(string path) => GameObject.Find(path).GetComponent<UnityEngine.UI.Text>().text;

    public bool Shown(string path) => GameObject.Find(path) != null;

    /// <summary>Rewrites one saved PlayerPrefs line, as time away or an older save would leave it.</summary>
    public void SetPref(string key, string type, string value)
    {
        var lines = File.ReadAllLines(prefs).Where(l => !l.StartsWith(key + "\t")).Append($"{key}\t{type}\t{value}");
        File.WriteAllLines(prefs, lines);
    }

    public void Dispose() => File.Delete(prefs);
}
