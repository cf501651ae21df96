/*
 * Drives a battle each frame and each second. DoStart registers with the update system, resets the
 * map index and sets up damage statistics for boss battles. It also adds every player to the safe
 * area's hit list. DoStop unregisters. frameUpdate always advances the sequence queue. Then, while
 * the guide has stopped updates, it updates only the player. In Prepare or Settlement it updates
 * nothing more. In any other state it updates the map, entities, bullets, warnings and fx, in that
 * order. secondUpdate counts down prop spawn timers and then updates the entities once per second.
 */
using UnityEngine;
using UnityEngine.AI;
public class BattleSystem : BaseSystem, UpdateAble
{
    protected BattleData battleData;
    protected MapInfo mapInfo;

    private const string BattleSystem_1 = "BattleSystem_1";
    private const string BattleSystem_2 = "BattleSystem_2";
    private const string BattleSystem_3 = "BattleSystem_3";
    private const string BattleSystem_4 = "BattleSystem_4";
    private const string BattleSystem_5 = "BattleSystem_5";
    private const string BattleSystem_6 = "BattleSystem_6";
    private const string BattleSystem_7 = "BattleSystem_7";
    private const string BattleSystem_8 = "BattleSystem_8";

    public override RSG.IPromise DoInit()
    {
        battleData = stageData as BattleData;
        mapInfo = battleData.mapInfo;
        return base.DoInit();
    }

    public override RSG.IPromise DoStart()
    {
        app.updateSystem.regist(this);
        battleData.currentMapIndex = 0;
        battleData.commit();
        if (battleData.battleType == BattleType.Boss) {
            battleData.damageStatisticComponent.InitData(battleData.entityComponent.players, battleData.bossInfo);
        }

        battleData.entityComponent.safeAreaEntity.addToHit(battleData.entityComponent.players);
        return base.DoStart();
    }

    public override RSG.IPromise DoStop() {
        app.updateSystem.unregist(this);
        return base.DoStop();
    }

    public void frameUpdate(float delta)
    {
        battleData.queue.frameUpdate(delta);
        //任务帮主的帧数继续走逻辑；
        if(app.appData.guideData.isStopUpdate)
        {
            battleData.playerInfo.frameUpdate(delta);
            return;
        }
        // The guide check comes first, so the player keeps updating under the guide even in
        // Prepare or Settlement.
        if (battleData.state == GameState.Prepare || battleData.state == GameState.Settlement)
        {
            return;
        }
        battleData.mapInfo.frameUpdate(delta);
        battleData.entityComponent.frameUpdate(delta);
        battleData.bulletComponent.frameUpdate(delta);
        battleData.warnComponent.frameUpdate(delta);
        battleData.fxComponent.frameUpdate(delta);

    }

    public void secondUpdate() {
        for (int i = 0; i < battleData.entityComponent.props.Count; i++) {
            PropSpawn p = battleData.entityComponent.props[i];
            // Only positive timers count down, and an item spawns on the call that takes a timer
            // from 1 to 0. Example: a Timer of 2 spawns on the second call and then stays idle at
            // 0.
            if (p.Timer > 0) {
                p.Timer--;
                if (p.Timer == 0) {
                    // The item is picked at random from the map's prop list and created with a
                    // count of 1, then committed to its spawn point.
                    var itemConfig = Utils.GetRandomInList<ItemConfig>(battleData.mapInfo.props);
                    var info = ItemUtils.CreateItem(app, itemConfig.ID, 1);
                    info.AddComponent<DamageComponent>(battleData.damageComponent);
                    p.propInfo = info;
                    p.commit();
                }
            }
        }
        battleData.entityComponent.secondUpdate();
    }
}
