/*
 * Queues damage events and turns them into pooled floating numbers. Each show-damage event appends
 * its DamageInfo to a list. Update takes at most one entry per frame, in arrival order, gets a
 * DamageItemMediator from DamageTextPool, registers it, and shows the value on the target.
 */
using System.Collections.Generic;
using UnityEngine;

public class DamageMediator : BaseMediator {
    public const string DAMAGE_PREFAB_PATH = "Battle/Prefabs/Role/DamagePrefab";
    public Transform DamaeTextRoot;
    List < DamageInfo > damageInfos = new List < DamageInfo >();
    private BattleData battleData;
    public override RSG.IPromise DoInit()
    {
        battleData = stageData as BattleData;

        regist(battleData.damageComponent, "show-damage", OnShowDamage);
        DamageTextPool.Init(app.assetSystem.LoadGameObject(DAMAGE_PREFAB_PATH), DamaeTextRoot, 42);

        return base.DoInit();
    }

    public override RSG.IPromise DoStart()
    {
        return base.DoStart();
    }

    public override RSG.IPromise DoStop()
    {
        DamageTextPool.Destroy();

        return base.DoStop();
    }

    private void OnShowDamage(object[] args){
        DamageInfo damageInfo = args[0] as DamageInfo;
        damageInfos.Add(damageInfo);
    }




    void Update () {
        // Only one number is spawned per frame, so a burst of hits is spread over the frames that
        // follow.
        if (damageInfos.Count > 0)
        {
            DamageInfo damageInfo = damageInfos[0];
            damageInfos.RemoveAt(0);

            // The target is cast to BattleEntity, and OnShowDamage reads its components.
            BattleEntity entity = damageInfo.target as BattleEntity;

           DamageItemMediator damageItem = DamageTextPool.Get();
            system.AddMediator(damageItem);
            damageItem.OnShowDamage(entity, (float)damageInfo.value, damageInfo.damageType);
        }
    }
}
