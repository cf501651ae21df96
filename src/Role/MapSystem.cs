/*
 * During DoInit, attaches two scene mediators to this system: the MapMediator on the object named
 * Map and the CameraFollowMediator on Main Camera. GameObject.Find only returns active objects, so
 * both must exist and be active in the scene.
 */
using RSG;
using UnityEngine;

public class MapSystem : BaseSystem, UpdateAble
{
    BattleData _battleData;
    public override IPromise DoInit()
    {
        _battleData = stageData as BattleData;
        MapMediator mapMediator = GameObject.Find("Map").GetComponent<MapMediator>();
        AddMediator(mapMediator);

        //设置摄像头
        CameraFollowMediator cameraFollowMediator = GameObject.Find("Main Camera").GetComponent<CameraFollowMediator>();
        AddMediator(cameraFollowMediator);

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
