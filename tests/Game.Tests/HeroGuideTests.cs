/*
 * Drives the lobby, hero and equipment panels, the guide and the GM panel through `player` input
 * lines, and checks the scene and the JSON saved in PlayerPrefs. Most tests start a save past the
 * guide, change it with EditSave, then Start again so the next run reads the changes, before
 * clicking through panels. Results are read back from the saved keys and from scene objects found
 * by path. Guide progress is checked as the saved pair (guideIndex, closeIndex) together with the
 * names of the active step objects.
 */
using System;
using System.IO;
using System.Linq;
using Newtonsoft.Json.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// Hero and equipment, lobby hero and weapon models, the guide, the GM panel: through `player` lines.
public class HeroGuideTests
{
    /// <summary>
    /// First throws if no role has that roleId.
    /// </summary>
    static JObject Role(JObject roleInfo, int id) => (JObject)((JArray)roleInfo["roles"]).First(r => (int)r["roleId"] == id);

    /// <summary>
    /// Returns null when no item has that unique, which the sale test relies on to prove an item
    /// was sold.
    /// </summary>
    static JObject Item(JObject itemInfo, string unique) => (JObject)((JArray)itemInfo["items"]).FirstOrDefault(i => (string)i["unique"] == unique);

    // An equipment item in the save: its attribute levels give its fight.
    static void AddItem(string unique, int id, int level, int quality, params (string id, int level)[] attributes)
    {
        // The fields go into the saved item JSON under the names shown; state false means not
        // worn, and the next Start reads the item.
        GameRun.EditSave("item_info", items => ((JArray)items["items"]).Add(JObject.FromObject(new
        {
            ID = id, count = 1, level, quality, state = false, unique,
            attributes = attributes.Select(a => new { a.id, a.level }).ToArray(),
        })));
    }

    static bool Shown(string path) => Engine.FindForInput(path) != null;

    /// <summary>
    /// Names of the active objects carrying a UIStepBase, joined by commas; an empty string means
    /// no guide step is showing.
    /// </summary>
    static string ActiveSteps() => string.Join(",", Engine.SceneObjects()
        .Where(go => go.activeInHierarchy && go.GetComponents<UIStepBase>().Length > 0).Select(go => go.name));

    static (int guideIndex, int closeIndex) SavedGuide()
    {
        JObject guide = GameRun.Saved("Guide");
        return ((int)guide["guideIndex"], (int)guide["closeIndex"]);
    }

    // ---- hero tab ----

    [Fact]
    public void AHeroUnlocksByFragmentsIsClaimedByAdAndChosenAndTheLobbyModelFollows()
    {
        GameRun.StartPastGuide();
        // With fragment set to 40, hero 102 is shown as claimable.
        GameRun.EditSave("role_info", roles => Role(roles, 102)["fragment"] = 40);
        GameRun.Start();
        GameRun.Input("click Canvas/hero");

        GameRun.Input("click lockedShipContent/roleItemView(Clone)#1/Btn");
        GameRun.Input("click BtnAd");
        // The first ad click gives status 1; only the second click, after a wait, gives status 2.
        Assert.Equal(1, (int)Role(GameRun.Saved("role_info"), 102)["status"]);
        GameRun.Input("click BtnAd");
        GameRun.Input("wait 1");
        Assert.Equal(2, (int)Role(GameRun.Saved("role_info"), 102)["status"]);

        GameRun.Input("click unlockShipContent/roleItemView(Clone)#2/Btn");

        Assert.Equal(3, (int)Role(GameRun.Saved("role_info"), 102)["status"]);
        // Choosing 102 gives it status 3 and puts 101, which was in use, back to status 2.
        Assert.Equal(2, (int)Role(GameRun.Saved("role_info"), 101)["status"]);
        Assert.Equal(102, (int)GameRun.Saved("user_info")["roldId"]);
        Assert.Contains("Txt_NickName: 星语", GameRun.Input("show"));
        // Only the chosen hero's body model shows in the lobby view.
        Assert.True(Shown("UIRoleView(Clone)/body_102"));
        Assert.False(Shown("UIRoleView(Clone)/body_101"));
        Assert.False(Shown("UIRoleView(Clone)/body_103"));
        Assert.False(Shown("UIRoleView(Clone)/head_101"));
    }

