/*
 * Maps effect entities to pooled effect objects. DoInit loads every configured effect of type FX
 * and creates one pool per asset path. An add-fx event takes an instance from the pool that
 * matches the entity's path, registers it with the system and binds it to the entity. A remove-fx
 * event finds the bound instance, unregisters it and returns it to its pool. DoStop destroys all
 * pools.
 */
using System.Collections.Generic;
using UnityEngine;
using RSG;
using System;

public class FxMediator : BaseMediator
{
    /// <summary>标准特效</summary>
    public Transform FxRoot;
    BattleData battleData;

    List<FxItemMediator> useds = new List<FxItemMediator>();

    public override IPromise DoInit()
    {
        battleData = (BattleData)stageData;
        regist(battleData.fxComponent, "add-fx",addFx);
        regist(battleData.fxComponent, "remove-fx", removeFx);
       
        foreach (FxConfig fxconfig in app.configData.fxConfigs.Values)
        {
            if (fxconfig.Type == FXType.FX)
            {
                GameObject fxResource = app.assetSystem.LoadGameObject(fxconfig.Path);
                // Pools are keyed by asset path, the same key that addFx and removeFx use.
                FxPool.Init(fxconfig.Path, fxResource, FxRoot, 1);
            }
        }

        return base.DoInit();
    }

    public override IPromise DoStart()
    {
        return base.DoStart();
    }

    public override IPromise DoStop()
    {
        FxPool.Destroy();
        return base.DoStop();
    }



    #region private
    void addFx(object[] obj)
    {
        FxEntity entity = obj[0] as FxEntity;
        FxItemMediator fxItemMediator = FxPool.Get(entity.config.Path);
        // The mediator is added to the system only when its GameObject still exists, since Unity's
        // object truth test is false for a destroyed object.
        if (fxItemMediator.gameObject)
        {
            system.AddMediator(fxItemMediator);
        }
        fxItemMediator.FxEntity = entity;
        useds.Add(fxItemMediator);

    }

    void removeFx(object[] obj)
    {
        FxItemMediator fxItemMediator =useds.Find(m=> m.FxEntity == obj[0]);

        if (fxItemMediator!=null)
        {
            system.RemoveBean(fxItemMediator);
            useds.Remove(fxItemMediator);
            // Release reads the path from the entity that is still bound, so it has to run before
            // FxEntity is cleared on the next line.
            FxPool.Release(fxItemMediator.FxEntity.config.Path, fxItemMediator);
            fxItemMediator.FxEntity = null;
        }
    }
    #endregion
}
