/*
 * Tests whether a point, optionally widened by a radius, lies inside a sector given by a center, a
 * radius, a facing direction and a full opening angle. It can also draw that sector as gizmos.
 * SetData fills the fields that the range checks and Draw read.
 */
using UnityEngine;

/// <summary>
/// 扇形圆心 半径 前向 范围角度
/// </summary>
public class FrontSectorInfo : IIndicateInfo
{
    public Vector3 _pos;
    public float _r;
    public Vector3 _direction;
    public float _angle;

    /// <summary>
    /// The flat distance test runs first, and the angle test runs only for points within reach.
    /// </summary>
    public bool IsInRange(Vector3 pos, float r = 0)
    {
        if (checkInR(pos, r) == false)
        {
            return false;
        }

        if (checkInAngle(pos) == false)
        {
            return false;
        }

        return true;
    }

    public bool IsNotInRange(Vector3 pos, float r = 0)
    {
        return !IsInRange(pos, r);
    }

    public void SetData(Vector3 pos, float r, Vector3 direction, float angle)
    {
        _pos = pos;
        _r = r;
        _direction = direction;
        _angle = angle;
    }

    private bool checkInAngle(Vector3 pos)
    {
        var r = Vector3.Angle(GetVector(_pos, pos), _direction);
        // _angle is the full opening, so the off-axis angle is doubled before comparing; with
        // _angle 90, a point 40° off passes (80 ≤ 90) and one 50° off fails. Vector3.Angle works
        // in 3D, so height difference affects this test.
        return _angle >= r * 2;
    }

    private bool checkInR(Vector3 pos, float targetR = 0)
    {
        // The target's radius is added so a circle touching the rim counts. With _r 3 and targetR
        // 1, a point passes when its flat distance is at most 4, compared squared against 16.
        var r = _r + targetR;
        var targetPos = _pos;
        // Heights are zeroed so the distance test is purely horizontal.
        targetPos.y = 0;
        var otherPos = pos;
        otherPos.y = 0;
        return Vector3.SqrMagnitude(targetPos - otherPos) <= r * r;
    }

    private Vector3 GetVector(Vector3 start, Vector3 end)
    {
        return end - start;
    }

    public void Draw()
    {
        Gizmos.color = Color.white;
        Gizmos.DrawWireSphere(_pos, _r);
        Gizmos.color = Color.red;
        // Each edge is the direction rotated by half the angle either way about up and scaled by
        // _r; it reaches the circle only if _direction has unit length.
        var edgeFirst = Quaternion.AngleAxis(_angle / 2f, Vector3.up) * _direction * _r + _pos;
        var edgeSecond = Quaternion.AngleAxis(-_angle / 2f, Vector3.up) * _direction * _r + _pos;
        Gizmos.DrawLine(_pos, edgeFirst);
        Gizmos.DrawLine(_pos, edgeSecond);
    }
}
