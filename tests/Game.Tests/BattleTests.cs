/*
 * Drives whole battles through the GameRun and Engine harness. Each test starts the game (past the
 * guide, or on a fresh save), reaches the battle stage, then sends text commands such as click,
 * drag, key and show and checks entity components afterwards. The helpers share one pattern: a
 * component field is assigned and then commit is called, and Engine.Step or Engine.Run advances
 * frames so the game reacts. LobbyBattle removes enemy behaviour trees so positions stay where a
 * test puts them. Age moves battle.startTime back so clock-driven rules such as safe-zone steps
 * and air drops come due at once.
 */
using System.Linq;
using UnityEngine;
using Xunit;

// Start a battle, control, weapon choice, boxes and air drops, safe zone, revive: through the
// lobby's Start (or the first start's guide battle) as `player` starts it.
public class BattleTests
{
    // A save past the guide and the lobby's battle. The enemies stand (the GM's "AI off"), so a rule is seen without
    // their moves.
    static BattleData LobbyBattle(out GameApp app)
    {
        app = GameRun.StartPastGuide();
        BattleData battle = GameRun.LobbyBattle(app);
        // Every entity except battle.playerInfo loses its behavior tree, so the player is still
        // driven by input while the enemies stand still.
        foreach (BattleEntity enemy in battle.entityComponent.players.Where(e => e != battle.playerInfo)) enemy.behaviorTree = null;
        return battle;
    }

    static BattleData LobbyBattle() => LobbyBattle(out _);

    // The frames of the loading, until the battle stage runs.
    static BattleData UntilBattle(GameApp app)
    {
        // The loop stops as soon as the stage is a BattleStage, and the cap of 200 frames bounds a
        // load that never finishes; in that case the cast below gets whatever stageData the
        // current stage holds.
        for (int i = 0; i < 200 && !(app.Stage is BattleStage); i++) Engine.Step();
        return (BattleData)app.Stage.stageData;
    }

    static void Place(BaseEntity entity, Vector3 pos)
    {
        MoveComponent move = entity.GetComponent<MoveComponent>();
        // The position is written and then committed, the same set-then-commit order the tests use
        // for HP and weapon counts.
        move.pos = pos;
        move.commit();
    }

    // The player a step from the entity, facing it (one frame lets the view follow).
    static void NextTo(BattleData battle, BaseEntity entity)
    {
        MoveComponent player = battle.playerInfo.GetComponent<MoveComponent>();
        // The player stands 1.5 units along +z from the entity and faces -z, so the entity is
        // straight ahead: with the entity at (2, 0, 3) the player is placed at (2, 0, 4.5).
        Place(battle.playerInfo, entity.GetComponent<MoveComponent>().pos + new Vector3(0, 0, 1.5f));
        player.forward = new Vector3(0, 0, -1);
        player.commit();
        Engine.Step();
    }

    static CurrentAttributeComponent Hp(BaseEntity entity) => entity.GetComponent<CurrentAttributeComponent>();

    static BattleEntity AnEnemy(BattleData battle) => battle.entityComponent.players.First(e => e != battle.playerInfo);

    // The battle as if it had begun the given seconds earlier (the safe zone and the air drop follow the clock).
    static void Age(BattleData battle, float seconds) => battle.startTime = battle.startTime.AddSeconds(-seconds);

