/*
 * Collects damage records during a frame and applies them in one batch. AddDamage queues a record
 * and, when the player is the source, counts the hit per skill id in battleData.skillHitCount.
 * ShowDamage does nothing while the queue is empty or the battle is not in Fight; in that case the
 * records stay queued for a later call. Otherwise it merges records that share type, target and
 * source, applies each merged value to the target's hp, then updates boss-damage ranks, hit
 * feedback and deaths. A dying target first gets a chance to use a near-death item, and kill
 * credit, drops, the kill feed and end-of-game checks run only if it is still dead.
 */
using System;
using System.Collections.Generic;
using LitJson;
using UnityEngine;

public class DamageComponent : IData, IComp
{
    /// <summary>
    /// Source of config tables, app data, the platform and cps systems, and the command objects
    /// sent from here.
    /// </summary>
    GameApp app; 
    /// <summary>
    /// Shared battle state: player, map counts, statistics, message and entity components, and the
    /// action queue.
    /// </summary>
    BattleData battleData; 

    public DamageComponent(GameApp app, BattleData battleData)
    {
        this.app = app;
        this.battleData = battleData;
    }

    /// <summary>
    /// Key passed to changeProperty together with a merged record that should be displayed.
    /// </summary>
    public const string SHOW_DAMAGE = "show-damage";
    /// <summary>
    /// Raw records queued by AddDamage since the last successful ShowDamage.
    /// </summary>
    public List<DamageInfo> damageInfos = new List<DamageInfo>();
    /// <summary>
    /// Scratch list used only inside ShowDamage. The first record of each group becomes the merged
    /// entry itself, so that queued DamageInfo object is changed in place.
    /// </summary>
    List<DamageInfo> mergedDamages = new List<DamageInfo>();

    /// <summary>
    /// Reads damageInfo.skill.id for player-sourced records, so those records need a skill. For
    /// example, the first player hit with a skill adds its id with 1, and each later hit adds 1.
    /// </summary>
    public void AddDamage(DamageInfo damageInfo)
    {
        this.damageInfos.Add(damageInfo);
        
        if (damageInfo.source == battleData.playerInfo)
        {
            if (battleData.skillHitCount.ContainsKey(damageInfo.skill.id))
            {
                battleData.skillHitCount[damageInfo.skill.id] += 1;
            }
            else
            {
                battleData.skillHitCount.Add(damageInfo.skill.id, 1);
            }
        }
    }

