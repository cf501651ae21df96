/*
 * Places the map at start. DoStart moves MapRoot to the local position of a random entry in
 * spawns, then copies MapRoot's resulting world position into the safe-area entity's
 * MoveComponent, so the safe area starts at the map's position.
 */
using RSG;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.AI;

public class MapMediator : BaseMediator
{
    public Transform MapRoot;

    public Camera battleCamera;

    public List<Transform> spawns;

    Dictionary<string, Transform> blockLayers = new Dictionary<string, Transform>();
    BattleData battleData;
    public override IPromise DoInit()
    {
        battleData = (BattleData)stageData;
        return base.DoInit();
    }

    public override IPromise DoStart()
    {
        OnMapChange(null);
        return base.DoStart();
    }

    public override IPromise DoStop()
    {
        return base.DoStop();
    }

    void OnMapChange(object[] args)
    {
        MapRoot.localPosition = Utils.GetRandomInList(spawns).localPosition;
        // Uses the world position after the local move, so it includes the effect of MapRoot's
        // parent transforms.
        battleData.entityComponent.safeAreaEntity.GetComponent<MoveComponent>().pos = MapRoot.position;

    }
}
