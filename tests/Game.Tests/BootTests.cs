/*
 * Checks what GameApp does at start-up by editing the PlayerPrefs saves between starts through
 * GameRun. The tests cover the defaults written for a fresh save and its guide battle, edited
 * saves being read back, the daily reset keyed on lastLoginTime, offline earnings from
 * lastOfflineTime, and the lobby HUD text. Each test edits a JSON save with EditSave, restarts
 * with GameRun.Start, and compares appData fields, the Saved JSON and the show dump of the UI.
 */
using System;
using System.Numerics;
using UnityEngine;
using Xunit;

// Start, daily reset and offline earnings, lobby HUD: through GameApp as `player` starts it.
public class BootTests
{
    [Fact]
    public void FirstStartWritesTheDefaultsAndLoadsTheGuideBattle()
    {
        GameRun.FreshSave();
        GameApp app = GameRun.Start();

        // The default coin is config entry 1 written as a string, and the coin field is kept as a
        // string throughout.
        Assert.Equal(app.configData.gameConfig[1].Value.ToString(), (string)GameRun.Saved("user_info")["coin"]);
        foreach (string key in new[] { "item_info", "role_info", "merge_info", "sign_info", "level_reward", "dan_info",
                     "shop_items", "shop_boxes", "Guide", "task_info", "rank", "BattleResultBox", "adCountInfo", "WeaponSkin" })
        {
            Assert.False(string.IsNullOrEmpty(PlayerPrefs.GetString(key)), key);
        }
        Assert.IsType<BattleStage>(app.Stage);
        // The first start goes straight into the guide battle, using the trial weapon from config
        // entry 79.
        Assert.Equal(app.configData.gameConfig[79].Value, ((BattleData)app.Stage.stageData).battleLoadingData.trialWeaponId);
    }

    [Fact]
    public void SecondStartReadsTheSavesBack()
    {
        GameRun.FreshSave();
        GameRun.Start();
        // The coin is saved as the string "4321" while diamonds stay a number; both must come back
        // unchanged on the next start.
        GameRun.EditSave("user_info", user => { user["coin"] = "4321"; user["diamonds"] = 77; });

        GameApp app = GameRun.Start(0.5f);

        Assert.Equal("4321", app.appData.userInfo.coin);
        Assert.Equal(77, app.appData.userInfo.diamonds);
        Assert.Equal(((Newtonsoft.Json.Linq.JArray)GameRun.Saved("item_info")["items"]).Count, app.appData.itemData.items.Count);
    }

    [Fact]
    public void ANewDayResetsTheDailyCountersAndSavesThem()
    {
        GameRun.StartPastGuide();
        // A lastLoginTime one day back makes the start reset the counters: dialFree becomes config
        // entry 37, VedioCoinMax is saved as 0, and lastLoginTime is rewritten to today.
        GameRun.EditSave("user_info", user => { user["lastLoginTime"] = DateTime.Now.AddDays(-1).Ticks; user["dialFree"] = 0; user["VedioCoinMax"] = 3; });

        GameApp app = GameRun.Start();

        Assert.Equal(app.configData.gameConfig[37].Value, app.appData.userInfo.dialFree);
        Assert.Equal(0, (int)GameRun.Saved("user_info")["VedioCoinMax"]);
        Assert.True(Utils.SameDay(new DateTime((long)GameRun.Saved("user_info")["lastLoginTime"]), DateTime.Now));
    }

    [Fact]
    public void TheSameDayKeepsTheDailyCounters()
    {
        GameRun.StartPastGuide();
        GameRun.EditSave("user_info", user => { user["lastLoginTime"] = DateTime.Now.Ticks; user["dialFree"] = 0; });

        GameApp app = GameRun.Start();

        Assert.Equal(0, app.appData.userInfo.dialFree);
    }

    [Fact]
    public void OfflineEarningsAreClaimedAndSaved()
    {
        GameRun.StartPastGuide();
        GameRun.EditSave("user_info", user => user["lastOfflineTime"] = DateTime.Now.AddHours(-1).Ticks);
        GameApp app = GameRun.Start();
        BigInteger offline = app.appData.userInfo.offLineCoin;
        Assert.True(offline > 0);
        Assert.Contains("OfflineMediator", GameRun.Input("show"));

        BigInteger before = BigInteger.Parse(app.appData.userInfo.coin);
        GameRun.Input("click BtnNormal");

        Assert.DoesNotContain("OfflineMediator", GameRun.Input("show"));
        // The check uses ≥ because the coin must be at least its old value plus the offline
        // amount.
        Assert.True(BigInteger.Parse(app.appData.userInfo.coin) >= before + offline);
        Engine.Run(10f);
        // A start 10 s later still has the claimed coin and shows no offline panel, since ten
        // seconds is under the five-minute threshold checked below.
        GameApp next = GameRun.Start();
        Assert.True(BigInteger.Parse(next.appData.userInfo.coin) >= before + offline);
        Assert.DoesNotContain("OfflineMediator", GameRun.Input("show"));
    }

    // Five-minute blocks capped at a day (288), three diamonds an hour capped at 24 hours; nothing under five minutes.
    [Theory]
    [InlineData(3, 0, 0)]
    [InlineData(60, 12, 3)]
    [InlineData(3 * 24 * 60, 288, 72)]
    public void OfflineEarningsFollowTheTimeAway(int minutes, int blocks, int diamonds)
    {
        GameRun.StartPastGuide();
        GameRun.EditSave("user_info", user => user["lastOfflineTime"] = DateTime.Now.AddMinutes(-minutes).Ticks);

        GameApp app = GameRun.Start();

        // The evaluation runs left to right as ((blocks × income) / 7) × 60 in integer steps. At
        // 60 minutes there are 12 blocks, so an income of 70 gives 12 × 70 / 7 × 60 = 7200. Three
        // days are capped at 288 blocks and 72 diamonds.
        Assert.Equal(blocks * app.appData.mergeData.GetTotalIncome() / 7 * 60, app.appData.userInfo.offLineCoin);
        Assert.Equal(diamonds, app.appData.userInfo.offLineDiamond);
        // The offline panel shows only when at least one five-minute block has passed.
        Assert.Equal(blocks > 0, GameRun.Input("show").Contains("OfflineMediator"));
    }

    [Fact]
    public void TheLobbyHudShowsTheSaveAndFollowsChanges()
    {
        GameApp app = GameRun.StartPastGuide();
        UserInfo user = app.appData.userInfo;
        string shown = GameRun.Input("show");
        Assert.Contains("diamondTxt: " + user.diamonds, shown);
        Assert.Contains("lvTxt: " + user.level, shown);
        Assert.Contains("danTxt: " + app.configData.danConfigs[user.Dan].Name, shown);

        user.diamonds += 7;
        user.commit();

        Assert.Contains("diamondTxt: " + user.diamonds, GameRun.Input("show"));
    }

    [Fact]
    public void ADanChangeRedrawsTheStarsInsteadOfAddingMore()
    {
        GameApp app = GameRun.StartPastGuide();
        // The number of star children under starGrid is counted before the dan star changes.
        Transform stars = Engine.FindForInput("starGrid").transform;
        int shown = stars.childCount;

        // After one more DanStar is committed and a frame has run, the child count must be the
        // same as before.
        app.appData.userInfo.DanStar += 1;
        app.appData.userInfo.commit();
        Engine.Step();

        Assert.Equal(shown, stars.childCount);
    }
}
