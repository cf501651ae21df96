/*
 * Sets up the box pools and binds scene box objects to battle entities. DoInit pre-creates ten
 * clones of each of the three Box prefabs under BoxRoot. DoStart pairs boxes[i] with the i-th box
 * entity, registering each mediator before assigning its entity. DoStop clears the pools.
 */
using System.Collections.Generic;
using RSG;
using UnityEngine;

public class BoxMediator : BaseMediator
{
    BattleData battleData;
    public List<BoxItemMediator> boxes;
    public Transform BoxRoot;

    public override IPromise DoInit()
    {
        battleData = (BattleData)stageData;
        for (int i = 1; i <= 3; i++)
        {
            BoxPool.Init("box_" + i, app.assetSystem.LoadGameObject("Battle/Prefabs/Box/Box_" + i), BoxRoot, 10);
        }
        return base.DoInit();
    }

    public override IPromise DoStart()
    {
        // The loop runs over the entity count, so boxes needs at least that many entries.
        for (int i = 0; i < battleData.entityComponent.boxes.Count; i++)
        {
            BoxItemMediator boxItemMediator = boxes[i];
            system.AddMediator(boxItemMediator);
            boxItemMediator.boxEntity = battleData.entityComponent.boxes[i];
        }
        return base.DoStart();
    }

    public override IPromise DoStop()
    {
        BoxPool.Destroy();
        return base.DoStop();
    }
}
