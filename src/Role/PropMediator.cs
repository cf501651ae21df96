/*
 * Binds the scene's PropItemMediator list to the entity component's prop spawns by index during
 * DoInit and adds each one to the system. props must have at least as many entries as
 * entityComponent.props, since index i is read from both.
 */
using RSG;
using System.Collections.Generic;
using UnityEngine;

public class PropMediator : BaseMediator
{
    public List<PropItemMediator> props;

    BattleData battleData;

    public override IPromise DoInit()
    {
        battleData = (BattleData)stageData;
        for (int i = 0; i < battleData.entityComponent.props.Count; i++)
        {
            PropItemMediator prop = props[i];
            prop.prop = battleData.entityComponent.props[i];
            system.AddMediator(prop);
        }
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



}
