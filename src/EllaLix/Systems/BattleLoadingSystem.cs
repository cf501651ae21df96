/*
 * Builds all data for one battle, then switches to BattleStage. DoStart creates the BattleData and
 * builds the map, whose config names the scene to load. It loads that scene in a coroutine, and
 * only after loading ends does it create the player and then either regular enemies or a boss with
 * allied mates. Every combatant gets the shared BattleData components, a camp, a role config,
 * skills, weapons and attributes, and each AI also gets a behavior tree. InitAttribute adds each
 * combatant to entityComponent.players.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Numerics;
using UnityEngine;
using UnityEngine.SceneManagement;
using RSG;
using Random = UnityEngine.Random;

public class BattleLoadingSystem : BaseSystem
{
    /// <summary>
    /// Cast from stageData in DoInit and read by DoStart and its callbacks, so DoInit must run
    /// first.
    /// </summary>
    private BattleLoadingData battleLoadingData;

    public override IPromise DoInit()
    {
        battleLoadingData = stageData as BattleLoadingData;
        return base.DoInit();
    }

    public override IPromise DoStart()
    {
        // The single DamageComponent created here is shared by the player, every AI, every box and
        // the safe area.
        var battleData = new BattleData();
        battleData.battleLoadingData = battleLoadingData;
        battleData.battleType = battleLoadingData.battleType;
        battleData.damageComponent = new DamageComponent(app, battleData);
        // The map must exist before the scene load, because the scene name comes from
        // mapInfo.config.Scene.
        CreateMapData(battleData);

        app.StartCoroutine(LoadStageScene(battleData.mapInfo.config.Scene,
            (async) =>
            {
                // Runs on each poll of the load, so the progress value changes in steps at most
                // every half second.
                battleLoadingData.progress = async.progress;
                battleLoadingData.commit();
            },
            (async) =>
            {
                // Runs once the scene is loaded and activated. The player is created first because
                // CreateMateData copies the player's camp from battleData.playerInfo.
                CreatePlayerData(battleData);
                if (battleLoadingData.battleType == BattleType.Regular)
                {
                    // A regular battle gets enemyCount enemies, each in a new camp. Any other type
                    // gets one boss plus enemyCount mates on the player's side.
                    for (int i = 0; i < battleData.mapInfo.enemyCount; i++)
                    {
                        CreateEnemyData(battleData);
                    }
                }
                else
                {
                    CreateBossData(battleData);
                    for (int i = 0; i < battleData.mapInfo.enemyCount; i++)
                    {
                        CreateMateData(battleData);
                    }
                }

                // The stored count is read before it is raised: the first battle reads 0 and
                // writes 1, and the second reads 1 and writes 2.
                battleData.isFirstBattle = app.localStorageSystem.GetInt("isFirstBattle", 0);
                app.localStorageSystem.SetInt("isFirstBattle", battleData.isFirstBattle+1);
                app.RunWithStage(new BattleStage(), new IData[] {battleData});
            }
        ));

        return base.DoStart();
    }

    public override IPromise DoStop()
    {
        return base.DoStop();
    }

    protected IEnumerator LoadStageScene(string name, Action<AsyncOperation> progress, Action<AsyncOperation> complete)
    {
        AsyncOperation async = SceneManager.LoadSceneAsync(name);
        // With activation held back, Unity pauses the load at progress 0.9. The loop releases it
        // once that point is reached, and only then can isDone become true.
        async.allowSceneActivation = false;

        while (!async.isDone)
        {
            progress(async);
            if (async.progress >= 0.9f)
            {
                async.allowSceneActivation = true;
            }

            // Polls every half second, so complete can run up to half a second after the load
            // ends, and progress is always called at least once.
            yield return new WaitForSeconds(0.5f);
        }

        complete(async);
    }


    private void CreateMapData(BattleData battleData)
    {
        var m = new MapInfo(app, battleData);
        // An AI_COUNT of -1 takes the count from config entry 39, and any other value overrides
        // it. enemyCount starts equal to this total.
        m.totalEnemyCount = GMConfig.AI_COUNT == -1 ? app.configData.gameConfig[39].Value : GMConfig.AI_COUNT;
        m.enemyCount = m.totalEnemyCount;
        // Regular battles draw a map config of Type 1, and every other battle type draws one of
        // Type 2.
        if (battleLoadingData.battleType == BattleType.Regular)
        {
            m.config = Utils.GetRandomInList(app.configData.mapConfigs.FindAll(m => m.Type == 1));
        }
        else
        {
            m.config = Utils.GetRandomInList(app.configData.mapConfigs.FindAll(m => m.Type == 2));
        }

        // The box pool holds item configs 1100, 1200 and 1300; each box below draws one with
        // GetRandomInList, so the same config can repeat.
        for (int i = 1; i <= 3; i++)
        {
            m.boxes.Add(app.configData.itemConfig[1000 + i * 100]);
        }

        // The box count comes from the chosen map config; a count of 0 places no boxes.
        for (int i = 0; i < m.config.Box; i++)
        {
            var box = new BoxEntity();
            box.AddComponent<DamageComponent>(battleData.damageComponent);
            box.AddComponent<FxComponent>(battleData.fxComponent);
            box.GetComponent<CampElementComponent>().Camp = battleData.campComponent.GetBoxCamp();
            box.GetComponent<MoveComponent>().r = 0.7f;
            box.config = Utils.GetRandomInList(m.boxes);
            SkillUtils.InitBoxSkills(app, box);
            AttributeUtils.RefreshSingleAttribute(box);
            battleData.entityComponent.AddBox(box);
            battleData.entityComponent.commit();
            box.GetAction<AirDropAction>().complete();
        }

        // battleData.mapInfo is still unset while the boxes above are made. The safe area below
        // reads its radius from it.
        battleData.mapInfo = m;
        battleData.entityComponent.safeAreaEntity = new SafeAreaEntity(app, battleData);
        battleData.entityComponent.safeAreaEntity.radius = battleData.mapInfo.config.Radius;
        battleData.entityComponent.safeAreaEntity.AddComponent<DamageComponent>(battleData.damageComponent);
        battleData.entityComponent.safeAreaEntity.GetComponent<CampElementComponent>().Camp = battleData.campComponent.GetSafeAreaCamp();
        battleData.entityComponent.safeAreaEntity.commit();
    }

    private void CreatePlayerData(BattleData battleData)
    {
        // Built with a null AI config and not given the AI skill, equipment, weapon or behavior
        // tree steps that the AI creators run.
        var player = new BattleEntity(battleData, null);
        player.nick = app.appData.userInfo.nick;
        // A nonzero trialHeroID replaces the user's role for this battle; it is used for both the
        // role config and the role info whose skills are copied below.
        var roleId = battleLoadingData.trialHeroID != 0 ? battleLoadingData.trialHeroID : app.appData.userInfo.roldId;
        player.roleConfig = app.configData.roleConfig[roleId];
        player.GetComponent<MoveComponent>().r = player.roleConfig.r;
        player.AddComponent<BulletComponent>(battleData.bulletComponent);
        player.AddComponent<DamageComponent>(battleData.damageComponent);
        player.AddComponent<BattleEntityComponent>(battleData.entityComponent);
        player.AddComponent<CampComponent>(battleData.campComponent);
        player.AddComponent<WarnComponent>(battleData.warnComponent);
        player.AddComponent<FxComponent>(battleData.fxComponent);
        player.GetComponent<CampElementComponent>().Camp = battleData.campComponent.GetNewCamp();
        player.roleMotionAction = new RoleMotionAction(battleData, player);

        var role = app.appData.roleData.GetRoleInfoById(roleId);

        // 技能
        var skills = role.GetComponent<SkillComponent>().skills;
        var components = player.GetComponent<SkillComponent>();
        // Skills come from three sources: the role's own skills, the skills of the user's Dan and
        // the skills on each equipped item. Each is copied into a new SkillInfo with its config
        // and effects.
        for (int i = 0; i < skills.Count; i++)
        {
            var skill = new SkillInfo(skills[i].id, skills[i].level);
            skill.skillConfig = app.configData.skillConfigs[skill.id];
            SkillUtils.InitSkillEffects(app, skill);
            components.AddSkill(skill);
        }

        // A Dan missing from danConfigs leaves danConfig null, and no Dan skills are added. Skills
        // and SkillLevels are read by the same index.
        app.configData.danConfigs.TryGetValue(app.appData.userInfo.Dan, out var danConfig);
        if (danConfig != null && danConfig.Skills.Count > 0)
        {
            for (int i = 0; i < danConfig.Skills.Count; i++)
            {
                var skill = new SkillInfo(danConfig.Skills[i],danConfig.SkillLevels[i]);
                skill.skillConfig = app.configData.skillConfigs[skill.id];
                SkillUtils.InitSkillEffects(app, skill);
                components.AddSkill(skill);
            }
        }
        //技能装备
        for (int i = 0; i < role.equipInfos.Count; i++)
        {
            var equip = role.equipInfos[i];
            // Equipment slots with no itemInfo are skipped.
            if (equip.itemInfo == null) continue;
            equip.itemInfo.GetComponent<SkillComponent>().skills.ForEach(skill =>
            {
                var skill1 = new SkillInfo(skill.id, skill.level);
                skill1.skillConfig = app.configData.skillConfigs[skill1.id];
                SkillUtils.InitSkillEffects(app, skill1);
                components.AddSkill(skill1);
            });
        }

        var weapons = player.GetComponent<WeaponComponent>();
        // The weapon list is built from the max-level weapons in itemData, plus the trial weapon
        // when trialWeaponId is nonzero, plus item 11009 every time.
        var itemInfos = app.appData.itemData.GetMaxLevelWeapons();

        if (battleLoadingData.trialWeaponId != 0)
        {
            var item = ItemUtils.CreateItem(app, battleLoadingData.trialWeaponId, 1, 0, 0);
            itemInfos.Add(item);
        }

        var knifeInfo = ItemUtils.CreateItem(app, 11009, 1, 0, 0);
        itemInfos.Add(knifeInfo);

        for (int i = 0; i < itemInfos.Count; i++)
        {
            var weapon = new WeaponInfo();
            weapon.itemInfo = itemInfos[i];
            weapon.commit();
            weapons.weaponInfos.Add(weapon);
        }
        
        components.commit();
        // Weapons are added in the order 11001, trial weapon, 11009, with ChangeWeapon after each
        // one. During the guide the trial weapon is added, but no ChangeWeapon follows it.
        var w = weapons.weaponInfos.Find(w => w.itemInfo.config.ID == 11001);
        weapons.AddWeapon(w);
        weapons.ChangeWeapon();
        if (battleLoadingData.trialWeaponId != 0)
        {
            w = weapons.weaponInfos.Find(w => w.itemInfo.config.ID == battleLoadingData.trialWeaponId);
            weapons.AddWeapon(w);
            if (!app.appData.guideData.isGuide)
            {
                weapons.ChangeWeapon();
            }
        }
        w = weapons.weaponInfos.Find(w => w.itemInfo.config.ID == 11009);
        weapons.AddWeapon(w);
        weapons.ChangeWeapon();
        weapons.commit();
        
        // InitAttribute gives each entity a random Dan near the user's; for the player it is then
        // set back to the user's own Dan.
        InitAttribute(battleData, player);
        var currentAttribute = player.GetComponent<CurrentAttributeComponent>();
        currentAttribute.Dan = app.appData.userInfo.Dan;
        currentAttribute.commit();
        
        // Set after InitAttribute has already added the player to entityComponent.players.
        battleData.playerInfo = player;

        // 道具
        var props = player.GetComponent<PropComponent>();
        // Item 11 becomes the player's near-death item once its skills, attributes and the shared
        // DamageComponent are set up.
        var item2 = ItemUtils.CreateItem(app, 11, 1, 0, 0);
        SkillUtils.InitItemSkills(app, item2);
        AttributeUtils.RefreshSingleAttribute(item2);
        item2.AddComponent<DamageComponent>(battleData.damageComponent);
        props.AddNearDeathItem(item2);
    }

    protected void CreateEnemyData(BattleData battleData)
    {
        // Only AI configs whose Dan list contains the user's Dan qualify, and one of them is drawn
        // for each enemy.
        var aiConfigs = app.configData.aiConfigs.FindAll(ai => ai.Dan.IndexOf(app.appData.userInfo.Dan) >= 0);

        var entity = new BattleEntity(battleData, Utils.GetRandomInList(aiConfigs));
        entity.AddComponent<BulletComponent>(battleData.bulletComponent);
        entity.AddComponent<DamageComponent>(battleData.damageComponent);
        entity.AddComponent<BattleEntityComponent>(battleData.entityComponent);
        entity.AddComponent<CampComponent>(battleData.campComponent);
        entity.AddComponent<WarnComponent>(battleData.warnComponent);
        entity.AddComponent<FxComponent>(battleData.fxComponent);
        // Each enemy asks campComponent for a new camp, whereas mates copy the player's camp and
        // the boss takes the boss camp.
        entity.GetComponent<CampElementComponent>().Camp = battleData.campComponent.GetNewCamp();
        entity.roleMotionAction = new RoleMotionAction(battleData, entity);
        entity.nick = RandomString.GetRandomName();
            
        var roleId = Utils.GetRandomInList(entity.aIConfig.UseHeros);
        entity.roleConfig = app.configData.roleConfig[roleId];
        entity.GetComponent<MoveComponent>().r = entity.roleConfig.r;
        // The order of the calls below matters. InitAIEquip fills the weapon list that
        // InitWeaponSkill searches, and InitAttribute initializes every weapon from the refreshed
        // attributes, so it must follow both.
        SkillUtils.InitEntitySkills(app, entity);
        // 载入AI 配置的技能
        InitAISkill(entity);
        // 载入AI 配置的装备
        InitAIEquip(entity);
        // 初始化武器技能
        InitWeaponSkill(entity);
        // 初始化角色属性
        InitAttribute(battleData, entity);
        // 初始化敌人行为树
        InitEnemyBehaviorTree(battleData, entity);
    }

    private void CreateMateData(BattleData battleData)
    {
        // An AI_Career other than None keeps only the boss AI configs whose first hero has that
        // career; with None, only the Dan filter applies.
        var gmCareer = GMConfig.AI_Career;
        var aiConfigs = new List<AIConfig>();
        if(gmCareer != CareerType.None) {
            aiConfigs = app.configData.bossAiConfigs.FindAll(ai => ai.Dan.IndexOf(app.appData.userInfo.Dan) >= 0 
                                                                   && app.configData.roleConfig[ai.UseHeros[0]].Career == gmCareer);
        }
        else {
            aiConfigs = app.configData.bossAiConfigs.FindAll(ai => ai.Dan.IndexOf(app.appData.userInfo.Dan) >= 0);
        }

        var entity = new BattleEntity(battleData, Utils.GetRandomInList(aiConfigs));
        entity.AddComponent<BulletComponent>(battleData.bulletComponent);
        entity.AddComponent<DamageComponent>(battleData.damageComponent);
        entity.AddComponent<BattleEntityComponent>(battleData.entityComponent);
        entity.AddComponent<CampComponent>(battleData.campComponent);
        entity.AddComponent<WarnComponent>(battleData.warnComponent);
        entity.AddComponent<FxComponent>(battleData.fxComponent);
        // Mates share the player's camp, so battleData.playerInfo must be set before this runs.
        entity.GetComponent<CampElementComponent>().Camp = battleData.playerInfo.GetComponent<CampElementComponent>().Camp;
        entity.roleMotionAction = new RoleMotionAction(battleData, entity);
        entity.nick = RandomString.GetRandomName();
            
        var roleId = Utils.GetRandomInList(entity.aIConfig.UseHeros);
        entity.roleConfig = app.configData.roleConfig[roleId];
        entity.GetComponent<MoveComponent>().r = entity.roleConfig.r;
        SkillUtils.InitEntitySkills(app, entity);
        // 载入AI 配置的技能
        InitAISkill(entity);
        // 载入AI 配置的装备
        InitAIEquip(entity);
        // 初始化武器技能
        InitWeaponSkill(entity);
        // 初始化角色属性
        InitAttribute(battleData, entity);
        // 初始化队友行为树
        InitMateBehaviorTree(battleData, entity);
    }

    private void CreateBossData(BattleData battleData)
    {
        // Config entry 75 is a 1-based position in bossAiConfigs: a value of 1 selects element 0.
        var bossIndex = app.configData.gameConfig[75].Value - 1;
        var entity = new BattleEntity(battleData, app.configData.bossAiConfigs[bossIndex]);
        // Stored in battleData.bossInfo. The rest matches CreateEnemyData except for the camp and
        // the behavior tree factory.
        battleData.bossInfo = entity;
        entity.AddComponent<BulletComponent>(battleData.bulletComponent);
        entity.AddComponent<DamageComponent>(battleData.damageComponent);
        entity.AddComponent<BattleEntityComponent>(battleData.entityComponent);
        entity.AddComponent<CampComponent>(battleData.campComponent);
        entity.AddComponent<WarnComponent>(battleData.warnComponent);
        entity.AddComponent<FxComponent>(battleData.fxComponent);
        entity.GetComponent<CampElementComponent>().Camp = battleData.campComponent.GetBossCamp();
        entity.roleMotionAction = new RoleMotionAction(battleData, entity);
        entity.nick = "Boos";
            
        var roleId = Utils.GetRandomInList(entity.aIConfig.UseHeros);
        entity.roleConfig = app.configData.roleConfig[roleId];
        entity.GetComponent<MoveComponent>().r = entity.roleConfig.r;
        SkillUtils.InitEntitySkills(app, entity);
        // 载入AI 配置的技能
        InitAISkill(entity);
        // 载入AI 配置的装备
        InitAIEquip(entity);
        // 初始化武器技能
        InitWeaponSkill(entity);
        // 初始化角色属性
        InitAttribute(battleData, entity);
        // 初始化敌人行为树
        InitBossBehaviorTree(battleData, entity);
    }

    /// <summary>
    /// 武器技能初始化
    /// </summary>
    /// <param name="player"></param>
    protected void InitWeaponSkill(BattleEntity player)
    {
        // Every AI gets weapons 11001 and 11009. The list searched here is the one InitAIEquip
        // filled with every weapon item config.
        var weapons = player.GetComponent<WeaponComponent>();

        var w = weapons.weaponInfos.Find(w => w.itemInfo.config.ID == 11001);
        weapons.AddWeapon(w);

        w = weapons.weaponInfos.Find(w => w.itemInfo.config.ID == 11009);
        weapons.AddWeapon(w);
        // 几率随机武器
        if (Utils.CountRoundRandom(0, 100) < player.aIConfig.WeaponRate)
        {
            var trialConfigs = new List<TrialConfig>();
            foreach (var config in app.configData.trialConfigs.Values)
            {
                if (config.ItemType == 1 && player.aIConfig.WeaponList.IndexOf(config.Id) >= 0)
                {
                    trialConfigs.Add(config);
                }
            }

            var trialConfig = Utils.GetItemByWeight(trialConfigs);
            w = weapons.weaponInfos.Find(w => w.itemInfo.config.ID == trialConfig.Id);
            weapons.AddWeapon(w);
        }

        // A nonzero GMConfig.AI_WEAPON adds that weapon on top of the ones already added.
        if (GMConfig.AI_WEAPON != 0)
        {
            w = weapons.weaponInfos.Find(w => w.itemInfo.config.ID == GMConfig.AI_WEAPON);
            weapons.AddWeapon(w);
        }

        weapons.ChangeWeapon();
        weapons.commit();

        // 武器技能初始化

        weapons.weaponInfos.ForEach((weapon) =>
        {
            // Runs for every entry in weaponInfos, not only the added weapons. Each weapon's type
            // sets the matching aIConfig.weaponConfig_N from aiWeaponConfigs, keyed by Weapon_N; a
            // type without a case sets nothing.
            switch (weapon.itemInfo.config.WeaponType)
            {
                case WeaponType.Knife:
                    player.aIConfig.weaponConfig_1 = app.configData.aiWeaponConfigs[player.aIConfig.Weapon_1];
                    break;
                case WeaponType.Pistol:
                    player.aIConfig.weaponConfig_2 = app.configData.aiWeaponConfigs[player.aIConfig.Weapon_2];
                    break;
                case WeaponType.RailGun:
                    player.aIConfig.weaponConfig_3 = app.configData.aiWeaponConfigs[player.aIConfig.Weapon_3];
                    break;
                case WeaponType.Uzi:
                    player.aIConfig.weaponConfig_4 = app.configData.aiWeaponConfigs[player.aIConfig.Weapon_4];
                    break;
                case WeaponType.ViralGun:
                    player.aIConfig.weaponConfig_5 = app.configData.aiWeaponConfigs[player.aIConfig.Weapon_5];
                    break;
                case WeaponType.ShotGun:
                    player.aIConfig.weaponConfig_6 = app.configData.aiWeaponConfigs[player.aIConfig.Weapon_6];
                    break;
                case WeaponType.SawGun:
                    player.aIConfig.weaponConfig_7 = app.configData.aiWeaponConfigs[player.aIConfig.Weapon_7];
                    break;
                case WeaponType.AssaultGun:
                    player.aIConfig.weaponConfig_8 = app.configData.aiWeaponConfigs[player.aIConfig.Weapon_8];
                    break;
                case WeaponType.RayGun:
                    player.aIConfig.weaponConfig_9 = app.configData.aiWeaponConfigs[player.aIConfig.Weapon_9];
                    break;
                case WeaponType.MiniGun:
                    player.aIConfig.weaponConfig_10 = app.configData.aiWeaponConfigs[player.aIConfig.Weapon_10];
                    break;
                case WeaponType.ShockGun:
                    player.aIConfig.weaponConfig_11 = app.configData.aiWeaponConfigs[player.aIConfig.Weapon_11];
                    break;
                case WeaponType.PowerGun:
                    player.aIConfig.weaponConfig_12 = app.configData.aiWeaponConfigs[player.aIConfig.Weapon_12];
                    break;
                case WeaponType.Bazooka:
                    player.aIConfig.weaponConfig_13 = app.configData.aiWeaponConfigs[player.aIConfig.Weapon_13];
                    break;
                case WeaponType.Grenade:
                    player.aIConfig.weaponConfig_14 = app.configData.aiWeaponConfigs[player.aIConfig.Weapon_14];
                    break;
                case WeaponType.FlashBomb:
                    player.aIConfig.weaponConfig_15 = app.configData.aiWeaponConfigs[player.aIConfig.Weapon_15];
                    break;
                case WeaponType.MediPack:
                    player.aIConfig.weaponConfig_16 = app.configData.aiWeaponConfigs[player.aIConfig.Weapon_16];
                    break;
                case WeaponType.Roll:
                    player.aIConfig.weaponConfig_17 = app.configData.aiWeaponConfigs[player.aIConfig.Weapon_17];
                    break;
            }
        });
    }

    /// <summary>
    /// AI 装备初始化
    /// </summary>
    /// <param name="player"></param>
    protected void InitAIEquip(BattleEntity player)
    {
        // Every item config of EquipType Weapon becomes a WeaponInfo at level 0 and quality 0.
        // This gives the full list from which InitWeaponSkill adds weapons.
        var equips = player.GetComponent<HeroModelComponent>();
        var weapons = player.GetComponent<WeaponComponent>();
        var skills = player.GetComponent<SkillComponent>();



        foreach (var itemConfig in app.configData.itemConfig.Values)
        {
            if (itemConfig.EquipType == EquipType.Weapon)
            {
                var propInfo = ItemUtils.CreateItem(app, itemConfig.ID, 1, 0, 0);
                var weaponInfo = new WeaponInfo();
                weaponInfo.itemInfo = propInfo;
                weaponInfo.commit();
                weapons.weaponInfos.Add(weaponInfo);
            }
        }

        // 武器是随机的
        var gears = new List<ItemConfig>();
        // Draws GearCount configs from GearList and keeps at most one per EquipType. An accepted
        // id is removed from configIds, and a rejected one stays and can be drawn again. Example:
        // GearCount 2 with two weapons and one other item in GearList yields one weapon and the
        // other item.
        var gearCount = player.aIConfig.GearCount; //武器+装备数量
        var configIds = new List<int>();
        configIds.AddRange(player.aIConfig.GearList);

        while (gearCount > 0)
        {
            var configId = Utils.GetRandomInList(configIds);
            var config = app.configData.itemConfig[configId];
            var index = gears.Find(equip => equip.EquipType == config.EquipType);

            if (index == null)
            {
                gears.Add(config);
                configIds.Remove(configId);
                gearCount--;
            }
        }

        // Only the skills of the chosen gear reach the entity's SkillComponent. Weapons are
        // created at level 0 and quality 0, and other gear takes a level from GearLevel and a
        // quality from GearQuality.
        for (int i = 0; i < gears.Count; i++)
        {
            ItemInfo itemInfo;
            if (gears[i].EquipType == EquipType.Weapon)
            {
                itemInfo = ItemUtils.CreateItem(app, gears[i].ID, 1, 0, 0);
            }
            else
            {
                itemInfo = ItemUtils.CreateItem(app, gears[i].ID, 1,
                    Utils.GetRandomInList<int>(player.aIConfig.GearLevel),
                    Utils.GetRandomInList<int>(player.aIConfig.GearQuality));
            }

            var skillComponent = itemInfo.GetComponent<SkillComponent>();
            for (int j = 0; j < skillComponent.skills.Count; j++)
            {
                var skill = new SkillInfo(skillComponent.skills[j].id, skillComponent.skills[j].level);
                skill.skillConfig = app.configData.skillConfigs[skill.id];
                SkillUtils.InitSkillEffects(app, skill);
                skills.AddSkill(skill);
            }
        }
    }

    /// <summary>
    /// AI 技能
    /// </summary>
    protected void InitAISkill(BattleEntity player)
    {
        var skills = player.GetComponent<SkillComponent>();
        // Skills and SkillLevels are parallel lists read by the same index.
        for (int i = 0; i < player.aIConfig.Skills.Count; i++)
        {
            var skill = new SkillInfo(player.aIConfig.Skills[i], player.aIConfig.SkillLevels[i]);
            skill.skillConfig = app.configData.skillConfigs[skill.id];
            SkillUtils.InitSkillEffects(app, skill);
            skills.AddSkill(skill);
        }
    }

    protected void InitAttribute(BattleData battleData, BattleEntity player)
    {
        // Attributes are refreshed first, so each weapon's InitWeapon and the starting hp read the
        // current values.
        AttributeUtils.RefreshSingleAttribute(player);
        var weaponComponent = player.GetComponent<WeaponComponent>();
        var attribute = player.GetComponent<AttributeComponent>();
        var currentAttribute = player.GetComponent<CurrentAttributeComponent>();
        weaponComponent.weaponInfos.ForEach( w=>w.InitWeapon(attribute));
        currentAttribute.hp = attribute.maxHpValue;
        currentAttribute.level = 1;
        currentAttribute.exp = 0;
        
        // Dan is drawn within two of the user's Dan and clamped to 1..11. Example: user Dan 10
        // gives min 8 and max 11, passed on as 8 and 12.
        int minDan = Mathf.Max(app.appData.userInfo.Dan-2, 1);
        int maxDan = Mathf.Min(app.appData.userInfo.Dan + 2, 11);
        currentAttribute.Dan = Utils.CountRoundRandom(minDan, maxDan+1);
        currentAttribute.commit();
        battleData.entityComponent.players.Add(player);
        
        // Set last, after the commit and after the entity has joined entityComponent.players.
        currentAttribute.IsCreateOver = true;
    }

    /// <summary>
    /// 敌人 行为树初始化
    /// </summary>
    /// <param name="battleData"></param>
    /// <param name="player"></param>
    protected void InitEnemyBehaviorTree(BattleData battleData, BattleEntity player)
    {
        // Each AI gets its own working data, linked to itself, the battle and the app. The enemy
        // tree is chosen by the role's career and, unlike the boss and mate trees, gets no
        // Transition call here.
        player.workingData = new AIEntityWorkingData();
        player.workingData.player = player;
        player.workingData.battleData = battleData;
        player.workingData.app = app;
        player.behaviorTree = AIEntityBehaviorTreeFactory.GetBehaviorTree(player.roleConfig.Career);
    }
    
    /// <summary>
    /// 敌人 行为树初始化
    /// </summary>
    /// <param name="battleData"></param>
    /// <param name="player"></param>
    private void InitBossBehaviorTree(BattleData battleData, BattleEntity player)
    {
        player.workingData = new AIEntityWorkingData();
        player.workingData.player = player;
        player.workingData.battleData = battleData;
        player.workingData.app = app;
        // Keys 2, 3 and 4 of skillOpenTimes take config entries 70, 71 and 72 before the tree's
        // first Transition.
        player.workingData.skillOpenTimes[2] = app.configData.gameConfig[70].Value;
        player.workingData.skillOpenTimes[3] = app.configData.gameConfig[71].Value;
        player.workingData.skillOpenTimes[4] = app.configData.gameConfig[72].Value;
        player.behaviorTree = BossEntityBehaviorTreeFactory.GetBehaviorTree(player.roleConfig.Career);
        player.behaviorTree.Transition(player.workingData);
    }
    
    /// <summary>
    /// 队友 行为树初始化
    /// </summary>
    /// <param name="battleData"></param>
    /// <param name="player"></param>
    private void InitMateBehaviorTree(BattleData battleData, BattleEntity player)
    {
        player.workingData = new AIEntityWorkingData();
        player.workingData.player = player;
        player.workingData.battleData = battleData;
        player.workingData.app = app;
        // Set before the first Transition, so the mate tree starts with this range.
        player.workingData.MateFindBoxRange = 15;
        player.behaviorTree = MateEntityBehaviorTreeFactory.GetBehaviorTree(player.roleConfig.Career);
        player.behaviorTree.Transition(player.workingData);
    }
}
