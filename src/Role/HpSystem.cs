/*
 * Attaches the two health mediators found on the WorldCanvas scene object to this system during
 * DoInit: HpMediator for players and BoxHpMediator for boxes. Both update methods are empty, so
 * all work happens in those mediators' event handlers.
 */
using RSG;
using UnityEngine;

public class HpSystem : BaseSystem, UpdateAble
{
    BattleData _battleData;
    public override IPromise DoInit()
    {
        _battleData = stageData as BattleData;
        GameObject root = GameObject.Find("WorldCanvas");
        HpMediator hpMediator = root.GetComponent<HpMediator>();
        AddMediator(hpMediator);

        BoxHpMediator boxHpMediator = root.GetComponent<BoxHpMediator>();
        AddMediator(boxHpMediator);

        return base.DoInit();
    }

    public override IPromise DoStart()
    {
        return base.DoStart();
    }

    public override IPromise DoStop()
    {
        return base.DoStop();
    }

    public void frameUpdate(float delta)
    {

    }
    public void secondUpdate()
    {

    }
}
