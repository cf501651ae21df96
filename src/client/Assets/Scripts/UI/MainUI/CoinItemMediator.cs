/*
 * Per-item flight state, start point, direction and speed, written on launch and read each frame
 * by the effect mediators.
 */
using UnityEngine;

public class CoinItemMediator : BaseMediator
{
    public Vector3 startPos;
    public Vector3 direction;
    public float speed;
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
}
