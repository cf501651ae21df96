using System;
using System.IO;
using System.Linq;
using System.Numerics;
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
        // Every call points the save at a new folder named by a fresh GUID under the temp path, so
        // no test reads another test's PlayerPrefs.
        Application.persistentDataPath = Path.Combine(Path.GetTempPath(), "game-tests", Guid.NewGuid().ToString("N"));
    }

    // A start is a new run of the program, its chances drawn from one seed so a test sees the same run each time.
    // The game's battle pools are static and a battle stage's DoStop empties them;
    // a battle an earlier start left running was never stopped, so its pools are emptied as its DoStop would.
    public static GameApp Start(float seconds = 3f)
    {
        CastPool.Destroy();
        DamageTextPool.Destroy();
        DropItemPool.Destroy();
        DropTextItemPool.Destroy();
        HpPool.Destroy();
        HpTextPool.Destroy();
        BoxHpPool.Destroy();
        ChargeBarPool.Destroy();
        FxPool.Destroy();
        BoxPool.Destroy();
        // Seeded before Player.Start, so the draws made while the game starts are the same on
        // every run too.
        UnityEngine.Random.InitState(1);
        GameApp app = Player.Start();
        Engine.Run(seconds);
        return app;
    }

    // A new player's save whose guide is done (closeIndex 20), read by the next start.
    public static GameApp StartPastGuide()
    {
        FreshSave();
        Start();
        // The first Start wrote the save; this edit only lands in PlayerPrefs, so a second Start
        // is needed to read it.
        EditSave("Guide", guide => { guide["guideIndex"] = 20; guide["closeIndex"] = 20; });
        return Start();
    }

    // From the lobby: Start, the weapon trial's first weapon (the hero trial's chance set aside), and the frames
    // until the fight begins.
    public static BattleData LobbyBattle(GameApp app)
    {
        app.configData.gameConfig[65].Value = 0;
        Input("click startGame");
        Input("click skillBtns0");
        // Gives up after 300 frames; if the fight never began the cast below throws instead of
        // returning another stage's data.
        for (int i = 0; i < 300 && !(app.Stage is BattleStage && ((BattleData)app.Stage.stageData).state == GameState.Fight); i++)
        {
            Engine.Step();
        }
        return (BattleData)app.Stage.stageData;
    }

    public static void EditSave(string key, Action<JObject> edit)
    {
        JObject saved = JObject.Parse(PlayerPrefs.GetString(key));
        edit(saved);
        PlayerPrefs.SetString(key, saved.ToString());
        // Flushed here so a Start that follows reads the edited value.
        PlayerPrefs.Save();
    }

    public static JObject Saved(string key) => JObject.Parse(PlayerPrefs.GetString(key));

    /// <summary>
    /// The coin is kept as a string in the save, so it is parsed as a BigInteger and can pass the
    /// long range.
    /// </summary>
    public static BigInteger SavedCoin() => BigInteger.Parse((string)Saved("user_info")["coin"]);

    public static int SavedDiamonds() => (int)Saved("user_info")["diamonds"];

    // Whether `show` lists the panel among the open ones.
    public static bool IsOpen(string panel)
        => Input("show").Split('\n').Last(l => l.StartsWith("open: ")).Substring(6).Trim().Split(", ").Contains(panel);

    // What a line of `player` input prints.
    public static string Input(string line)
    {
        var output = new StringWriter();
        Player.Execute(line, output);
        return output.ToString();
    }
}
