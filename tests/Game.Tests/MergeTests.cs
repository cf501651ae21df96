/*
 * Tests the merge board and its shops by writing a board into the merge_info save, restarting, and
 * driving the lobby with click, drag and wait commands. Results are read back from the saves:
 * SavedSlots maps each saved slot to its item id or null, and GameRun.SavedCoin and SavedDiamonds
 * give the saved money. Expected prices are computed with MergeData.GetCurrentPrice and the item's
 * configured Gold rather than fixed numbers. In the asserts, ids from 10001 up are weapons by
 * level, 20003 and 20004 are the drop boxes, and 20005 stays in a slot that has not been opened.
 */
using System;
using System.Linq;
using System.Numerics;
using Newtonsoft.Json.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// Merge board, weapon shop, buy coins / buy diamonds: through the lobby as `player` starts it.
public class MergeTests
{
    // A save past the guide whose board holds these items (null: empty; later slots keep the new board's locks).
    static GameApp StartWithBoard(int mergeLevel, string coin, params int?[] items)
    {
        GameRun.StartPastGuide();
        GameRun.EditSave("merge_info", merge =>
        {
            // MergeLevel and _MergeLevel are both set to the same value.
            merge["MergeLevel"] = merge["_MergeLevel"] = mergeLevel;
            // UnlockId is the weapon id three levels under the merge level, never below 10001:
            // merge level 9 gives 10006, level 2 gives 10001.
            merge["UnlockId"] = Math.Max(10001, 10000 + mergeLevel - 3);
            foreach (JToken slot in merge["slots"]) slot["time"] = 0;
            for (int i = 0; i < items.Length; i++)
            {
                // A null id empties the slot; any other id gets its prop type from PropType and a
                // count of 1.
                merge["slots"][i]["propItemInfo"] = items[i] == null ? null
                    : new JObject { ["propType"] = (int)PropType(items[i].Value), ["count"] = 1, ["PropId"] = items[i] };
            }
        });
        GameRun.EditSave("user_info", user => user["coin"] = coin);
        return GameRun.Start();
    }

    /// <summary>
    /// 20003 maps to Solid_Box, 20004 to Weapon_Box and every other id to Equip.
    /// </summary>
    static ItemType PropType(int id) => id == 20003 ? ItemType.Solid_Box : id == 20004 ? ItemType.Weapon_Box : ItemType.Equip;

    /// <summary>
    /// A saved propItemInfo of JSON null maps to null, any other to its PropId.
    /// </summary>
    static int?[] SavedSlots() => ((JArray)GameRun.Saved("merge_info")["slots"])
        .Select(s => s["propItemInfo"].Type == JTokenType.Null ? null : (int?)s["propItemInfo"]["PropId"]).ToArray();

    [Fact]
    public void BuyingAWeaponTakesItsPriceAndTheNextCostsMore()
    {
        GameApp app = GameRun.StartPastGuide();
        MergeData merge = app.appData.mergeData;
        string gold = app.configData.itemConfig[10001].Gold;
        BigInteger coin = BigInteger.Parse(app.appData.userInfo.coin);
        BigInteger first = merge.GetCurrentPrice(10001, gold);

        GameRun.Input("click buyBtn");

        Assert.Equal(coin - first, GameRun.SavedCoin());
        // The bought weapon goes to the first empty slot, slot 1, next to the one already there.
        Assert.Equal(new int?[] { 10001, 10001, null }, SavedSlots().Take(3));
        BigInteger second = merge.GetCurrentPrice(10001, gold);
        // After one purchase the price is the base Gold times 114, integer-divided by 100: Gold
        // 100 gives 114.
        Assert.Equal(BigInteger.Parse(gold) * 114 / 100, second);
        Assert.Contains("price: " + BigNumUtils.ToString(second, 2), GameRun.Input("show"));
        // The raised price is the same after a restart.
        Assert.Equal(second, GameRun.Start().appData.mergeData.GetCurrentPrice(10001, gold));
    }

    // Too few coins: the buy button offers free coins by ad (the price of a weapon two levels down, scaled).
    [Fact]
    public void WithTooFewCoinsTheBuyButtonsAdAddsCoins()
    {
        // 50 coins at merge level 9 are too few, so the buy button shows the free-coin text
        // instead of a price.
        GameApp app = StartWithBoard(9, "50", 10005);
        Assert.Contains("price: 免费金币", GameRun.Input("show"));
        // Price of 10007, two under merge level 9, times (100 - 9) times 2, over 100: a price of
        // 1000 gives 1000 * 91 * 2 / 100 = 1820.
        BigInteger expected = app.appData.mergeData.GetCurrentPrice(10007, app.configData.itemConfig[10007].Gold) * (100 - 9) * 2 / 100;

        GameRun.Input("click buyBtn");
        // Waits for the ad before reading the save.
        GameRun.Input("wait 0.5");

        Assert.Equal(50 + expected, GameRun.SavedCoin());
        Assert.Null(SavedSlots()[1]);
    }