    public void ShowDamage()
    {
        if (damageInfos.Count <= 0 || battleData.state != GameState.Fight)
        {
            return;
        }
        
        DamageInfo damageInfoTemp = null;
        for (int i = 0; i < damageInfos.Count; i++)
        {
            damageInfoTemp = damageInfos[i];
            // Groups by damage type, target and source. For example, DAMAGE records of -10 and -5
            // from one source to one target become a single entry of -15.
            DamageInfo mergedDamage = mergedDamages.Find(d => d.damageType == damageInfoTemp.damageType &&
                d.target == damageInfoTemp.target && d.source == damageInfoTemp.source);
            if (mergedDamage == null)
            {
                mergedDamage = damageInfoTemp;
                mergedDamages.Add(mergedDamage);
            }
            else
            {
                mergedDamage.value += damageInfoTemp.value;
            }
        }

        foreach (DamageInfo damageInfo in mergedDamages)
        {
            AttributeComponent attribute = damageInfo.target.GetComponent<AttributeComponent>();
            CurrentAttributeComponent currentAttribute = damageInfo.target.GetComponent<CurrentAttributeComponent>();
            // A target that is already dead is skipped, so it is neither damaged again nor killed
            // a second time in the same batch.
            if (currentAttribute.IsAlive == false)
            {
                continue;
            }
            
            //疼痛计数
            if (damageInfo.damageType == DamageType.DAMAGE )
            {
                // Counts once per merged entry, not once per raw record.
                if (damageInfo.source == this.battleData.playerInfo)
                {
                    this.battleData.Damage++;
                }
                //保证伤害最小是伤害
                damageInfo.value = Mathf.Min(-1, damageInfo.value);
            }

            // Negative values are damage and positive values are healing. For example, hp 50 with
            // value -15 and maxHpValue 100 gives 35, and hp 95 with +20 is capped at 100. Because
            // DAMAGE was forced to at most -1 above, a DAMAGE of -0.3 removes 1 hp.
            currentAttribute.hp = Mathf.Min(currentAttribute.hp + damageInfo.value, attribute.maxHpValue);
            currentAttribute.hp = Mathf.Max(0, currentAttribute.hp);
            currentAttribute.commit();
            // Uses the merged value after hp has already been written.
            addBossDamage(damageInfo);
            if (damageInfo.target is BattleEntity)
            {
                // Values strictly between -1 and 1, such as 0.5, are not shown, except for Dodge.
                if (damageInfo.damageType == DamageType.Dodge || damageInfo.value >= 1 ||
                    damageInfo.value <= -1)
                {
                    changeProperty(SHOW_DAMAGE, damageInfo);
                    commit();
                }
            }

            if (damageInfo.damageType == DamageType.DAMAGE || damageInfo.damageType == DamageType.CRITICAL)
            {
                if (damageInfo.source == battleData.playerInfo || damageInfo.target == battleData.playerInfo)
                {
                    // Applies to DAMAGE and CRITICAL hits that involve the player as either side.
                    battleData.playerInfo.GetComponent<MoveComponent>().shake(0.1f);
                    this.app.platformSystem.zhendong(100);
                }
            }

            // The kind of source decides who gets the kill credit: the safe area gets none, a
            // BattleEntity gets it directly, and a bullet passes it to the entity that fired it.
            if (currentAttribute.IsDead)
            {
                if (damageInfo.source is SafeAreaEntity)
                {
                    // useNearDeathItem may bring the target back, so IsDead is checked again. The
                    // continue skips the remaining kill handling for safe-area damage.
                    damageInfo.target.GetComponent<PropComponent>().useNearDeathItem(damageInfo.target as BattleEntity);
                    if (currentAttribute.IsDead)
                    {
                        SafeAreaKill((BattleEntity) damageInfo.target);
                    }
                    continue;
                }

                if (damageInfo.source is BattleEntity)
                {
                    //击杀
                    if (damageInfo.target is BattleEntity)
                    {
                        damageInfo.target.GetComponent<PropComponent>().useNearDeathItem(damageInfo.target as BattleEntity);
                        if (currentAttribute.IsDead)
                        {
                            CurrentAttributeComponent sourceCurrentAttribute =
                                damageInfo.source.GetComponent<CurrentAttributeComponent>();
                            // SkillCount goes up on every kill and on every opened box.
                            sourceCurrentAttribute.SkillCount = sourceCurrentAttribute.SkillCount + 1;
                            sourceCurrentAttribute.commit();
                        
                            // KillEnemy runs before SelectWeapon. SelectWeapon only acts when the
                            // killer is the player.
                            KillEnemy((BattleEntity) damageInfo.source, (BattleEntity) damageInfo.target);
                            this.SelectWeapon((BattleEntity) damageInfo.source);
                        }
                    }

                    if (damageInfo.target is BoxEntity)
                    {
                        // Opening a box does not go through the near-death item check.
                        this.OpenBox(((BattleEntity) damageInfo.source), ((BoxEntity) damageInfo.target));
                    }
                }else if(damageInfo.source is BulletEntity){
                    // The cast uses as, so a bullet fired by a non-BattleEntity yields null here.
                    BattleEntity sourceBattle = ((BulletEntity) damageInfo.source).source as BattleEntity;
                    //箭矢击杀
                    if (damageInfo.target is BattleEntity)
                    {
                        damageInfo.target.GetComponent<PropComponent>().useNearDeathItem(damageInfo.target as BattleEntity);
                        if (currentAttribute.IsDead)
                        {   
                            CurrentAttributeComponent sourceCurrentAttribute = sourceBattle.GetComponent<CurrentAttributeComponent>();
                            sourceCurrentAttribute.SkillCount = sourceCurrentAttribute.SkillCount + 1;
                            sourceCurrentAttribute.commit();
                        
                            KillEnemy(sourceBattle, (BattleEntity) damageInfo.target);
                            this.SelectWeapon(sourceBattle);
                        }
                    }

                    if (damageInfo.target is BoxEntity)
                    {
                        this.OpenBox(sourceBattle, ((BoxEntity) damageInfo.target));
                    }
                }
            }
        }

        // Clearing both lists ends the batch. mergedDamages must start empty on each call, or
        // entries from an earlier call would be merged into the new ones.
        mergedDamages.Clear();
        damageInfos.Clear();
    }

    /// <summary>
    /// Only the player gains PopSkillCount and is sent a weapon selection, whether the trigger was
    /// a kill or a box.
    /// </summary>
    private void SelectWeapon(BattleEntity source)
    {
        //武器随机赠送
        if (battleData.IsPlayer(source))
        {
            battleData.PopSkillCount++;
            new GetSelectWeaponsCmd(this.app).Send(source,battleData);
        }
    }