    [Fact]
    public void StartOpensTheWeaponTrialAndThePickedWeaponGoesIntoTheBattle()
    {
        GameApp app = GameRun.StartPastGuide();
        // Config entry 65 is set to 0 here, and the click on startGame then opens the weapon
        // trial. The hero-trial test below sets it to 100 and gets the role trial instead.
        app.configData.gameConfig[65].Value = 0;
        GameRun.Input("click startGame");
        string trial = GameRun.Input("show");
        Assert.Contains("WeaponTrialMediator", trial);

        GameRun.Input("click skillBtns0");
        BattleData battle = UntilBattle(app);
        Assert.Equal(GameState.Prepare, battle.state);
        Assert.NotNull(Engine.FindForInput("kaizhan"));
        // There is one player entity plus the number of others read from config entry 39.
        Assert.Equal(1 + app.configData.gameConfig[39].Value, battle.entityComponent.players.Count);
        Assert.Equal(battle.mapInfo.config.Box, battle.entityComponent.boxes.Count);
        // Each fighter's bodies, heads and weapons lists must each hold exactly one active object.
        Assert.All(Engine.SceneObjects().SelectMany(go => go.GetComponents<RoleItemMediator>()), fighter =>    // its own model only
            Assert.All(new[] { fighter.bodies, fighter.heads, fighter.weapons }, parts => Assert.Single(parts, p => p.gameObject.activeSelf)));
        WeaponInfo gun = battle.playerInfo.GetComponent<WeaponComponent>().CurrentWeapon;
        // Carriage returns are stripped so the match on the "\n" line end works whatever line
        // endings the dump uses.
        Assert.Contains("skillNames0: " + gun.itemInfo.config.Name + "\n", trial.Replace("\r", ""));
        string hud = GameRun.Input("show");
        Assert.Contains("Kill: 击杀: <color=#ffcd54>0</color>", hud);
        // The Remain count is the map's enemy count plus one for the player.
        Assert.Contains("Remain: 剩余: <color=#ffcd54>" + (battle.mapInfo.enemyCount + 1) + "</color>", hud);
        Assert.Contains("zidanCount: " + gun.Count + "/", hud);

        // After 3.5 s the Prepare state has turned into Fight and the kaizhan object is gone.
        Engine.Run(3.5f);
        Assert.Equal(GameState.Fight, battle.state);
        Assert.Null(Engine.FindForInput("kaizhan"));
    }

    [Fact]
    public void TheHeroTrialStartsTheBattleWithTheTrialHero()
    {
        GameApp app = GameRun.StartPastGuide();
        app.configData.gameConfig[65].Value = 100;
        // Every trial entry of ItemType 3 is removed before Start. With entry 65 at 100, the Start
        // click then opens the role trial, as the next assertion checks.
        foreach (int skin in app.configData.trialConfigs.Where(t => t.Value.ItemType == 3).Select(t => t.Key).ToList())
            app.configData.trialConfigs.Remove(skin);
        GameRun.Input("click startGame");
        Assert.Contains("RoleTrialMediator", GameRun.Input("show"));

        GameRun.Input("click BtnUse");

        BattleData battle = UntilBattle(app);
        // A nonzero trialHeroID shows that a trial hero was chosen, and the player's roleConfig
        // must carry that same ID.
        Assert.NotEqual(0, battle.battleLoadingData.trialHeroID);
        Assert.Equal(battle.battleLoadingData.trialHeroID, battle.playerInfo.roleConfig.ID);
    }

    [Fact]
    public void TheTrialWeaponIsFreeOnceThenAskedForByAd()
    {
        LobbyBattle();
        // After one lobby battle that went through the weapon trial, the free trial count saved in
        // PlayerPrefs reads 0. A restart followed by Start then shows the ad icon instead of a
        // free pick.
        Assert.Equal(0, PlayerPrefs.GetInt(WeaponTrialMediator.FREE_TRIAL_COUNT));

        GameApp app = GameRun.Start();
        app.configData.gameConfig[65].Value = 0;
        GameRun.Input("click startGame");

        Assert.NotNull(Engine.FindForInput("AdIcons0"));
    }

