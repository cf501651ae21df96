/*
 * Owns the pool of box health bars. DoInit fills the pool from a prefab, creates a bar for each
 * box already in the entity list, and then handles later add and remove events. Each bar taken
 * from the pool is added to the system as a mediator and recorded in usedBoxHP, so a removal event
 * can find it by its entity. DoStop destroys the pool.
 */
using System.Collections.Generic;
using UnityEngine;
using RSG;

public class BoxHpMediator : BaseMediator
{
    public const string BOX_HP_PREFAB_PATH = "Battle/Prefabs/Role/BOXHPPrefab";

    public Transform BoxHpRoot;
    BattleData battleData;


    List<BoxHpItemMediator> usedBoxHP = new List<BoxHpItemMediator>();

    public override IPromise DoInit()
    {
        battleData = (BattleData)stageData;
        regist(battleData.entityComponent, "add-box", OnAddBox);
        regist(battleData.entityComponent, "remove-player", OnRemoveBox);

        // The pool is set up before existing boxes are processed, because OnAddBox takes its bars
        // from it.
        BoxHpPool.Init(app.assetSystem.LoadGameObject(BOX_HP_PREFAB_PATH), BoxHpRoot, 10);

        foreach (BoxEntity role in battleData.entityComponent.boxes)
        {
            object[] pa = { role };
            OnAddBox(pa);
        }

        return base.DoInit();
    }
    public override IPromise DoStart()
    {

        return base.DoStart();
    }

    public override IPromise DoStop()
    {
        BoxHpPool.Destroy();
        return base.DoStop();
    }

    #region private
    void OnAddBox(object[] args)
    {
        BoxEntity boxEntity = args[0] as BoxEntity;
        BoxHpItemMediator boxHPItemMediator = BoxHpPool.Get();
        system.AddMediator(boxHPItemMediator);
        boxHPItemMediator.boxEntity = boxEntity;
        usedBoxHP.Add(boxHPItemMediator);
    }
    void OnRemoveBox(object[] args)
    {
        for (int i = 0; i < usedBoxHP.Count; i++)
        {
            // Matching is by reference against the event's first argument. A matching bar is
            // removed from the system and from the tracking list.
            if (usedBoxHP[i].boxEntity == args[0])
            {
                system.RemoveBean(usedBoxHP[i]);
                usedBoxHP.Remove(usedBoxHP[i]);
            }
        }
    }
    #endregion
}
