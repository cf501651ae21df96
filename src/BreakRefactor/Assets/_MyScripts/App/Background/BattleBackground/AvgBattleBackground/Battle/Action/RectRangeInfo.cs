/*
 * Tests whether a circle of radius r overlaps a ground rectangle, and draws that rectangle as
 * gizmos. The rectangle runs from the ScaleCompent's StartPoint to EndPoint along _forward, with
 * half-width _r on each side. The overlap test forms a rounded rectangle: two enlarged rectangles
 * cover the ends and sides, and four 90° sectors of radius r cover the corners. Its intermediate
 * shapes and corner points are static, so a nested or concurrent isCircleIntersect call overwrites
 * the shared state.
 */
using UnityEngine;

public class RectRangeInfo : IIndicateInfo
{
    /// <summary>
    /// Shared scratch shapes reused by every isCircleIntersect call.
    /// </summary>
    private static RectRangeInfo rectRangeInfo = new RectRangeInfo();
    private static FrontSectorInfo frontSectorInfo = new FrontSectorInfo();

    /// <summary>
    /// Rotations of ±45° about up turn forward into the corner diagonals; the -90° one gives the
    /// left side direction.
    /// </summary>
    private static Quaternion quaternionRightTop = Quaternion.AngleAxis(45, Vector3.up);
    private static Quaternion quaternionleftTop = Quaternion.AngleAxis(-45, Vector3.up);
    private static Quaternion quaternionLeft = Quaternion.AngleAxis(-90, Vector3.up);

    /// <summary>
    /// Supplies StartPoint and EndPoint, which are read on every check, so moving it changes the
    /// rectangle without another SetData call.
    /// </summary>
    private ScaleCompent _src;
    private Vector3 _forward;
    public float _r;
    static private Vector3 PointLeftBottom;
    static private Vector3 PointRightBottom;
    static private Vector3 PointRightTop;
    static private Vector3 PointLeftTop;
    private static ScaleCompent scaleCompent = new ScaleCompent();

    public bool IsInRange(Vector3 pos, float r = 0)
    {
        return isCircleIntersect(pos, r);
    }

    public bool IsNotInRange(Vector3 pos, float r = 0)
    {
        return !IsInRange(pos, r);
    }

    public void SetData(ScaleCompent src, Vector3 forward, float r)
    {
        _src = src;
        _forward = forward;
        _r = r;
    }

    /// <summary>
    /// The source-to-target vector is projected onto forward and right, and the target is inside
    /// when the forward part is in (0, forwardDistance] and the lateral part is strictly under
    /// rightDistance. The axes must be unit length for these to be distances. With a source at the
    /// origin, forward +z, right +x, forwardDistance 3 and rightDistance 1, the target (0.5,0,2)
    /// passes. A target at the start line (projection 0) is outside.
    /// </summary>
    public bool IsPointInRect(Vector3 sourcePos, Vector3 targetPos, Vector3 forward, Vector3 right,
        float forwardDistance, float rightDistance)
    {
        Vector3 sourceToTarget = targetPos - sourcePos;

        // 判定目标地点与forward轴的距离
        float distanceOfForward = Vector3.Dot(forward, sourceToTarget);
        if (distanceOfForward > 0 && distanceOfForward <= forwardDistance
                                  && Mathf.Abs(Vector3.Dot(right, sourceToTarget)) < rightDistance)
        {
            return true;
        }

        return false;
    }

    public void Draw()
    {
        Gizmos.color = Color.green;
        // The rectangle length is the distance between the two end points.
        var length = Vector3.Distance(_src.StartPoint, _src.EndPoint);

        // The -90° rotation gives a side vector, and the corners are StartPoint ±_r along it,
        // shifted by length along forward.
        Quaternion quaternion = Quaternion.AngleAxis(-90, Vector3.up);
        //右上顶点
        Vector3 PointRightTop = _src.StartPoint + quaternion * _forward.normalized * _r;
        //左上顶点
        Vector3 PointLeftTop = _src.StartPoint - quaternion * _forward.normalized * _r;
        //左下定点
        Vector3 PointLeftBottom = PointLeftTop + _forward.normalized * length;
        //右下顶点
        Vector3 PointRightBottom = PointRightTop + _forward.normalized * length;

        Gizmos.DrawLine(PointRightTop, PointLeftTop);
        Gizmos.DrawLine(PointLeftTop, PointLeftBottom);
        Gizmos.DrawLine(PointLeftBottom, PointRightBottom);
        Gizmos.DrawLine(PointRightBottom, PointRightTop);
    }