    [Fact]
    public void TheJoystickMovesThePlayerAndTheAttackButtonFiresTheGun()
    {
        BattleData battle = LobbyBattle();
        MoveComponent move = battle.playerInfo.GetComponent<MoveComponent>();
        Vector3 start = move.pos;

        GameRun.Input("drag Canvas 0 100");

        // A drag of 100 up moves the player between 3 and 6 units along +z, with x unchanged to 2
        // decimal places.
        Assert.InRange(move.pos.z - start.z, 3f, 6f);
        Assert.Equal(start.x, move.pos.x, 2);
        WeaponInfo gun = battle.playerInfo.GetComponent<WeaponComponent>().CurrentWeapon;
        int ammo = gun.Count;
        GameRun.Input("down BtnAttack");
        GameRun.Input("up BtnAttack");
        // The player's bullet exists as soon as the button is released, but the one-round ammo
        // drop is only checked after half a second.
        Assert.Contains(battle.bulletComponent.bullets, b => b.source == battle.playerInfo);
        Engine.Run(0.5f);
        Assert.Equal(ammo - 1, gun.Count);
    }

    // A press while the weapon cools down fires nothing; once cooled, the next press fires.
    [Fact]
    public void AShotWaitsForTheWeaponsCooldown()
    {
        BattleData battle = LobbyBattle(out GameApp app);
        // Weapon 10010 is given, and its CD is asserted above 0.5 s, so a second press within 0.5
        // s falls inside the cooldown.
        new AddWeaponCmd(app).Send(battle.playerInfo, 10010);
        WeaponInfo gun = battle.playerInfo.GetComponent<WeaponComponent>().CurrentWeapon;
        int ammo = gun.Count;

        // A key command with no key name answers with an error text instead of pressing anything.
        Assert.Contains("key name missing", GameRun.Input("key"));
        GameRun.Input("key Space");
        Engine.Run(0.5f);
        Assert.Equal(ammo - 1, gun.Count);
        Assert.True(gun.CD > 0.5f);
        GameRun.Input("key Space");
        Engine.Run(0.5f);
        Assert.Equal(ammo - 1, gun.Count);

        // Running for gun.CD more seconds lets the whole cooldown pass before the third press.
        Engine.Run(gun.CD);
        GameRun.Input("key Space");
        Engine.Run(0.5f);
        Assert.Equal(ammo - 2, gun.Count);
    }

    [Fact]
    public void ASkillSlotSwingsItsKnifeAtTheBoxInFront()
    {
        BattleData battle = LobbyBattle();
        WeaponComponent weapons = battle.playerInfo.GetComponent<WeaponComponent>();
        // At the start of the battle, slot 1 holds a knife.
        Assert.Equal(WeaponType.Knife, weapons.slots[1].weaponInfo.itemInfo.config.WeaponType);
        BoxEntity box = battle.entityComponent.boxes[0];
        NextTo(battle, box);
        float hp = Hp(box).hp;

        // The Skill2 button swings the knife in slot 1, and its CD is already positive right after
        // the click.
        GameRun.Input("click Skill2/SkillBtns");
        Assert.True(weapons.slots[1].weaponInfo.CD > 0);
        Engine.Run(0.5f);

        Assert.True(Hp(box).hp < hp);
    }

    [Fact]
    public void AnEmptyGunGivesWayToTheKnife()
    {
        BattleData battle = LobbyBattle();
        WeaponComponent weapons = battle.playerInfo.GetComponent<WeaponComponent>();
        // With one round left, a single shot empties the gun. After that the current weapon is a
        // knife while slots 4 and 1 both read null, and the ammo line leaves the HUD.
        weapons.CurrentWeapon.Count = 1;
        weapons.CurrentWeapon.commit();

        GameRun.Input("down BtnAttack");
        GameRun.Input("up BtnAttack");
        Engine.Run(0.5f);

        Assert.Equal(WeaponType.Knife, weapons.CurrentWeapon.itemInfo.config.WeaponType);
        Assert.Null(weapons.slots[4].weaponInfo);
        Assert.Null(weapons.slots[1].weaponInfo);
        Assert.DoesNotContain("zidanCount", GameRun.Input("show"));
    }

