/*
 * Tests the rank board, dan rewards, lucky wheel, IAP products, depot and download panel through
 * lobby commands and the saves. Board returns the live list of one rank type for the Warrior
 * career, in which the entry with no AI config is the player's; Count sums the held count of one
 * item id. SaveIap and GiveTickets write save data directly before GameRun.Start loads it. Several
 * tests change loaded config values after start, such as lottery weights, to pin down random
 * outcomes. The static pay flag and the environment variable set here are reset in finally blocks
 * so later tests see the defaults.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Newtonsoft.Json.Linq;
using UnityEngine;
using Xunit;

// Rank, dan rewards, lucky wheel, promotion/IAP, depot, download game: through `player` lines.
public class RankShopTests
{
    /// <summary>
    /// Item id of the wheel ticket, used to grant tickets in the save and to count them.
    /// </summary>
    const int Ticket = 20001;

    /// <summary>
    /// Returns the game's own list, so later updates are seen through the same reference, as the
    /// resort test relies on.
    /// </summary>
    static List<RankInfo> Board(GameApp app, RankType type = RankType.Kill)
        => app.appData.rankData.rankByType[type][CareerType.Warrior];

    static int Count(GameApp app, int itemId)
        => app.appData.itemData.items.Where(i => i.ID == itemId).Sum(i => i.count);

    // The player's iap save (written by the game only after a first purchase, ad or new day).
    static void SaveIap(int totalAdCount, int bonusCount = 0, bool product1ByAd = false)
    {
        // Four products in this order, so product_1 is at index 2, the one the asserts read; only
        // it can be marked as earned by ad.
        var products = new JArray(new[] { "product_3", "product_4", "product_1", "product_2" }.Select(id =>
            new JObject { ["productId"] = id, ["isAdReward"] = product1ByAd && id == "product_1", ["isIapRewarded"] = false }));
        // IAP_Ad_Wipe_Time starts at -1; the ad reward test expects it positive after the claim.
        PlayerPrefs.SetString("iap_data", new JObject { ["products"] = products, ["IAP_Product2_Reward_Count"] = bonusCount,
            ["IAP_Ad_Wipe_Time"] = -1, ["totalAdCount"] = totalAdCount, ["todayAdCount"] = 0 }.ToString());
        // Writes the preferences before the game starts and reads them.
        PlayerPrefs.Save();
    }

    static void GiveTickets(int count)
    {
        // Adds a ticket stack to the item save, which the next start loads.
        GameRun.EditSave("item_info", items => ((JArray)items["items"]).Add(new JObject { ["ID"] = Ticket, ["count"] = count,
            ["level"] = 0, ["quality"] = 0, ["attributes"] = new JArray(), ["state"] = false, ["unique"] = "ticket" }));
    }

    // ---- rank ----

    [Fact]
    public void TheRankBoardShowsTwentyRowsAndASettledRewardIsClaimedOnce()
    {
        GameRun.StartPastGuide();
        GameRun.EditSave("rank", rank =>
        {
            // Last update an hour ago, reward time passed a minute ago and 999 kills today for the
            // player, so the start settles reward 1101, the top place's.
            rank["LastUpdateTime"] = DateTime.Now.AddHours(-1);
            rank["RewardTime"] = DateTime.Now.AddMinutes(-1);
            rank["TodayKill"]["Warrior"] = 999;
        });
        GameApp app = GameRun.Start();
        RankInfo self = Board(app).Find(r => r.config == null);
        Assert.Equal(1101, self.LastRewardId);

        string shown = GameRun.Input("click rank") + GameRun.Input("show");
        // The board shows 20 rows, counted by their RoleName lines.
        Assert.Equal(20, shown.Split('\n').Count(l => l.StartsWith("RoleName: ")));
        // The player's rank is shown as a number up to 20, otherwise as the no-rank text.
        Assert.Contains("SelfRankTxt: " + (self.Rank > 20 ? "无排名" : self.Rank.ToString()), shown);

        int diamonds = app.appData.userInfo.diamonds;
        int fragments = app.appData.roleData.GetRoleInfoById(104).fragment;
        GameRun.Input("click RankView(Clone)/BtnReward");
        // Reward 1101 gives 100 diamonds and 10 fragments of role 104, and the player's saved
        // LastRewardId (AIConfigID 0) becomes 0.
        Assert.Equal(diamonds + 100, app.appData.userInfo.diamonds);
        Assert.Equal(fragments + 10, app.appData.roleData.GetRoleInfoById(104).fragment);
        Assert.Equal(0, (int)((JArray)GameRun.Saved("rank")["rankByType"]["Kill"]["Warrior"]).First(r => (int)r["AIConfigID"] == 0)["LastRewardId"]);

        // claimed: the button is gone, and the place the player dropped to (counts reset) promises no reward
        shown = GameRun.Input("show");
        Assert.Contains("no active object", GameRun.Input("click RankView(Clone)/BtnReward"));
        Assert.Equal(diamonds + 100, app.appData.userInfo.diamonds);
        // After the claim the player ranks below 5, so no diamond reward is shown for the place.
        Assert.True(self.Rank > 5);
        Assert.DoesNotContain("SelfDiamond:", shown);
    }

    [Fact]
    public void AsTimePassesTheAiCountsGrowAndTheBoardIsResorted()
    {
        GameApp app = GameRun.StartPastGuide();
        List<RankInfo> board = Board(app);
        int before = board.Sum(r => r.KillCount);

        // Moving LastUpdateTime back ten minutes gives the next update that span to grow the AI
        // counts.
        app.appData.rankData.LastUpdateTime = DateTime.Now.AddMinutes(-10);   // ten minutes of the wall clock
        GameRun.Input("wait 1");

        Assert.True(board.Sum(r => r.KillCount) > before);
        // After the resort ranks run 1, 2, 3... in order of kills, and only the top five preview
        // rewards 1101 to 1105.
        for (int i = 0; i < board.Count; i++)
        {
            Assert.Equal(i + 1, board[i].Rank);
            if (i > 0) Assert.True(board[i - 1].KillCount >= board[i].KillCount);
            Assert.Equal(i < 5 ? 1101 + i : 0, board[i].PreviewReward);
        }
        // The update moves LastUpdateTime up to about now.
        Assert.True(app.appData.rankData.LastUpdateTime > DateTime.Now.AddMinutes(-5));
    }

    [Fact]
    public void ADayLaterTheBoardSwitchesToWinsAndItsNewAiStayAfterARestart()
    {
        GameRun.StartPastGuide();
        // RankTime at yesterday's date makes the next start switch the board to wins.
        GameRun.EditSave("rank", rank => rank["RankTime"] = DateTime.Now.AddDays(-1).Date);

        GameApp app = GameRun.Start();
        Assert.Equal(RankType.Win, app.appData.rankData.RankType);
        Assert.All(Board(app, RankType.Win).Where(r => r.config != null), r => Assert.Equal(RankType.Win, r.config.Type));

        // A second start keeps the Win board and its 20 AI rows.
        app = GameRun.Start();
        Assert.Equal(RankType.Win, app.appData.rankData.RankType);
        Assert.Equal(20, Board(app, RankType.Win).Count(r => r.config != null));
        Assert.All(Board(app, RankType.Win).Where(r => r.config != null), r => Assert.Equal(RankType.Win, r.config.Type));
    }

    // ---- dan rewards ----

    [Fact]
    public void AReachedDanRewardIsClaimedThroughThePopupAndSaved()
    {
        GameApp app = GameRun.StartPastGuide();
        int diamonds = app.appData.userInfo.diamonds;
        GameRun.Input("click dan");

        // Row 1 is reached from the start.
        GameRun.Input("click DanItem(Clone)#1/BtnReward");
        Assert.True(GameRun.IsOpen("RewardMediator"));
        GameRun.Input("click txtBtn");

        Assert.Equal(diamonds + app.configData.danConfigs[1].Nums[0], app.appData.userInfo.diamonds);
        // dan_info is saved as a JSON array whose entry 0 is row 1.
        Assert.True((bool)JArray.Parse(PlayerPrefs.GetString("dan_info"))[0]["state"]);
    }

    [Fact]
    public void TheTopDansRowKeepsItsClaim()
    {
        GameApp app = GameRun.StartPastGuide();
        // Dan 11 is set in memory after start, so row 11 is reached without editing the save.
        app.appData.userInfo.Dan = 11;
        int diamonds = app.appData.userInfo.diamonds;
        GameRun.Input("click dan");

        GameRun.Input("click DanItem(Clone)#11/BtnReward");
        GameRun.Input("click txtBtn");

        Assert.Equal(diamonds + app.configData.danConfigs[11].Nums[0], app.appData.userInfo.diamonds);
    }

    // A chest reward opens first; its claim buttons show with the reward.
    [Fact]
    public void AChestRewardIsClaimedOnlyOnceTheChestHasOpened()
    {
        GameApp app = GameRun.StartPastGuide();
        // Dan 3 makes row 3, a chest reward, reachable.
        app.appData.userInfo.Dan = 3;
        GameRun.Input("click dan");
        GameRun.Input("click DanItem(Clone)#3/BtnReward");

        // Before the chest opens txtBtn is inactive; after 1.5 s its click closes the popup.
        Assert.Contains("no active object txtBtn", GameRun.Input("click txtBtn"));
        Engine.Run(1.5f);
        GameRun.Input("click txtBtn");
        Assert.False(GameRun.IsOpen("RewardMediator"));
    }

    [Fact]
    public void ADanRewardIsClaimedOnceAndNotBeforeTheDanIsReached()
    {
        GameApp app = GameRun.StartPastGuide();
        GameRun.Input("click dan");
        GameRun.Input("click DanItem(Clone)#1/BtnReward");
        GameRun.Input("click txtBtn");
        int diamonds = app.appData.userInfo.diamonds;

        // A second claim of row 1 and a claim of unreached row 2 open nothing and add no diamonds.
        GameRun.Input("click DanItem(Clone)#1/BtnReward");
        GameRun.Input("click DanItem(Clone)#2/BtnReward");

        Assert.False(GameRun.IsOpen("RewardMediator"));
        Assert.Equal(diamonds, app.appData.userInfo.diamonds);
        Assert.False((bool)JArray.Parse(PlayerPrefs.GetString("dan_info"))[1]["state"]);
    }

    // ---- lucky wheel ----

    [Fact]
    public void TheWheelSpinsFreeThenByTicketThenByAd()
    {
        GameRun.StartPastGuide();
        GiveTickets(1);
        GameApp app = GameRun.Start();
        app.configData.lotteryConfigs[3].Weight = 0;   // no ticket prizes: the payments below stay as set
        GameRun.Input("click dial");

        // The first spin is free and drops dialFree to 0; the wheel turns for 4.5 s, then txtBtn
        // needs 1.5 s more.
        GameRun.Input("click tryAgainBtn");
        GameRun.Input("wait 4.5");
        Assert.True(GameRun.IsOpen("RewardMediator"));
        Assert.Equal(0, app.appData.userInfo.dialFree);
        GameRun.Input("wait 1.5");
        GameRun.Input("click txtBtn");

        // The second spin spends the one ticket.
        GameRun.Input("click tryAgainBtn");
        Assert.Equal(0, Count(app, Ticket));
        GameRun.Input("wait 4.5");
        Assert.True(GameRun.IsOpen("RewardMediator"));
        GameRun.Input("wait 1.5");
        GameRun.Input("click txtBtn");

        // With no free spin or ticket left the button shows its ad text, and a third spin still
        // brings a prize.
        Assert.Contains("playTxt: 再来一次", GameRun.Input("show"));
        GameRun.Input("click tryAgainBtn");
        GameRun.Input("wait 4.5");
        Assert.True(GameRun.IsOpen("RewardMediator"));
    }

    // The prize is drawn by weight (prizes of weight 0 never come); a chest shows the box animation, and a plain prize
    // after it in the same session shows none.
    [Fact]
    public void TheWheelDrawsByWeightAndOnlyAChestShowsTheBox()
    {
        GameApp app = GameRun.StartPastGuide();
        // Only item 1002, a chest, and config ID 6 keep weight 1.
        foreach (LotteryConfig config in app.configData.lotteryConfigs.Values) config.Weight = config.ItemId == 1002 || config.ID == 6 ? 1 : 0;
        GameRun.Input("click dial");
        bool chestSeen = false, plainAfterChest = false;
        // The draw is random, so up to 30 spins run until a plain prize follows a chest.
        for (int spin = 0; spin < 30 && !plainAfterChest; spin++)
        {
            GameRun.Input("click tryAgainBtn");
            GameRun.Input("wait 4.2");
            var shown = (RewardData)Engine.SceneObjects().SelectMany(go => go.GetComponents<RewardMediator>()).Single().systemData;
            // A chest shows as many rewards as item 1002's Param list; the plain prize is the
            // single reward 888 x 100.
            bool chest = shown.rewardList.Count == app.configData.itemConfig[1002].Param.Count;
            if (!chest) Assert.Equal((888, 100), (shown.rewardList.Single().ItemId, (int)shown.rewardList.Single().Count));
            // animType is non-zero only for a chest.
            Assert.Equal(chest, shown.animType != 0);
            plainAfterChest = chestSeen && !chest;
            chestSeen |= chest;
            GameRun.Input("wait 1.5");
            GameRun.Input("click txtBtn");
        }
        Assert.True(plainAfterChest);
    }

    // ---- promotion / IAP ----

    [Fact]
    public void BuyingAProductEndsUnpaidAndGrantsNothing()
    {
        GameApp app = GameRun.StartPastGuide();
        int diamonds = app.appData.userInfo.diamonds;
        GameRun.Input("click IAP");

        // Row 2 is product_1; by default the pay call does not answer paid.
        GameRun.Input("click items2/Btn");

        Assert.False(GameRun.IsOpen("RewardMediator"));
        Assert.False(app.appData.iapData.GetProductByProductId("product_1").isIapRewarded);
        Assert.Equal(diamonds, app.appData.userInfo.diamonds);
        Assert.Equal(0, Count(app, Ticket));
        // The iap save may not exist yet; if it does, product_1 is not marked rewarded.
        Assert.True(string.IsNullOrEmpty(PlayerPrefs.GetString("iap_data")) || !(bool)GameRun.Saved("iap_data")["products"][2]["isIapRewarded"]);
    }

    [Fact]
    public void APaidProductIsGrantedThroughThePopupAndSaved()
    {
        GameApp app = GameRun.StartPastGuide();
        int diamonds = app.appData.userInfo.diamonds;
        GameRun.Input("click IAP");
        try
        {
            // The flag is static, so finally resets it even if the click throws.
            AndroidJavaObject.payAnswersPaid = true;
            GameRun.Input("click items2/Btn");
        }
        finally
        {
            AndroidJavaObject.payAnswersPaid = false;
        }
        Assert.True(GameRun.IsOpen("RewardMediator"));
        GameRun.Input("click txtBtn");

        // product_1 grants 288 diamonds and 3 tickets, in memory and in the save.
        Assert.Equal(diamonds + 288, app.appData.userInfo.diamonds);
        Assert.Equal(3, Count(app, Ticket));
        Assert.Equal(diamonds + 288, (int)GameRun.Saved("user_info")["diamonds"]);
        JObject iap = GameRun.Saved("iap_data");
        Assert.True((bool)iap["products"][2]["isIapRewarded"]);
        // IAP_Product2_Reward_Count is 1 after the purchase.
        Assert.Equal(1, (int)iap["IAP_Product2_Reward_Count"]);
    }

    [Fact]
    public void TheAdProgressRewardIsGivenAtItsStepAndSaved()
    {
        GameRun.StartPastGuide();
        // 24 ads watched: the reward button starts inactive.
        SaveIap(totalAdCount: 24);
        GameApp app = GameRun.Start();
        GameRun.Input("click IAP");
        Assert.Contains("no active object", GameRun.Input("click items1/BtnAdReward"));

        // One more ad brings the count to 25 and makes the reward button active.
        GameRun.Input("click BtnAd");
        GameRun.Input("click items1/BtnAdReward");

        JObject iap = GameRun.Saved("iap_data");
        Assert.Equal(25, (int)iap["totalAdCount"]);
        Assert.True((bool)iap["products"][1]["isAdReward"]);
        // The claim sets IAP_Ad_Wipe_Time positive in the save and in memory.
        Assert.True((long)iap["IAP_Ad_Wipe_Time"] > 0);
        Assert.True(app.appData.iapData.IAP_Ad_Wipe_Time > 0);
    }

    // The daily bonus of a bought (or ad-earned) product_1: 288 diamonds and 3 tickets a day, seven times in all.
    [Fact]
    public void TheDailyBonusStopsAtSevenAcrossRestarts()
    {
        GameRun.StartPastGuide();
        // Six bonuses already given, with product_1 earned by ad.
        SaveIap(totalAdCount: 0, bonusCount: 6, product1ByAd: true);
        GiveTickets(1);
        // A last login yesterday makes the next start a new day.
        GameRun.EditSave("user_info", user => user["lastLoginTime"] = DateTime.Now.AddDays(-1).Ticks);
        int diamonds = (int)GameRun.Saved("user_info")["diamonds"];

        GameApp app = GameRun.Start();
        // The seventh bonus: 288 diamonds, count 7, tickets 1 + 3 = 4.
        Assert.Equal(diamonds + 288, app.appData.userInfo.diamonds);
        Assert.Equal(7, (int)GameRun.Saved("iap_data")["IAP_Product2_Reward_Count"]);
        Assert.Equal(4, (int)((JArray)GameRun.Saved("item_info")["items"]).Single(i => (int)i["ID"] == Ticket)["count"]);

        // Another new day: at count 7 no more diamonds or tickets are given.
        GameRun.EditSave("user_info", user => user["lastLoginTime"] = DateTime.Now.AddDays(-1).Ticks);
        app = GameRun.Start();
        Assert.Equal(diamonds + 288, app.appData.userInfo.diamonds);
        Assert.Equal(4, Count(app, Ticket));
    }

    // ---- depot ----

    [Fact]
    public void ChoosingAnOwnedWeaponModelIsSavedAndAnUnownedOneGivesATip()
    {
        GameApp app = GameRun.StartPastGuide();
        int shown = app.appData.userInfo.TrueWeaponID;
        GameRun.Input("click depot");

        // Row 4 is not owned: a tip is shown and the shown model stays.
        GameRun.Input("click itemPrefab(Clone)#4/BtnUse");
        Assert.Contains("合成4级解锁", GameRun.Input("show"));
        Assert.Equal(shown, app.appData.userInfo.TrueWeaponID);

        GameRun.Input("click itemPrefab(Clone)#2/BtnUse");
        // Row 2 is owned: 10002 becomes the shown model in memory and in the save.
        Assert.Equal(10002, app.appData.userInfo.TrueWeaponID);
        Assert.Equal(10002, (int)GameRun.Saved("user_info")["TrueWeaponID"]);
        Assert.Contains("State: 展示中", GameRun.Input("show"));
    }

    // ---- download game ----

    // Without the web the lock text never arrives ("0"): the button asks the device, which starts the download.
    [Fact]
    public void WithoutTheWebTheDownloadButtonStartsTheDownloadOnTheDevice()
    {
        GameApp app = GameRun.StartPastGuide();
        GameRun.Input("click download");

        // No panel opens, and the count of started downloads becomes 1.
        Assert.False(GameRun.IsOpen("DownloadGameMediator"));
        Assert.Equal(1, app.appData.userInfo.downloadShouYouCount);
    }

    // The web folder answers the lock "1" and the icon: the panel shows its button, which starts the download once.
    [Fact]
    public void TheWebsLockOpensTheDownloadPanelWhoseButtonStartsTheDownloadOnce()
    {
        // A unique temp folder for each run.
        string web = Path.Combine(Path.GetTempPath(), "game-tests", Guid.NewGuid().ToString("N"));
        // The lock file holds "1", and an icon image is written beside it.
        Directory.CreateDirectory(Path.Combine(web, "cdn.example", "jwlcj"));
        File.WriteAllText(Path.Combine(web, "cdn.example", "jwlcj", "download_lock.txt"), "1");
        File.WriteAllBytes(Path.Combine(web, "cdn.example", "download_icon.png"),
            Convert.FromBase64String("iVBORw0KGgoAAAANSUhEUgAAAAEAAAABCAIAAACQd1PeAAAADElEQVR4nGP4z8AAAAMBAQDJ/pLvAAAAAElFTkSuQmCC"));
        // Points the game at this folder; finally clears the variable again.
        Environment.SetEnvironmentVariable("STANDIN_WEB_FOLDER", web);
        try
        {
            GameApp app = GameRun.StartPastGuide();
            GameRun.Input("click download");
            GameRun.Input("click DownloadGameView(Clone)/BtnNormal");
            Assert.False(GameRun.IsOpen("DownloadGameMediator"));
            // After 8 s the saved count is 1.
            Engine.Run(8f);
            Assert.Equal(1, (int)GameRun.Saved("user_info")["downloadShouYouCount"]);

            // A second click gives a tip instead of a new download and leaves the count at 1.
            GameRun.Input("click download");
            GameRun.Input("click DownloadGameView(Clone)/BtnNormal");
            Assert.Contains("tipInLobby: 正在下载中...", GameRun.Input("show"));
            Assert.Equal(1, app.appData.userInfo.downloadShouYouCount);
        }
        finally
        {
            Environment.SetEnvironmentVariable("STANDIN_WEB_FOLDER", null);
        }
    }
}