    /// <summary>
    /// Skipped in PVP. Counts only damage from a non-boss BattleEntity to a boss. The value is
    /// negated, so a -15 hit adds 15 to BossDamage, and healing a boss would lower it. ChangeRank
    /// then moves that player up the leaderboard.
    /// </summary>
    private void addBossDamage(DamageInfo damage)
    {
        if (battleData.battleType == BattleType.PVP)
        {
            return;
        }

        if (battleData.IsBoss(damage.source) == false && battleData.IsBoss(damage.target) == true)
        {
            if (damage.source is BattleEntity)
            {
                DamageStatisticSelementComponent selementComponent = damage.source.GetComponent<DamageStatisticSelementComponent>();
                selementComponent.BossDamage += -damage.value;
                selementComponent.commit();
                battleData.damageStatisticComponent.ChangeRank(selementComponent);
                battleData.damageStatisticComponent.commit();
            }
        }
    }

    /// <summary>
    /// Runs in this order: mark the target dead, update the role count, credit the kill, update
    /// player statistics, stamp the kill time, move drops, post the message, check for game over,
    /// then update the MVP. The role count must change before IsGameOver, because IsGameOver reads
    /// enemyCount.
    /// </summary>
    private void KillEnemy(BattleEntity source, BattleEntity target)
    {
        target.die();

        this.changeRoleCount(target);
        
        //角色属性
        CurrentAttributeComponent currentAttribute = source.GetComponent<CurrentAttributeComponent>();
        currentAttribute.killCount++;

        //玩家统计
        if (source == battleData.playerInfo)
        {
            // Daily_Combo_Kill receives the running killCount, while Daily_Total_Kill sends 0 as
            // its second argument.
            new UpdateTaskCmd(this.app).Send(TaskConditionType.Daily_Total_Kill,0,1);
            new UpdateTaskCmd(this.app).Send(TaskConditionType.Daily_Combo_Kill,currentAttribute.killCount,1);
            battleData.KillCount++;
            var curKilles = app.appData.rankData.TodayKill;
            // Today's kills are tallied per career of the player's role.
            curKilles[battleData.playerInfo.roleConfig.Career]++;

             //cps-上报首场战斗击杀数
            if (battleData.isFirstBattle == 1 && currentAttribute.killCount <= battleData.mapInfo.totalEnemyCount)
            {
                this.app.cpsSystem.EventRequest((300 + currentAttribute.killCount -1).ToString(), "1");
            }
            // The IsKilled flag makes the save and the "1stkill" report happen once per user.
            if (app.appData.userInfo.IsKilled == false)
            {
                app.appData.userInfo.IsKilled = true;
                new SaveUserInfoCmd(app).Send();
                this.app.platformSystem.reportEvent("1stkill");
            }
        }

        currentAttribute.lastKillTime = Utils.GetTimeStamp();
        currentAttribute.commit();
        
        // When the killer is a boss, the victim's drops are not moved to it.
        if (battleData.IsNotBoss(source))
        {
            DropEnemyItems(source,target);
        }

        MessageComponent messageComponent = battleData.messageComponent;
        messageComponent.ShowMessage(source.nick + "<color=#F86959>击败了</color>" + target.nick + "\n");
        messageComponent.commit();
        IsGameOver(source, target);
        battleData.entityComponent.UpdateMVP();
    }

    /// <summary>
    /// Works like KillEnemy but has no killer, so there is no kill credit and no drops, and a null
    /// source reaches IsGameOver and PlayerDead.
    /// </summary>
    private void SafeAreaKill(BattleEntity target)
    {
        target.die();
        this.changeRoleCount(target);
        MessageComponent messageComponent = battleData.messageComponent;
        messageComponent.ShowMessage(target.nick + "<color=#F86959>被毒死了</color>\n");
        messageComponent.commit();
        IsGameOver(null, target);
        battleData.entityComponent.UpdateMVP();
    }

    /// <summary>
    /// Only PVP and Boss battles have end-of-game handling; any other battle type does nothing
    /// here.
    /// </summary>
    void IsGameOver(BattleEntity source, BattleEntity target)
    {
        if (battleData.battleType == BattleType.PVP)
        {
            IsPvpGameOver(source, target);
            return;
        }

        if (battleData.battleType == BattleType.Boss)
        {
            IsPvEGameOver(source, target);
            return;
        }
    }
    
