using System;
using System.IO;
using Newtonsoft.Json.Linq;
using UnityEngine;
using Xunit;

// The engine is one world per process: tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Starts the game as `player` does, each test on a save folder of its own.
public static class GameRun
{
    public static void FreshSave()
    {
        Application.persistentDataPath = Path.Combine(Path.GetTempPath(), "game-tests", Guid.NewGuid().ToString("N"));
    }

    public static GameApp Start(float seconds = 3f)
    {
        GameApp app = Player.Start();
        Engine.Run(seconds);
        return app;
    }

    // A new player's save whose guide is done (closeIndex 20), read by the next start.
    public static GameApp StartPastGuide()
    {
        FreshSave();
        Start();
        EditSave("Guide", guide => { guide["guideIndex"] = 20; guide["closeIndex"] = 20; });
        return Start();
    }

    public static void EditSave(string key, Action<JObject> edit)
    {
        JObject saved = JObject.Parse(PlayerPrefs.GetString(key));
        edit(saved);
        PlayerPrefs.SetString(key, saved.ToString());
        PlayerPrefs.Save();
    }

    public static JObject Saved(string key) => JObject.Parse(PlayerPrefs.GetString(key));

    // What a line of `player` input prints.
    public static string Input(string line)
    {
        var output = new StringWriter();
        Player.Execute(line, output);
        return output.ToString();
    }
}
