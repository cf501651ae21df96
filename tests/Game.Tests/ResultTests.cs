using System;
using System.Linq;
using System.Numerics;
using Newtonsoft.Json.Linq;
using UnityEngine;
using Xunit;

// The battle result: rank, coins, diamonds, exp and level, dan stars, result box, loot screen, back to the lobby;
// the guide battle's way into the lobby. Battles end as the game ends them: the last enemy down, or the player's death.
public class ResultTests
{
    // A save past the guide (with the given save edit) and the lobby's battle.
    static BattleData LobbyBattle(out GameApp app, string key = null, Action<JObject> edit = null)
    {
        app = GameRun.StartPastGuide();
        if (key != null)
        {
            // The edit is applied before a restart, so the battle starts from the edited save.
            GameRun.EditSave(key, edit);
            app = GameRun.Start();
        }
        return GameRun.LobbyBattle(app);
    }

    /// <summary>
    /// Enemies are every living entity except the player.
    /// </summary>
    static BattleEntity[] Enemies(BattleData battle) =>
        battle.entityComponent.players.Where(e => e != battle.playerInfo && e.GetComponent<CurrentAttributeComponent>().IsAlive).ToArray();

    // A killing blow as a skill deals it.
    static void Kill(BattleData battle, BattleEntity killer, BattleEntity target)
    {
        // The value far exceeds any health, so one hit kills; the killer's current skill goes with
        // it.
        battle.damageComponent.AddDamage(new DamageInfo { source = killer, target = target, value = -1000000, damageType = DamageType.DAMAGE,
            skill = killer.GetComponent<WeaponComponent>().CurrentWeapon.currentSkill });
        battle.damageComponent.ShowDamage();
        // A frame is stepped so the death is processed before the next kill.
        Engine.Step();
    }

    // The player downs every enemy; the winner's pose then runs into the settlement.
    static void Win(BattleData battle)
    {
        foreach (BattleEntity enemy in Enemies(battle)) Kill(battle, battle.playerInfo, enemy);
        Engine.Run(5.5f);
    }

    // Ends the battle with the player at the given rank (2 or lower): the rest die first, then an enemy kills the
    // player; with more than one enemy left the revive is offered and "continue" declines it.
    static void LoseAt(BattleData battle, int rank)
    {
        // rank - 1 enemies are left alive, so the player dies with that many ahead: rank 3 keeps
        // two.
        foreach (BattleEntity enemy in Enemies(battle).Skip(rank - 1)) Kill(battle, Enemies(battle)[0], enemy);
        // the revive potion saves once
        while (battle.playerInfo.GetComponent<CurrentAttributeComponent>().IsAlive) Kill(battle, Enemies(battle)[0], battle.playerInfo);
        // A revive is offered only when more than one enemy is still alive.
        if (rank > 2)
        {
            Engine.Run(5.5f);
            GameRun.Input("click continueBtn");
        }
        Engine.Run(5.5f);
    }

    static BigInteger Gold(GameApp app, int rank)
    {
        MergeData merge = app.appData.mergeData;
        // The weapon two levels under the merge level, never below level 1.
        ItemConfig gun = app.configData.itemConfig[10000 + Mathf.Max(merge.MergeLevel - 2, 1)];
        // E.g. merge level 9 and a price of 10000: 10000 * 91 * 10 / 10000 = 910 for the winner,
        // 455 for the rest.
        return merge.GetCurrentPrice(gun.ID, gun.Gold) * (100 - merge.MergeLevel) * (rank == 1 ? 10 : 5) / 10000;
    }

