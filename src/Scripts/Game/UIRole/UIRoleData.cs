/// <summary>
/// Holds the shared display state for the role preview that UIRoleMediator listens to. The angle,
/// motion and InLobby setters fire their events only on a real change; InLobby also passes the new
/// value as the event argument and starts as true. Setting CurShowWeaponID always fires
/// WEAPON_SKIN_CHANGE. Reading it while the stored value is 0 returns userInfo.TrueWeaponID, so 0
/// means the equipped weapon is shown. CreateCaiDai carries no state and only fires CREATE_CAI_DAI.
/// </summary>
public class UIRoleData: IData
{
    public const string ANGLE_CHANGE = "angle-change";
    public const string MOTION_CHANGE = "motion-change";
    public const string CREATE_CAI_DAI = "create-cai-dai";
    public const string CHANGE_MODEL_POS = "change-model-pos";
    public UserInfo userInfo;

    MotionState _motion;

    private UnityEngine.Vector3 _localEulerAngles = UnityEngine.Vector3.zero;
    public UnityEngine.Vector3 localEulerAngles
    {
        get => _localEulerAngles;
        set
        {
            if (_localEulerAngles != value)
            {
                _localEulerAngles = value;
                changeProperty(ANGLE_CHANGE);
            }
        }
    }

    public MotionState motion
    {
        get => _motion;
        set
        {
            if (_motion != value)
            {
                _motion = value;
                changeProperty(MOTION_CHANGE);
            }
        }
    }

    public void CreateCaiDai()
    {
        changeProperty(CREATE_CAI_DAI);
    }

    int _curShowWeaponID;
    public int CurShowWeaponID
    {
        get {
            if(_curShowWeaponID == 0)
            {
                return userInfo.TrueWeaponID;
            }
            return _curShowWeaponID;
        }
        set
        {
            _curShowWeaponID = value;
            changeProperty(WEAPON_SKIN_CHANGE);
        }
    }
    public static string WEAPON_SKIN_CHANGE = "weapon-skin-change";

    bool _inLobby = true;
    public bool InLobby
    {
        get
        {
            return _inLobby;
        }
        set
        {
            if(_inLobby != value)
            {
                _inLobby = value;
                changeProperty(CHANGE_MODEL_POS,_inLobby);
            }
        }
    }

    public UIRoleData(UserInfo info)
    {
        userInfo = info;
    }
}
