/*
 * Spawns the visual for each dropped item. At init it fills DropItemPool with one pool per fx key,
 * each backed by a prefab field, and subscribes to add-item and add-can-pick-item events.
 * GetFxName maps an item's type, and for equipment its quality, to a key. add-item sets a pooled
 * object flying from a given position toward the first argument's entity; add-can-pick-item places
 * one bound to a pick entity. Items with no key get no visual.
 */
using RSG;
using System;
using UnityEngine;

public class DropMediator : BaseMediator {
    public const string EXP_FX = "exp";
    public const string EQUIP_FX_1 = "equip_1";
    public const string EQUIP_FX_2 = "equip_2";
    public const string EQUIP_FX_3 = "equip_3";
    public const string EQUIP_FX_4 = "equip_4";
    public const string EQUIP_FX_5 = "equip_5";
    public const string COIN_FX = "coin";
    public const string DIAMOND_FX = "diamond";
    public const string PROPS_FX = "props";

    public Transform DropRoot;
    public GameObject ExpPrefab;
    public GameObject CoinPrefab;
    public GameObject DiamondPrefab;

    public GameObject EquipPrefab1;
    public GameObject EquipPrefab2;
    public GameObject EquipPrefab3;
    public GameObject EquipPrefab4;
    public GameObject EquipPrefab5;

    private  BattleData battleData;
    public override RSG.IPromise DoInit()
    {
        battleData = stageData as BattleData;
        regist(battleData.entityComponent, "add-item", OnAddItem);
        regist(battleData.entityComponent, "add-can-pick-item", OnAddCanPickItem);

        DropItemPool.Init(EXP_FX, ExpPrefab, DropRoot, 50);
        DropItemPool.Init(COIN_FX, CoinPrefab, DropRoot, 20);
        DropItemPool.Init(DIAMOND_FX, DiamondPrefab, DropRoot, 20);
        // Props have their own key but reuse the exp prefab.
        DropItemPool.Init(PROPS_FX, ExpPrefab, DropRoot, 20);
        DropItemPool.Init(EQUIP_FX_1, EquipPrefab1, DropRoot, 10);
        DropItemPool.Init(EQUIP_FX_2, EquipPrefab2, DropRoot, 10);
        DropItemPool.Init(EQUIP_FX_3, EquipPrefab3, DropRoot, 10);
        DropItemPool.Init(EQUIP_FX_4, EquipPrefab4, DropRoot, 10);
        DropItemPool.Init(EQUIP_FX_5, EquipPrefab5, DropRoot, 10);



        return base.DoInit();
    }

    public override RSG.IPromise DoStart()
    {
        return base.DoStart();
    }

    public override RSG.IPromise DoStop()
    {
        DropItemPool.Destroy();

        return base.DoStop();
    }

    private void OnAddItem(object[] obj)
    {
        // The arguments are the entity whose move component is the target, the item, and a Vector3
        // start position.
        MoveComponent from = (obj[0] as BattleEntity).GetComponent<MoveComponent>();
        ItemInfo info = (obj[1] as ItemInfo);
        Vector3 pos = (Vector3)obj[2];

        DropItemMediator meditor = null;
        string fxname = GetFxName(info);
        // Equipment whose quality is outside 1 to 5 gets no key and is skipped.
        if (fxname == null)
        {
            return;
        }
        meditor = DropItemPool.Get(fxname);
        system.AddMediator(meditor);

 

        meditor.SetData(fxname, from, info, pos );

    }

    private void OnAddCanPickItem(object[] obj)
    {
        PickItemEntity entity = (obj[0] as PickItemEntity);
        ItemInfo info = entity.itemInfo;
        DropItemMediator rewordExpMeditor = null;

        string fxname = GetFxName(info);
        if (fxname == null)
        {
            return;
        }
        rewordExpMeditor = DropItemPool.Get(fxname);
        system.AddMediator(rewordExpMeditor);



        rewordExpMeditor.SetData(fxname, entity);
    }

    private static string GetFxName(ItemInfo itemInfo)
    {
        string fxname = null;
        // An Equip item of quality 3 maps to equip_3. Coin, Diamond and Exp have fixed keys, and
        // any other type falls back to props.
        switch (itemInfo.config.Type)
        {
            case ItemType.Coin:
                fxname = COIN_FX;
                break;
            case ItemType.Diamond:
                fxname = DIAMOND_FX;
                break;
            case ItemType.Exp:
                fxname = EXP_FX;
                break;
            case ItemType.Equip:
                switch (itemInfo.quality)
                {
                    case 1:
                        fxname = EQUIP_FX_1;
                        break;
                    case 2:
                        fxname = EQUIP_FX_2;
                        break;
                    case 3:
                        fxname = EQUIP_FX_3;
                        break;
                    case 4:
                        fxname = EQUIP_FX_4;
                        break;
                    case 5:
                        fxname = EQUIP_FX_5;
                        break;
                }
                break;
            default:
                fxname = PROPS_FX;
                break;
        }

        return fxname;
    }
}
