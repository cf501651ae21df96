/*
 * Drives the running game through GameRun inputs and Engine steps, then checks both the in-memory
 * app data and what the save holds (GameRun.Saved, SavedCoin, SavedDiamonds, PlayerPrefs). Each
 * test starts its own app past the guide, and some start it again with GameRun.Start to prove a
 * state was read back from the save. SavedOwned turns the saved JSON into an owned count, and Row
 * reaches one row of a panel built from a repeated prefab. Rewards builds RewardData that is
 * handed straight to a RewardSystem, so the popup can be tested without the shop.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Numerics;
using Newtonsoft.Json.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

// Shop, reward popup, settings, newbie equipment and support box: through the lobby as `player` joins it.
public class ShopRewardTests
{
    // What the save holds of an item: the count of an item, or the fragments of the roles a fragment item names.
    static int SavedOwned(GameApp app, int itemId)
    {
        // Fragment items are not counted as items: their config Param lists role IDs, and the
        // result is the sum of those roles' saved fragment counts.
        ItemConfig config = app.configData.itemConfig[itemId];
        if (config.Type == ItemType.Fragment)
        {
            return GameRun.Saved("role_info")["roles"].Where(r => config.Param.Contains((int)r["roleId"])).Sum(r => (int)r["fragment"]);
        }
        // Every saved entry with the ID is summed, so an item spread over several entries counts
        // in full, and an ID with no entries gives 0.
        return GameRun.Saved("item_info")["items"].Where(i => (int)i["ID"] == itemId).Sum(i => (int)i["count"]);
    }

    // The i-th row a panel made from one prefab (rows share a name, so `player` reaches the last one).
    static GameObject Row(string panel, int index, string child)
        => Engine.FindForInput(panel).transform.GetChild(index).Find(child).gameObject;

    [Fact]
    public void ADiamondItemOfTheShopTakesItsPriceAndGivesTheItemThroughThePopup()
    {
        GameApp app = GameRun.StartPastGuide();
        // Fixing the in-memory diamonds at 500 sets the base the price is taken from, so the saved
        // value can be checked as exactly 500 minus Price.
        app.appData.userInfo.diamonds = 500;
        GameRun.Input("click shop");
        // The slot is found by its config Pos, and its Price and Num give the expected diamonds
        // and item count.
        ShopItemInfo item = app.appData.shopItemsData.shopItemDatas.Find(i => i.config.Pos == 3);
        int owned = SavedOwned(app, item.itemId);

        GameRun.Input("click ShopPrefab(Clone)/BtnBuy");
        Assert.Contains("RewardMediator", GameRun.Input("show"));
        GameRun.Input("click txtBtn");

        Assert.DoesNotContain("RewardMediator", GameRun.Input("show"));
        Assert.Equal(500 - item.config.Price, GameRun.SavedDiamonds());
        Assert.Equal(owned + item.config.Num, SavedOwned(app, item.itemId));
        // A second buy of the same slot must open no popup and leave the diamonds at a single
        // charge.
        GameRun.Input("click ShopPrefab(Clone)/BtnBuy");
        Assert.DoesNotContain("RewardMediator", GameRun.Input("show"));
        Assert.Equal(500 - item.config.Price, app.appData.userInfo.diamonds);
    }

    [Fact]
    public void TheFreeItemIsGivenOnceAndTheRefreshRerollsTheItems()
    {
        GameApp app = GameRun.StartPastGuide();
        GameRun.Input("click shop");
        ShopItemInfo free = app.appData.shopItemsData.shopItemDatas.Find(i => i.config.Pos == 0);
        int count = app.appData.shopItemsData.ShopItemFreeCount;
        int owned = SavedOwned(app, free.itemId);

        // Rows share a name, so the first free row is clicked through EventSystem. Engine.Step
        // lets the popup open before txtBtn is clicked.
        EventSystem.Click(Row("ItemPanel", 0, "BtnBuy"));
        Engine.Step();
        GameRun.Input("click txtBtn");
        // The second click must give nothing more: the owned count rises by one Num only.
        EventSystem.Click(Row("ItemPanel", 0, "BtnBuy"));
        Engine.Step();

        Assert.DoesNotContain("RewardMediator", GameRun.Input("show"));
        Assert.Equal(owned + free.config.Num, SavedOwned(app, free.itemId));
        // The free count is read from PlayerPrefs, which checks that the decrement was stored and
        // not only held in memory.
        Assert.Equal(count - 1, PlayerPrefs.GetInt("free_shop_item_count"));
        Assert.Equal(1, free.receiveStatus);

        Engine.Run(1f);
        GameRun.Input("click BtnRefresh");

        Assert.All(app.appData.shopItemsData.shopItemDatas, i => Assert.Equal(0, i.receiveStatus));
        // The new limit must lie within 100 ms below gameConfig[7] seconds. For example, a row
        // value of 60 needs a gap between 59900 and 60000.
        Assert.InRange(app.appData.shopItemsData.limitTime - app.updateSystem.localTime, app.configData.gameConfig[7].Value * 1000L - 100, app.configData.gameConfig[7].Value * 1000L);
        // The shop items stored in PlayerPrefs as a JSON array must also show the reset status,
        // not only the in-memory list.
        Assert.Equal(0, (int)JArray.Parse(PlayerPrefs.GetString("shop_items"))[0]["receiveStatus"]);
    }

    // The diamond chest takes the price it shows, its price grows, and its cooldown (a timestamp) keeps it from
    // being re-rolled by the shop-box timer.
    [Fact]
    public void TheDiamondChestsPriceGrowsAndItIsNotRerolledAtOnce()
    {
        GameApp app = GameRun.StartPastGuide();
        app.appData.userInfo.diamonds = 1000;
        GameRun.Input("click shop");
        // The Text is captured once and read again on each pass, so every purchase is checked
        // against the price shown at that moment.
        Text price = Row("TreasureChestPanel", 0, "Price").GetComponent<Text>();
        int first = int.Parse(price.text);

        for (int i = 0; i < 2; i++)
        {
            int diamonds = app.appData.userInfo.diamonds, shown = int.Parse(price.text);
            EventSystem.Click(Row("TreasureChestPanel", 0, "BtnBuy"));
            Assert.Equal(diamonds - shown, app.appData.userInfo.diamonds);
            // The wait lets the chest open before its claim button is clicked.
            Engine.Run(2f);
            GameRun.Input("click txtBtn");
        }

        Assert.True(int.Parse(price.text) > first);
        Engine.Run(2f);
        // Two seconds on, the chest's woodTime must still be more than a full gameConfig[7]
        // interval ahead, so the shop-box timer cannot re-roll it yet.
        Assert.True(app.appData.shopBoxesData.woodTime - app.updateSystem.localTime > app.configData.gameConfig[7].Value * 1000L);
    }

    [Fact]
    public void TheDailyFreeDiamondsAreGivenOnceADay()
    {
        GameApp app = GameRun.StartPastGuide();
        int diamonds = app.appData.userInfo.diamonds;
        GameRun.Input("click shop");

        // Each click is followed by a step. The second click must add nothing, so the total rises
        // by gameConfig[45] once.
        EventSystem.Click(Row("FreePanel", 0, "BtnBuy"));
        Engine.Step();
        EventSystem.Click(Row("FreePanel", 0, "BtnBuy"));
        Engine.Step();

        Assert.Equal(diamonds + app.configData.gameConfig[45].Value, app.appData.userInfo.diamonds);
        Assert.False(Row("FreePanel", 0, "BtnBuy").GetComponent<Button>().enabled);
        // The restart reloads from the save, so a button still disabled shows that the day's claim
        // was stored.
        GameRun.Start();
        GameRun.Input("click shop");
        Assert.False(Row("FreePanel", 0, "BtnBuy").GetComponent<Button>().enabled);
    }

    [Fact]
    public void TheDailyAdCoinsAreGiven()
    {
        GameApp app = GameRun.StartPastGuide();
        BigInteger coin = BigInteger.Parse(app.appData.userInfo.coin);
        GameRun.Input("click shop");

        // By name this input reaches the last FreePrefab row, which is row 3, the one checked
        // disabled below.
        GameRun.Input("click FreePrefab(Clone)/BtnBuy");

        Assert.True(BigInteger.Parse(app.appData.userInfo.coin) > coin);
        Assert.False(Row("FreePanel", 3, "BtnBuy").GetComponent<Button>().enabled);
    }

    /// <summary>
    /// Every reward gets Level 5 and Quality 2; only the ID and count come from each tuple.
    /// </summary>
    static RewardData Rewards(params (int id, int count)[] rewards) => new RewardData
    {
        rewardList = rewards.Select(r => new RewardInfo { ItemId = r.id, Count = r.count, Level = 5, Quality = 2 }).ToList(),
    };

    // Each kind is credited and saved, an item listed twice is credited once per listing (no over-award), and the
    // caller's handler runs when the popup closes.
    [Fact]
    public void ThePopupCreditsEachKindOnceAndRunsTheHandlerAtClose()
    {
        GameApp app = GameRun.StartPastGuide();
        BigInteger coin = GameRun.SavedCoin();
        int diamonds = GameRun.SavedDiamonds(), equips = SavedOwned(app, 4001), tickets = SavedOwned(app, 20001), fragments = SavedOwned(app, 5103);
        // 20001 is listed twice (1 and 2), so the saved tickets must rise by 3, once per listing.
        RewardData data = Rewards((666, 100), (888, 5), (4001, 1), (20001, 1), (20001, 2), (5103, 3));
        int closed = 0;
        // The handler counts its calls, so the check of 1 proves it runs once when the popup
        // closes.
        data.hander = () => closed++;
        app.Stage.AddSystem(new RewardSystem(data));
        // A step lets the new system open its popup before txtBtn is clicked.
        Engine.Step();

        GameRun.Input("click txtBtn");

        Assert.DoesNotContain("RewardMediator", GameRun.Input("show"));
        Assert.Equal(1, closed);
        Assert.Equal(coin + 100, GameRun.SavedCoin());
        Assert.Equal(diamonds + 5, GameRun.SavedDiamonds());
        Assert.Equal(equips + 1, SavedOwned(app, 4001));
        Assert.Equal(tickets + 3, SavedOwned(app, 20001));
        Assert.Equal(fragments + 3, SavedOwned(app, 5103));
    }

    [Fact]
    public void TheDoubleByAdCreditsTwice()
    {
        GameApp app = GameRun.StartPastGuide();
        BigInteger coin = GameRun.SavedCoin();
        int equips = SavedOwned(app, 4001), fragments = SavedOwned(app, 5103);
        app.Stage.AddSystem(new RewardSystem(Rewards((666, 100), (4001, 1), (5103, 3))));
        Engine.Step();

        // BtnThird doubles every line: 100 coins become 200, 1 equipment becomes 2, and 3
        // fragments become 6.
        GameRun.Input("click BtnThird");

        Assert.DoesNotContain("RewardMediator", GameRun.Input("show"));
        Assert.Equal(coin + 200, GameRun.SavedCoin());
        Assert.Equal(equips + 2, SavedOwned(app, 4001));
        Assert.Equal(fragments + 6, SavedOwned(app, 5103));
    }

    // A role alone is shown with the claim button; rewardParam 1 gives the role, otherwise it is unlocked.
    [Theory]
    [InlineData(1, 2)]
    [InlineData(0, 1)]
    public void ARoleRewardGivesOrUnlocksTheRole(int rewardParam, int status)
    {
        GameApp app = GameRun.StartPastGuide();
        // A popup holding only role 103 shows the claim button, and rewardParam decides the saved
        // status: 2 for 1, and 1 for 0.
        app.Stage.AddSystem(new RewardSystem(new RewardData { rewardParam = rewardParam, rewardList = new List<RewardInfo> { new RewardInfo { ItemId = 103 } } }));
        Engine.Step();

        GameRun.Input("click BtnReward");

        Assert.Equal(status, (int)GameRun.Saved("role_info")["roles"].First(r => (int)r["roleId"] == 103)["status"]);
    }

    [Fact]
    public void TheMusicAndSoundTogglesAreSavedAndReadBack()
    {
        GameRun.StartPastGuide();
        GameRun.Input("click setting");

        // Each toggle starts on, so one click turns each off. Closing the panel and then starting
        // again checks that both were saved.
        GameRun.Input("click Setting(Clone)/Music");
        GameRun.Input("click Setting(Clone)/Sound");
        GameRun.Input("click Setting(Clone)/btnClose");

        GameApp app = GameRun.Start();
        Assert.False(app.audioSystem.MusicOn);
        Assert.False(app.audioSystem.SoundOn);
        GameRun.Input("click setting");
        Assert.False(Engine.FindForInput("Setting(Clone)/Music").GetComponent<Toggle>().isOn);
        Assert.False(Engine.FindForInput("Setting(Clone)/Sound").GetComponent<Toggle>().isOn);
    }

    // A VIVO device's settings show the service panel, whose copy button puts the contact on the clipboard.
    [Fact]
    public void OnAVivoDeviceTheServicePanelCopiesTheContact()
    {
        // The environment variable sets the channel that the app started inside the try reads.
        Environment.SetEnvironmentVariable("STANDIN_CHANNEL", "VIVO");
        try
        {
            GameRun.StartPastGuide();
            GameRun.Input("click setting");
            GameRun.Input("click Setting(Clone)/btnService");
            Assert.True(GameRun.IsOpen("ServiceMediator"));
            GameRun.Input("click btnCopy");
            Assert.Contains("tipInLobby: 复制成功", GameRun.Input("show"));
        }
        finally
        {
            // Both the variable and the static Config.channelPlatform are reset, since the static
            // would otherwise keep this channel for later tests in the same process.
            Environment.SetEnvironmentVariable("STANDIN_CHANNEL", null);
            Config.channelPlatform = ChannelPlatform.DEFAULT;
        }
    }

    [Fact]
    public void EachRedeemCodeWorksOnce()
    {
        GameApp app = GameRun.StartPastGuide();
        GameRun.Input("click setting");
        InputField code = Engine.FindForInput("Setting(Clone)/code").GetComponent<InputField>();
        BigInteger coin = GameRun.SavedCoin();
        int diamonds = GameRun.SavedDiamonds(), fragments = SavedOwned(app, 5102);

        // Each code is redeemed once and its popup closed, and then the first code is tried again.
        foreach (string cd in new[] { "CJ666", "CJ777", "CJ888" })
        {
            code.text = cd;
            GameRun.Input("click Setting(Clone)/btnExchange");
            GameRun.Input("click txtBtn");
        }
        code.text = "CJ666";
        // The repeat opens no popup, so the totals are one redemption of each code: 100 diamonds,
        // 20000 coins and 10 fragments in all.
        GameRun.Input("click Setting(Clone)/btnExchange");

        Assert.DoesNotContain("RewardMediator", GameRun.Input("show"));
        Assert.Equal(diamonds + 100, GameRun.SavedDiamonds());
        Assert.Equal(coin + 20000, GameRun.SavedCoin());
        Assert.Equal(fragments + 10, SavedOwned(app, 5102));
    }

    [Fact]
    public void TheNewbieEquipmentIsGivenByAdOnce()
    {
        GameApp app = GameRun.StartPastGuide();
        // Equipment is counted as saved entries whose ID divided by 1000 is 4 (IDs 4000 to 4999),
        // so this counts entries, not their counts.
        int equips = GameRun.Saved("item_info")["items"].Count(i => (int)i["ID"] / 1000 == 4);

        GameRun.Input("click newbie");
        GameRun.Input("click NewbieEquipView(Clone)/BtnNormal");
        GameRun.Input("click txtBtn");

        // Item 1020's Param lists the pack's pieces, and each piece adds one saved entry.
        Assert.Equal(equips + app.configData.itemConfig[1020].Param.Count, GameRun.Saved("item_info")["items"].Count(i => (int)i["ID"] / 1000 == 4));
        Assert.Equal(1, (int)GameRun.Saved("user_info")["newbieEquipTime"]);
        // After the claim the newbie button is gone, so the input reports that no active object
        // has that name.
        Assert.Contains("no active object newbie", GameRun.Input("click newbie"));
    }

    [Fact]
    public void TheSupportBoxAfterALostBattleIsGivenByAd()
    {
        GameApp app = GameRun.StartPastGuide();
        BigInteger coin = GameRun.SavedCoin();
        int diamonds = GameRun.SavedDiamonds(), equips = GameRun.Saved("item_info")["items"].Count(i => (int)i["ID"] / 1000 == 4);
        // Running the lobby with isBattleFailed set opens the support box without playing a
        // battle.
        app.RunWithStage(new LobbyStage(), new LobbyStageData { isBattleFailed = true });
        Engine.Run(1f);
        Assert.Contains("SupportBoxMediator", GameRun.Input("show"));

        GameRun.Input("click SupportBoxView(Clone)/BtnNormal");
        Engine.Run(2f);
        GameRun.Input("click txtBtn");

        Assert.DoesNotContain("SupportBoxMediator", GameRun.Input("show"));
        // The box may give coins or diamonds, so either one rising passes. The equipment must rise
        // by exactly one entry.
        Assert.True(GameRun.SavedCoin() > coin || GameRun.SavedDiamonds() > diamonds);
        Assert.Equal(equips + 1, GameRun.Saved("item_info")["items"].Count(i => (int)i["ID"] / 1000 == 4));
    }
}