    /// <summary>
    /// Returns true at the first stage that hits. Each rectangle keeps _r as its base half-width,
    /// and r widens the ends or the sides; the sectors use r alone. For a strip from (0,0,0) to
    /// (0,0,4) with _r 1, a circle of r 0.5 at (1.3,0,2) fails the first stretch (1.3 ≥ 1) but
    /// passes the side-widened one (1.3 &lt; 1.5).
    /// </summary>
    public bool isCircleIntersect(Vector3 pos, float r = 0)
    {
        // 矩形竖直方向拉伸,为了添加四个角的判定
        createRectRangeInfo_1(r);
        // The first stretch extends both ends by r at the original width, catching circles that
        // overlap the short edges.
        if (rectRangeInfo.IsPointInRect(pos))
        {
            return true;
        }

        // 矩形水平方向拉伸,为了添加中心两边的判定
        createRectRangeInfo_2(r);
        if (rectRangeInfo.IsPointInRect(pos))
        {
            return true;
        }


        // Corner points are rebuilt each call because _src may have moved since the last check.
        var length = Vector3.Distance(_src.StartPoint, _src.EndPoint);

        //左下顶点
        PointLeftBottom = _src.StartPoint + quaternionLeft * _forward.normalized * _r;
        //右下顶点
        PointRightBottom = _src.StartPoint - quaternionLeft * _forward.normalized * _r;
        //右上顶点
        PointRightTop = PointRightBottom + _forward.normalized * length;
        //左上顶点
        PointLeftTop = PointLeftBottom + _forward.normalized * length;

        //右上顶点
        frontSectorInfo.SetData(PointRightTop, r, quaternionRightTop * _forward.normalized, 90);
        // Each corner sector opens 90° around the outward diagonal, covering the quarter circle
        // that neither stretched rectangle reaches.
        if (frontSectorInfo.IsInRange(pos, 0))
        {
            return true;
        }

        //左上顶点
        frontSectorInfo.SetData(PointLeftTop, r, quaternionleftTop * _forward.normalized, 90);
        if (frontSectorInfo.IsInRange(pos, 0))
        {
            return true;
        }

        //右下顶点
        frontSectorInfo.SetData(PointRightBottom, r, -(quaternionRightTop * _forward.normalized), 90);
        // Corners at StartPoint use negated diagonals so their sectors point back past the start.
        if (frontSectorInfo.IsInRange(pos, 0))
        {
            return true;
        }

        //左下顶点 
        frontSectorInfo.SetData(PointLeftBottom, r, -(quaternionleftTop * _forward.normalized), 90);
        if (frontSectorInfo.IsInRange(pos, 0))
        {
            return true;
        }

        return false;
    }

    private bool IsPointInRect(Vector3 pos)
    {
        // Right is forward rotated +90° about up; _forward is not normalized here, so it must
        // already be unit length.
        Vector3 sourceRight = Quaternion.AngleAxis(90, Vector3.up) * _forward;
        var length = Vector3.Distance(_src.StartPoint, _src.EndPoint);
        return IsPointInRect(_src.StartPoint, pos, _forward, sourceRight, length, _r);
    }

    private void createRectRangeInfo_1(float r)
    {
        // Shifts both ends out by r along forward; this equals r only if _forward has unit length.
        scaleCompent.StartPoint = _src.StartPoint - _forward * r;
        scaleCompent.EndPoint = _src.EndPoint + _forward * r;
        rectRangeInfo.SetData(scaleCompent, _forward, _r);
    }

    private void createRectRangeInfo_2(float r)
    {
        scaleCompent.StartPoint = _src.StartPoint;
        scaleCompent.EndPoint = _src.EndPoint;
        // Keeps the original ends and widens the half-width by r.
        rectRangeInfo.SetData(scaleCompent, _forward, _r + r);
    }
}