    [Fact]
    public void WeaponsMoveToEmptySlotsAndOnlyEqualOnesMerge()
    {
        StartWithBoard(9, "1000", 10005, 10004, 10004, 10003);

        // Trace: 10005 moves to empty slot 5; the two 10004s merge into 10005 in slot 2; 10003
        // dropped on 10005 is not equal, so it stays in slot 3.
        GameRun.Input("drag slots0 slots5");
        GameRun.Input("drag slots1 slots2");
        GameRun.Input("drag slots3 slots5");
        GameRun.Input("wait 0.5");

        Assert.Equal(new int?[] { null, null, 10005, 10003, null, 10005 }, SavedSlots().Take(6));
        // 10005 is not above merge level 9, so no new-weapon panel opens.
        Assert.DoesNotContain("NewWeaponMediator", GameRun.Input("show"));
        // an empty slot starts no drag; one let go on its own slot leaves no target for the next let go off the board
        GameRun.Input("drag slots0 slots3");
        GameRun.Input("drag slots2 slots2");
        GameRun.Input("drag slots5 0 -3000");
        GameRun.Input("wait 0.5");
        // The restart checks that the saved board is unchanged after the three drags.
        GameRun.Start();
        Assert.Equal(new int?[] { null, null, 10005, 10003, null, 10005 }, SavedSlots().Take(6));
    }

    // A merge above the board's merge level opens the new-weapon panel; its continue raises the level and adds diamonds.
    [Fact]
    public void AMergeToANewTopLevelOpensTheNewWeaponPanel()
    {
        // Two 10005s at merge level 5: their merge gives 10006, one above the level.
        GameApp app = StartWithBoard(5, "1000", 10005, 10005);
        int diamonds = app.appData.userInfo.diamonds;

        GameRun.Input("drag slots0 slots1");
        GameRun.Input("wait 1.5");

        Assert.Contains("NewWeaponMediator", GameRun.Input("show"));
        // By the time the panel shows, no merge effect is left in the scene.
        Assert.DoesNotContain(Engine.SceneObjects(), go => go.GetComponents<MergeEffectMediator>().Length > 0);
        GameRun.Input("click btnContinue");

        // Continue adds RewardDiamond of 10006 once, the merged weapon sits in the target slot,
        // and MergeLevel 6 is saved and loaded again.
        Assert.Equal(diamonds + app.configData.itemConfig[10006].RewardDiamond, GameRun.SavedDiamonds());
        Assert.Equal(new int?[] { null, 10006 }, SavedSlots().Take(2));
        Assert.Equal(6, (int)GameRun.Saved("merge_info")["MergeLevel"]);
        Assert.Equal(6, GameRun.Start().appData.mergeData.MergeLevel);
    }

    [Fact]
    public void TheNewWeaponsDoubleByAdMultipliesItsDiamonds()
    {
        GameApp app = StartWithBoard(5, "1000", 10005, 10005);
        int diamonds = app.appData.userInfo.diamonds;
        GameRun.Input("drag slots0 slots1");
        GameRun.Input("wait 0.5");
        // Reads the multiplier from the rateTxt line: the text after the nine-character prefix, up
        // to the first '倍'.
        string rate = GameRun.Input("show").Split('\n').First(l => l.StartsWith("rateTxt: ")).Substring(9).Split('倍')[0];

        GameRun.Input("click btnDouble");
        GameRun.Input("wait 0.5");

        // The double adds rate times RewardDiamond, e.g. rate 3 and 50 diamonds give 150.
        Assert.Equal(diamonds + int.Parse(rate) * app.configData.itemConfig[10006].RewardDiamond, GameRun.SavedDiamonds());
        Assert.Equal(10006, SavedSlots()[1]);
    }

    [Fact]
    public void AWeaponDroppedOnTheDeleteButtonSellsForItsGold()
    {
        GameApp app = StartWithBoard(9, "1000", 10005, 10004);

        // Selling adds the item's configured Gold to the coins and empties the slot.
        GameRun.Input("drag slots1 deleteBtn");

        Assert.Equal(1000 + BigInteger.Parse(app.configData.itemConfig[10004].Gold), GameRun.SavedCoin());
        Assert.Null(SavedSlots()[1]);
    }

    [Fact]
    public void EachWeaponPaysItsIncomeEverySevenSeconds()
    {
        GameApp app = StartWithBoard(2, "1000", 10001, 10002);
        BigInteger coin = BigInteger.Parse(app.appData.userInfo.coin);

        GameRun.Input("wait 7");

        // The two weapons together add 22 coins in one seven-second cycle.
        Assert.Equal(coin + 7 + 15, GameRun.SavedCoin());
    }

