/*
 * Registers the SafeAreaMediator found in the scene during DoInit; its per-frame and per-second
 * updates do nothing.
 */
using RSG;
using UnityEngine;
using UnityEngine.AI;
using UObject = UnityEngine.Object;

public class SafeAreaSystem : BaseSystem, UpdateAble
{
    private BattleData battleData;

    public override IPromise DoInit()
    {
        battleData = stageData as BattleData;

        // The scene must hold an active object at this path with a SafeAreaMediator on it, since
        // GameObject.Find skips inactive objects.
        SafeAreaMediator safeAreaMediator = GameObject.Find("SafeArea/SafeArea").GetComponent<SafeAreaMediator>();
        AddMediator(safeAreaMediator);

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
