/*
 * At init, DropSystem finds the DropRoot and WorldCanvas objects and adds their DropMediator and
 * DropTextMediator to itself; its update hooks do nothing. DropEquipItemMediator extends the drop
 * visual so that, before the base setup runs, it shows only the child model that matches the
 * item's equipment type.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class DropSystem : BaseSystem, UpdateAble {
    private BattleData _battleData;
    public override RSG.IPromise DoInit()
    {
        _battleData = stageData as BattleData;
        var dropMediator = GameObject.Find("DropRoot").GetComponent<DropMediator>();
        AddMediator(dropMediator);
        var dropTextMediator = GameObject.Find("WorldCanvas").GetComponent<DropTextMediator>();
        AddMediator(dropTextMediator);
        return base.DoInit();
    }

    public override RSG.IPromise DoStart()
    {
        return base.DoStart();
    }

    public override RSG.IPromise DoStop()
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




public class DropEquipItemMediator : DropItemMediator {
    [SerializeField]
    private List < GameObject > equips;//1-5分别表示武器 头盔 护甲 戒指 项链
    public override RSG.IPromise DoInit()
    {
        return base.DoInit();
    }

    public override RSG.IPromise DoStart()
    {
        return base.DoStart();
    }

    public override RSG.IPromise DoStop()
    {
        return base.DoStop();
    }





    public override void SetData(String fx, MoveComponent moveComponent, ItemInfo itemInfo, Vector3 pos)
    {
        // 0未定义，1武器，2头盔，3护甲，4戒指，5项链
        for (int i = 0; i < equips.Count; i++)
        {
            if (equips[i]!=null)
            {
                // EquipType 1 to 5 maps to indexes 0 to 4, e.g. type 2 shows index 1 and hides the
                // rest. Type 0 gives index -1 and hides every entry, and null entries are skipped.
                equips[i].SetActive(i == ((int)itemInfo.config.EquipType -1));
            }
        }
        // The base call runs after the model switch and is what activates the object.
        base.SetData(fx, moveComponent, itemInfo, pos);

    }

}