    [Fact]
    public void AKillOpensTheThreeChoicesAndAPickGoesIntoItsSlot()
    {
        BattleData battle = LobbyBattle();
        BattleEntity enemy = AnEnemy(battle);
        Hp(enemy).hp = 1;
        Hp(enemy).commit();
        NextTo(battle, enemy);

        // a swing may be dodged: swing again once the knife is ready
        for (int i = 0; i < 10 && !Hp(enemy).IsDead; i++)
        {
            // Each try presses Alpha2 and waits 0.7 s, so at most 10 swings over 7 s are made
            // before the death assertion.
            GameRun.Input("key Alpha2");
            Engine.Run(0.7f);
        }

        Assert.True(Hp(enemy).IsDead);
        // A kill raises SkillCount to 1, and picking a choice brings it back to 0.
        Assert.Equal(1, Hp(battle.playerInfo).SkillCount);
        string shown = GameRun.Input("show");
        // Exactly three lines of the show dump start with "ChoiceName: ", one per choice.
        Assert.Equal(3, shown.Split('\n').Count(l => l.StartsWith("ChoiceName: ")));
        // The name is read before the click because the choice panel is gone afterwards, as the
        // last assertion checks.
        string picked = Engine.FindForInput("Choice1/ChoiceName").GetComponent<UnityEngine.UI.Text>().text;
        GameRun.Input("click Choice1");
        WeaponComponent weapons = battle.playerInfo.GetComponent<WeaponComponent>();
        Assert.Equal(picked, weapons.slots[4].weaponInfo.itemInfo.config.Name);
        Assert.Equal(0, Hp(battle.playerInfo).SkillCount);
        Assert.Null(Engine.FindForInput("Choice1"));
    }

    // Slots: a gun goes to 4 (the knife to 1 beside it), a bomb to 2; the same gun again adds its ammo up to the limit.
    [Fact]
    public void AnAddedWeaponTakesItsSlotAndTheSameOneAddsAmmoUpToItsLimit()
    {
        BattleData battle = LobbyBattle(out GameApp app);
        WeaponComponent weapons = battle.playerInfo.GetComponent<WeaponComponent>();
        // The pistol's config supplies the InitBullet and LimitBullet values that the added weapon
        // is compared against.
        ItemConfig pistol = app.configData.itemConfig[11001];

        new AddWeaponCmd(app).Send(battle.playerInfo, 11001);
        Assert.Equal(11001, weapons.slots[4].weaponInfo.itemInfo.config.ID);
        Assert.Equal(pistol.InitBullet, weapons.slots[4].weaponInfo.Count);
        Assert.Equal(WeaponType.Knife, weapons.slots[1].weaponInfo.itemInfo.config.WeaponType);
        // The second and third adds of the same ID add ammo to the weapon in slot 4. The test
        // expects the total to stop at LimitBullet, so it relies on three times InitBullet
        // reaching that limit.
        new AddWeaponCmd(app).Send(battle.playerInfo, 11001);
        new AddWeaponCmd(app).Send(battle.playerInfo, 11001);
        Assert.Equal(pistol.LimitBullet, weapons.slots[4].weaponInfo.Count);

        // Weapon 11002 goes into slot 2, and the current weapon stays 11001, so adding a weapon
        // does not switch to it.
        new AddWeaponCmd(app).Send(battle.playerInfo, 11002);
        Assert.Equal(11002, weapons.slots[2].weaponInfo.itemInfo.config.ID);
        Assert.Equal(11001, weapons.CurrentWeapon.itemInfo.config.ID);
    }