    // The arrows walk the owned heroes by id, whatever order the list shows them in (in use first).
    [Fact]
    public void TheRightArrowTakesTheNextOwnedHeroById()
    {
        GameRun.StartPastGuide();
        // 101 and 103 are owned (status 2) and 104 is in use (status 3).
        GameRun.EditSave("role_info", roles => { Role(roles, 101)["status"] = 2; Role(roles, 103)["status"] = 2; Role(roles, 104)["status"] = 3; });
        GameRun.EditSave("user_info", user => { user["roldId"] = 104; user["selectRoleId"] = 104; });
        GameApp app = GameRun.Start();
        GameRun.Input("click Canvas/hero");
        GameRun.Input("click lockedShipContent/roleItemView(Clone)#1/Btn");
        // The locked list's first button selects hero 102.
        Assert.Equal(102, app.appData.userInfo.selectRoleId);

        GameRun.Input("click BtnRight");

        // From 102, the next owned id is 103; the right arrow chooses it, saves it as in use, and
        // skips 104 even though the list shows 104 first.
        Assert.Equal(103, (int)GameRun.Saved("user_info")["roldId"]);
        Assert.Equal(3, (int)Role(GameRun.Saved("role_info"), 103)["status"]);
    }

    // ---- equip tab ----

    [Fact]
    public void TheBetterItemReplacesTheWornOneAndComesOffAgain()
    {
        GameRun.StartPastGuide();
        // The starting save's item with ID 4001 is marked as worn in slot 0 of hero 101.
        string worn = (string)((JArray)GameRun.Saved("item_info")["items"]).First(i => (int)i["ID"] == 4001)["unique"];
        GameRun.EditSave("item_info", items => Item(items, worn)["state"] = true);
        GameRun.EditSave("role_info", roles => Role(roles, 101)["equipInfos"][0]["unique"] = worn);
        AddItem("better", 4001, 10, 3, ("eq_hp", 9), ("eq_atk", 8));
        GameApp app = GameRun.Start();
        GameRun.Input("click Canvas/hero");
        GameRun.Input("click equipToggle");
        string before = Engine.FindForInput("allZhandouli").GetComponent<Text>().text;
        // Base criticalDamage is 2 before any change of equipment.
        Assert.Equal(2f, app.appData.roleData.GetRoleInfoById(101).GetComponent<AttributeComponent>().criticalDamage.value);

        GameRun.Input("click equips0/btnEquip");

        Assert.True((bool)Item(GameRun.Saved("item_info"), "better")["state"]);
        Assert.False((bool)Item(GameRun.Saved("item_info"), worn)["state"]);
        Assert.Equal("better", (string)Role(GameRun.Saved("role_info"), 101)["equipInfos"][0]["unique"]);
        string equipped = Engine.FindForInput("allZhandouli").GetComponent<Text>().text;
        // The fight total shown must rise after the level 10 item replaces the worn one.
        Assert.True(int.Parse(equipped) > int.Parse(before));

        GameRun.Input("click equips0/btnEquip");
        // The second click on the same slot opens the worn item, and btnUse takes it off.
        GameRun.Input("click btnUse");

        Assert.False((bool)Item(GameRun.Saved("item_info"), "better")["state"]);
        Assert.Null((string)Role(GameRun.Saved("role_info"), 101)["equipInfos"][0]["unique"]);
        // With the slot empty, the fight total falls below its starting value, which already
        // counted the first worn item.
        Assert.True(int.Parse(Engine.FindForInput("allZhandouli").GetComponent<Text>().text) < int.Parse(before));
    }

    // A wear slot takes the strongest item of its own part, not a stronger one of another part.
    [Fact]
    public void EachWearSlotTakesTheStrongestItemOfItsPart()
    {
        GameRun.StartPastGuide();
        AddItem("better", 4001, 10, 3, ("eq_hp", 9), ("eq_atk", 8));
        // Item 4002 is stronger than "better" but belongs to the other slot, so slot 0 still takes
        // "better".
        AddItem("legs", 4002, 20, 4, ("eq_hp", 16), ("eq_atk", 16));
        GameRun.Start();
        GameRun.Input("click Canvas/hero");
        GameRun.Input("click equipToggle");

        GameRun.Input("click equips0/btnEquip");
        GameRun.Input("click equips1/btnEquip");

        JArray slots = (JArray)Role(GameRun.Saved("role_info"), 101)["equipInfos"];
        Assert.Equal("better", (string)slots[0]["unique"]);
        Assert.Equal("legs", (string)slots[1]["unique"]);
    }

