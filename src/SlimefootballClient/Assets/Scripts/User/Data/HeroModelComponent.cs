/*
 * Holds a model's rotation vector, raising QUATERNION_CHANGE only when it actually changes, plus
 * attachment offsets.
 */
using UnityEngine;

public class HeroModelComponent : IData , IComp
{
    private Vector3 _quaternion = Vector3.zero;
    public const string QUATERNION_CHANGE = "quaternion-change";
    public Vector3 quaternion
    {
        get
        {
            return _quaternion ;
        }
        set
        {
            if (_quaternion != value)
            {
                _quaternion = value;
                changeProperty(QUATERNION_CHANGE);
            }
        }
    }

    /// <summary>
    /// Each offset defaults to half a unit up, and BaseEffect.GetTargetPos returns them exactly as
    /// stored.
    /// </summary>
    public Vector3 leftGunPos = new Vector3(0, 0.5f, 0);
    public Vector3 rightGunPos = new Vector3(0, 0.5f, 0);

    public Vector3 HeadPos = new Vector3(0, 0.5f, 0);
    public Vector3 BodyPos = new Vector3(0, 0.5f, 0);

}
