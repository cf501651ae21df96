/*
 * Holds an entity's movement state: position and facing, which notify only on a real change, plus
 * a NavMesh path with its next index, range multipliers and a radius r. shake and ShowRange carry
 * no state and only pass their arguments to changeProperty. Range checks ignore height.
 */
using System;
using UnityEngine;
using UnityEngine.AI;

[Serializable]
public class MoveComponent : IData, IComp
{
    public NavMeshPath path;
    public int nextPathIndex = -1;
    //技能范围系数（技能对caster有影响，单独设置）
    public float skillRate = 1;
    //增益buff/减益buff的系数
    public float buffRate = 1;

    
    /// <summary>
    /// The backing field is serialized, and pos adds the change check on top of it.
    /// </summary>
    [SerializeField] private Vector3 _pos = Vector3.zero;
    public Vector3 pos
    {
        get { return _pos; }
        set
        {
            if (_pos != value)
            {
                _pos = value;
                changeProperty(POS_CHANGE);
            }
        }
    }

    public Vector3 rotateDirection = new Vector3(0, 0, 1);

    Vector3 _forward = new Vector3(0, 0, 1);

    public Vector3 forward
    {
        get { return _forward; }
        set
        {
            if (_forward != value)
            {
                _forward = value;
                changeProperty(DIRECTION_CHANGE);
            }
        }
    }

    bool isChangDirection = true;

    /// <summary>
    /// Unlike pos and forward, this setter also commits right away.
    /// </summary>
    public bool IsChangDirection
    {
        get { return isChangDirection; }
        set
        {
            if (isChangDirection != value)
            {
                isChangDirection = value;
                changeProperty(DIRECTION_CHANGE);
                commit();
            }
        }
    }

    public const string POS_CHANGE = "pos-change";
    public const string DIRECTION_CHANGE = "direction-change";


    public void ShowRange(IIndicateInfo[] indicateInfos)
    {
        changeProperty(SHOW_RANGE, indicateInfos);
    }

    public const string SHAKE = "shake";

    public void shake(float distance)
    {
        changeProperty(SHAKE, distance);
    }

    public const string SHOW_RANGE = "show-range";

    /// <summary>
    /// y is zeroed, and the squared distance is compared strictly against (Range + target.r)². For
    /// example, with Range 2 and target.r 0.5, a distance of 2.4 gives 5.76 &lt; 6.25 and passes,
    /// while 2.5 fails. Only the target's radius counts.
    /// </summary>
    internal bool IsInRange(MoveComponent target, float Range)
    {
        Vector3 targetPos = target.pos;
        targetPos.y = 0;
        Vector3 thisPos = pos;
        thisPos.y = 0;
        return Vector3.SqrMagnitude(targetPos - thisPos) < (Range + target.r) * (Range + target.r);
    }

    internal bool IsNotInRange(MoveComponent target, float Range)
    {
        return !IsInRange(target, Range);
    }

    public Vector3 left;
    /// <summary>
    /// Radius added to the range when this component is the target of IsInRange.
    /// </summary>
    public float r;
}