    [Fact]
    public void WinningCreditsTheResultAndTheDoubledLootAndContinueReturnsToTheLobbySaved()
    {
        BattleData battle = LobbyBattle(out GameApp app);
        UserInfo user = app.appData.userInfo;
        int diamonds = user.diamonds;
        BigInteger coin = BigInteger.Parse(user.coin);
        CareerType career = battle.playerInfo.roleConfig.Career;
        int wins = app.appData.rankData.TodayWin[career];
        battle.playerInfo.drops.Add(ItemUtils.CreateItem(app, 888, 5));
        battle.playerInfo.drops.Add(ItemUtils.CreateItem(app, 4001, 1, 1, 1));
        battle.playerInfo.drops.Add(ItemUtils.CreateItem(app, 5104, 2));
        int items = app.appData.itemData.items.Count, fragments = app.appData.roleData.GetRoleInfoById(104).fragment;
        Assert.Null(Engine.FindForInput("BtnContinue"));

        Win(battle);

        string shown = GameRun.Input("show");
        Assert.Contains("BattleResultPlunderMediator", shown);
        Assert.Contains("TextNowAddExp: +36", shown);
        Assert.Equal(diamonds + 30, user.diamonds);
        // "At least", because weapon income can add coins during the battle.
        Assert.True(BigInteger.Parse(user.coin) >= coin + Gold(app, 1));
        Assert.Equal(BigNumUtils.ToString(Gold(app, 1), 2), Engine.FindForInput("RewardItem1/TextNum").GetComponent<UnityEngine.UI.Text>().text);
        Assert.Equal(1, user.DanStar);
        Assert.Equal(wins + 1, app.appData.rankData.TodayWin[career]);
        Assert.Equal(1, app.appData.taskData.taskInfos.First(t => t.config.Conditions[0] == TaskConditionType.Daily_Battle_Win).progress[0]);

        GameRun.Input("click BattleResultPlunder(Clone)/BtnDouble");
        GameRun.Input("click BtnGet");
        // The double and get bring the win's +30 diamonds up to +40.
        Assert.Equal(diamonds + 40, user.diamonds);
        Assert.Equal(items + 2, app.appData.itemData.items.Count);
        Assert.Equal(fragments + 2, app.appData.roleData.GetRoleInfoById(104).fragment);
        Engine.Run(5f);
        Assert.Equal(2, user.level);
        // 36 exp from level 1 crosses its 30, leaving 6 at level 2.
        Assert.Equal(6, user.exp);

        GameRun.Input("click BtnContinue");
        Engine.Run(2f);
        Assert.IsType<LobbyStage>(app.Stage);
        shown = GameRun.Input("show");
        Assert.Contains("diamondTxt: " + (diamonds + 40), shown);
        Assert.Contains("lvTxt: 2", shown);
        // The support box opens only after a loss.
        Assert.DoesNotContain("SupportBoxMediator", shown);

        GameApp next = GameRun.Start();
        Assert.Equal(diamonds + 40, next.appData.userInfo.diamonds);
        Assert.Equal(2, next.appData.userInfo.level);
        Assert.Equal(1, next.appData.userInfo.DanStar);
        Assert.Equal(items + 2, next.appData.itemData.items.Count);
        Assert.Equal(wins + 1, next.appData.rankData.TodayWin[career]);
    }

    [Fact]
    public void LosingGivesTheLowerRanksRewardsAndContinueOpensTheSupportBox()
    {
        BattleData battle = LobbyBattle(out GameApp app);
        UserInfo user = app.appData.userInfo;
        int diamonds = user.diamonds;

        LoseAt(battle, 2);

        Assert.Equal(2, battle.Ranking);
        // Rank 2 pays game config 28 in diamonds and config 31 in exp.
        Assert.Equal(diamonds + app.configData.gameConfig[28].Value, user.diamonds);
        Assert.Contains("TextNowAddExp: +" + app.configData.gameConfig[31].Value, GameRun.Input("show"));
        Assert.Equal(0, user.DanStar);
        GameRun.Input("click ConfirmBtn");
        GameRun.Input("click BtnContinue");
        Engine.Run(2f);

        Assert.IsType<LobbyStage>(app.Stage);
        Assert.Contains("SupportBoxMediator", GameRun.Input("show"));
    }

    // Ranks 1-3 read their config rows (diamonds 29/28/27, exp 32/31/30; the winner above, with the MVP's +20% exp),
    // lower ranks two per place above the last; coins are ten parts for the winner and five for the rest.
    [Theory]
    [InlineData(3, 15, 15)]
    [InlineData(6, 8, 8)]
    public void TheRewardsFollowTheRank(int rank, int diamonds, int exp)
    {
        BattleData battle = LobbyBattle(out GameApp app);
        int before = app.appData.userInfo.diamonds;

        LoseAt(battle, rank);

        Assert.Equal(rank, battle.Ranking);
        Assert.Equal(before + diamonds, app.appData.userInfo.diamonds);
        string shown = GameRun.Input("show");
        Assert.Contains("TextNowAddExp: +" + exp, shown);
        Assert.Equal(BigNumUtils.ToString(Gold(app, rank), 2), Engine.FindForInput("RewardItem1/TextNum").GetComponent<UnityEngine.UI.Text>().text);
    }

