/*
 * Places a pooled RoleItemMediator in the scene for each player entity the battle's entity
 * component adds, and returns it to the pool on removal. DoInit chooses the spawn points this
 * battle will use and records every spawn position on the entity component. DoStart creates views
 * for players already present once the base start resolves, and "add-player" events add the rest.
 * Each new player takes the next chosen spawn and gets a fresh NavMeshPath.
 */
using System.Collections.Generic;
using RSG;
using UnityEngine;
using UnityEngine.AI;
using UObject = UnityEngine.Object;

public class RoleMediator : BaseMediator
{
    public const string ROLE_PREFAB_PATH = "Battle/Prefabs/Role/PlayerItem";

    public Transform RoleRoot;
    private List<RoleItemMediator> usedRoles = new List<RoleItemMediator>();
    private List<RoleItemMediator> unusedRoles = new List<RoleItemMediator>();
    public List<Transform> totalSpawns;
    private List<Transform> spawns;
    private BattleData battleData;


    public override IPromise DoInit()
    {
        battleData = (BattleData) stageData;
        
        regist(battleData.entityComponent,"add-player",OnAddPlayer);
        regist(battleData.entityComponent,"remove-player",OnRemovePlayer);

        // Boss mode adds one slot and other modes two on top of enemyCount; with enemyCount 8
        // outside boss mode, 10 spawns are picked through Utils.GetRandomItemInList.
        int teamCount = battleData.battleType == BattleType.BossMode?1:2;
        spawns = Utils.GetRandomItemInList(totalSpawns,battleData.mapInfo.enemyCount+ teamCount);
        // Every spawn position is recorded, not only the picked ones.
        for (int i = 0; i < totalSpawns.Count; i++)
        {
            battleData.entityComponent.spwans.Add(totalSpawns[i].position);
        }
        
        return base.DoInit();
    }

    public override IPromise DoStart()
    {
        IPromise p = base.DoStart();
        // The Then callback runs after the base start resolves, and errors in it are logged; the
        // caller still receives the base promise p.
        p.Then(() =>
               {
                   for (int i = 0; i < battleData.entityComponent.players.Count; i++)
                   {
                       OnAddPlayer(battleData.entityComponent.players[i]);
                   }
               }).Catch((e) => {
                    AppLog.Log(e);
               });
        return p;
    }

    public override IPromise DoStop()
    {
        return base.DoStop();
    }

    void OnAddPlayer(params object[] args)
    {
        // args[0] must be the BattleEntity being added.
        BattleEntity entity = args[0] as BattleEntity;

        SkillComponent skill = entity.GetComponent<SkillComponent>();
        RoleItemMediator roleItemMediator;
        // Reuses the first pooled item if any, otherwise instantiates the role prefab.
        if (unusedRoles.Count > 0)
        {
            roleItemMediator = unusedRoles[0];
            unusedRoles.RemoveAt(0);
        }
        else
        {
            roleItemMediator = UObject.Instantiate(app.assetSystem.LoadGameObject(ROLE_PREFAB_PATH))
                .GetComponent<RoleItemMediator>();
        }

        // The roleEntity setter reads battleData cached in the item's DoInit, so the item must be
        // initialised before the entity is assigned.
        system.AddMediator(roleItemMediator);
        roleItemMediator.roleEntity = entity;
        roleItemMediator.transform.SetParent(RoleRoot);
        usedRoles.Add(roleItemMediator);
        // Each added player takes the first remaining picked spawn; more players than picked
        // spawns make spawns[0] throw ArgumentOutOfRangeException.
        Transform spawn = spawns[0];
        spawns.RemoveAt(0);
        entity.GetComponent<MoveComponent>().path = new NavMeshPath();
        entity.GetComponent<MoveComponent>().pos = spawn.position;
        entity.GetComponent<MoveComponent>().commit();
    }

    void OnRemovePlayer(params object[] args)
    {
        for (int i = 0; i < usedRoles.Count; i++)
        {
            // The comparison is by reference, since args[0] is typed object; a matched item leaves
            // the system and moves from the used list to the pool.
            if (usedRoles[i].roleEntity == args[0])
            {
                system.RemoveBean(usedRoles[i]);
                unusedRoles.Add(usedRoles[i]);
                usedRoles.Remove(usedRoles[i]);
            }
        }
    }
}
