using System;
using System.IO;
using System.Linq;
using UnityEngine;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Starts the example's scene over a fresh save folder and runs typed commands on it.
/// </summary>
static class Game
{
    public const string SaveTag = "data.hz3?tag=rank";

    // The saved data that Init loads at the start holds these values.
    public static Host Start(params (GameDataManager.ID id, object value)[] saved)
    {
        ES2.saveFolder = Directory.CreateTempSubdirectory().FullName;
        ES2.Save(saved.ToDictionary(s => s.id, s => s.value), SaveTag + GameDataManager.PASSWORD_TAG);
        return new Host();
    }

    // Runs the commands and returns what they printed.
    public static string Play(this Host host, params string[] lines)
    {
        return Capture(() => { foreach (string line in lines) host.Run(line); });
    }

    public static string Capture(Action action)
    {
        TextWriter console = Console.Out;
        var writer = new StringWriter();
        Console.SetOut(writer);
        try { action(); }
        finally { Console.SetOut(console); }
        return writer.ToString();
    }

    public static T Get<T>(string name)
    {
        return GameObject.Find(name).GetComponent<T>();
    }

    public static string Text(string name)
    {
        return Get<UnityEngine.UI.Text>(name).text;
    }

    // From the title panel to the first door of a round, with the round's time set first.
    public static Host Round(string mode, float playTime = 30, params (GameDataManager.ID id, object value)[] saved)
    {
        Host host = Start(saved);
        host.scene.playSceneManager.playTime = playTime;
        host.Play("tap StartButton", "wait 1", "tap " + mode + "Button", "wait 2.2");
        return host;
    }

    // The newest door, once its Start has run, set to the given state.
    public static Door Door(this Host host, int state)
    {
        host.Play("wait 0.05");
        Door door = host.scene.doorGenerator.transform.Cast<Transform>().Last().GetComponent<Door>();
        door.state = state;
        return door;
    }
}