    // The exp counts up one a frame, levelling up past the level's Exp; Continue during the count adds the rest at once.
    [Fact]
    public void ExpCountsUpIntoTheNextLevelAndContinueAddsTheRest()
    {
        // At 29 exp, the win's 36 crosses level 1's 30.
        BattleData battle = LobbyBattle(out GameApp app, "user_info", user => user["exp"] = 29);

        Win(battle);
        GameRun.Input("click ConfirmBtn");
        Engine.Run(2.5f);
        // Exp counts up one a frame, so after 2.5 s the level has not yet changed.
        Assert.Equal(1, app.appData.userInfo.level);
        Engine.Run(0.3f);
        Assert.Equal(2, app.appData.userInfo.level);
        GameRun.Input("click BtnContinue");

        Assert.Equal(2, app.appData.userInfo.level);
        // 29 + 36 - 30 = 35 remain at level 2.
        Assert.Equal(29 + 36 - 30, app.appData.userInfo.exp);
        Assert.Equal(29 + 36 - 30, (int)GameRun.Saved("user_info")["exp"]);
    }

    // A win past the dan's last star rolls into the next dan (the dan-up panel shows, the top dan reached is kept);
    // the double button's ad adds one more star.
    [Fact]
    public void AWinOnTheLastStarRollsIntoTheNextDanAndTheDoubleAddsAStar()
    {
        // Star 3 is the last star of dan 1.
        BattleData battle = LobbyBattle(out GameApp app, "user_info", user => user["DanStar"] = 3);
        UserInfo user = app.appData.userInfo;

        Win(battle);
        Assert.Equal(2, user.Dan);
        Assert.Equal(1, user.DanStar);
        Assert.Equal(2, user.maxDan);
        GameRun.Input("click ConfirmBtn");
        Assert.Contains("DanChangeMediator", GameRun.Input("show"));
        Engine.Run(5f);
        Assert.DoesNotContain("DanChangeMediator", GameRun.Input("show"));

        GameRun.Input("click BattleResultView/BtnDouble");
        Assert.Equal(2, user.DanStar);
        Assert.Equal(2, (int)GameRun.Saved("user_info")["DanStar"]);
        // The double can be used once; its button goes away.
        Assert.Null(Engine.FindForInput("BattleResultView/BtnDouble"));
    }

    // Each battle adds the box exp; a full bar opens the box's reward in the popup and moves on to the next box.
    [Fact]
    public void AFullResultBoxBarOpensItsRewardThroughThePopup()
    {
        // With 20 exp already in the box, one battle fills the bar.
        BattleData battle = LobbyBattle(out GameApp app, "BattleResultBox", box => box["boxList"][0]["exp"] = 20);

        Win(battle);
        GameRun.Input("click ConfirmBtn");
        Engine.Run(6f);

        Assert.Contains("RewardMediator", GameRun.Input("show"));
        // The box index moves on to the next box.
        Assert.Equal(1, (int)GameRun.Saved("BattleResultBox")["index"]);
        var reward = (RewardData)app.Stage.GetBean<RewardSystem>().systemData;
        int diamonds = app.appData.userInfo.diamonds;
        int added = reward.rewardList.Where(r => app.configData.itemConfig[r.ItemId].Type == ItemType.Diamond).Sum(r => (int)r.Count);
        Engine.Run(1.5f);    // the chest opens before the claim buttons show
        GameRun.Input("click txtBtn");
        Assert.Equal(diamonds + added, app.appData.userInfo.diamonds);
        Assert.DoesNotContain("RewardMediator", GameRun.Input("show"));
    }

    [Fact]
    public void AFreshSavesFirstStartPlaysTheGuideBattleAndArrivesInTheLobby()
    {
        GameRun.FreshSave();
        // Runs 5 s into the guide battle that a fresh save starts with.
        GameApp app = GameRun.Start(5f);
        var battle = (BattleData)app.Stage.stageData;
        // The guide waits for a move and a skill before the battle goes on.
        GameRun.Input("drag Canvas 0 100");
        GameRun.Input("click Skill2/SkillBtns");

        Win(battle);
        GameRun.Input("click ConfirmBtn");
        Engine.Run(3f);
        GameRun.Input("click BtnContinue");
        Engine.Run(2f);

        Assert.IsType<LobbyStage>(app.Stage);
        Assert.Contains("LobbyMediator", GameRun.Input("show"));
        GameApp next = GameRun.Start();
        // The guide battle is marked done in the save, so the next start goes to the lobby.
        Assert.False(next.appData.guideData.isOpenGuideBattle);
        Assert.IsType<LobbyStage>(next.Stage);
    }
}
