/*
 * Shows one battle entity in the scene. Assigning roleEntity caches the entity's components,
 * registers for their events, and shows the body, head and weapon children named by the role
 * config and current weapon. After that, events drive it: position and direction move the
 * transform, motion changes set Animator triggers, sound events play clips, death toggles the
 * collider and the model rotation event turns ModelParent. Update writes the weapon's "bulletPos"
 * and the body position back into HeroModelComponent each frame. DoInit fills the name
 * dictionaries and StateMap and must run before roleEntity is set.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using RSG;
using UnityEngine;

using UnityEngine.AI;
using UObject = UnityEngine.Object;

public class RoleItemMediator : BaseMediator
{
    /// <summary>
    /// Animator integer parameter that selects the animation set matching the current weapon.
    /// </summary>
    private const string MotionType = "MotionType";
    [SerializeField] private Transform weaponParent;
    /// <summary>
    /// These lists come from the inspector or from updateWeapon; DoInit indexes them by GameObject
    /// name, so two children with the same name make Dictionary.Add throw.
    /// </summary>
    public List<Transform> weapons = new List<Transform>();
    public Dictionary<string, Transform> weaponByName = new Dictionary<string, Transform>();
    [SerializeField] public Transform ModelParent;
    public List<Transform> bodies = new List<Transform>();
    public Dictionary<string, Transform> bodiesByName = new Dictionary<string, Transform>();

    public List<Transform> heads = new List<Transform>();
    public Dictionary<string, Transform> headsByName = new Dictionary<string, Transform>();

    public Transform arrow;
    public Rigidbody Body;

    public Animator hero;
    private GameObject currentWeapon;
    private GameObject currentBody;
    private GameObject currentHead;
    private Transform bulletPos;


    public AudioSource audioSource;
    private BattleData battleData;
    [SerializeField] private CapsuleCollider capsuleCollider;

    private MoveComponent moveComponent;
    private HeroModelComponent modelComponent;
    private MotionComponent motionComponent;
    private WeaponComponent weaponComponent;
    private RoleStatusComponent statusComponent;
    private SoundComponent soundComponent;
    
    [SerializeField]
    private BattleEntity _roleEntity;

    private RaycastHit hit;
    private Ray ray;
    private int mask;

    public override IPromise DoInit()
    {
        battleData = (BattleData) stageData;

        mask = LayerMask.NameToLayer("Barrier");
        
        for (int i = 0; i < weapons.Count; i++)
        {
            weaponByName.Add(weapons[i].name, weapons[i]);
        }

        for (int i = 0; i < bodies.Count; i++)
        {
            bodiesByName.Add(bodies[i].name, bodies[i]);
        }

        for (int i = 0; i < heads.Count; i++)
        {
            headsByName.Add(heads[i].name, heads[i]);
        }

        // StateMap maps each MotionState value to its enum name, which is used as the Animator
        // trigger name; for example MotionState.Idle maps to "Idle", so the Animator needs a
        // trigger of that exact name.
        foreach (object item in Enum.GetValues(typeof (MotionState)))
        {
            StateMap.Add((int) item, item.ToString());
        }

        return base.DoInit();
    }

    public override IPromise DoStart()
    {
        
        return base.DoStart();
    }

    /// <summary>
    /// Indicator shapes last received from "show-range"; OnDrawGizmos draws them.
    /// </summary>
    IIndicateInfo[] IIndicateInfos;

    public override IPromise DoStop()
    {
        // Destroys only the hero model object; this mediator's own GameObject stays.
        UObject.Destroy(hero.gameObject);
        bulletPos = null;
        return base.DoStop();
    }

    public BattleEntity roleEntity
    {
        get { return _roleEntity; }
        // Order matters here: components are fetched before regist uses them, and RefreshHeroModel
        // and OnWeaponChange need weaponComponent plus the StateMap built in DoInit.
        set
        {
            _roleEntity = value;
            
            modelComponent = _roleEntity.GetComponent<HeroModelComponent>();
            weaponComponent = _roleEntity.GetComponent<WeaponComponent>();
            moveComponent = _roleEntity.GetComponent<MoveComponent>();
            motionComponent = _roleEntity.GetComponent<MotionComponent>();
            soundComponent = _roleEntity.GetComponent<SoundComponent>();
            statusComponent = _roleEntity.GetComponent<RoleStatusComponent>();
            
            regist(moveComponent, "pos-change", OnPosChange);
            regist(moveComponent, "direction-change", OnDirectionChange);
            regist(moveComponent, "show-range", OnShowRange);
            regist(motionComponent, MotionComponent.MOTION_CHANGE, OnMotionChange);
            regist(motionComponent, MotionComponent.MOTION_SPEED_CHANGE, OnMotionSpeedChange);
            regist(modelComponent, "quaternion-change", OnModelQuaternionChange);
            regist(weaponComponent, WeaponComponent.CHANGE_SHOW_WEAPON, OnWeaponChange);
            regist(statusComponent, "isDead-change", OnDead);
            regist(soundComponent, SoundComponent.PLAY_SOUND, OnSoundPlay);
            
            // For the local player, the AudioListener moves from the main camera to this object,
            // so sounds are heard from the player's position.
            if (_roleEntity == battleData.playerInfo)
            {
                
                Camera.main.gameObject.GetComponent<AudioListener>().enabled = false;
                this.gameObject.AddComponent<AudioListener>();
            }

            // The boss gets a larger capsule: radius 2, height 7.92, centre raised 2.17.
            if (roleEntity == battleData.bossInfo)
            {
                capsuleCollider.center = new Vector3(0, 2.17f, 0);
                capsuleCollider.radius = 2f;
                capsuleCollider.height = 7.92f;
            }

           
            RefreshHeroModel();
            OnWeaponChange(null);
        }
    }

    private void OnShowRange(params object[] obj)
    {
        // The cast succeeds only when the sender passed an IIndicateInfo[] array itself as the
        // params argument, through array covariance; a plain object[] would throw
        // InvalidCastException.
        IIndicateInfos = (IIndicateInfo[]) obj;
    }

    /// <summary>
    /// Ray angles in degrees around the vertical axis: both sides of forward, then straight ahead.
    /// </summary>
    static int[] angles = new[] {-5, 5, 0};

    /// <summary>
    /// Casts three 10-unit rays from the entity position along forward rotated by each angle and
    /// draws a gizmo line to each hit point.
    /// </summary>
    private void FindRayEntity()
    {
        Vector3 end = moveComponent.pos + moveComponent.forward * 10;

        for (int i = 0; i < angles.Length; i++)
        {
            Vector3 d = Quaternion.AngleAxis(angles[i], Vector3.up) * moveComponent.forward;
            RaycastHit hit;
            if (Physics.Raycast(moveComponent.pos, d, out hit, 10))
            {
                Gizmos.DrawLine(moveComponent.pos, hit.point);
            }
        }
    }

    private void OnDrawGizmos()
    {
        if (IIndicateInfos != null)
        {
            for (int i = 0; i < IIndicateInfos.Length; i++)
            {
                IIndicateInfos[i].Draw();
            }
        }

        Gizmos.color = Color.red;
        if (moveComponent != null && moveComponent.path != null)
        {
            // Draws each segment between consecutive path corners; with fewer than two corners the
            // loop body never runs.
            for (int i = 0; i < moveComponent.path.corners.Length - 1; i++)
            {
                Vector3 start = moveComponent.path.corners[i];
                Vector3 end = moveComponent.path.corners[i + 1];
                Gizmos.DrawLine(start, end);
            }
        }
    }

    private FrontSectorInfo frontSectorInfo = new FrontSectorInfo();

    private Dictionary<int, string> StateMap = new Dictionary<int, string>();

    /// <summary>
    /// Hides the previous body and head, then shows the ones named by roleConfig.Body and
    /// roleConfig.Head; a name missing from the dictionaries throws KeyNotFoundException.
    /// </summary>
    void RefreshHeroModel()
    {
        if (currentBody != null)
        {
            currentBody.SetActive(false);
        }
        if (currentHead != null)
        {
            currentHead.SetActive(false);
        }
        currentBody = bodiesByName[_roleEntity.roleConfig.Body].gameObject;
        currentHead = headsByName[_roleEntity.roleConfig.Head].gameObject;
        currentBody.SetActive(true);
        currentHead.SetActive(true);

        hero.transform.localPosition = Vector3.zero;
        // Vector3.down as Euler angles is (0, -1, 0), a one-degree turn about y.
        hero.transform.localEulerAngles = Vector3.down;
        hero.transform.localScale = Vector3.one;

        // The motion type comes from the current weapon's config, then Idle is triggered to start
        // from a neutral state.
        hero.SetInteger(MotionType, (int) weaponComponent.CurrentWeapon.itemInfo.config.MotionType);
        hero.SetTrigger(StateMap[(int) MotionState.Idle]);
    }

    void OnWeaponChange(params object[] args)
    {
        // The setter passes null, so the weapon component's current weapon is used; event callers
        // must put a WeaponInfo in args[0].
        WeaponInfo weaponInfo = args != null ? args[0] as WeaponInfo : weaponComponent.CurrentWeapon;
        if (currentWeapon != null)
        {
            currentWeapon.SetActive(false);
        }

        hero.SetInteger(MotionType, (int) weaponInfo.itemInfo.config.MotionType);
        hero.SetTrigger(StateMap[(int) MotionState.Idle]);

        // The weapon object is chosen by the config's Res name; its child "bulletPos" becomes the
        // muzzle point, and if that child is absent Update stops writing rightGunPos.
        currentWeapon = weaponByName[weaponInfo.itemInfo.config.Res].gameObject;
        currentWeapon.SetActive(true);
        bulletPos = currentWeapon.transform.Find("bulletPos");
        // Reapplies the entity's actual motion after the Idle trigger, so a weapon swap mid-action
        // does not leave the Animator idling.
        OnMotionChange(null);
    }

    void OnPosChange(params object[] args)
    {
        transform.position = moveComponent.pos;
    }

    /// <summary>
    /// Each frame pushes the muzzle and body world positions into HeroModelComponent for other code
    /// to read.
    /// </summary>
    void Update()
    {
        if (bulletPos != null)
        {
            modelComponent.rightGunPos = bulletPos.position;
        }

        modelComponent.BodyPos = this.transform.position;
    }

    void OnDirectionChange(params object[] args)
    {
        // Both the root and the direction arrow turn only while IsChangDirection is true.
        if (moveComponent.IsChangDirection)
        {
            transform.forward = moveComponent.forward;
            arrow.forward = moveComponent.forward;
        }
    }


    private void OnMotionChange(params object[] args)
    {
        // Resets every trigger from 0 up to Skill3 except the current motion and None, so stale
        // triggers from earlier changes cannot fire later; each value in that range must be a
        // MotionState member, or StateMap[i] throws.
        for (int i = 0; i <= (int) MotionState.Skill3; i++)
        {
            if (i != (int) motionComponent.motion &&
                i != (int) MotionState.None)
                hero.ResetTrigger(StateMap[i]);
        }


        hero.SetTrigger(StateMap[(int) motionComponent.motion]);
    }

    void OnMotionSpeedChange(params object[] obj)
    {
        // The Animator playback speed multiplier follows motionSpeed.
        hero.speed = motionComponent.motionSpeed;
    }

    void OnModelQuaternionChange(params object[] obj)
    {
        // The model component's quaternion value is applied as Euler angles in degrees.
        ModelParent.localEulerAngles = modelComponent.quaternion;
    }

    void OnSoundPlay(params object[] obj)
    {
        // args[0] is a sound id resolved through the audio system; PlayOneShot lets overlapping
        // sounds play together.
        string id = obj[0] as string;
        audioSource.PlayOneShot(app.audioSystem.GetClipById(id));
    }

    void OnDead(params object[] obj)
    {
        // The collider is disabled while dead, so the body no longer collides or stops raycasts.
        GetComponent<CapsuleCollider>().enabled = !statusComponent.isDead;
    }

    [ContextMenu("sound")]
    void sound()
    {
        audioSource.Play();
    }

    [ContextMenu("rota")]
    void rota()
    {
        // Spins the model 1440 degrees about y, four full turns, with duration 10.
        HeroModelRotationAction action = new HeroModelRotationAction(_roleEntity, 1440, ModolRotaType.y);
        action.duration = 10;
        _roleEntity.AddAction(action);
    }

    [ContextMenu("刷新属性")]
    public void RefreshAttribute()
    {
        AttributeUtils.RefreshSingleAttribute(_roleEntity);
    } 
    [ContextMenu("加血")]
    public void addHP()
    {
        // Sets skill "10007" to level 20000 and hp to maxHpValue, then commits the attribute
        // change.
        _roleEntity.GetComponent<SkillComponent>().GetSkillByConfigId("10007").level = 20000;
        _roleEntity.GetComponent<CurrentAttributeComponent>().hp = _roleEntity.GetComponent<AttributeComponent>().maxHpValue;
        _roleEntity.GetComponent<CurrentAttributeComponent>().commit();
    }

    [ContextMenu("血量为1")]
    public void HPToOne()
    {
        _roleEntity.GetComponent<CurrentAttributeComponent>().hp = 1;
        _roleEntity.GetComponent<CurrentAttributeComponent>().commit();
    }

    [ContextMenu("减cd")]
    public void CDTo0()
    {
        List<SkillInfo> skill = _roleEntity.GetComponent<SkillComponent>().skills;
        for (int i = 0; i < skill.Count; i++)
        {
            // Sets each skill's cooldown to 0.1 rather than zero, on the skill's config object.
            skill[i].skillConfig.CD = 0.1f;
        }
    }

    [ContextMenu("更新武器")]
    void updateWeapon()
    {
        // Rebuilds the lists from the hierarchy: every weaponParent child is a weapon, and hero
        // children whose names contain "Body" are bodies, otherwise "Head" makes them heads; a
        // name containing both counts only as a body.
        weapons.Clear();
        for (int i = 0; i < weaponParent.childCount; i++)
        {
            weapons.Add(weaponParent.GetChild(i));
        }
        bodies.Clear();
        heads.Clear();
        for (int i = 0; i < hero.transform.childCount; i++)
        {
            if (hero.transform.GetChild(i).name.Contains("Body"))
            {
                bodies.Add(hero.transform.GetChild(i));
            }
            else if (hero.transform.GetChild(i).name.Contains("Head"))
            {
                heads.Add(hero.transform.GetChild(i));
            }
        }
    }
}