    [Fact]
    public void BulkSaleSellsTheChosenItemsForTheirDiamonds()
    {
        GameRun.StartPastGuide();
        AddItem("sell1", 4002, 3, 1, ("eq_guard", 1));
        AddItem("sell2", 4003, 2, 2, ("eq_spd", 1));
        GameApp app = GameRun.Start();
        int diamonds = app.appData.userInfo.diamonds;
        GameRun.Input("click Canvas/hero");
        GameRun.Input("click equipToggle");
        GameRun.Input("click btnSale");

        // Rows #1 and #2 of the sale list are expected to be the two added items; clicking each
        // marks it for sale.
        GameRun.Input("click EquipContent/EquipItem(Clone)#1/btnEquip");
        GameRun.Input("click EquipContent/EquipItem(Clone)#2/btnEquip");
        GameRun.Input("click BtnSell");

        JObject items = GameRun.Saved("item_info");
        Assert.Null(Item(items, "sell1"));
        Assert.Null(Item(items, "sell2"));
        // The item with ID 4001 is not sold.
        Assert.Contains(items["items"], i => (int)i["ID"] == 4001);
        // The diamonds gained equal the sum of both items' configured Price.
        int price = app.configData.itemConfig[4002].Price + app.configData.itemConfig[4003].Price;
        Assert.Equal(diamonds + price, (int)GameRun.Saved("user_info")["diamonds"]);
    }

    // The sale list: higher level first, and within a level the better quality first; worn items are not for sale.
    [Fact]
    public void TheSaleListGoesByLevelThenQualityWithoutWornItems()
    {
        GameRun.StartPastGuide();
        string worn = (string)((JArray)GameRun.Saved("item_info")["items"]).First(i => (int)i["ID"] == 4001)["unique"];
        GameRun.EditSave("item_info", items => Item(items, worn)["state"] = true);
        // Spreads out ID, level and quality: i = 3 gives ID 4005, level 1 and quality 1 + 21 % 5 =
        // 2.
        for (int i = 0; i < 20; i++) AddItem("item" + i, 4002 + i % 5, 1 + i % 3, 1 + i * 7 % 5, ("eq_hp", 1));
        GameRun.Start();
        GameRun.Input("click Canvas/hero");
        GameRun.Input("click equipToggle");
        GameRun.Input("click btnSale");

        // Reads up to 21 rows, enough for the worn item too if it were listed, and takes each
        // row's item from its private equipInfo field.
        var listed = Enumerable.Range(1, 21).Select(n => Engine.FindForInput("EquipContent/EquipItem(Clone)#" + n))
            .Where(go => go != null).Select(go => go.GetComponent<SaleEquipItemMeditor>())
            .Select(m => (ItemInfo)typeof(SaleEquipItemMeditor).GetField("equipInfo", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).GetValue(m))
            .ToList();

        Assert.Equal(20, listed.Count);
        Assert.DoesNotContain(listed, item => item.unique == worn);
        // OrderBy is stable, so this passes only if the list is already sorted by level, then
        // quality, both descending.
        Assert.Equal(listed.OrderByDescending(item => item.level).ThenByDescending(item => item.quality).Select(item => item.unique),
            listed.Select(item => item.unique));
    }

    // ---- lobby models ----

