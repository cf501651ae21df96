/*
 * Scales the safe-area visual to the radius of the battle's safe-area entity, once on start and
 * again on each "radius-change" event from that entity.
 */
using UnityEngine;

public class SafeAreaMediator : BaseMediator
{
    [SerializeField] private Transform safeArea;

    private BattleData battleData;

    private Vector3 scale;

    public override RSG.IPromise DoInit()
    {
        battleData = (BattleData)stageData;
        return base.DoInit();
    }

    /// <summary>
    /// The radius drives x and z while y stays 1, so a radius of 12 gives a local scale of (12, 1,
    /// 12); the event arguments are ignored, which is why DoStart can pass null.
    /// </summary>
    void onRadiusChange(params object[] obj)
    {
        scale.x = battleData.entityComponent.safeAreaEntity.radius;
        scale.z = scale.x;
        scale.y = 1;
        safeArea.localScale = scale;
    }

    public override RSG.IPromise DoStart()
    {
        regist(battleData.entityComponent.safeAreaEntity, "radius-change", onRadiusChange);
        onRadiusChange(null);
        return base.DoStart();
    }

    public override RSG.IPromise DoStop()
    {
        return base.DoStop();
    }
}
