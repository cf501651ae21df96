/*
 * Creates floating drop labels from entity-component events. An add-item event carries a receiving
 * entity, an ItemInfo and a drop position, and produces a label that flies to that entity. An
 * add-can-pick-item event carries a PickItemEntity and produces a label that stays over it. Coins,
 * diamonds and experience get no label in either path, so only other item types take one from the
 * pool under the single key in Name. DoStop destroys the pool.
 */
using RSG;
using System;
using UnityEngine;

public class DropTextMediator : BaseMediator
{
    /// <summary>
    /// Pool key used for every label. SetData passes it on so the label can later release itself
    /// under the same key.
    /// </summary>
    public const string Name = "Name";
    public Transform DropTextRoot;
    public GameObject DropTextPrefab;

    private BattleData battleData;
    public override IPromise DoInit()
    {
        battleData = (BattleData)stageData;
        regist(battleData.entityComponent, "add-item", OnAddItem);
        regist(battleData.entityComponent, "add-can-pick-item", OnAddCanPickItem);
        DropTextItemPool.Init(Name, DropTextPrefab, DropTextRoot, 20);
        return base.DoInit();
    }

    public override IPromise DoStart()
    {
        return base.DoStart();
    }

    public override IPromise DoStop()
    {
        DropTextItemPool.Destroy();
        return base.DoStop();
    }

    void OnAddItem(object[] obj)
    {
        BattleEntity role = obj[0] as BattleEntity;
        ItemInfo itemInfo = obj[1] as ItemInfo;
        Vector3 pos = (Vector3)obj[2];
        MoveComponent moveComponent = role.GetComponent<MoveComponent>();
        DropTextItemMediator dropItemMediator = null;
        string fx = null;

        // fx stays null for the excluded types, which makes the method return before touching the
        // pool.
        switch (itemInfo.config.Type)
        {
            case ItemType.Coin:
            case ItemType.Diamond:
            case ItemType.Exp:
                break;
            default:
                fx = Name;
                break;
        }
        if (fx==null)
        {
            return;
        }


        dropItemMediator = DropTextItemPool.Get(fx);
        system.AddMediator(dropItemMediator);
        dropItemMediator.SetData(fx,moveComponent,itemInfo,pos);
    }

    private void OnAddCanPickItem(object[] obj)
    {
        
        PickItemEntity pickItemEntity = obj[0] as PickItemEntity;
        ItemInfo itemInfo = pickItemEntity.itemInfo;
        DropTextItemMediator dropItemMediator = null;
        string fx = null;

        switch (itemInfo.config.Type)
        {
            case ItemType.Coin:
            case ItemType.Diamond:
            case ItemType.Exp:
                break;
            default:
                fx = Name;
                break;
        }
        if (fx == null)
        {
            return;
        }


        dropItemMediator = DropTextItemPool.Get(fx);
        system.AddMediator(dropItemMediator);
        dropItemMediator.SetData(fx, pickItemEntity);
    }
}
