/*
 * Drives the lobby through GameRun text commands (click, show) and Engine.Run time steps, then
 * checks both the in-memory app data and the JSON saves read back with GameRun.Saved. Every test
 * starts a game past the guide. Tests that need a particular state edit the save with
 * GameRun.EditSave and call GameRun.Start again so the game loads the edited save. A reward passes
 * through the reward popup and is credited only when its txtBtn is clicked. Coins are decimal
 * strings compared as BigInteger; diamonds and activity points are ints.
 */
using System;
using System.Linq;
using System.Numerics;
using Newtonsoft.Json.Linq;
using UnityEngine;
using Xunit;

// Flight box, sign-in, daily tasks, level rewards: from the lobby through the reward popup to the saves.
public class LobbyPanelsTests
{
    /// <summary>
    /// Coins are held as a decimal string in userInfo.coin, so they are parsed to BigInteger to be
    /// compared and subtracted at any size.
    /// </summary>
    static BigInteger Coin(GameApp app) => BigInteger.Parse(app.appData.userInfo.coin);

    /// <summary>
    /// Picks the saved entry of one task by its Id in the task_info save; First throws, failing the
    /// test, if no entry has that id.
    /// </summary>
    static JToken SavedTask(int id) => GameRun.Saved("task_info")["taskInfos"].First(t => (int)t["Id"] == id);

    [Fact]
    public void TheFlightBoxFliesOnItsTimerAndItsRewardIsCreditedAndSaved()
    {
        GameApp app = GameRun.StartPastGuide();
        // After ten seconds the box is inactive, so the click is answered with the
        // no-active-object message.
        Engine.Run(10f);
        Assert.Contains("no active object BtnBox", GameRun.Input("click BtnBox"));    // flown away: its timer restarts
        // Sixty more seconds bring the box back for the next click.
        Engine.Run(60f);
        BigInteger before = Coin(app);

        GameRun.Input("click BtnBox");
        Assert.Contains("TextNum: ", GameRun.Input("show"));    // the coins, seen before the ad
        GameRun.Input("click BtnReceive");

        // The gain is only checked as a lower bound of 100 coins, both in memory and in the saved
        // user_info.
        Assert.True(Coin(app) > before + 100);
        Assert.True(BigInteger.Parse((string)GameRun.Saved("user_info")["coin"]) > before + 100);
        // The flight_box_time preference reads 1 after this single claim.
        Assert.Equal(1, PlayerPrefs.GetInt("flight_box_time"));
        Assert.DoesNotContain("FlightBoxRewardMediator", GameRun.Input("show"));
    }

    [Fact]
    public void SigningGivesTheDaysRewardThroughThePopupOnceADay()
    {
        GameApp app = GameRun.StartPastGuide();
        GameRun.Input("click sign");
        GameRun.Input("click btnSign");
        BigInteger before = Coin(app);
        // The coin count is read after the sign click and before txtBtn, because the popup's
        // button is what credits the reward.
        GameRun.Input("click txtBtn");

        // The gain must lie between day 1's first configured amount and five coins above it.
        Assert.InRange(Coin(app) - before, app.configData.signConfig[1].Nums[0], app.configData.signConfig[1].Nums[0] + 5);
        Assert.Equal(1, (int)GameRun.Saved("sign_info")["day"]);
        GameRun.Input("click btnClose");
        GameRun.Input("click sign");
        // After closing and reopening, the sign button is inactive for the rest of the day and the
        // day stays at 1.
        Assert.Contains("no active object btnSign", GameRun.Input("click btnSign"));
        Assert.Equal(1, app.appData.signInfo.day);
    }

    [Fact]
    public void TheSeventhDayGivesItsHeroAndTheNextDayTheLobbyHidesTheSignButtons()
    {
        GameRun.StartPastGuide();
        // Six days signed with the last one yesterday, so today's sign is the seventh.
        GameRun.EditSave("sign_info", sign => { sign["day"] = 6; sign["lastSignTime"] = DateTime.Now.AddDays(-1).Ticks; });
        GameRun.Start();

        GameRun.Input("click sign2");
        GameRun.Input("click btnSign");
        GameRun.Input("click BtnReward");

        // Role 102 is saved with status 2 after the seventh-day reward, and the sign panel has
        // closed.
        Assert.Equal(2, (int)GameRun.Saved("role_info")["roles"].First(r => (int)r["roleId"] == 102)["status"]);
        Assert.DoesNotContain("SignMediator", GameRun.Input("show"));
        // Backdating the last sign again makes this the day after the seventh; after a restart
        // neither lobby sign button is active.
        GameRun.EditSave("sign_info", sign => sign["lastSignTime"] = DateTime.Now.AddDays(-1).Ticks);
        GameRun.Start();
        Assert.Contains("no active object sign", GameRun.Input("click sign"));
        Assert.Contains("no active object sign2", GameRun.Input("click sign2"));
    }

