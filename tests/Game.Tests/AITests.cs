/*
 * Checks enemy AI in two ways: by running lobby battles through GameRun and Engine and asserting
 * on positions, kills, hp and weapons, and by driving behaviour-tree nodes directly with small
 * logging leaves and flag preconditions. Battle tests start from GameRun.StartPastGuide and
 * LobbyBattle. Then StoppedEnemy switches every enemy's tree off and returns the working data of a
 * live enemy with its timers, flags and skill count cleared. Each condition test then sets battle
 * state, hp, weapons or positions, calls IsTrue on a new condition object, and uses Engine.Run or
 * Engine.Step to advance the game between setup and check. Tree tests compare the order of enter,
 * execute and exit calls recorded by Step leaves.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

// Enemy AI: the behaviour trees of the lobby battle's enemies, the tree library's rules and the conditions.
public class AITests
{
    // A lobby battle as `player` starts it.
    static BattleData LobbyBattle()
    {
        GameApp app = GameRun.StartPastGuide();
        BattleData battle = GameRun.LobbyBattle(app);
        // Failing here gives a clear stage error instead of a later null reference when a test
        // reads the battle.
        Assert.IsType<BattleStage>(app.Stage);
        return battle;
    }

    /// <summary>
    /// Enemies are told apart from other fighters only by a non-null aIConfig, and ToList takes a
    /// snapshot, so fighters that die later stay in the list.
    /// </summary>
    static List<BattleEntity> Enemies(BattleData battle) => battle.entityComponent.players.Where(p => p.aIConfig != null).ToList();

    [Fact]
    public void EnemiesMoveAndKillEachOtherWhileThePlayerIsIdle()
    {
        BattleData battle = LobbyBattle();
        List<BattleEntity> enemies = Enemies(battle);
        Assert.All(enemies, e => Assert.NotNull(e.behaviorTree));
        // pairs of enemies 3 m apart around the safe area, one of each pair standing still at its last hit point
        Vector3 centre = battle.entityComponent.safeAreaEntity.GetComponent<MoveComponent>().pos;
        // Each pair sits on a 20 m circle around the safe area's centre, and i steps by 2, so
        // pairs are 80 degrees apart: i = 0 at centre + (0, 0, 20), i = 2 at 80 degrees. The i + 1
        // < Count test leaves an odd last enemy where it was.
        for (int i = 0; i + 1 < enemies.Count; i += 2)
        {
            Vector3 at = centre + Quaternion.AngleAxis(i * 40f, Vector3.up) * new Vector3(0f, 0f, 20f);
            enemies[i].GetComponent<MoveComponent>().pos = at;
            enemies[i + 1].GetComponent<MoveComponent>().pos = at + new Vector3(3f, 0f, 0f);
            // One hp and no tree make the second of each pair a standing target that cannot act,
            // so its partner 3 m away can kill it within the wait.
            enemies[i + 1].GetComponent<CurrentAttributeComponent>().hp = 1f;
            enemies[i + 1].behaviorTree = null;
        }
        // Vector3 is a struct, so the dictionary keeps copies of the start positions for the later
        // comparison.
        var start = enemies.ToDictionary(e => e, e => e.GetComponent<MoveComponent>().pos);

        // The player only waits, so every move and kill during this time comes from enemy trees.
        GameRun.Input("wait 10");

        // Assert.NotEqual goes through IEquatable<Vector3>.Equals, which compares components
        // exactly rather than with the tolerant ==, so any movement passes. Enemies whose tree was
        // cleared are skipped.
        Assert.All(enemies.Where(e => e.behaviorTree != null), e => Assert.NotEqual(start[e], e.GetComponent<MoveComponent>().pos));
        Assert.Equal(0, battle.playerInfo.GetComponent<CurrentAttributeComponent>().killCount);
        // First throws when no enemy has a kill, and that exception fails the test.
        BattleEntity killer = enemies.First(e => e.GetComponent<CurrentAttributeComponent>().killCount > 0);
        Assert.Equal(0, killer.GetComponent<CurrentAttributeComponent>().SkillCount);
    }

    // ---- the tree library ----

    class Flag : BTPrecondition
    {
        public bool on;
        public override bool IsTrue(BTWorkData wData) => on;
    }

    // Records its calls; completes on its `steps`th execute (0: never).
    class Step : BTActionLeaf
    {
        readonly List<string> log;
        readonly int steps;
        int executes;

        public Step(string name, List<string> log, int steps = 0) : base(name)
        {
            this.log = log;
            this.steps = steps;
        }

        /// <summary>
        /// The counter restarts on every enter, so a leaf entered again counts its executes from
        /// one.
        /// </summary>
        protected override void onEnter(BTWorkData wData) { log.Add(name + " enter"); executes = 0; }

        protected override int onExecute(BTWorkData wData)
        {
            log.Add(name + " execute");
            // The pre-increment compares the new count: with steps 2, the first execute returns
            // Executing and the second returns Completed. With steps 0 the count never matches, so
            // the leaf never completes.
            return ++executes == steps ? BTRunningStatus.Completed : BTRunningStatus.Executing;
        }

        /// <summary>
        /// The expected logs below show status 1 after a leaf completes and 2 when a higher row
        /// cuts it off.
        /// </summary>
        protected override void onExit(BTWorkData wData, int runningStatus) => log.Add(name + " exit " + runningStatus);
    }

    // One frame as BattleEntity.frameUpdate ticks the tree.
    static void Tick(BTAction tree, BTWorkData wData)
    {
        // When Evaluate is false, no leaf executes this frame; the tree gets Transition instead.
        if (tree.Evaluate(wData)) tree.Update(wData);
        else tree.Transition(wData);
    }

    [Fact]
    public void AHigherRowPreEmptsTheRunningLeafAndTheLowerOneStartsAfresh()
    {
        var log = new List<string>();
        var alarm = new Flag();
        BTAction root = new BTPrioritizedSelector("root")
            .AddChild(new BTActionSequence("high").SetPrecondition(alarm).AddChild(new Step("high", log)))
            .AddChild(new BTActionSequence("low").AddChild(new Step("low", log)));
        var wData = new BTWorkData();

        // Two ticks with the alarm off run the low row: it is entered once and executed twice.
        Tick(root, wData);
        Tick(root, wData);
        alarm.on = true;
        Tick(root, wData);
        alarm.on = false;
        Tick(root, wData);

        // Tick 3: the alarm lets the high row win, so low exits with 2 and high enters and
        // executes. Tick 4: the alarm is off, so high exits with 2 and low enters afresh instead
        // of resuming.
        Assert.Equal(new[] { "low enter", "low execute", "low execute", "low exit 2", "high enter", "high execute",
            "high exit 2", "low enter", "low execute" }, log);
    }

    [Fact]
    public void ASequenceRunsItsLeavesInTurnAndStartsOverWhenDone()
    {
        var log = new List<string>();
        // Leaf a completes on its first execute, and leaf b completes on its second.
        BTAction sequence = new BTActionSequence("seq").AddChild(new Step("a", log, 1)).AddChild(new Step("b", log, 2));
        var wData = new BTWorkData();

        var statuses = new List<int>();
        for (int i = 0; i < 4; i++)
        {
            Assert.True(sequence.Evaluate(wData));
            statuses.Add(sequence.Update(wData));
        }

        // Trace: update 1 runs a to completion and returns Executing. Update 2 enters b and
        // executes it once. Update 3 completes b, which ends the sequence with Completed. Update 4
        // starts again at a. A completed leaf does not start the next leaf in the same update.
        Assert.Equal(new[] { BTRunningStatus.Executing, BTRunningStatus.Executing, BTRunningStatus.Completed, BTRunningStatus.Executing }, statuses);
        Assert.Equal(new[] { "a enter", "a execute", "a exit 1", "b enter", "b execute", "b execute", "b exit 1",
            "a enter", "a execute", "a exit 1" }, log);
    }

    [Fact]
    public void ALeafLeftBeforeItRanIsNotExitedAndEachWorkDataKeepsItsOwnRun()
    {
        var log = new List<string>();
        BTAction leaf = new Step("leaf", log, 2);
        var first = new BTWorkData();
        var second = new BTWorkData();

        // The leaf has never run for first, so Transition is expected to log nothing: there is no
        // exit without an enter.
        leaf.Transition(first);
        leaf.Update(first);
        leaf.Update(second);
        leaf.Update(first);

        // Each work data gets its own enter. The executes counter lives in the Step itself, so
        // second's enter resets it to 0 and then 1, and first's next execute brings it to 2, which
        // equals steps, so the leaf completes with exit 1.
        Assert.Equal(new[] { "leaf enter", "leaf execute", "leaf enter", "leaf execute", "leaf execute", "leaf exit 1" }, log);
    }

    [Fact]
    public void PreconditionsCombine()
    {
        var yes = new Flag { on = true };
        var no = new Flag();
        var wData = new BTWorkData();

        // AND needs every child true and OR needs any child true. NOT inverts its single child,
        // and None is true with no children.
        Assert.True(new BTPreconditionAND().AddChild(yes).AddChild(yes).IsTrue(wData));
        Assert.False(new BTPreconditionAND().AddChild(yes).AddChild(no).IsTrue(wData));
        Assert.True(new BTPreconditionOR().AddChild(no).AddChild(yes).IsTrue(wData));
        Assert.False(new BTPreconditionOR().AddChild(no).AddChild(no).IsTrue(wData));
        Assert.True(new BTPreconditionNOT().AddChild(no).IsTrue(wData));
        Assert.False(new BTPreconditionNOT().AddChild(yes).IsTrue(wData));
        Assert.True(new BTPreconditionNone().IsTrue(wData));
    }

    // ---- the conditions, on an enemy of a lobby battle whose trees are stopped ----

    static AIEntityWorkingData StoppedEnemy(BattleData battle)
    {
        foreach (BattleEntity e in Enemies(battle))
        {
            // Clearing the tree and the move flag of every enemy stops enemy actions, so the
            // one-second run only advances the rest of the game.
            e.behaviorTree = null;
            e.GetComponent<RoleStatusComponent>().isMove = 0;
        }
        Engine.Run(1f);
        // The filter on IsAlive matters because some enemies may be dead after the run. The
        // snapshot from Enemies is taken again here.
        AIEntityWorkingData wd = Enemies(battle).First(e => e.GetComponent<CurrentAttributeComponent>().IsAlive).workingData;
        // These fields are reset because the state conditions read them; the first asserts of the
        // state test expect all of them false.
        wd.isAttacking = false;
        wd.isChaseBox = false;
        wd.waitTime = 0f;
        wd.player.GetComponent<CurrentAttributeComponent>().SkillCount = 0;
        return wd;
    }

    // The fighter's slots emptied but for its knife.
    static void KnifeOnly(WeaponComponent weapons)
    {
        weapons.slots[0].weaponInfo = null;
        weapons.slots[2].weaponInfo = null;
        weapons.slots[4].weaponInfo = null;
        // ChangeWeapon is called after the slots are cleared. The weapon test then expects the
        // current weapon to be usable while CON_Has_Weapon is false.
        weapons.ChangeWeapon();
    }

    // Every fighter that far from the centre on x, every box that far on z.
    static void Scatter(BattleData battle, Vector3 centre, float distance)
    {
        // This loop moves the enemy under test too, so callers put it back afterwards. Fighters
        // sit on the x axis and boxes on the z axis, so each fighter is distance × √2 from each
        // box: with 100 that is about 141 m.
        foreach (BattleEntity p in battle.entityComponent.players)
            p.GetComponent<MoveComponent>().pos = centre + new Vector3(distance, 0f, 0f);
        foreach (BoxEntity b in battle.entityComponent.boxes)
            b.GetComponent<MoveComponent>().pos = centre + new Vector3(0f, 0f, distance);
    }

    [Fact]
    public void StateConditionsFollowTheBattleAndTheWorkingData()
    {
        BattleData battle = LobbyBattle();
        AIEntityWorkingData wd = StoppedEnemy(battle);
        CurrentAttributeComponent current = wd.player.GetComponent<CurrentAttributeComponent>();
        float maxHp = wd.player.GetComponent<AttributeComponent>().maxHpValue;
        // Full hp keeps CON_HpEscape false for the first round of checks.
        current.hp = maxHp;

        Assert.False(new CON_GameOver().IsTrue(wd));
        Assert.False(new CON_Death().IsTrue(wd));
        Assert.False(new CON_HasSkillCount().IsTrue(wd));
        Assert.False(new CON_Wait().IsTrue(wd));
        Assert.False(new CON_IsAttacking().IsTrue(wd));
        Assert.False(new CON_HpEscape().IsTrue(wd));
        Assert.False(new CON_ForceBattle().IsTrue(wd));
        // A search cooldown of 0.5 is expected to make CON_SearchCD false, and 0 at the next step
        // makes it true.
        wd.SearchCd = 0.5f;
        Assert.False(new CON_SearchCD().IsTrue(wd));
        Assert.False(new CON_IsChaseBox().IsTrue(wd));

        battle.state = GameState.GameOver;
        // The hp is set exactly to the escape threshold: with max 200 and EscapeHp 30 it is 60,
        // and CON_HpEscape must already be true there. The enemy count is also set exactly to
        // MustFightCount for CON_ForceBattle.
        current.hp = maxHp * wd.player.aIConfig.EscapeHp / 100f;
        current.SkillCount = 1;
        wd.waitTime = 1f;
        wd.isAttacking = true;
        wd.SearchCd = 0f;
        battle.mapInfo.enemyCount = wd.player.aIConfig.MustFightCount;

        Assert.True(new CON_GameOver().IsTrue(wd));
        Assert.True(new CON_HasSkillCount().IsTrue(wd));
        Assert.True(new CON_Wait().IsTrue(wd));
        Assert.True(new CON_IsAttacking().IsTrue(wd));
        Assert.True(new CON_HpEscape().IsTrue(wd));
        Assert.True(new CON_ForceBattle().IsTrue(wd));
        Assert.True(new CON_SearchCD().IsTrue(wd));
        wd.isChaseBox = true;
        Assert.True(new CON_IsChaseBox().IsTrue(wd));
        // Chasing a box turns CON_SearchCD false again, even though the cooldown is still 0.
        Assert.False(new CON_SearchCD().IsTrue(wd));
        current.hp = 0;
        Assert.True(new CON_Death().IsTrue(wd));
    }

    [Fact]
    public void WeaponConditionsFollowTheSlotsAmmoAndCooldown()
    {
        BattleData battle = LobbyBattle();
        AIEntityWorkingData wd = StoppedEnemy(battle);
        WeaponComponent weapons = wd.player.GetComponent<WeaponComponent>();
        KnifeOnly(weapons);
        CurrentAttributeComponent current = wd.player.GetComponent<CurrentAttributeComponent>();
        // The hp is just over half of max, for example 51 of 100. At this value the cure condition
        // is expected to pass, and at full hp to fail.
        current.hp = 1f + wd.player.GetComponent<AttributeComponent>().maxHpValue / 2;
        WeaponInfo gun = weapons.GetWeaponByType(WeaponType.Pistol);
        WeaponInfo grenade = weapons.GetWeaponByType(WeaponType.Grenade);
        // Zero cooldown on every weapon info, including those added later, keeps cooldown out of
        // the checks until gun.CD is set.
        weapons.weaponInfos.ForEach(w => w.CD = 0f);

        // knife only
        Assert.False(new CON_Has_Weapon().IsTrue(wd));
        Assert.True(new CON_CurrentWeapon_CanUse().IsTrue(wd));
        Assert.False(new CON_Weapon_Cure_CanUse().IsTrue(wd));
        Assert.False(new CON_Bomb_CanUse().IsTrue(wd));
        Assert.False(new CON_FanGun_CanUse().IsTrue(wd));

        weapons.AddWeapon(gun);
        weapons.ChangeWeapon();
        weapons.AddWeapon(weapons.GetWeaponByType(WeaponType.Roll));
        Assert.True(new CON_Has_Weapon().IsTrue(wd));
        Assert.True(new CON_FanGun_CanUse().IsTrue(wd));
        weapons.AddWeapon(grenade);
        Assert.True(new CON_Bomb_CanUse().IsTrue(wd));
        weapons.AddWeapon(weapons.GetWeaponByType(WeaponType.MediPack));
        Assert.True(new CON_Weapon_Cure_CanUse().IsTrue(wd));
        current.hp = wd.player.GetComponent<AttributeComponent>().maxHpValue;
        Assert.False(new CON_Weapon_Cure_CanUse().IsTrue(wd));

        // A cooldown above zero or a count of zero each makes the current weapon unusable on its
        // own.
        gun.CD = 1f;
        Assert.False(new CON_CurrentWeapon_CanUse().IsTrue(wd));
        gun.CD = 0f;
        gun.Count = 0;
        Assert.False(new CON_CurrentWeapon_CanUse().IsTrue(wd));

        wd.CurrentAttackWeapon = grenade;
        Assert.True(new CON_CurrentAttackWeapon_IsBomb().IsTrue(wd));
        Assert.False(new CON_CurrentAttackWeapon_IsFanGun().IsTrue(wd));
        Assert.False(new CON_CurrentAttackWeapon_IsCurrentWeapon().IsTrue(wd));
        // The roll added above is expected in slot 0, which KnifeOnly emptied, because IsFanGun
        // must pass for that slot's weapon.
        wd.CurrentAttackWeapon = weapons.slots[0].weaponInfo;
        Assert.True(new CON_CurrentAttackWeapon_IsFanGun().IsTrue(wd));
        wd.CurrentAttackWeapon = gun;
        Assert.True(new CON_CurrentAttackWeapon_IsCurrentWeapon().IsTrue(wd));
        Assert.False(new CON_CurrentAttackWeapon_IsBomb().IsTrue(wd));
    }

    // The enemy at the safe area's centre with a pistol, a grenade and a roll; one other fighter and one box at a
    // distance: each condition is true only within its weapon's search range (escape range) and inside the safe area.
    [Fact]
    public void NearbyConditionsNeedTheOtherInRangeAndInsideTheSafeArea()
    {
        BattleData battle = LobbyBattle();
        AIEntityWorkingData wd = StoppedEnemy(battle);
        WeaponComponent weapons = wd.player.GetComponent<WeaponComponent>();
        weapons.AddWeapon(weapons.GetWeaponByType(WeaponType.Pistol));
        weapons.ChangeWeapon();
        weapons.AddWeapon(weapons.GetWeaponByType(WeaponType.Grenade));
        weapons.AddWeapon(weapons.GetWeaponByType(WeaponType.Roll));
        SafeAreaEntity safeArea = battle.entityComponent.safeAreaEntity;
        Vector3 centre = safeArea.GetComponent<MoveComponent>().pos;
        BattleEntity other = battle.entityComponent.players.First(p => p != wd.player);
        BoxEntity box = battle.entityComponent.boxes.First(b => b.GetComponent<CurrentAttributeComponent>().IsAlive);
        // Every fighter and box goes 100 m away first, so only other and box can be near. The
        // enemy then returns to the centre.
        Scatter(battle, centre, 100f);
        wd.player.GetComponent<MoveComponent>().pos = centre;

        // distance, safe radius: in escape range (8), pistol range (12), grenade range (10), roll range (6)
        foreach (var (distance, radius, escape, pistol, bomb, roll) in new[] {
                     (5f, 40f, true, true, true, true), (9f, 40f, false, true, true, false),
                     (11f, 40f, false, true, false, false), (20f, 40f, false, false, false, false),
                     (5f, 3f, false, false, false, false) })
        {
            // At 9 m the target is past the escape range (8) and the roll range (6) but within the
            // grenade range (10) and pistol range (12). At 11 m only the pistol reaches, and at 20
            // m nothing does. The last row keeps 5 m but shrinks the safe radius to 3, leaving the
            // others outside it, so every check fails.
            safeArea.radius = radius;
            other.GetComponent<MoveComponent>().pos = centre + new Vector3(distance, 0f, 0f);
            // The box mirrors other on the z axis at the same distance, so the box check follows
            // the pistol column.
            box.GetComponent<MoveComponent>().pos = centre + new Vector3(0f, 0f, distance);
            Engine.Run(0.5f);

            // The label goes into each assert's message to show which row failed.
            string at = distance + " m, safe radius " + radius;
            Assert.True(escape == new CON_EnemyNearBy().IsTrue(wd), at);
            Assert.True(pistol == new CON_EnemyNearBy_CurrentWeapon().IsTrue(wd), at);
            Assert.True(pistol == new CON_BoxNearBy_CurrentWeapon().IsTrue(wd), at);
            Assert.True(bomb == new CON_EnemyNearBy_Bomb().IsTrue(wd), at);
            Assert.True(roll == new CON_EnemyNearBy_FanGun().IsTrue(wd), at);
        }
    }

    // The cure row: a hurt enemy uses its med pack at once; the pack is spent and leaves its slot.
    [Fact]
    public void AHurtEnemyHealsWithItsMedPack()
    {
        BattleData battle = LobbyBattle();
        AIEntityWorkingData wd = StoppedEnemy(battle);
        BattleEntity enemy = wd.player;
        WeaponComponent weapons = enemy.GetComponent<WeaponComponent>();
        WeaponInfo medPack = weapons.GetWeaponByType(WeaponType.MediPack);
        // Zero cooldown makes the pack usable at once. Half hp makes the enemy hurt enough for the
        // cure row.
        medPack.CD = 0f;
        weapons.AddWeapon(medPack);
        CurrentAttributeComponent current = enemy.GetComponent<CurrentAttributeComponent>();
        float maxHp = enemy.GetComponent<AttributeComponent>().maxHpValue;
        current.hp = maxHp / 2;

        // A single tree tick plus one engine frame must be enough to use the pack.
        Tick(AIEntityBehaviorTreeFactory.GetBehaviorTree(enemy.roleConfig.Career), wd);
        Engine.Step();

        // Starting from half, hp must end above three quarters of max: with max 100, more than 75.
        Assert.True(current.hp > maxHp * 0.75f, "hp " + current.hp + " of " + maxHp);
        Assert.Null(weapons.GetWeaponInfoByType(WeaponType.MediPack));
    }

    // The box row: an enemy left with its knife walks to the box near by and breaks it (a box takes 1 a hit).
    [Fact]
    public void AnEnemyWithOnlyItsKnifeBreaksTheBoxNearBy()
    {
        BattleData battle = LobbyBattle();
        AIEntityWorkingData wd = StoppedEnemy(battle);
        BattleEntity enemy = wd.player;
        WeaponComponent weapons = enemy.GetComponent<WeaponComponent>();
        KnifeOnly(weapons);
        Vector3 centre = battle.entityComponent.safeAreaEntity.GetComponent<MoveComponent>().pos;
        Scatter(battle, centre, 30f);
        BoxEntity box = battle.entityComponent.boxes.First(b => b.GetComponent<CurrentAttributeComponent>().IsAlive);
        enemy.GetComponent<MoveComponent>().pos = centre;
        // Scatter puts every other box at 30 on z and every fighter at 30 on x, so this box at 6 m
        // is the only one near. Two hp means two knife hits.
        box.GetComponent<MoveComponent>().pos = centre + new Vector3(6f, 0f, 0f);
        box.GetComponent<CurrentAttributeComponent>().hp = 2f;
        enemy.behaviorTree = AIEntityBehaviorTreeFactory.GetBehaviorTree(enemy.roleConfig.Career);

        Engine.Run(4f);

        Assert.True(box.GetComponent<CurrentAttributeComponent>().IsDead);
        // Ending more than 2 m from the centre shows the enemy walked towards the box instead of
        // striking from where it started.
        Assert.True(Vector3.Distance(enemy.GetComponent<MoveComponent>().pos, centre) > 2f);
    }

    // NOD_Escape runs to a point in the ring of the safe area, around its centre wherever the map put it.
    [Fact]
    public void AHurtEnemyWithAFoeCloseByEscapesInsideTheSafeArea()
    {
        BattleData battle = LobbyBattle();
        AIEntityWorkingData wd = StoppedEnemy(battle);
        BattleEntity enemy = wd.player;
        BTAction tree = AIEntityBehaviorTreeFactory.GetBehaviorTree(enemy.roleConfig.Career);
        SafeAreaEntity safeArea = battle.entityComponent.safeAreaEntity;
        // The safe area is moved to (60, 0, 60) with radius 10, so an escape point chosen around
        // any other centre would fail the path check.
        Vector3 centre = new Vector3(60f, 0f, 60f);
        safeArea.GetComponent<MoveComponent>().pos = centre;
        safeArea.radius = 10f;
        foreach (BattleEntity p in battle.entityComponent.players)
            p.GetComponent<MoveComponent>().pos = centre + new Vector3(100f, 0f, 0f);
        enemy.GetComponent<MoveComponent>().pos = centre;
        battle.playerInfo.GetComponent<MoveComponent>().pos = centre + new Vector3(3f, 0f, 0f);
        enemy.GetComponent<CurrentAttributeComponent>().hp = 10f;
        // Clearing slot 2 removes one of the enemy's weapons before the tick.
        enemy.GetComponent<WeaponComponent>().slots[2].weaponInfo = null;
        Engine.Run(1f);
        // The wait time is cleared after the run, so CON_Wait is false when the tree ticks.
        wd.waitTime = 0f;

        Tick(tree, wd);

        MoveComponent move = enemy.GetComponent<MoveComponent>();
        Assert.Equal(1, enemy.GetComponent<RoleStatusComponent>().isMove);
        // The last path corner must lie within the safe radius, with 0.01 m spare for float error.
        Assert.InRange(Vector3.Distance(move.path.corners.Last(), centre), 0f, safeArea.radius + 0.01f);
        // The working data's target must be the player standing 3 m away.
        Assert.Same(battle.playerInfo, wd.target);
    }
}