    void IsPvpGameOver(BattleEntity source, BattleEntity target)
    {
        //更新角色rank
        if (battleData.IsNotPlayer(target))
        {
            // enemyCount has already been decremented. For example, going from 5 to 4 ranks the
            // victim 6th.
            target.GetComponent<CurrentAttributeComponent>().Rank = battleData.mapInfo.enemyCount+2;
        }
        //玩家死亡
        if (battleData.IsPlayer(target))
        {
            // Returns so the player's death never falls through to the win checks below.
            battleData.DeadCount++;
            PlayerDead(source, target);
            return;
        }

        //无人免死金牌
        if (battleData.mapInfo.enemyCount == 0)
        {
            // No enemy is left, so the player wins with Ranking 1.
            this.battleData.Ranking = 1;
            this.battleData.playerInfo.GetComponent<CurrentAttributeComponent>().Rank = this.battleData.Ranking;
            this.battleData.refreshEnityRank();
            battleData.state = GameState.GameOver;
            battleData.commit();
            
            battleData.queue.addAction(new PlayWinAction(battleData,battleData.playerInfo,5));
            return;
        }
        
        //最后一名游戏结束
        if (battleData.mapInfo.enemyCount == 1 && battleData.playerInfo.GetComponent<RoleStatusComponent>().isDead)
        {
            // The player is already dead and one enemy remains, so that enemy wins, while the
            // player keeps the Ranking set in PlayerDead.
            BattleEntity winPlayer = battleData.entityComponent.GetWinPlayer();
            winPlayer.GetComponent<CurrentAttributeComponent>().Rank = 1;
            this.battleData.playerInfo.GetComponent<CurrentAttributeComponent>().Rank = this.battleData.Ranking;
            this.battleData.refreshEnityRank();
            battleData.state = GameState.GameOver;
            battleData.commit();
            battleData.queue.addAction(new PlayWinAction(battleData,winPlayer,5));
        }
    }

    void IsPvEGameOver(BattleEntity source, BattleEntity target)
    {
        //boss死亡
        if (battleData.IsBoss(target))
        {
            // Boss kill: boss items drop, a tip names the killer, and a win action for
            // GetWinPlayer is queued with 10 instead of PVP's 5.
            DropBossItems(source, target);
            battleData.ShowKillBossTip(source.nick);
            battleData.commit();
            BattleEntity winPlayer = battleData.entityComponent.GetWinPlayer();
            battleData.queue.addAction(new PlayWinAction(battleData,winPlayer,10));
            return;
        }
        
        //玩家死亡
        if (battleData.IsPlayer(target))
        {
            PlayerDead(source, target);
            return;
        }
    }

    /// <summary>
    /// An enemy death decrements enemyCount, while the player's death calls rebirthChange instead.
    /// </summary>
    private void changeRoleCount(BattleEntity target)
    {
        if (target != battleData.playerInfo)
        {
            battleData.mapInfo.enemyCount--;
            battleData.mapInfo.commit();
        }
        else
        {
            battleData.mapInfo.rebirthChange();
            battleData.mapInfo.commit();
        }
    }

    private void PlayerDead(BattleEntity source, BattleEntity target)
    {
        if (battleData.battleType == BattleType.PVP)
        {
            // For example, with 3 enemies still alive the player is ranked 4.
            this.battleData.Ranking = battleData.mapInfo.enemyCount + 1;
            target.GetComponent<CurrentAttributeComponent>().Rank = this.battleData.Ranking;
            //展示免死
            if (battleData.mapInfo.enemyCount > 1)
            {
                // While more than one enemy is alive the player is offered a revive and the game
                // goes on. The killer's nick is null for a safe-area death.
                this.battleData.ShowRevive(source == null? null: source.nick);
                battleData.commit();
                return;
            }
            // Only one enemy is left, so it wins.
            BattleEntity winPlayer = battleData.entityComponent.GetWinPlayer();
            winPlayer.GetComponent<CurrentAttributeComponent>().Rank = 1;
            this.battleData.playerInfo.GetComponent<CurrentAttributeComponent>().Rank = this.battleData.Ranking;
            this.battleData.refreshEnityRank();
            battleData.state = GameState.GameOver;
            battleData.commit();
            battleData.queue.addAction(new PlayWinAction(battleData,winPlayer,5));
            return;
        }
        
        // Non-PVP battles offer the boss revive instead.
        battleData.ShowBossRevive();
        battleData.commit();
    }