    [Fact]
    public void ACompletedTasksClaimAndAdClaimGiveTheirRewardsAndAreSaved()
    {
        GameApp app = GameRun.StartPastGuide();                // the day's login completes the login task
        // taskConfigs[1] is the login task; the asserts read RewardNums[0] as diamonds and
        // RewardNums[1] as activity points.
        TaskConfig login = app.configData.taskConfigs[1];
        int before = app.appData.userInfo.diamonds;

        GameRun.Input("click task");
        GameRun.Input("click ItemPrefab(Clone)#1/Btn");
        GameRun.Input("click txtBtn");
        Assert.Equal(before + login.RewardNums[0], app.appData.userInfo.diamonds);
        Assert.Equal(login.RewardNums[1], app.appData.taskData.currentActive);
        GameRun.Input("click ItemPrefab(Clone)#1/Btn");        // again, by ad
        GameRun.Input("click txtBtn");

        // The ad claim adds VedioRewardNums[0] diamonds and no activity points: currentActive
        // stays at RewardNums[1], as the save shows.
        Assert.Equal(before + login.RewardNums[0] + login.VedioRewardNums[0], app.appData.userInfo.diamonds);
        // Task 1 is saved with state 1 and vedioCount 1.
        Assert.Equal(1, (int)SavedTask(1)["state"]);
        Assert.Equal(1, (int)SavedTask(1)["vedioCount"]);
        Assert.Equal(login.RewardNums[1], (int)GameRun.Saved("task_info")["currentActive"]);
        GameRun.Input("click ItemPrefab(Clone)#8/Btn");        // all claimed: sorted last, its button gives nothing
        Assert.False(GameRun.IsOpen("RewardMediator"));
    }

    [Fact]
    public void ActivityPointsFillTheBarAndOnlyAFullChestClaims()
    {
        GameRun.StartPastGuide();
        // Sets the progress of the second and third saved tasks so that, with the login task, the
        // top item can be claimed three times in a row below.
        GameRun.EditSave("task_info", tasks => { tasks["taskInfos"][1]["progress"][0] = 1; tasks["taskInfos"][2]["progress"][0] = 10; });
        GameApp app = GameRun.Start();
        GameRun.Input("click task");
        for (int i = 0; i < 3; i++)
        {
            GameRun.Input("click ItemPrefab(Clone)#1/Btn");
            GameRun.Input("click txtBtn");
        }
        // The three claims give 120 activity points in all.
        Assert.Equal(120, app.appData.taskData.currentActive);
        // The bar's width is 430 times the share of 300 points: 430 * 120 / 300 = 172, checked to
        // one decimal place.
        Assert.Equal(430 * 120 / 300f, Engine.FindForInput("ActivePro").GetComponent<RectTransform>().sizeDelta.x, 1);

        GameRun.Input("click activeItems1/Btn");                 // 200 points: not yet
        Assert.False(GameRun.IsOpen("RewardMediator"));
        GameRun.Input("click activeItems0/Btn");                 // 100 points: its chest opens
        // The chest takes time to open; after two seconds the reward popup is up.
        Engine.Run(2f);
        Assert.True(GameRun.IsOpen("RewardMediator"));
        GameRun.Input("click txtBtn");

        // Saved task 9 (the first chest) has state 1 and task 10 (the second) is still 0.
        Assert.Equal(1, (int)SavedTask(9)["state"]);
        Assert.Equal(0, (int)SavedTask(10)["state"]);
    }

