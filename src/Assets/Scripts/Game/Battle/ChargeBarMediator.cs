/*
 * Creates a charge bar for each player. At init it subscribes to add-player and remove-player
 * events and fills ChargeBarPool from a prefab. Once the base start resolves, it adds a bar for
 * each existing player whose aIConfig is null. Bars are taken from the pool, registered with the
 * system and bound to the role. On removal, the bar is found by its role and removed from the
 * system.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ChargeBarMediator : BaseMediator
{
    private List < ChargeBarItemMediator > usedCB = new List < ChargeBarItemMediator >(); 
    public const string CB_PREFAB_PATH = "Battle/Prefabs/Role/ChargeBarPrefab";
    public Transform CBRoot;

    private BattleData battleData;

    public override RSG.IPromise DoInit()
    {
        battleData = stageData as BattleData;
        regist(battleData.entityComponent, "add-player", OnAddPlayer);
        regist(battleData.entityComponent, "remove-player", OnRemovePlayer);

        ChargeBarPool.Init(app.assetSystem.LoadGameObject(CB_PREFAB_PATH), CBRoot, 21);
        return base.DoInit();
    }

    public override RSG.IPromise DoStart()
    {
        base.DoStart().Then(() =>
        {

            for (var i = 0; i < battleData.entityComponent.players.Count; i++)
            {
                object[] objects = new object[] { battleData.entityComponent.players[i] };
                // Only players without an AI config get a bar in this start pass; later add-player
                // events add one with no such check.
                if (battleData.entityComponent.players[i].aIConfig == null)
                {
                    OnAddPlayer(objects);
                }
            }
        }).Catch((e) =>
        {
            AppLog.Log(e);
        });
        return base.DoStart();
    }

    public override RSG.IPromise DoStop()
    {
        ChargeBarPool.Destroy();
        return base.DoStop();
    }

    private void OnAddPlayer(object[] args)
    {
        BattleEntity roleEntity = args[0] as BattleEntity;

        ChargeBarItemMediator reloadBar = ChargeBarPool.Get();
        system.AddMediator(reloadBar);

        reloadBar.roleEntity = roleEntity;
        usedCB.Add(reloadBar);
    }

    private void OnRemovePlayer(object[] args)
    {
        for (var i = 0; i < usedCB.Count; i++)
        {
            // The removed entity is matched by reference, and the loop stops after the first
            // match.
            if (usedCB[i].roleEntity == args[0])
            {
                system.RemoveBean(usedCB[i]);
                usedCB.Remove(usedCB[i]);
                return;
            }
        }
    }


}
