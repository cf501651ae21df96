/*
 * Runs the guide battle of a fresh save through the engine and checks combat results against the
 * configs. These include damage and the order of its rolls, life steal and thorns, the revive
 * potion, buffs removed on death, ammo, bullet life, melee sectors, ray search, forced moves, and
 * a kill's HUD, feed and loot. Every test first calls Battle, which steps to the Fight state,
 * releases the guide's pause and parks all enemies and boxes behind the player. Tests then Place
 * the fighters they need, zero rolls with NoRolls, and compare HP with numbers worked out by
 * Damage from the effect configs.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

// Combat: skills and effects, damage, buffs, kills, loot and the battle HUD, in the guide battle of a fresh save.
public class CombatTests
{
    // The guide battle with its first steps done as a new player does them (the skill slot lets the world run on);
    // the enemies' AI is stopped where they stand, so only the test's fighters act.
    static BattleData Battle(out GameApp app)
    {
        // A new save folder means no save exists, so the start lands in the guide battle rather
        // than the lobby.
        GameRun.FreshSave();
        // Start empties the static battle pools, seeds Random with 1 and runs 3 seconds, so every
        // test sees the same battle.
        app = GameRun.Start(3f);
        var battle = (BattleData)app.Stage.stageData;
        // Steps one frame at a time, with no frame limit, until the battle state is Fight.
        while (battle.state != GameState.Fight)
        {
            Engine.Step();
        }
        GameRun.Input("click Skill2/SkillBtns");
        Engine.Run(0.6f);
        // The guide must no longer hold updates, because the rest of every test depends on frames
        // advancing the world.
        Assert.False(app.appData.guideData.isStopUpdate);
        // One counter runs across enemies and boxes, so each gets its own x slot: two enemies and
        // a box land at x = 0, 3 and 6.
        int i = 0;
        foreach (BattleEntity enemy in Enemies(battle))
        {
            // With the tree, path and move flag cleared, the enemy stays at whatever position the
            // test gives it.
            enemy.behaviorTree = null;
            enemy.GetComponent<MoveComponent>().path.ClearCorners();
            enemy.GetComponent<RoleStatusComponent>().isMove = 0;
            // At z -50 the enemies are behind the player and far from its front-facing skills
            // until a test moves one.
            Place(battle, enemy, new Vector3(3 * i++, 0, -50));
        }
        foreach (BoxEntity box in battle.entityComponent.boxes)
        {
            Place(battle, box, new Vector3(3 * i++, 0, -50));
        }
        // One frame lets the battle run with the new positions before the test reads or changes
        // them.
        Engine.Step();
        return battle;
    }

    /// <summary>
    /// Every entity in players except the player, in list order; the query runs again on each
    /// enumeration.
    /// </summary>
    static IEnumerable<BattleEntity> Enemies(BattleData battle) => battle.entityComponent.players.Where(p => p != battle.playerInfo);

    // Puts an entity at an offset from the player (the player faces +z).
    static void Place(BattleData battle, BaseEntity entity, Vector3 offset)
    {
        MoveComponent move = entity.GetComponent<MoveComponent>();
        // The offset is added to the player's current position, so (0, 0, 5) puts the entity 5
        // units straight ahead.
        move.pos = battle.playerInfo.GetComponent<MoveComponent>().pos + offset;
        move.commit();
    }

    // No chance rolls on either side unless a test sets them.
    static void NoRolls(params BattleEntity[] entities)
    {
        foreach (BattleEntity entity in entities)
        {
            AttributeComponent attribute = entity.GetComponent<AttributeComponent>();
            foreach (BaseFloatAttribute rate in new[] { attribute.dodge, attribute.guard, attribute.critical, attribute.lifeSteal, attribute.thorns })
            {
                // All four parts of each rate are zeroed, so a test can then set buffValue to make
                // an outcome certain (100) or give it a rate (30).
                rate.roleValue = rate.equipValue = rate.skillValue = rate.buffValue = 0;
            }
        }
    }

    static float Hp(BaseEntity entity) => entity.GetComponent<CurrentAttributeComponent>().hp;

    /// <summary>
    /// First throws if the entity has no weapon of that type; the result is that weapon's current
    /// skill.
    /// </summary>
    static SkillInfo Skill(BattleEntity entity, WeaponType type)
        => entity.GetComponent<WeaponComponent>().weaponInfos.First(w => w.itemInfo.config.WeaponType == type).currentSkill;

    // What one hit of an attack skill takes: the effect's share of the attacker's attack at the skill's level.
    static float Damage(GameApp app, BattleEntity source, SkillInfo skill, string effect)
    {
        EffectConfig config = app.configData.effectConfigs[effect];
        AttributeComponent attribute = source.GetComponent<AttributeComponent>();
        // For example, BaseValue 1, LvUpValue 0.1, skill level 3 and attack 50 give (1 + 0.1 * 2)
        // * 50 = 60.
        return (config.BaseValue + config.LvUpValue * (skill.level - 1)) * attribute.attackValue;
    }

    // A skill's own copy of its config, to change for one test.
    static SkillConfig Copy(SkillConfig config)
        => Newtonsoft.Json.JsonConvert.DeserializeObject<SkillConfig>(Newtonsoft.Json.JsonConvert.SerializeObject(config));

    // A knife cut of the player on a target, as a cast's hit does it.
    static void Cut(BattleData battle, BaseEntity target)
    {
        // The target is passed in directly, so it is hit wherever it stands, and tests read HP
        // right after this call without stepping.
        SkillExecutor.ExecuteSkill(battle.playerInfo, target, Skill(battle.playerInfo, WeaponType.Knife));
    }

    [Fact]
    public void AShotHitsTheEnemyInItsPathAndTheKillCountsInTheHudAndTheFeedAndBringsTheLootToTheKiller()
    {
        BattleData battle = Battle(out GameApp app);
        BattleEntity player = battle.playerInfo;
        BattleEntity enemy = Enemies(battle).First();
        NoRolls(player, enemy);
        // Five units ahead on the player's facing line, in the path of the shot.
        Place(battle, enemy, new Vector3(0, 0, 5));
        ItemInfo loot = ItemUtils.CreateItem(app, 4001, 1, 1, 1);
        // The kill must move this item from the enemy's drops into the player's drops.
        enemy.drops.Add(loot);
        SkillInfo shot = player.GetComponent<WeaponComponent>().CurrentWeapon.currentSkill;
        // A bullet's hit is the shot effect's damage scaled by e_bullet_dmg's BaseValue.
        float damage = Damage(app, player, shot, shot.skillConfig.Effects[0][0]) * app.configData.effectConfigs["e_bullet_dmg"].BaseValue;
        float hp = Hp(enemy);
        // Before any kill, the HUD's remaining count reads enemyCount + 1; after the kill this
        // exact text must be gone.
        string remain = "剩余: <color=#ffcd54>" + (battle.mapInfo.enemyCount + 1) + "</color>";
        Assert.Contains(remain, GameRun.Input("show"));

        GameRun.Input("down BtnAttack");
        GameRun.Input("up BtnAttack");
        // One press and release fires one shot, and 0.4 s covers the flight over 5 units and the
        // damage display.
        Engine.Run(0.4f);

        Assert.Equal(hp - damage, Hp(enemy), 1);
        // The damage text is the negated value cast to int, which truncates: 23.7 damage shows as
        // "Damage: -23".
        Assert.Contains("Damage: " + (int)-damage, GameRun.Input("show"));
        MiniMapItemMediator dot = Engine.SceneObjects().SelectMany(go => go.GetComponents<MiniMapItemMediator>()).Single(m => m.Entity == enemy);
        Assert.True(dot.gameObject.activeSelf);
        // The minimap dot's y is the enemy's 5-unit forward offset times the minimap's scaleY.
        Assert.Equal(5 * Engine.SceneObjects().SelectMany(go => go.GetComponents<MiniMapMediator>()).Single().scaleY, dot.GetComponent<RectTransform>().anchoredPosition.y, 2);

        // With 1 HP left, the next shot kills.
        enemy.GetComponent<CurrentAttributeComponent>().hp = 1;
        // Waiting the weapon's full MaxCd keeps the second press from falling inside the cooldown.
        Engine.Run(player.GetComponent<WeaponComponent>().CurrentWeapon.MaxCd);
        GameRun.Input("down BtnAttack");
        GameRun.Input("up BtnAttack");
        Engine.Run(0.4f);

        string shown = GameRun.Input("show");
        Assert.True(enemy.GetComponent<RoleStatusComponent>().isDead);
        Assert.Contains("击杀: <color=#ffcd54>1</color>", shown);
        Assert.DoesNotContain(remain, shown);
        Assert.Contains("Message: 你<color=#F86959>击败了</color>" + enemy.nick, shown);
        Assert.Contains(loot.config.Name, shown);
        Assert.Contains(loot, player.drops);
        Assert.False(dot.gameObject.activeSelf);
        // Single fails unless exactly one active drop object exists.
        Transform drop = Engine.SceneObjects().Single(go => go.activeInHierarchy && go.GetComponents<DropItemMediator>().Length > 0).transform;
        Vector3 killer = player.GetComponent<MoveComponent>().pos;
        // The drop appears more than 4 units from the killer and must be within 1 unit of it 2.9 s
        // later.
        Assert.True(Vector3.Distance(drop.position, killer) > 4);
        Engine.Run(2.9f);
        Assert.True(Vector3.Distance(drop.position, killer) < 1);
        // By then the kill message is gone from the feed.
        Assert.DoesNotContain("击败了", GameRun.Input("show"));
    }

    [Fact]
    public void TheLastEnemyDownEndsTheBattleWithThePlayerFirst()
    {
        BattleData battle = Battle(out GameApp app);
        foreach (BattleEntity enemy in Enemies(battle))
        {
            // The battle must not end before the last enemy falls.
            Assert.NotEqual(GameState.GameOver, battle.state);
            NoRolls(battle.playerInfo, enemy);
            enemy.GetComponent<CurrentAttributeComponent>().hp = 1;
            // The cut hits the enemies where they are parked, because Cut passes each one as the
            // target.
            Cut(battle, enemy);
        }

        Assert.Equal(GameState.GameOver, battle.state);
        // Both the battle's Ranking and the player's own Rank are 1, and 6 s later the battle
        // moves on to Settlement.
        Assert.Equal(1, battle.Ranking);
        Assert.Equal(1, battle.playerInfo.GetComponent<CurrentAttributeComponent>().Rank);
        Engine.Run(6f);
        Assert.Equal(GameState.Settlement, battle.state);
    }

    [Fact]
    public void DamageFollowsItsFormulaAndTheOrderOfInvincibleDodgeGuardAndCrit()
    {
        BattleData battle = Battle(out GameApp app);
        BattleEntity enemy = Enemies(battle).First();
        NoRolls(battle.playerInfo, enemy);
        AttributeComponent mine = battle.playerInfo.GetComponent<AttributeComponent>();
        AttributeComponent his = enemy.GetComponent<AttributeComponent>();
        float cut = Damage(app, battle.playerInfo, Skill(battle.playerInfo, WeaponType.Knife), "e_w_knife");
        var shown = new List<DamageInfo>();
        // Every DamageInfo sent to SHOW_DAMAGE is collected, so each cut's damage type can be
        // read.
        battle.damageComponent.regist(DamageComponent.SHOW_DAMAGE, args => shown.Add((DamageInfo)args[0]));

        void Check(DamageType type, float taken)
        {
            float before = Hp(enemy);
            shown.Clear();
            Cut(battle, enemy);
            // Single requires exactly one shown hit on the enemy per cut.
            Assert.Equal(type, shown.Single(d => d.target == enemy).damageType);
            Assert.Equal(before - taken, Hp(enemy), 2);
        }

        Check(DamageType.DAMAGE, cut);
        mine.damageAdd.buffValue = 50;
        // damageAdd 50 scales the hit by 1 + 50/100.
        Check(DamageType.DAMAGE, cut * 1.5f);
        mine.damageAdd.buffValue = 0;
        mine.critical.buffValue = 100;
        // Critical 100 makes every hit critical, multiplied by criticalDamage.
        Check(DamageType.CRITICAL, cut * mine.criticalDamage.value);
        Engine.Run(0.2f);
        // After 0.2 s the HUD shows critical damage with a "C" before the negated integer.
        Assert.Contains("Damage: C" + (int)-(cut * mine.criticalDamage.value), GameRun.Input("show"));
        his.guard.buffValue = 100;
        // Critical is still 100 here, so guard at 100 taking priority shows that guard is checked
        // before crit: the hit is halved.
        Check(DamageType.GAUARD, cut * 0.5f);
        his.dodge.buffValue = 100;
        // With guard and crit still at 100, dodge wins and the enemy takes nothing.
        Check(DamageType.Dodge, 0);
        enemy.GetComponent<RoleStatusComponent>().invincible = 1;
        shown.Clear();
        float hp = Hp(enemy);
        Cut(battle, enemy);
        // An invincible target takes no HP loss and shows no damage entry at all.
        Assert.Empty(shown);
        Assert.Equal(hp, Hp(enemy));
    }

    // Hits of one kind on two targets, shown together, each hurt their own target.
    [Fact]
    public void HitsShownTogetherEachHurtTheirOwnTarget()
    {
        BattleData battle = Battle(out GameApp app);
        BattleEntity[] enemies = Enemies(battle).Take(2).ToArray();
        float[] before = enemies.Select(Hp).ToArray();
        foreach (BattleEntity enemy in enemies)
        {
            // A negative value is damage; both hits are queued before any is shown.
            battle.damageComponent.AddDamage(new DamageInfo { source = battle.playerInfo, target = enemy, value = -10, damageType = DamageType.DAMAGE,
                skill = Skill(battle.playerInfo, WeaponType.Knife) });
        }
        // A single ShowDamage applies every queued hit; each enemy must lose exactly its own 10
        // HP.
        battle.damageComponent.ShowDamage();
        Assert.Equal(before.Select(hp => hp - 10), enemies.Select(Hp));
    }

    [Fact]
    public void LifeStealHealsTheAttackerAndThornsHurtIt()
    {
        BattleData battle = Battle(out GameApp app);
        BattleEntity enemy = Enemies(battle).First();
        BattleEntity player = battle.playerInfo;
        NoRolls(player, enemy);
        float cut = Damage(app, player, Skill(player, WeaponType.Knife), "e_w_knife");
        // The player's HP starts at a known 100, so the heal is measured from there.
        player.GetComponent<CurrentAttributeComponent>().hp = 100;

        player.GetComponent<AttributeComponent>().lifeSteal.buffValue = 50;
        Cut(battle, enemy);
        // Life steal 50 returns half of the cut to the attacker.
        Assert.Equal(100 + cut * 0.5f, Hp(player), 2);

        player.GetComponent<AttributeComponent>().lifeSteal.buffValue = 0;
        enemy.GetComponent<AttributeComponent>().thorns.buffValue = 10;
        float hp = Hp(player);
        Cut(battle, enemy);
        // Thorns 10 on the target take a tenth of the cut from the attacker.
        Assert.Equal(hp - cut * 0.1f, Hp(player), 2);
    }

    // Each roll over many hits lands near its configured rate, never always or never.
    [Theory]
    [InlineData(DamageType.Dodge)]
    [InlineData(DamageType.CRITICAL)]
    [InlineData(DamageType.GAUARD)]
    public void DodgeCritAndGuardHappenAtTheirRates(DamageType type)
    {
        BattleData battle = Battle(out GameApp app);
        BattleEntity enemy = Enemies(battle).First();
        NoRolls(battle.playerInfo, enemy);
        // Dodge and guard are rolled on the defender and crit on the attacker, so the 30 rate goes
        // on the side that rolls it.
        BaseFloatAttribute rate = type == DamageType.Dodge ? enemy.GetComponent<AttributeComponent>().dodge
            : type == DamageType.GAUARD ? enemy.GetComponent<AttributeComponent>().guard
            : battle.playerInfo.GetComponent<AttributeComponent>().critical;
        rate.buffValue = 30;
        int hits = 0;
        battle.damageComponent.regist(DamageComponent.SHOW_DAMAGE, args => hits += ((DamageInfo)args[0]).damageType == type ? 1 : 0);

        for (int i = 0; i < 1000; i++)
        {
            // HP is refilled before every cut so the enemy never dies during the 1000 hits.
            enemy.GetComponent<CurrentAttributeComponent>().hp = 1000000;
            Cut(battle, enemy);
        }

        // A rate of 30 over 1000 hits expects 300, and 240 to 360 allows 60 either way.
        Assert.InRange(hits, 240, 360);
    }

    // The revive potion on lethal damage: a heal of its share of max HP and an invincibility buff for its time.
    [Fact]
    public void TheRevivePotionHealsAndItsInvincibleBuffLastsItsTimeThenEnds()
    {
        BattleData battle = Battle(out GameApp app);
        BattleEntity player = battle.playerInfo;
        BattleEntity enemy = Enemies(battle).First();
        SkillInfo knife = Skill(enemy, WeaponType.Knife);
        RoleStatusComponent status = player.GetComponent<RoleStatusComponent>();
        BuffConfig buff = app.configData.buffConfigs["b_invincible"];
        // At 1 HP, the enemy's knife cut is lethal and triggers the revive potion.
        player.GetComponent<CurrentAttributeComponent>().hp = 1;

        SkillExecutor.ExecuteSkill(enemy, player, knife);
        Engine.Step();

        float healed = Hp(player);
        // The heal is at least e_prop_revive_heal's BaseValue times max HP; it may be more, which
        // is why the check is a lower bound.
        Assert.True(healed >= app.configData.effectConfigs["e_prop_revive_heal"].BaseValue * player.GetComponent<AttributeComponent>().maxHpValue);
        Assert.False(status.isDead);
        Assert.NotNull(player.GetComponent<BuffComponent>().getBuffById(buff.ID));
        SkillExecutor.ExecuteSkill(enemy, player, knife);
        // While the invincibility buff lasts, a second cut takes nothing.
        Assert.Equal(healed, Hp(player));

        // Runs 0.1 s past the buff's configured Time.
        Engine.Run(buff.Time + 0.1f);

        Assert.Null(player.GetComponent<BuffComponent>().getBuffById(buff.ID));
        Assert.Equal(0, status.invincible);
        SkillExecutor.ExecuteSkill(enemy, player, knife);
        Assert.True(Hp(player) < healed);
    }

    // A buff that ends on death (DelOccasion 2) goes with its effect when its bearer dies.
    [Fact]
    public void ABuffEndingOnDeathIsRemovedWithItsEffect()
    {
        BattleData battle = Battle(out GameApp app);
        BattleEntity enemy = Enemies(battle).First();
        // The player's first near-death item's skill is cast by the enemy on itself, so the enemy
        // carries the invincibility buff.
        SkillInfo potion = battle.playerInfo.GetComponent<PropComponent>().nearDeathItem[0].GetComponent<SkillComponent>().skills[0];
        SkillExecutor.ExecuteSkill(enemy, enemy, potion);
        Assert.Equal(1, enemy.GetComponent<RoleStatusComponent>().invincible);

        enemy.die();

        // Dying must clear the buff and set invincible back to 0.
        Assert.Empty(enemy.GetComponent<BuffComponent>().buffs);
        Assert.Equal(0, enemy.GetComponent<RoleStatusComponent>().invincible);
    }

    // A gun shot spends its ammo when the cast ends (Spasticity), a knife spends none, a kept skill one per cast.
    [Fact]
    public void AmmoIsSpentPerShotByGunsPerCastByKeptSkillsAndNotByTheKnife()
    {
        BattleData battle = Battle(out GameApp app);
        WeaponComponent weapons = battle.playerInfo.GetComponent<WeaponComponent>();
        WeaponInfo gun = weapons.CurrentWeapon;
        // Starting from a known count of 5, one shot must leave 4.
        gun.Count = 5;

        GameRun.Input("down BtnAttack");
        GameRun.Input("up BtnAttack");
        Engine.Run(1f);
        Assert.Equal(4, gun.Count);

        GameRun.Input("click Skill2/SkillBtns");
        Engine.Run(1f);
        Assert.Equal(4, gun.Count);
        // The knife slot's weapon keeps its configured InitBullet after being used.
        Assert.Equal(weapons.slots[1].weaponInfo.itemInfo.config.InitBullet, weapons.slots[1].weaponInfo.Count);

        gun.Count = 30;
        // The config is copied first, so these changes touch only this skill.
        gun.currentSkill.skillConfig = Copy(gun.currentSkill.skillConfig);
        gun.currentSkill.skillConfig.SkillType = SkillType.keep;
        gun.currentSkill.skillConfig.CD = 0.4f;
        // MaxCd is worked out again from the new CD and the player's attributes.
        gun.ResetMaxCd(battle.playerInfo.GetComponent<AttributeComponent>(), gun.currentSkill);
        // Clearing the count means skillUserCount tallies only the casts made while the button is
        // held.
        battle.skillUserCount.Clear();
        GameRun.Input("down BtnAttack");
        // Holding for 3 * MaxCd + 0.1 s allows at least three casts.
        Engine.Run(3f * gun.MaxCd + 0.1f);
        GameRun.Input("up BtnAttack");
        Engine.Run(1f);
        int casts = battle.skillUserCount[gun.currentSkill.id];
        Assert.True(casts >= 3, "casts " + casts);
        // Each cast of a kept skill spends one bullet: 4 casts leave 26.
        Assert.Equal(30 - casts, gun.Count);
    }

    // A bullet flies its range (range / speed seconds) and is then removed, hitting nothing on the way.
    [Fact]
    public void ABulletLivesItsRangeThenEnds()
    {
        BattleData battle = Battle(out GameApp app);
        WeaponInfo gun = battle.playerInfo.GetComponent<WeaponComponent>().CurrentWeapon;
        ProjectileConfig projectile = gun.currentSkill.GetProjectileConfigById(app.configData.effectConfigs[gun.currentSkill.skillConfig.Effects[0][0]].Projectile);
        // Range is speed * time, so life works out to Time: speed 20 and time 0.5 give range 10
        // and life 0.5 s.
        float range = projectile.Speed * projectile.Time;
        float life = range / projectile.Speed;

        GameRun.Input("down BtnAttack");
        GameRun.Input("up BtnAttack");
        // The bullet exists right after the release, with no frame stepped; Single needs exactly
        // one from the player.
        BulletEntity bullet = battle.bulletComponent.bullets.Single(b => b.source == battle.playerInfo);
        Vector3 start = bullet.GetComponent<MoveComponent>().pos;
        Engine.Run(life - 0.15f);

        Assert.Contains(bullet, battle.bulletComponent.bullets);
        // A lower bound on distance, allowing 0.15 s of start-up slack, shows the bullet kept
        // flying.
        Assert.True(Vector3.Distance(start, bullet.GetComponent<MoveComponent>().pos) > projectile.Speed * (life - 0.3f));
        Engine.Run(0.3f);
        // At life + 0.15 s the bullet has been removed.
        Assert.DoesNotContain(bullet, battle.bulletComponent.bullets);
    }

    // The knife's front sector (range and angle of its search rule) hits the enemies in it, not those beside it or too far.
    [Fact]
    public void AMeleeSwingHitsInsideItsSectorOnly()
    {
        BattleData battle = Battle(out GameApp app);
        BattleEntity[] enemies = Enemies(battle).Take(4).ToArray();
        SearchConfig sector = app.configData.searchConfigs[Skill(battle.playerInfo, WeaponType.Knife).skillConfig.SearchRule];
        // Keeps the in-sector targets 0.6 inside the configured range.
        float range = sector.GetRange(1) - 0.6f;
        Place(battle, enemies[0], new Vector3(0, 0, range - 0.6f));
        // AngleAxis about up turns the forward offset; 10° inside half the angle is in the sector.
        // With an angle of 90, this places the enemy at 35°.
        Place(battle, enemies[1], Quaternion.AngleAxis(sector.GetAngle(1) / 2 - 10, Vector3.up) * new Vector3(0, 0, range));
        // 10° beyond half the angle puts this enemy just outside the sector's edge.
        Place(battle, enemies[2], Quaternion.AngleAxis(sector.GetAngle(1) / 2 + 10, Vector3.up) * new Vector3(0, 0, range));
        // Straight ahead but 1.5 past the range.
        Place(battle, enemies[3], new Vector3(0, 0, sector.GetRange(1) + 1.5f));
        float[] before = enemies.Select(Hp).ToArray();

        GameRun.Input("click Skill2/SkillBtns");
        Engine.Run(1f);

        Assert.True(Hp(enemies[0]) < before[0]);
        Assert.True(Hp(enemies[1]) < before[1]);
        Assert.Equal(before[2], Hp(enemies[2]));
        Assert.Equal(before[3], Hp(enemies[3]));
    }

    // A forward-ray search finds the first hostile its rays meet and puts the target point on it.
    [Fact]
    public void AForwardRayFindsTheFirstEnemyInFront()
    {
        BattleData battle = Battle(out GameApp app);
        BattleEntity[] enemies = Enemies(battle).Take(2).ToArray();
        SkillInfo skill = battle.playerInfo.GetComponent<WeaponComponent>().CurrentWeapon.currentSkill;
        // The config is copied so that pointing it at search rule 99 affects only this skill.
        skill.skillConfig = Copy(skill.skillConfig);
        skill.skillConfig.SearchRule = 99;
        // A ray search of range 8, added only to this skill's search configs under the unused id
        // 99.
        skill.searchConfigs[99] = new SearchConfig { ID = 99, Type = FindRangeType.FowradRay, Range = 8 };
        Place(battle, enemies[0], new Vector3(0, 0, 5));
        // Behind the player, where a forward ray cannot reach.
        Place(battle, enemies[1], new Vector3(0, 0, -3));
        Engine.Step();

        FindEntity.FindEntitys(battle, battle.playerInfo, skill, 0);

        Assert.Equal(new BaseEntity[] { enemies[0] }, skill.skillTarget);
        // The target point lies within 1 unit of the enemy that was hit.
        Assert.InRange(Vector3.Distance(skill.targetPoint, enemies[0].GetComponent<MoveComponent>().pos), 0, 1f);

        Place(battle, enemies[0], new Vector3(0, 0, 20));
        // Enemy 0 is now beyond the range of 8 and enemy 1 is just ahead, so enemy 1 is the only
        // one found.
        Place(battle, enemies[1], new Vector3(0, 0, 0.3f));
        Engine.Step();
        FindEntity.FindEntitys(battle, battle.playerInfo, skill, 0);
        Assert.Equal(new BaseEntity[] { enemies[1] }, skill.skillTarget);
    }

    // A forced move (Move_Effect_202) holds the hero as hit while it lasts and lets go after.
    [Fact]
    public void AForcedMoveHoldsTheHeroOnlyWhileItLasts()
    {
        BattleData battle = Battle(out GameApp app);
        BattleEntity player = battle.playerInfo;
        // The 0.3 s duration is shorter than the 0.5 s wait that follows.
        var move = new HeroMoveAction(player, Skill(player, WeaponType.Knife), Vector3.forward, 2f) { duration = 0.3f };

        player.AddAction(move);
        Engine.Step();
        Assert.Equal(1, player.GetComponent<RoleStatusComponent>().isHited);
        Engine.Run(0.5f);

        Assert.Equal(0, player.GetComponent<RoleStatusComponent>().isHited);
    }
}