    // From merge level 5 a video box comes at 75 s and a weapon box at 90 s.
    [Fact]
    public void DropBoxesAppearAtTheirTimes()
    {
        StartWithBoard(5, "1000", 10005);

        // 80 s is past the video box time but before the weapon box; 12 s more reaches 92 s, past
        // both.
        GameRun.Input("wait 80");
        Assert.Contains(20003, SavedSlots());
        Assert.DoesNotContain(20004, SavedSlots());

        GameRun.Input("wait 12");
        Assert.Contains(20004, SavedSlots());
    }

    [Fact]
    public void NoDropBoxesBelowMergeLevelFive()
    {
        // At merge level 4, 95 s passes both box times and neither box appears.
        StartWithBoard(4, "1000", 10004);

        GameRun.Input("wait 95");

        Assert.DoesNotContain(20003, SavedSlots());
        Assert.DoesNotContain(20004, SavedSlots());
    }

    // The video box offers a weapon two levels under the merge level by ad; closing keeps the box.
    [Fact]
    public void TheVideoBoxGivesABetterWeaponByAd()
    {
        StartWithBoard(9, "1000", 20003);
        GameRun.Input("click slots0");
        Assert.Contains("VideoBoxMediator", GameRun.Input("show"));
        // Closing the panel leaves the box in slot 0.
        GameRun.Input("click btnClose");
        Assert.Equal(20003, SavedSlots()[0]);

        GameRun.Input("click slots0");
        GameRun.Input("click btnGetReward");
        GameRun.Input("wait 0.5");

        // The ad replaces the box in place with 10007, two under merge level 9.
        Assert.Equal(10007, SavedSlots()[0]);
        Assert.DoesNotContain("VideoBoxMediator", GameRun.Input("show"));
    }

    // The weapon box gives a weapon four levels under the merge level, or (40 %) offers two weapons two levels under
    // by ad: continue keeps the one weapon.
    [Fact]
    public void TheWeaponBoxGivesAWeaponOrTwoBetterOnesByAd()
    {
        GameApp app = StartWithBoard(9, "1000", 20004);
        SlotInfo slot = app.appData.mergeData.slots[0];
        bool kept = false, doubled = false;
        // The box outcome is random, so each try puts a fresh box in slot 0 and clears slot 1, for
        // up to 60 tries, until the continue and the ad outcome have both been seen.
        for (int i = 0; i < 60 && !(kept && doubled); i++)
        {
            slot.propItemInfo = new PropItemInfo(ItemType.Weapon_Box, 20004, 1) { config = app.configData.itemConfig[20004] };
            slot.commit();
            app.appData.mergeData.slots[1].propItemInfo = null;
            GameRun.Input("click slots0");
            // No panel: the box turned into 10005, four under merge level 9, in place.
            if (!GameRun.Input("show").Contains("MergeUpMediator"))
            {
                Assert.Equal(new int?[] { 10005, null }, SavedSlots().Take(2));
            }
            else if (!kept)
            {
                // The first time the panel shows, continue keeps the single 10005.
                GameRun.Input("click btnContinue");
                Assert.Equal(new int?[] { 10005, null }, SavedSlots().Take(2));
                kept = true;
            }
            else
            {
                // A later time, the ad gives two 10007s in slots 0 and 1.
                GameRun.Input("click btnUp");
                GameRun.Input("wait 0.5");
                Assert.Equal(new int?[] { 10007, 10007 }, SavedSlots().Take(2));
                doubled = true;
            }
        }
        // At 40 % per try, 60 tries leave either outcome unseen only by a small chance.
        Assert.True(kept && doubled);
    }

    // Slot 8 needs weapon level 5, slot 9 level 7, and each lock needs the one before it opened.
    [Theory]
    [InlineData(4, 8, "达到武器等级后解锁")]
    [InlineData(5, 8, null)]
    [InlineData(7, 9, "请先解锁前面格子!")]
    public void ALockOpensOnlyAtItsMergeLevel(int mergeLevel, int slot, string tip)
    {
        StartWithBoard(mergeLevel, "1000", 10001);

        GameRun.Input("click slots" + slot);

        // A refused click leaves 20005 in the slot and unlockIndex at 8; opening slot 8 empties it
        // and moves unlockIndex to 9.
        Assert.Equal(tip == null ? null : (int?)20005, SavedSlots()[slot]);
        Assert.Equal(tip == null ? 9 : 8, (int)GameRun.Saved("merge_info")["unlockIndex"]);
        // A refusal shows its tip in the lobby.
        if (tip != null) Assert.Contains("tipInLobby: " + tip, GameRun.Input("show"));
    }