    [Fact]
    public void AnOpenedBoxDropsLootSinksAndTheAirDropRefillsIt()
    {
        BattleData battle = LobbyBattle(out GameApp app);
        BoxEntity box = battle.entityComponent.boxes[0];
        // The box is given item config 1300 and 1 HP, so the single Alpha2 swing below opens it.
        box.config = app.configData.itemConfig[1300];
        Hp(box).hp = 1;
        Hp(box).commit();
        NextTo(battle, box);

        GameRun.Input("key Alpha2");
        Engine.Run(0.5f);

        Assert.True(Hp(box).IsDead);
        Assert.NotEmpty(battle.playerInfo.drops);
        Assert.Equal(1, Hp(battle.playerInfo).SkillCount);
        // Once the box is open its collider is off, and after 4 s the box has sunk below y = -1.
        Collider collider = Engine.FindForInput("box0").GetComponent<BoxCollider>();
        Assert.False(collider.enabled);
        Engine.Run(4f);
        Assert.True(box.GetComponent<MoveComponent>().pos.y < -1f);

        // Aging the battle by the first air-drop time makes the drop due. Five seconds later
        // airDropWaitTime is positive and the box is still dead; eight seconds after that the box
        // has full HP again, its collider is on and it stands at y ≥ 0.
        Age(battle, battle.mapInfo.config.AirDropTimes[0]);
        Engine.Run(5f);
        Assert.True(battle.mapInfo.airDropWaitTime > 0);
        Assert.True(Hp(box).IsDead);
        Engine.Run(8f);
        Assert.Equal(box.GetComponent<AttributeComponent>().maxHpValue, Hp(box).hp);
        Assert.True(collider.enabled);
        Assert.True(box.GetComponent<MoveComponent>().pos.y >= 0f);
    }

    [Fact]
    public void TheSafeZoneCountsDownShrinksAndHurtsOutside()
    {
        BattleData battle = LobbyBattle();
        SafeAreaEntity zone = battle.entityComponent.safeAreaEntity;
        // The player stands 5 units outside the circle along +x from its centre.
        Place(battle.playerInfo, zone.GetComponent<MoveComponent>().pos + new Vector3(zone.radius + 5, 0, 0));
        float hp = Hp(battle.playerInfo).hp;
        Assert.Equal(battle.mapInfo.config.Radius, zone.radius);

        // One second after the first time step the countdown text shows, but the radius and the
        // player's HP are unchanged, so shrinking and damage have not started yet.
        Age(battle, battle.mapInfo.config.TimeSteps[0]);
        Engine.Run(1f);
        Assert.Contains("缩圈倒计时", GameRun.Input("show"));
        Assert.Equal(battle.mapInfo.config.Radius, zone.radius);
        Assert.Equal(hp, Hp(battle.playerInfo).hp);

        Engine.Run(14f);
        // After 15 s in all, the radius has shrunk by between 4.5 and 5.5 times Speeds[0]. With
        // Radius 50 and Speeds[0] 2, for example, the radius must lie between 39 and 41.
        Assert.InRange(zone.radius, battle.mapInfo.config.Radius - 5.5f * battle.mapInfo.config.Speeds[0], battle.mapInfo.config.Radius - 4.5f * battle.mapInfo.config.Speeds[0]);
        Assert.True(Hp(battle.playerInfo).hp < hp);
        BattleEntity inside = AnEnemy(battle);
        // The first enemy is expected to be inside the circle, so it keeps full HP while the
        // player outside loses HP.
        Assert.Equal(inside.GetComponent<AttributeComponent>().maxHpValue, Hp(inside).hp);
    }

    // The circle shrinks by its speed for its duration, then holds until the next step.
    [Fact]
    public void TheSafeZoneStopsShrinkingAfterItsDuration()
    {
        BattleData battle = LobbyBattle();
        SafeAreaEntity zone = battle.entityComponent.safeAreaEntity;
        MapConfig map = battle.mapInfo.config;

        Age(battle, map.TimeSteps[0]);
        // The wait adds 10 s before shrinking, the step's duration and a 3 s margin, so the shrink
        // is over before the radius is read.
        Engine.Run(10f + map.Durations[0] + 3f);

        // With precision 0 the radius only has to match Radius minus Durations[0] times Speeds[0]
        // after rounding.
        Assert.Equal(map.Radius - map.Durations[0] * map.Speeds[0], zone.radius, 0);
        float held = zone.radius;
        Engine.Run(3f);
        Assert.Equal(held, zone.radius);
    }

