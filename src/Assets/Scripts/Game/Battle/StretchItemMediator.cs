/*
 * Draws a stretched beam cast as a line between the scale component's start and end points. When a
 * scale change ends, both line positions are reset from that component. Every frame, texture
 * tiling follows the distance from this object to the end point, and the hit effect is moved onto
 * that end point. initPosition parks the line and hit effect at Constants.Canvas_Far.
 */
using UnityEngine;

public class StretchItemMediator: CastItemMediator {

    public Transform HitEffect;
    public LineRenderer lineRenderer;
    private Vector4 Length = new Vector4(1, 1, 1, 1);
    public float MainTextureLength = 1f;
    public float NoiseTextureLength = 1f;

    private BattleData battleData;

    public override RSG.IPromise DoInit()
    {
        battleData = stageData as BattleData;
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
    protected override void OnEndChange(object[] obj)
    {
        lineRenderer.SetPosition(0, scaleCompent.StartPoint);
        lineRenderer.SetPosition(1, scaleCompent.EndPoint);
    }



    public void initPosition () {
        lineRenderer.SetPosition(0,Constants.Canvas_Far);
        lineRenderer.SetPosition(1,Constants.Canvas_Far);
        HitEffect.position = Constants.Canvas_Far;
    }
    void Update () {
        if (scaleCompent==null)
            return;
        // Tiling is applied before Length is recomputed, so each frame uses the distance from the
        // previous frame.
        lineRenderer.material.SetTextureScale("_MainTex", new Vector2(Length[0], Length[1]));
        lineRenderer.material.SetTextureScale("_Noise", new Vector2(Length[2], Length[3]));

        // With MainTextureLength 1 and an end point 4 units away, the main texture tiles 4 times
        // along the line; indexes 1 and 3 stay at 1.
        Length[0] = MainTextureLength * Vector3.Distance(transform.position, scaleCompent.EndPoint);
        Length[2] = NoiseTextureLength * Vector3.Distance(transform.position, scaleCompent.EndPoint);
        HitEffect.position = scaleCompent.EndPoint;
    }



}
