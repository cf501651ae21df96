/*
 * Slot holding at most one weapon plus its switch cooldown; WeaponComponent.frameUpdate lowers
 * ChangeCd while it is positive. Setters fire weapon-change or change-cd only when the value
 * actually changes.
 */
using UnityEngine;

public class WeaponSlot : IData
{

    public const string WEAPON_CHANGE = "weapon-change";
    private WeaponInfo _weaponInfo;
    public WeaponInfo weaponInfo
    {
        get => _weaponInfo;
        set
        {
            if (value != _weaponInfo)
            {
                _weaponInfo = value;
                changeProperty(WEAPON_CHANGE);
            }
        }
    }

    public const string CHANGE_CD = "change-cd";
    private float _ChangeCd;
    public float ChangeCd
    {
        get => _ChangeCd;
        set
        {
            if(_ChangeCd != value)
            {
                _ChangeCd = value;
                changeProperty(CHANGE_CD);
            }
        }
    }

    public float MaxChangeCD = 2;
}