    // Killed outside the circle (the revive potion saves once, then the zone wins): the revive is offered.
    static BattleData Killed()
    {
        BattleData battle = LobbyBattle();
        SafeAreaEntity zone = battle.entityComponent.safeAreaEntity;
        Place(battle.playerInfo, zone.GetComponent<MoveComponent>().pos + new Vector3(zone.radius + 5, 0, 0));
        Age(battle, battle.mapInfo.config.TimeSteps[0]);
        // At 10.5 s past the first step the zone is shrinking, and the player outside is taking
        // damage from it.
        Engine.Run(10.5f);
        // With HP at 1, the frame loop below runs until the zone kills the player, with a cap of
        // 300 frames.
        Hp(battle.playerInfo).hp = 1;
        Hp(battle.playerInfo).commit();
        for (int i = 0; i < 300 && !Hp(battle.playerInfo).IsDead; i++) Engine.Step();
        // The player is moved to the zone centre before any revive, so a player revived with full
        // HP stands inside the circle.
        Place(battle.playerInfo, zone.GetComponent<MoveComponent>().pos);
        Engine.Step();
        return battle;
    }

    [Fact]
    public void DeathOffersTheReviveAndTheAdRevivesWithFullHp()
    {
        BattleData battle = Killed();
        string shown = GameRun.Input("show");
        Assert.Contains("ReviveMediator", shown);
        // Once the death frames have passed, the revive countdown reads 9.
        Assert.Contains("countDown: 9", shown);
        Assert.Contains("wudiTip: 复活后", shown);

        GameRun.Input("click reviveBtn");

        CurrentAttributeComponent hp = Hp(battle.playerInfo);
        Assert.False(hp.IsDead);
        Assert.Equal(battle.playerInfo.GetComponent<AttributeComponent>().maxHpValue, hp.hp);
        // The ad revive counts once in ReviveTimes, and the battle goes back to Fight.
        Assert.Equal(1, battle.ReviveTimes);
        Assert.Equal(GameState.Fight, battle.state);
        Assert.DoesNotContain("ReviveMediator", GameRun.Input("show"));
    }

    // The revive counts down from 10; "continue" shows at 5; at 0 the battle ends in the settlement.
    [Fact]
    public void TheReviveTimesOutIntoTheSettlement()
    {
        BattleData battle = Killed();
        // The continue button is absent at first, appears after 5 s, and the settlement only
        // follows at the end of the ten-second countdown.
        Assert.Null(Engine.FindForInput("continueBtn"));
        Engine.Run(5f);
        Assert.NotNull(Engine.FindForInput("continueBtn"));
        Assert.False(battle.ShowSettlement);

        Engine.Run(5f);

        Assert.True(battle.ShowSettlement);
        Assert.Equal(GameState.Settlement, battle.state);
        Assert.DoesNotContain("ReviveMediator", GameRun.Input("show"));
    }

    [Fact]
    public void AFreshSavesGuideBattleIsPlayedTheSameWay()
    {
        GameRun.FreshSave();
        // Start(5f) runs 5 s after loading, so the guide battle is already in Fight when it is
        // read.
        GameApp app = GameRun.Start(5f);
        var battle = (BattleData)app.Stage.stageData;
        Assert.Equal(GameState.Fight, battle.state);
        MoveComponent move = battle.playerInfo.GetComponent<MoveComponent>();
        Vector3 start = move.pos;

        GameRun.Input("drag Canvas 100 0");
        // A drag of 100 to the right moves the player between 3 and 6 units along +x.
        Assert.InRange(move.pos.x - start.x, 3f, 6f);
        WeaponInfo gun = battle.playerInfo.GetComponent<WeaponComponent>().CurrentWeapon;
        int ammo = gun.Count;
        GameRun.Input("down BtnAttack");
        GameRun.Input("up BtnAttack");
        Engine.Run(0.5f);
        Assert.Equal(ammo - 1, gun.Count);
    }
}