    // The list holds every merge weapon, unlocked ones first from the highest (at merge level 9: 6, 5...1); level 1 is
    // bought by coin, level 5 (levels 5+ at merge level - 3 or - 4) by diamonds; each goes into the first empty slot.
    [Fact]
    public void TheWeaponShopListsWeaponsAndBuysByCoinOrDiamond()
    {
        GameApp app = StartWithBoard(9, "50000", 10009);
        int diamonds = app.appData.userInfo.diamonds;
        GameRun.Input("click shopBtn");
        // One list row per weapon config with MergeType 1.
        Assert.Equal(app.configData.itemConfig.Values.Count(c => c.EquipType == EquipType.Weapon && c.MergeType == 1),
            Engine.FindForInput("content").transform.childCount);
        BigInteger price = app.appData.mergeData.GetCurrentPrice(10001, app.configData.itemConfig[10001].Gold);

        // Buys once from the coin row and once from row 2, the diamond row.
        GameRun.Input("click purchaseBtn");
        GameRun.Input("click preItem(Clone)#2/purchaseBtn");

        Assert.Equal(50000 - price, GameRun.SavedCoin());
        // The diamond price is Diamond of 10005 plus gameConfig[36].Value.
        Assert.Equal(diamonds - (app.configData.itemConfig[10005].Diamond + app.configData.gameConfig[36].Value), GameRun.SavedDiamonds());
        // Each buy fills the first empty slot: 10001 in slot 1, 10005 in slot 2.
        Assert.Equal(new int?[] { 10009, 10001, 10005, null }, SavedSlots().Take(4));
        Assert.Contains("tipInLobby: 购买成功", GameRun.Input("show"));
        // Row 6, the level-1 row at merge level 9, shows the raised coin price, formatted by
        // BigNumUtils.ToString with 1.
        Assert.Equal(BigNumUtils.ToString(app.appData.mergeData.GetCurrentPrice(10001, app.configData.itemConfig[10001].Gold), 1),
            Engine.FindForInput("preItem(Clone)#6/coinTxt").GetComponent<Text>().text);
    }

    [Theory]
    [InlineData("50000", 100, true, "tipInLobby: 位置已满")]
    [InlineData("50", 100, false, "BuyCoinMediator")]
    [InlineData("50000", 10, false, "BuyDiamondMediator")]
    public void TheWeaponShopRefusesWhenTheBoardIsFullOrMoneyShort(string coin, int diamonds, bool full, string shown)
    {
        // A full board is nine 10009s; otherwise there is just one.
        StartWithBoard(9, coin, full ? new int?[] { 10009, 10009, 10009, 10009, 10009, 10009, 10009, 10009, 10009 } : new int?[] { 10009 });
        // The diamond count is written after StartWithBoard, and the second start loads it.
        GameRun.EditSave("user_info", user => user["diamonds"] = diamonds);
        GameApp app = GameRun.Start();
        int?[] slots = SavedSlots();
        GameRun.Input("click shopBtn");

        // The 10-diamond case buys from the diamond row; the other two buy by coin.
        GameRun.Input(diamonds == 10 ? "click preItem(Clone)#2/purchaseBtn" : "click purchaseBtn");

        Assert.Contains(shown, GameRun.Input("show"));
        // A refusal changes neither the board nor the diamonds.
        Assert.Equal(slots, SavedSlots());
        Assert.Equal(diamonds, app.appData.userInfo.diamonds);
    }

    // The lobby's add buttons; the coin offer is a weapon two levels down, scaled, plus 1000, over 100.
    [Fact]
    public void BuyCoinsAndBuyDiamondsAddTheirAmountByAd()
    {
        GameApp app = StartWithBoard(9, "1000", 10009);
        // (price of 10007 * (100 - 9) * 2 + 1000) / 100: a price of 1000 gives (182000 + 1000) /
        // 100 = 1830.
        BigInteger gold = (app.appData.mergeData.GetCurrentPrice(10007, app.configData.itemConfig[10007].Gold) * (100 - 9) * 2 + 1000) / 100;
        int diamonds = app.appData.userInfo.diamonds;

        GameRun.Input("click addCoin");
        Assert.Contains("TextNum: " + BigNumUtils.ToString(gold, 2), GameRun.Input("show"));
        GameRun.Input("click btnBuy");
        GameRun.Input("wait 0.5");
        GameRun.Input("click addDiamond");
        GameRun.Input("click btnBuy");
        GameRun.Input("wait 0.5");

        Assert.Equal(1000 + gold, GameRun.SavedCoin());
        // The diamond offer adds gameConfig[10].Value, and its panel has closed.
        Assert.Equal(diamonds + app.configData.gameConfig[10].Value, GameRun.SavedDiamonds());
        Assert.DoesNotContain("BuyDiamondMediator", GameRun.Input("show"));
    }
}