    [Fact]
    public void TheLobbyModelsShowTheNewWeaponAndTurnOnADrag()
    {
        GameRun.StartPastGuide();
        GameRun.Start();
        Transform hero = Engine.FindForInput("UIRoleView(Clone)/hero").transform;

        GameRun.Input("drag Canvas 40 0");
        // A 40-pixel drag turns the hero to 320°, which is -40° wrapped.
        Assert.Equal(320f, hero.localEulerAngles.y, 3);

        GameRun.Input("click buyBtn");
        GameRun.Input("drag slots0 slots1");
        GameRun.Input("wait 1");
        // After dragging slots0 onto slots1, the weapon view shows w_shotgun and no longer shows
        // w_uzi.
        Assert.True(Shown("UIWeaponView(Clone)/ModelParent/w_shotgun"));
        Assert.False(Shown("UIWeaponView(Clone)/ModelParent/w_uzi"));
    }

    // ---- guide ----

    [Fact]
    public void TheGuideBattleShowsItsFirstStepsInOrder()
    {
        GameRun.FreshSave();
        GameRun.Start();
        Assert.Equal("", ActiveSteps());

        var log = new StringWriter();
        TextWriter console = Console.Out;
        // Console output is captured during the wait and restored in finally, even if the input
        // throws.
        Console.SetOut(log);
        try { GameRun.Input("wait 3"); }
        finally { Console.SetOut(console); }
        Assert.Equal("Step1", ActiveSteps());
        // Step8's mediator must not log anything during the guide battle.
        Assert.DoesNotContain("Step8Mediator", log.ToString());

        GameRun.Input("drag Canvas 30 0");
        Assert.Equal("Step2", ActiveSteps());
    }

    // A killing blow from the player, as a skill deals it.
    static void Kill(BattleData battle, BattleEntity target)
    {
        // A value this large kills any enemy; ShowDamage applies it and one frame lets the death
        // take effect.
        battle.damageComponent.AddDamage(new DamageInfo { source = battle.playerInfo, target = target, value = -1000000, damageType = DamageType.DAMAGE,
            skill = battle.playerInfo.GetComponent<WeaponComponent>().CurrentWeapon.currentSkill });
        battle.damageComponent.ShowDamage();
        Engine.Step();
    }

    // Step 3 shows on the weapon choice a kill brings and closes on the choice; after the result the lobby goes on at step 4.
    [Fact]
    public void TheGuideBattlesWeaponChoiceShowsStep3AndTheLobbyGoesOnAtStep4()
    {
        GameRun.FreshSave();
        GameApp app = GameRun.Start(5f);
        var battle = (BattleData)app.Stage.stageData;
        GameRun.Input("drag Canvas 30 0");
        // Dragging the canvas passes step 1 and the skill click passes step 2, so no step shows
        // until the first kill.
        GameRun.Input("click Skill2/SkillBtns");
        Assert.Equal("", ActiveSteps());

        BattleEntity[] enemies = battle.entityComponent.players.Where(e => e != battle.playerInfo).ToArray();
        Kill(battle, enemies[0]);
        Assert.Equal("Step3", ActiveSteps());
        GameRun.Input("click Choice1");
        Assert.Equal("", ActiveSteps());
        // Choosing the weapon closes step 3 and saves closeIndex as 3.
        Assert.Equal(3, app.appData.guideData.closeIndex);

        foreach (BattleEntity enemy in enemies.Skip(1)) Kill(battle, enemy);
        // Killing the rest ends the battle, and the waits and clicks go through the result and
        // back to the lobby.
        Engine.Run(5.5f);
        GameRun.Input("click ConfirmBtn");
        Engine.Run(3f);
        GameRun.Input("click BtnContinue");
        Engine.Run(2f);

        Assert.Equal("Step4", ActiveSteps());
        // In the lobby the guide shows step 4: guideIndex 4 with closeIndex still 3.
        Assert.Equal((4, 3), SavedGuide());
    }

