/*
 * Manages the world-space health bars and health text for players. DoInit sets up two pools from
 * prefabs and listens for add-player and remove-player. Each added player gets one HpItemMediator
 * and one HpTextItemMediator, each added to the system, bound to the player and tracked in a list.
 * Removal finds the first bar and the first text for that player and removes each from the system
 * and from its list. DoStop destroys both pools.
 */
using System.Collections.Generic;
using UnityEngine;
using RSG;

public class HpMediator : BaseMediator
{
    public const string HP_PREFAB_PATH = "Battle/Prefabs/Role/HPPrefab";
    public const string HPTEXT_PREFAB_PATH = "Battle/Prefabs/Role/HPTextPrefab";

    public Transform HpRoot;
    public Transform HpTextRoot;
    BattleData battleData;


    List<HpItemMediator> usedHP = new List<HpItemMediator>();
    List<HpTextItemMediator> usedHpText = new List<HpTextItemMediator>();

    public override IPromise DoInit()
    {
        battleData = (BattleData)stageData;
        regist(battleData.entityComponent, "add-player", OnAddPlayer);
        regist(battleData.entityComponent, "remove-player", OnRemovePlayer);
        HpPool.Init(app.assetSystem.LoadGameObject(HP_PREFAB_PATH), HpRoot, 21);
        HpTextPool.Init(app.assetSystem.LoadGameObject(HPTEXT_PREFAB_PATH), HpTextRoot, 21);
        return base.DoInit();
    }

    public override IPromise DoStart()
    {
        // Players already present get their bars only after the base start promise resolves. A
        // failure there is passed to AppLog.
        base.DoStart().Then(() =>
        {
            for (int i = 0; i < battleData.entityComponent.players.Count; i++)
            {
                object[] pa = { battleData.entityComponent.players[i] };
                OnAddPlayer(pa);
            }
        }).Catch(e =>
        {
            AppLog.Log.Invoke(e);
        });

        return base.DoStart();
    }

    public override IPromise DoStop()
    {
        HpPool.Destroy();
        HpTextPool.Destroy();
        return base.DoStop();
    }

    #region private
    void OnAddPlayer(object[] args)
    {
        BattleEntity role = args[0] as BattleEntity;
        HpItemMediator hpMediator = HpPool.Get();
        system.AddMediator(hpMediator);
        hpMediator.roleEntity = role;
        usedHP.Add(hpMediator);

        HpTextItemMediator hpTextMediator = HpTextPool.Get();
        system.AddMediator(hpTextMediator);
        hpTextMediator.roleEntity = role;
        usedHpText.Add(hpTextMediator);
    }
    void OnRemovePlayer(object[] args)
    {
        // Matching is by reference against the event's first argument, and break stops at the
        // first match, so only one bar per player is removed.
        for (int i = 0; i < usedHP.Count; i++)
        {
            if (usedHP[i].roleEntity == args[0])
            {
                system.RemoveBean(usedHP[i]);
                usedHP.Remove(usedHP[i]);
                break;
            }
        }
        for (int i = 0; i < usedHpText.Count; i++)
        {
            if (usedHpText[i].roleEntity == args[0])
            {
                system.RemoveBean(usedHpText[i]);
                usedHpText.Remove(usedHpText[i]);
                break;
            }
        }
    }
    #endregion
}