    /// <summary>
    /// Each entry of the box's Param is a box id. Its configs are filtered by the user's level into
    /// dropList, and one item is picked by weight, so a Param whose configs all fail the filter
    /// drops nothing.
    /// </summary>
    private void OpenBox(BattleEntity source, BoxEntity target)
    {
        CurrentAttributeComponent currentAttribute =
            source.GetComponent<CurrentAttributeComponent>();
        currentAttribute.SkillCount = currentAttribute.SkillCount + 1;
        currentAttribute.commit();
        
        for (int i = 0; i < target.config.Param.Count; i++)
        {
            //一个Param表示一次掉落
            List<BoxConfig> boxConfigs = app.configData.boxByBoxIdConfigs[target.config.Param[i]];
            dropList.Clear();
            for (int j = 0; j < boxConfigs.Count; j++)
            {
                //物品掉落等级限制
                if (boxConfigs[j].LevelRange.Count == 0 ||
                    boxConfigs[j].LevelRange.IndexOf(this.app.appData.userInfo.level) >=0)
                {
                    dropList.Add(boxConfigs[j]);
                }
            }

            if (dropList.Count > 0)
            {
                DropBox(source, target, dropList.GetItemByWeight());
            }
        }
        
        SelectWeapon(source);

        if (source == battleData.playerInfo)
        {
            battleData.OpenBoxCount++;
            new UpdateTaskCmd(this.app).Send(TaskConditionType.Daily_Open_Box,0,1);
        }
    }
    
    /// <summary>
    /// An ItemId of 0 means the pick yields nothing. The offset is the unit vector (0,0,1) turned
    /// by 360·r1 degrees about the y axis and scaled by -3 + 4·r2, so it lies along a random
    /// heading at a signed length from -3 to 1. For example, r1 = 0.25 and r2 = 0.5 give (-1,0,0).
    /// The item is also added to source.drops, so it changes hands again if the source is killed.
    /// </summary>
    private void DropBox(BattleEntity source, BaseEntity target, BoxConfig boxConfig)
    {
        if (boxConfig.ItemId == 0)
        {
            return;
        }
        
        ItemInfo item = ItemUtils.CreateItem(app, boxConfig.ItemId, boxConfig.ItemNum,boxConfig.Level, boxConfig.Quality);

        //掉落物品产生的位置点
        Vector3 point = new Vector3(0, 0, 1);
        point = Quaternion.AngleAxis(360 * Utils.CountRoundRandom(0f, 1f), Vector3.up) * point; 
        point = point * (-3 + Utils.CountRoundRandom(0f, 1f) * 4);
        battleData.entityComponent.AddItem(source, item,target.GetComponent<MoveComponent>().pos + point);
        battleData.entityComponent.commit();
        source.drops.Add(item);
    }

    /// <summary>
    /// Places every carried item at the victim's position and moves it to the killer's drops, then
    /// empties the victim's list so the items cannot drop twice.
    /// </summary>
    private void DropEnemyItems(BattleEntity source, BattleEntity target)
    {
        //掉落敌方未使用的物品
        //掉落敌方装备
        for (int i = 0; i < target.drops.Count; i++)
        {
            source.drops.Add(target.drops[i]);
            Vector3 dropPosition = target.GetComponent<MoveComponent>().pos;
            battleData.entityComponent.AddItem(source, target.drops[i], dropPosition);
            battleData.entityComponent.commit();
        }

        target.drops.Clear();
    }

    /// <summary>
    /// Shared scratch list. OpenBox clears it before each Param.
    /// </summary>
    private List<BoxConfig> dropList= new List<BoxConfig>();

    /// <summary>
    /// The boss item id comes from gameConfig entry 78. FindAll returns a new list, so the level
    /// filter leaves the config table untouched.
    /// </summary>
    private void DropBossItems(BattleEntity source, BattleEntity target)
    {
        ItemConfig bossItemConfig = app.configData.itemConfig[app.configData.gameConfig[78].Value];
        for (int i = 0; i < bossItemConfig.Param.Count; i++)
        {
            List<BoxConfig> bossBoxConfigs = app.configData.boxByBoxIdConfigs[bossItemConfig.Param[i]];
            bossBoxConfigs = bossBoxConfigs.FindAll(
                box => (box.LevelRange.Count == 0 || box.LevelRange.IndexOf(this.app.appData.userInfo.level) >=0));
            if (bossBoxConfigs.Count > 0)
            {
                DropBox(source, target, bossBoxConfigs.GetItemByWeight());
            }
        }
    }
}