    [Fact]
    public void TheLobbyGuideStepsFollowInOrderAndAreSaved()
    {
        GameRun.StartPastGuide();
        GameRun.EditSave("Guide", guide => { guide["guideIndex"] = 3; guide["closeIndex"] = 3; });
        GameRun.Start();
        Assert.Equal("Step4", ActiveSteps());
        // Starting from (3, 3), the lobby opens at step 4 and saves guideIndex 4.
        Assert.Equal((4, 3), SavedGuide());

        GameRun.Input("click buyBtn");
        Assert.Equal("Step5", ActiveSteps());
        GameRun.Input("drag slots0 slots1");
        // Merging the weapons closes step 5, so both indices become 5.
        Assert.Equal((5, 5), SavedGuide());
        GameRun.Input("wait 1");
        GameRun.Input("click btnContinue");
        Assert.Equal("Step6", ActiveSteps());
        GameRun.Input("click Canvas/hero");
        Assert.Equal("Step7", ActiveSteps());
        // Opening the hero panel shows step 7 and closes step 6.
        Assert.Equal((7, 6), SavedGuide());
        GameRun.Input("click equips0/btnEquip");
        Assert.Equal("", ActiveSteps());
        // Equipping closes step 7 and shows no step until the panel closes.
        Assert.Equal((7, 7), SavedGuide());
        GameRun.Input("click RoleAndEquipView(Clone)/btnClose");
        Assert.Equal("Step8", ActiveSteps());
        Assert.Equal((8, 7), SavedGuide());
        GameRun.Input("click startGame");
        Assert.Equal("Step9", ActiveSteps());
        Assert.Equal((9, 8), SavedGuide());
    }

    [Fact]
    public void TheJumpButtonEndsTheGuide()
    {
        GameRun.StartPastGuide();
        GameRun.EditSave("Guide", guide => { guide["guideIndex"] = 3; guide["closeIndex"] = 3; });
        GameRun.Start();
        Assert.Equal("Step4", ActiveSteps());

        GameRun.Input("click Step4/jump");

        Assert.Equal("", ActiveSteps());
        // Jumping sets both indices to 20, the same values StartPastGuide writes.
        Assert.Equal((20, 20), SavedGuide());
        GameRun.Start();
        // On the next start no guide mediator is open and the save keeps (20, 20).
        Assert.DoesNotContain("GuideMediator", GameRun.Input("show"));
        Assert.Equal((20, 20), SavedGuide());
    }

    // A new top weapon after the guide has passed step 6 does not take it back to step 6.
    [Fact]
    public void TheGuideIndexOnlyMovesForward()
    {
        GameRun.StartPastGuide();
        GameRun.EditSave("Guide", guide => { guide["guideIndex"] = 6; guide["closeIndex"] = 5; });
        GameApp app = GameRun.Start();
        // A save at (6, 5) opens the lobby on step 8.
        Assert.Equal("Step8", ActiveSteps());

        GameRun.Input("click buyBtn");
        GameRun.Input("drag slots0 slots1");
        GameRun.Input("wait 1");
        GameRun.Input("click btnContinue");

        // A new top weapon from buying and merging leaves guideIndex at 8.
        Assert.Equal(8, app.appData.guideData.guideIndex);
        Assert.Equal("Step8", ActiveSteps());
    }

    // ---- GM panel ----

    [Fact]
    public void TheGmPanelOnlyOpensWhenSwitchedOnAndItsButtonsChangeTheData()
    {
        GameRun.StartPastGuide();
        Assert.DoesNotContain("GMMediator", GameRun.Input("show"));
        // openGm is static and shared by all tests in the process, so finally switches it off
        // again.
        Config.openGm = true;
        try
        {
            GameApp app = GameRun.Start();
            Assert.Contains("GMMediator", GameRun.Input("show"));
            int level = app.appData.userInfo.level, diamonds = app.appData.userInfo.diamonds;

            GameRun.Input("click BtnGM");
            // BtnLevel raises the level by 1 and BtnDiamond adds 1000 diamonds.
            GameRun.Input("click BtnLevel");
            GameRun.Input("click BtnDiamond");
            // The input text "4002,5,3" gives an item with ID 4002, level 5 and quality 3, as the
            // save check below expects.
            Engine.FindForInput("inputEquip").GetComponent<InputField>().text = "4002,5,3";
            GameRun.Input("click BtnEquip");

            Assert.True(Shown("GMView(Clone)/panel"));
            Assert.Equal(level + 1, app.appData.userInfo.level);
            Assert.Equal(diamonds + 1000, app.appData.userInfo.diamonds);
            Assert.Contains(GameRun.Saved("item_info")["items"], i => (int)i["ID"] == 4002 && (int)i["level"] == 5 && (int)i["quality"] == 3);
        }
        finally
        {
            Config.openGm = false;
        }
    }
}
