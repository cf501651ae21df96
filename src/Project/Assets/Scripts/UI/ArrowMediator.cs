/*
 * Creates one ArrowItemMediator for each tracked entity, each parented under ArrowParent and added
 * to the owning system. DoInit makes one per box plus one for the safe area. Once the base start
 * resolves, one is made for each current player. Later players arrive through "add-player" events.
 * The local player never gets a pointer.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 游戏战斗信息界面中介者类
/// </summary>
public class ArrowMediator : BaseMediator
{
    public GameObject ArrowPrefab;
    public RectTransform ArrowParent;

    BattleData battleData;

    public override RSG.IPromise DoInit()
    {
        battleData = (BattleData)this.stageData;

        regist(battleData.entityComponent, "add-player", (object[] objs) =>
        {
            OnAddPlayer(objs);
        });

        for (int i = 0; i < battleData.entityComponent.boxes.Count; i++)
        {
            var go = GameObject.Instantiate(ArrowPrefab).GetComponent<ArrowItemMediator>();
            go.transform.SetParent(ArrowParent);
            // Every item here is added to the system first and given its entity second. The entity
            // setter reads battleData, which only the item's DoInit assigns.
            system.AddMediator(go);
            go.entity = battleData.entityComponent.boxes[i];
        }

        {
            var go = GameObject.Instantiate(ArrowPrefab).GetComponent<ArrowItemMediator>();
            go.transform.SetParent(ArrowParent);
            system.AddMediator(go);
            go.entity = battleData.entityComponent.safeAreaEntity;
        }
        return base.DoInit();
    }

    public override RSG.IPromise DoStart()
    {
        // Players already in the list at start are handled here. Later ones come through
        // "add-player". Errors in this chain are logged.
        base.DoStart().Then(() =>
        {
            for (int i = 0; i < battleData.entityComponent.players.Count; i++)
            {
                object[] obj = new object[1];
                obj[0] = battleData.entityComponent.players[i];
                this.OnAddPlayer(obj);
            }
        }).Catch(e =>
        {
            AppLog.Log(e);
        });
        return base.DoStart();
    }

    public override RSG.IPromise DoStop()
    {
        return base.DoStop();
    }

    void OnAddPlayer(object[] obj)
    {
        var entity = obj[0] as BattleEntity;
        // The local player gets no pointer.
        if (entity == battleData.playerInfo)
        {
            return;
        }

        var arrow = GameObject.Instantiate(ArrowPrefab).GetComponent<ArrowItemMediator>();
        arrow.transform.SetParent(ArrowParent);
        system.AddMediator(arrow);
        arrow.entity = entity;
    }

}