    [Fact]
    public void MergingMovesTaskProgressWhichCountsOnlyItsConditionUpToTheGoal()
    {
        GameApp app = GameRun.StartPastGuide();
        // Buying fills slot 1 with a weapon equal to the one in slot 0, so the drag below merges
        // them.
        GameRun.Input("click buyBtn");
        GameRun.Input("drag slots0 slots1");
        Engine.Run(2f);
        GameRun.Input("click btnContinue");                     // the new weapon's popup: the merge is counted
        // Task 7 counts the merge.
        Assert.Equal(1, (int)SavedTask(7)["progress"][0]);

        // A combo of 2 does not count for task 4; each combo-3 report adds one, and the second
        // leaves progress at 1, its goal.
        new UpdateTaskCmd(app).Send(TaskConditionType.Daily_Combo_Kill, 2, 1);   // as a battle reports a double kill
        Assert.Equal(0, (int)SavedTask(4)["progress"][0]);
        new UpdateTaskCmd(app).Send(TaskConditionType.Daily_Combo_Kill, 3, 1);
        new UpdateTaskCmd(app).Send(TaskConditionType.Daily_Combo_Kill, 3, 1);
        Assert.Equal(1, (int)SavedTask(4)["progress"][0]);
    }

    [Fact]
    public void AReachedLevelsFreeAndAdClaimsGiveTheirRewardsOnce()
    {
        GameApp app = GameRun.StartPastGuide();
        // playerExpConfigs[1] is the level-1 row; the asserts read LevelRewardNums[0] as coins and
        // VedioRewardNums[0] as diamonds.
        PlayerExpConfig level1 = app.configData.playerExpConfigs[1];
        GameRun.Input("click levelReward");

        BigInteger coin = Coin(app);
        GameRun.Input("click preItem(Clone)#1/btn_nomal");
        GameRun.Input("click txtBtn");
        // Allows up to five coins more than the configured amount.
        Assert.InRange(Coin(app) - coin, level1.LevelRewardNums[0], level1.LevelRewardNums[0] + 5);
        int diamonds = app.appData.userInfo.diamonds;
        GameRun.Input("click preItem(Clone)#1/btn_video");
        GameRun.Input("click txtBtn");
        Assert.Equal(diamonds + level1.VedioRewardNums[0], app.appData.userInfo.diamonds);

        // A second free or ad claim of level 1 and a claim of unreached level 2 open no popup.
        foreach (string line in new[] { "click preItem(Clone)#1/btn_nomal", "click preItem(Clone)#1/btn_video", "click preItem(Clone)#2/btn_nomal" })
        {
            GameRun.Input(line);
            Assert.False(GameRun.IsOpen("RewardMediator"), line);
        }
        JToken saved = GameRun.Saved("level_reward")["list"];
        // Entry 0 has both its free (state) and ad (state2) claims saved; entry 1 has neither.
        Assert.True((bool)saved[0]["state"] && (bool)saved[0]["state2"]);
        Assert.False((bool)saved[1]["state"]);
    }

    [Fact]
    public void OneKeyClaimsEveryReachedFreeRewardOpeningEachChest()
    {
        GameRun.StartPastGuide();
        // Level 5 in the save makes the rewards of levels 1 to 5 reachable.
        GameRun.EditSave("user_info", user => user["level"] = 5);
        GameApp app = GameRun.Start();
        // Changed on the loaded config after start and before the panel opens, so the one-key
        // claim opens two chests.
        app.configData.playerExpConfigs[5].LevelRewardNums[0] = 2;       // two silver chests at level 5
        // Counts items of type Equip; each opened chest adds one.
        int Equips() => app.appData.itemData.items.Count(item => item.config.Type == ItemType.Equip);
        int equips = Equips();
        int diamonds = app.appData.userInfo.diamonds;

        GameRun.Input("click levelReward");
        GameRun.Input("click btnOneKey");
        Engine.Run(2f);
        GameRun.Input("click txtBtn");

        Assert.Equal(equips + 2, Equips());                                // one equipment from each chest
        // A lower bound: at least 20 and 30 diamonds.
        Assert.True(app.appData.userInfo.diamonds >= diamonds + 20 + 30);  // levels 2 and 4
        JToken saved = GameRun.Saved("level_reward")["list"];
        // Free claims of entries 0 to 4 are saved, entry 5 is not, no ad claim is made, and the
        // one-key button is then hidden.
        Assert.All(Enumerable.Range(0, 5), i => Assert.True((bool)saved[i]["state"]));
        Assert.False((bool)saved[5]["state"]);
        Assert.False((bool)saved[0]["state2"]);
        Assert.Contains("no active object btnOneKey", GameRun.Input("click btnOneKey"));
    }
}
