/*
 * Behaviour-tree leaf nodes that move an AI battle entity toward a target and make it attack, plus
 * the per-entity working data they all share. Each node casts its BTWorkData to
 * AIEntityWorkingData, which holds the current target, timers and attack state across ticks.
 * onEnter picks a target (the nearest battle entity or box) and plans a NavMesh path when it is
 * out of range. onExecute runs every tick: it counts timers down, queues precast, cast and
 * spasticity orders once the target is in range, and returns 1 on every ending path and 0
 * otherwise. onExit clears the shared state only when it receives status 1.
 */
using UnityEngine;
using UnityEngine.AI;

/// <summary>
/// 动物的工作数据
/// </summary>
public class AIEntityWorkingData : BTWorkData
{
    public GameApp app;
    public BattleData battleData { get; set; }
    public BattleEntity player { get; set; }
    /// <summary>
    /// Set by the chase nodes' onEnter and cleared by AIFightRate and onExit; a null target makes
    /// onExecute return 1 at once.
    /// </summary>
    public BaseEntity target;
    public float patrolTime { get; set; }
    public float chaseTime { get; set; }
    public float escapeTime { get; set; }
    public float attackTime { get; set; }
    public float skillTime { get; set; }
    public bool isAttacking { get; set; }

    public float dieTime = 6f;
    public float disappearTimer = 3f;

    /// <summary>
    /// Set when an attack starts and cleared when it ends; the bomb and fan-gun chase nodes return
    /// it in preference, so the weapon cannot change while an attack is running.
    /// </summary>
    public WeaponInfo CurrentAttackWeapon { get; set; }

    /// <summary>
    /// Charge time built up during a charge skill; once it passes the skill's ChargeTime the
    /// weapon's skill is changed and that ChargeTime is subtracted, so the remainder carries over.
    /// </summary>
    public float ChargeTimeCount;
    /// <summary>
    /// Countdown until the charge key is released, set to the AI's per-weapon ChargeTime plus
    /// PreCastTime; int.MaxValue marks that the release has already happened.
    /// </summary>
    public float ChargeTime;
    /// <summary>
    /// Time since the last repeated cast of a keep skill; each time it passes the weapon's MaxCd
    /// another cast is queued and MaxCd is subtracted.
    /// </summary>
    public float ShootInterval;
    /// <summary>
    /// Remaining seconds of a normal attack; it is increased by the summed precast, cast and
    /// spasticity times and counted down each tick.
    /// </summary>
    public float attackingTime;
    public float[] skillOpenTimes = new float[10];
    /// <summary>
    /// Given a random value between 0 and aIConfig.SearchCd whenever the AI drops its target or
    /// rolls a target change.
    /// </summary>
    public float SearchCd;
    public float waitTime;
    /// <summary>
    /// True while NOD_CurrentWeapon_Chase_Box has a box to chase; its onExit sets it back to false.
    /// </summary>
    public bool isChaseBox { get; set; }

    // 辅助找箱子的范围
    public float MateFindBoxRange;
    // 是否联合技能
    public bool isCombo { get; set; }
}

/// <summary>
/// 追击与攻击的公共逻辑
/// </summary>
public class ChaseBase : BTActionLeaf
{
    public ChaseBase(string name) : base(name)
    {
    }


    /// <summary>
    /// The result depends only on the runtime type of entity: it is true exactly when entity is a
    /// BattleEntity.
    /// </summary>
    protected static bool IsBattleEntity(BaseEntity source, BaseEntity entity, float baseRange)
    {
        if (entity is BattleEntity)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// True exactly when entity is a BoxEntity; the other arguments do not affect the result.
    /// </summary>
    protected static bool IsBoxEntity(BaseEntity source, BaseEntity entity, float baseRange)
    {
        if (entity is BoxEntity)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Decides whether the AI commits to attacking its current target. It always fights when
    /// aIConfig.MustFightCount is at least the map's enemyCount. Against a BattleEntity it rolls a
    /// number from 0 to 100 and backs off when the roll is below 100 minus the fight rate. In that
    /// case it clears the target, sets a random SearchCd and returns false. Targets that are not
    /// BattleEntity always return true.
    /// </summary>
    protected bool AIFightRate(AIEntityWorkingData thisData)
    {


        if (thisData.player.aIConfig.MustFightCount >= thisData.battleData.mapInfo.enemyCount)
        {
            return true;
        }
        if (thisData.target is BattleEntity)
        {
            // A target with its own aIConfig is judged with AIFightRate; a target without one is
            // judged with FightPlayerRate.
            if ((thisData.target as BattleEntity).aIConfig != null)
            {
                // Example: with AIFightRate 70, a roll below 30 makes the AI give up this target.
                if (Utils.CountRoundRandom(0f, 100f) < 100f - thisData.player.aIConfig.AIFightRate)
                {
                    thisData.SearchCd = Utils.CountRoundRandom(0f, thisData.player.aIConfig.SearchCd);
                    thisData.target = null;
                    return false;
                }
            }
            else
            {
                if (Utils.CountRoundRandom(0f, 100f) < 100f - thisData.player.aIConfig.FightPlayerRate)
                {
                    thisData.SearchCd = Utils.CountRoundRandom(0f, thisData.player.aIConfig.SearchCd);
                    thisData.target = null;
                    return false;
                }
            }
            return true;
        }
        return true;
    }

    /// <summary>
    /// Unlike the other three helpers, this one hands the order to AddAction rather than AddOrder,
    /// and it sets only the skill, with no weapon or duration.
    /// </summary>
    protected void UseInstant(BattleEntity source, WeaponInfo weapon)
    {
        InstantOrder instantOrder = source.GetOrder<InstantOrder>();
        // clear() runs before the fields are filled, so the order starts from its cleared state
        // whatever GetOrder returned.
        instantOrder.clear();
        instantOrder.skill = weapon.currentSkill;
        source.AddAction(instantOrder);
    }

    /// <summary>
    /// Queues the precast phase, which lasts the skill's PreCastTime. Callers queue precast, cast
    /// and spasticity in that order, and attackingTime for a normal skill is the sum of the three
    /// durations.
    /// </summary>
    protected void UsePrecast(BattleEntity source, WeaponInfo weapon)
    {
        PreCastOrder precast = source.GetOrder<PreCastOrder>();
        precast.clear();
        precast.weaponInfo = weapon;
        precast.skill = weapon.currentSkill;
        precast.duration = weapon.currentSkill.skillConfig.PreCastTime;
        source.AddOrder(precast);
    }

    protected void UseCast(BattleEntity source, WeaponInfo weapon)
    {
        CastOrder cast = source.GetOrder<CastOrder>();
        cast.clear();
        cast.weaponInfo = weapon;
        cast.skill = weapon.currentSkill;
        cast.duration = weapon.currentSkill.skillConfig.CastTime;
        source.AddOrder(cast);
    }

    protected void UseSpasticity(BattleEntity source, WeaponInfo weapon)
    {
        SpasticityOrder spasticity = source.GetOrder<SpasticityOrder>();
        spasticity.clear();
        spasticity.weaponInfo = weapon;
        spasticity.skill = weapon.currentSkill;
        spasticity.duration = weapon.currentSkill.skillConfig.SpasticityTime;
        source.AddOrder(spasticity);
    }

    /// <summary>
    /// 设置NavePath
    /// </summary>
    public static void SetNavePath(AIEntityWorkingData thisData,float SkillAttackRange)
    {
        // Plans a path only when the entity is outside SkillAttackRange of the target, and aims at
        // the point on the target's radius that faces the mover.
        MoveComponent tarMove = thisData.target.GetComponent<MoveComponent>();
        MoveComponent selfMove = thisData.player.GetComponent<MoveComponent>();
        if(selfMove.IsNotInRange(tarMove, SkillAttackRange))
        {   
            // Example: self at (10,0,0), target at (0,0,0) with r 1: direction is (10,0,0), its
            // normalized form is (1,0,0), and the destination is (1,0,0).
            Vector3 direction =  selfMove.pos - tarMove.pos;
            Vector3 NewDestination = tarMove.pos + direction.normalized * tarMove.r;
            // An area mask of -1 allows every NavMesh area. When no path is found the corners
            // array is empty and nothing is committed.
            NavMesh.CalculatePath (selfMove.pos, NewDestination, -1, selfMove.path);
            if (selfMove.path.corners.Length != 0) {
                selfMove.nextPathIndex = 0;
                selfMove.commit();
                // isMove is raised only when a path exists; NOD_Weapon_Chase.onExecute replans
                // only while isMove is 0.
                thisData.player.GetComponent<RoleStatusComponent>().isMove = 1;
                thisData.player.GetComponent<RoleStatusComponent>().commit();
            }
        }
    }

    /// <summary>
    /// Maps the weapon's type to one of the AI's 17 per-weapon configs. Any other type returns 0,
    /// and with a range of 0 the strict distance test in NOD_Weapon_Chase.onExecute can never pass.
    /// </summary>
    protected float GetAIWeaponAttackRange(AIConfig aIConfig,WeaponInfo weaponInfo)
    {
        switch(weaponInfo.itemInfo.config.WeaponType)
        {
            case WeaponType.Knife:
                return aIConfig.weaponConfig_1.AttackRange;
            case WeaponType.Pistol:
                return aIConfig.weaponConfig_2.AttackRange;
            case WeaponType.RailGun:
                return aIConfig.weaponConfig_3.AttackRange;
            case WeaponType.Uzi:
                return aIConfig.weaponConfig_4.AttackRange;
            case WeaponType.ViralGun:
                return aIConfig.weaponConfig_5.AttackRange;
            case WeaponType.ShotGun:
                return aIConfig.weaponConfig_6.AttackRange;
            case WeaponType.SawGun:
                return aIConfig.weaponConfig_7.AttackRange;
            case WeaponType.AssaultGun:
                return aIConfig.weaponConfig_8.AttackRange;
            case WeaponType.RayGun:
                return aIConfig.weaponConfig_9.AttackRange;
            case WeaponType.MiniGun:
                return aIConfig.weaponConfig_10.AttackRange;
            case WeaponType.ShockGun:
                return aIConfig.weaponConfig_11.AttackRange;
            case WeaponType.PowerGun:
                return aIConfig.weaponConfig_12.AttackRange;
            case WeaponType.Bazooka:
                return aIConfig.weaponConfig_13.AttackRange;
            case WeaponType.Grenade:
                return aIConfig.weaponConfig_14.AttackRange;
            case WeaponType.FlashBomb:
                return aIConfig.weaponConfig_15.AttackRange;
            case WeaponType.MediPack:
                return aIConfig.weaponConfig_16.AttackRange;
            case WeaponType.Roll:
                return aIConfig.weaponConfig_17.AttackRange;
            default:
                return 0;
        }
    }

    /// <summary>
    /// Covers 16 weapon types; Roll and any other type fall to the default and return 0.
    /// </summary>
    protected float GetAIWeaponChargeRate(AIConfig aIConfig, WeaponInfo weaponInfo)
    {
        switch (weaponInfo.itemInfo.config.WeaponType)
        {
            case WeaponType.Knife:
                return aIConfig.weaponConfig_1.ChargeRate;
            case WeaponType.Pistol:
                return aIConfig.weaponConfig_2.ChargeRate;
            case WeaponType.RailGun:
                return aIConfig.weaponConfig_3.ChargeRate;
            case WeaponType.Uzi:
                return aIConfig.weaponConfig_4.ChargeRate;
            case WeaponType.ViralGun:
                return aIConfig.weaponConfig_5.ChargeRate;
            case WeaponType.ShotGun:
                return aIConfig.weaponConfig_6.ChargeRate;
            case WeaponType.SawGun:
                return aIConfig.weaponConfig_7.ChargeRate;
            case WeaponType.AssaultGun:
                return aIConfig.weaponConfig_8.ChargeRate;
            case WeaponType.RayGun:
                return aIConfig.weaponConfig_9.ChargeRate;
            case WeaponType.MiniGun:
                return aIConfig.weaponConfig_10.ChargeRate;
            case WeaponType.ShockGun:
                return aIConfig.weaponConfig_11.ChargeRate;
            case WeaponType.PowerGun:
                return aIConfig.weaponConfig_12.ChargeRate;
            case WeaponType.Bazooka:
                return aIConfig.weaponConfig_13.ChargeRate;
            case WeaponType.Grenade:
                return aIConfig.weaponConfig_14.ChargeRate;
            case WeaponType.FlashBomb:
                return aIConfig.weaponConfig_15.ChargeRate;
            case WeaponType.MediPack:
                return aIConfig.weaponConfig_16.ChargeRate;
            default:
                return 0;
        }
    }

    /// <summary>
    /// Covers the same 16 types as the charge rate; for Roll the result is 0, so ChargeTime in
    /// onExecute becomes just the skill's PreCastTime.
    /// </summary>
    protected float GetAIWeaponChargetTime(AIConfig aIConfig, WeaponInfo weaponInfo)
    {
        switch (weaponInfo.itemInfo.config.WeaponType)
        {
            case WeaponType.Knife:
                return aIConfig.weaponConfig_1.ChargeTime;
            case WeaponType.Pistol:
                return aIConfig.weaponConfig_2.ChargeTime;
            case WeaponType.RailGun:
                return aIConfig.weaponConfig_3.ChargeTime;
            case WeaponType.Uzi:
                return aIConfig.weaponConfig_4.ChargeTime;
            case WeaponType.ViralGun:
                return aIConfig.weaponConfig_5.ChargeTime;
            case WeaponType.ShotGun:
                return aIConfig.weaponConfig_6.ChargeTime;
            case WeaponType.SawGun:
                return aIConfig.weaponConfig_7.ChargeTime;
            case WeaponType.AssaultGun:
                return aIConfig.weaponConfig_8.ChargeTime;
            case WeaponType.RayGun:
                return aIConfig.weaponConfig_9.ChargeTime;
            case WeaponType.MiniGun:
                return aIConfig.weaponConfig_10.ChargeTime;
            case WeaponType.ShockGun:
                return aIConfig.weaponConfig_11.ChargeTime;
            case WeaponType.PowerGun:
                return aIConfig.weaponConfig_12.ChargeTime;
            case WeaponType.Bazooka:
                return aIConfig.weaponConfig_13.ChargeTime;
            case WeaponType.Grenade:
                return aIConfig.weaponConfig_14.ChargeTime;
            case WeaponType.FlashBomb:
                return aIConfig.weaponConfig_15.ChargeTime;
            case WeaponType.MediPack:
                return aIConfig.weaponConfig_16.ChargeTime;
            default:
                return 0;
        }
    }
}

/// <summary>
/// 动物使用炸弹接近目标
/// </summary>
public class NOD_Bomb_Chase : NOD_Weapon_Chase
{
    public NOD_Bomb_Chase(string name) : base(name)
    {
    }

    /// <summary>
    /// Every call adds Time.deltaTime to chaseTime. NOD_Weapon_Chase calls GetWeapon from onEnter,
    /// onExecute and ReleaseKey, on top of the increment that onExecute makes itself.
    /// </summary>
    protected override WeaponInfo GetWeapon(BTWorkData wData)
    {
        AIEntityWorkingData thisData = wData.As<AIEntityWorkingData>();
        thisData.chaseTime += Time.deltaTime;
        WeaponComponent weaponComponent = thisData.player.GetComponent<WeaponComponent>();
        // While an attack is in progress the stored weapon is returned, so the attack keeps the
        // bomb it started with.
        if (thisData.CurrentAttackWeapon != null)
        {
            return thisData.CurrentAttackWeapon;
        }
        return weaponComponent.GetBomb();
    }
}

public class NOD_CurrentWeapon_Chase : NOD_Weapon_Chase
{
    public NOD_CurrentWeapon_Chase(string name) : base(name)
    {
    }

    /// <summary>
    /// Unlike the bomb and fan-gun variants, it ignores CurrentAttackWeapon and returns whatever
    /// weapon is current on each call.
    /// </summary>
    protected override WeaponInfo GetWeapon(BTWorkData wData)
    {
        AIEntityWorkingData thisData = wData.As<AIEntityWorkingData>();
        thisData.chaseTime += Time.deltaTime;

        WeaponComponent weaponComponent = thisData.player.GetComponent<WeaponComponent>();

        return weaponComponent.CurrentWeapon;
    }
}

public class NOD_CurrentWeapon_Chase_Box : ChaseBase
{
    public NOD_CurrentWeapon_Chase_Box(string name) : base(name)
    {
    }

    /// <summary>
    /// Targets the nearest box with no range limit. When the box is out of attack range, it walks
    /// toward a NavMesh point near the box.
    /// </summary>
    protected override void onEnter(BTWorkData wData)
    {
        AIEntityWorkingData thisData = wData.As<AIEntityWorkingData>();

        thisData.target = thisData.battleData.entityComponent.GetClosestBox(thisData.player,int.MaxValue);

        if (thisData.target != null)
        {
            thisData.isChaseBox = true;
            WeaponComponent weaponComponent = thisData.player.GetComponent<WeaponComponent>(); 
            MoveComponent playerMove = thisData.player.GetComponent<MoveComponent>();
            MoveComponent tarMove = thisData.target.GetComponent<MoveComponent>();
            float AttackRange = GetAIWeaponAttackRange(thisData.player.aIConfig, weaponComponent.CurrentWeapon);
            if(playerMove.IsNotInRange(tarMove, AttackRange))
            {
                // SamplePosition looks for the nearest NavMesh point within the box radius plus
                // attack range; example: r 0.5 and range 2 search 2.5 units around the box, and
                // nothing moves if no point is found.
                if (NavMesh.SamplePosition (tarMove.pos, out NavMeshHit hit, tarMove.r + AttackRange, -1)) 
                {
                    NavMesh.CalculatePath (playerMove.pos, hit.position, -1, playerMove.path);
                    if (playerMove.path.corners.Length != 0) {
                        playerMove.nextPathIndex = 0;
                        playerMove.commit();
                        thisData.player.GetComponent<RoleStatusComponent>().isMove = 1;
                        thisData.player.GetComponent<RoleStatusComponent>().commit();
                    }
                }
            }
        }
        
    }

    /// <summary>
    /// Ends on a missing or dead box, or when the role cannot cast. During an attack it waits for
    /// attackingTime to run out. Otherwise it fires a normal precast, cast and spasticity sequence
    /// once in range. It never replans movement, so only the path from onEnter is followed.
    /// </summary>
    protected override int onExecute(BTWorkData wData)
    {
        AIEntityWorkingData thisData = wData.As<AIEntityWorkingData>();
        if (thisData.target == null)
        {
            return 1;
        }
        CurrentAttributeComponent tarAttribute = thisData.target.GetComponent<CurrentAttributeComponent>();
        if (tarAttribute.IsDead)
        {
            return 1;
        }

        RoleStatusComponent roleStatus = thisData.player.GetComponent<RoleStatusComponent>();

        if (!roleStatus.isCanCastSkill())
        {
            return 1;
        }

        // An attack in progress blocks a new one until attackingTime reaches 0; the node then ends
        // with 1 rather than attacking again.
        if (thisData.isAttacking)
        {
            thisData.attackingTime -= Time.deltaTime;
            if (thisData.attackingTime <= 0)
            {
                thisData.isAttacking = false;
                thisData.CurrentAttackWeapon = null;
                return 1;
            }
            return 0;
        }

        WeaponComponent weaponComponent = thisData.player.GetComponent<WeaponComponent>();
        AttributeComponent attributeComponent = thisData.player.GetComponent<AttributeComponent>();
        MoveComponent playerMove = thisData.player.GetComponent<MoveComponent>();
        MoveComponent tarMove = thisData.target.GetComponent<MoveComponent>();

        
        float AttackRange = GetAIWeaponAttackRange(thisData.player.aIConfig, weaponComponent.CurrentWeapon);
        // Both conditions are needed: being in range and the weapon reporting CanUse. Otherwise
        // the node keeps running without attacking.
        if(playerMove.IsInRange(tarMove,AttackRange) && weaponComponent.CurrentWeapon.CanUse())
        {
            weaponComponent.CurrentWeapon.ResetSkill(attributeComponent);
            UsePrecast(thisData.player, weaponComponent.CurrentWeapon);
            UseCast(thisData.player, weaponComponent.CurrentWeapon);
            UseSpasticity(thisData.player, weaponComponent.CurrentWeapon);

            thisData.isAttacking = true;
            thisData.CurrentAttackWeapon = weaponComponent.CurrentWeapon;
            // The value is added, so whatever is left from before carries into the new total.
            // Example: durations 0.2, 0.3 and 0.5 after a remainder of -0.02 give 0.98 seconds.
            thisData.attackingTime += weaponComponent.CurrentWeapon.currentSkill.skillConfig.PreCastTime + weaponComponent.CurrentWeapon.currentSkill.skillConfig.CastTime + weaponComponent.CurrentWeapon.currentSkill.skillConfig.SpasticityTime;
        }

        return 0;
    }

    /// <summary>
    /// Resets only on status 1. It clears the target, attack and box flags, empties the path and
    /// sets isMove to 0, so the next node starts with the entity standing still.
    /// </summary>
    protected override void onExit(BTWorkData wData, int runningStatus)
    {
        if (runningStatus != 1)
        {
            return;
        }
        AIEntityWorkingData thisData = wData.As<AIEntityWorkingData>();
        thisData.chaseTime = 0;
        thisData.isAttacking = false;
        thisData.CurrentAttackWeapon = null;
        thisData.target = null;
        thisData.ChargeTimeCount = 0;
        thisData.isChaseBox = false;
        
        MoveComponent moveComponent = thisData.player.GetComponent<MoveComponent>();
        moveComponent.path.ClearCorners();
        moveComponent.nextPathIndex = 0;
        thisData.player.GetComponent<RoleStatusComponent>().isMove = 0;
        thisData.player.GetComponent<RoleStatusComponent>().commit();
    }
}

public class NOD_FanGun_Chase : NOD_Weapon_Chase
{
    public NOD_FanGun_Chase(string name) : base(name)
    {
    }

    /// <summary>
    /// Like the bomb variant, it keeps the weapon of a running attack; otherwise it asks
    /// WeaponComponent for the fan gun, and each call adds deltaTime to chaseTime.
    /// </summary>
    protected override WeaponInfo GetWeapon(BTWorkData wData)
    {
        AIEntityWorkingData thisData = wData.As<AIEntityWorkingData>();
        thisData.chaseTime += Time.deltaTime;
        WeaponComponent weaponComponent = thisData.player.GetComponent<WeaponComponent>();
        if (thisData.CurrentAttackWeapon != null)
        {
            return thisData.CurrentAttackWeapon;
        }
        return weaponComponent.GetFanGun();
    }
}

public abstract class NOD_Weapon_Chase : ChaseBase
{
    /// <summary>
    /// Chooses the weapon to attack with; it is called on entry, on every tick and on release, so
    /// it should give the same weapon for the whole attack.
    /// </summary>
    protected abstract WeaponInfo GetWeapon(BTWorkData wData);

    protected NOD_Weapon_Chase(string name) : base(name)
    {
    }

    /// <summary>
    /// Targets the nearest battle entity with no range limit. When that entity is beyond the chosen
    /// weapon's attack range, it paths straight to the target's position.
    /// </summary>
    protected override void onEnter(BTWorkData wData)
    {
        AIEntityWorkingData thisData = wData.As<AIEntityWorkingData>();

        thisData.target = thisData.battleData.entityComponent.GetClosestBattleEntity(thisData.player,int.MaxValue);

        if (thisData.target != null)
        {
            thisData.player.GetComponent<WeaponComponent>();
            Vector3 target = thisData.target.GetComponent<MoveComponent>().pos;
            Vector3 pos = thisData.player.GetComponent<MoveComponent>().pos;
            WeaponInfo weaponInfo = GetWeapon(thisData);
            float AttackRange = GetAIWeaponAttackRange(thisData.player.aIConfig, weaponInfo);
            // Squared distances are compared to avoid a square root; example: range 5 compares
            // against 25, so a target 6 units away (36) triggers a path.
            if (Vector3.SqrMagnitude( target  - pos ) > AttackRange * AttackRange)
            {
                MoveComponent moveComponent = thisData.player.GetComponent<MoveComponent>();
                MoveComponent tarMove = thisData.target.GetComponent<MoveComponent>();
                NavMesh.CalculatePath (moveComponent.pos, tarMove.pos, -1, moveComponent.path);
                if (moveComponent.path.corners.Length != 0) {
                    RoleStatusComponent roleStatus = thisData.player.GetComponent<RoleStatusComponent>();
                    moveComponent.nextPathIndex = 0;
                    moveComponent.commit();
                    roleStatus.isMove = 1;
                    roleStatus.commit();
                }
            }
            
        }
    }
    /// <summary>
    /// 子类需要实现 GetWeapon 方法
    /// </summary>
    protected override int onExecute(BTWorkData wData)
    {
        // Order per tick: first any running attack is advanced. Otherwise a new attack starts if
        // the target is in range and AIFightRate agrees. Otherwise a path is planned if the entity
        // is idle. The node returns 1 only when an attack or charge ends, or when the target is
        // missing or refused.
        AIEntityWorkingData thisData = wData.As<AIEntityWorkingData>();
        thisData.chaseTime += Time.deltaTime;
        WeaponComponent weaponComponent = thisData.player.GetComponent<WeaponComponent>();
        WeaponInfo weaponInfo = GetWeapon(thisData);
        RoleStatusComponent roleStatus = thisData.player.GetComponent<RoleStatusComponent>();
        AttributeComponent attributeComponent = thisData.player.GetComponent<AttributeComponent>();
        MoveComponent playerMove = thisData.player.GetComponent<MoveComponent>();
        // GetWeapon runs before this check because it depends only on the entity's weapons, not on
        // the target.
        if (thisData.target == null)
        {
            return 1;
        }
        MoveComponent tarMove = thisData.target.GetComponent<MoveComponent>();

        // Charge-type skills are driven by the three charge timers and end on release; other
        // skills just wait for attackingTime to reach 0.
        if (thisData.isAttacking)
        {
            thisData.attackingTime -= Time.deltaTime;
            if (weaponInfo.currentSkill.IsChargeSkill())
            {
                thisData.ChargeTimeCount += Time.deltaTime;
                thisData.ShootInterval += Time.deltaTime;
                thisData.ChargeTime -= Time.deltaTime;
                // The subtraction reads currentSkill after ChangeCurrentSkill, so it uses the
                // ChargeTime of whichever skill is current at that point.
                if (thisData.ChargeTimeCount > weaponInfo.currentSkill.skillConfig.ChargeTime)
                {
                    weaponInfo.ChangeCurrentSkill(attributeComponent);
                    thisData.ChargeTimeCount -= weaponInfo.currentSkill.skillConfig.ChargeTime;
                }
                // When the role can no longer charge-cast, the node ends at once without
                // ReleaseKey.
                if(!roleStatus.isCanChargeCast())
                {
                    return 1;
                }

                // Example: ChargeTime 1.3 counts down each tick; on the tick it reaches 0 or below
                // the key is released once. ChargeTime is then set to the sentinel so the release
                // cannot fire again before onExit resets it to 0.
                if (thisData.ChargeTime <= 0 && thisData.ChargeTime != int.MaxValue)
                {
                    ReleaseKey(thisData,weaponComponent,attributeComponent);
                    thisData.ChargeTime = int.MaxValue;
                    return 1;
                }
                
                // Keep skills recast every MaxCd seconds; example: MaxCd 0.2 and ShootInterval
                // 0.25 queue a cast and leave 0.05. When the ammo Count is 0 or less, the key is
                // released and the node ends instead.
                if (weaponInfo.currentSkill.IsKeepSkill() && thisData.ShootInterval > weaponInfo.MaxCd)
                {
                    thisData.ShootInterval -= weaponInfo.MaxCd;
                    
                    if (weaponInfo.Count <= 0)
                    {
                        ReleaseKey(thisData,weaponComponent,attributeComponent);
                        return 1;
                    }

                    UseCast(thisData.player, weaponInfo);
                }
                return 0;
            }
            if (thisData.attackingTime <= 0)
            {
                ReleaseKey(thisData,weaponComponent,attributeComponent);
                return 1;
            }
            return 0;
            
        }
        // The in-range test is strict, so a target exactly at AttackRange is chased rather than
        // attacked.
        float AttackRange = GetAIWeaponAttackRange(thisData.player.aIConfig, weaponInfo);
        if( Vector3.SqrMagnitude(tarMove.pos - playerMove.pos) < AttackRange * AttackRange )
        {
            // AIFightRate may clear the target and set SearchCd; the node then ends with 1.
            if(!AIFightRate(thisData))
            {
                return 1;
            }
            // A charge skill resets the skill and queues only the precast, with the cast coming at
            // release. A charge_kepp skill queues only the precast, without a reset. A keep skill
            // casts at once and recasts through ShootInterval. A normal skill queues all three
            // phases. Any other SkillType queues no order, yet isAttacking is still set below.
            switch (weaponInfo.currentSkill.skillConfig.SkillType)
            {
                case SkillType.charge:
                    weaponInfo.ResetSkill(attributeComponent);
                    // Example: an AI ChargeTime of 1.0 and a PreCastTime of 0.3 hold the charge
                    // for 1.3 seconds before release.
                    thisData.ChargeTime =  GetAIWeaponChargetTime(thisData.player.aIConfig,weaponInfo) + weaponInfo.currentSkill.skillConfig.PreCastTime;
                    UsePrecast(thisData.player, weaponInfo);
                    break;
                case SkillType.charge_kepp:
                    thisData.ChargeTime =  GetAIWeaponChargetTime(thisData.player.aIConfig,weaponInfo) + weaponInfo.currentSkill.skillConfig.PreCastTime;
                    UsePrecast(thisData.player, weaponInfo);
                    break;
                case SkillType.keep:
                    thisData.ChargeTime =  GetAIWeaponChargetTime(thisData.player.aIConfig,weaponInfo) + weaponInfo.currentSkill.skillConfig.PreCastTime;
                    UsePrecast(thisData.player, weaponInfo);
                    UseCast(thisData.player, weaponInfo);
                    break;
                case SkillType.normal:
                    UsePrecast(thisData.player, weaponInfo);
                    UseCast(thisData.player, weaponInfo);
                    UseSpasticity(thisData.player, weaponInfo);
                    thisData.attackingTime += weaponInfo.currentSkill.skillConfig.PreCastTime + weaponInfo.currentSkill.skillConfig.CastTime + weaponInfo.currentSkill.skillConfig.SpasticityTime;
                    break;
            }
            
            
            thisData.isAttacking = true;
            thisData.CurrentAttackWeapon = weaponInfo;
        }
        else if(roleStatus.isMove == 0)
        {
            NavMesh.CalculatePath (playerMove.pos, tarMove.pos, -1, playerMove.path);
            if (playerMove.path.corners.Length != 0) {
                playerMove.nextPathIndex = 0;
                playerMove.commit();
                roleStatus.isMove = 1;
                roleStatus.commit();
            }
        }
        return 0;
    }

    /// <summary>
    /// Resets only on status 1. Unlike the box node it also zeroes attackingTime and ChargeTime,
    /// and it stops movement by clearing the path and isMove.
    /// </summary>
    protected override void onExit(BTWorkData wData, int runningStatus)
    {
        if (runningStatus != 1)
        {
            return;
        }
        AIEntityWorkingData thisData = wData.As<AIEntityWorkingData>();
        thisData.chaseTime = 0;
        thisData.attackingTime = 0;
        thisData.isAttacking = false;
        thisData.CurrentAttackWeapon = null;
        thisData.target = null;
        thisData.ChargeTimeCount = 0;
        thisData.ChargeTime = 0;
        MoveComponent moveComponent = thisData.player.GetComponent<MoveComponent>();
        moveComponent.path.ClearCorners();
        moveComponent.nextPathIndex = 0;
        thisData.player.GetComponent<RoleStatusComponent>().isMove = 0;
        thisData.player.GetComponent<RoleStatusComponent>().commit();
    }

    /// <summary>
    /// Ends the held attack according to the skill type, then resets the skill. It switches weapons
    /// when a non-knife weapon has run out, and may roll a target change by setting SearchCd.
    /// </summary>
    private void ReleaseKey(AIEntityWorkingData thisData,WeaponComponent weaponComponent, AttributeComponent attributeComponent)
    {
        WeaponInfo weaponInfo = GetWeapon(thisData);
        // A charge release interrupts and completes the running SkillOrder, then queues the actual
        // cast followed by spasticity.
        if (weaponInfo.currentSkill.skillConfig.SkillType == SkillType.charge)
        {
            SkillOrder currentOrder = thisData.player.GetCurrentOrder() as SkillOrder;
            if (currentOrder != null)
            {
                currentOrder.skill.SkillBeInterrupt();
                currentOrder.skill.commit();
                currentOrder.complete();
            }
            
            UseCast(thisData.player, weaponInfo);
            UseSpasticity(thisData.player, weaponInfo);
        }
        // A keep release completes the running order and queues only spasticity, since the casts
        // were already queued while the key was held.
        if (weaponInfo.currentSkill.skillConfig.SkillType == SkillType.keep)
        {
            SkillOrder currentOrder = thisData.player.GetCurrentOrder() as SkillOrder;
            if (currentOrder != null)
            {
                currentOrder.complete();
            }
            UseSpasticity(thisData.player, weaponInfo);
        }
        if (weaponInfo.currentSkill.skillConfig.SkillType == SkillType.charge_kepp)
        {
            weaponInfo.currentSkill.SkillBeInterrupt();
            weaponInfo.currentSkill.commit();
            UseSpasticity(thisData.player, weaponInfo);
        }
        weaponInfo.ResetSkill(attributeComponent);
        // The knife is exempt, so running out of ammo only swaps weapons that use up their Count.
        if (weaponInfo.Count <= 0 && weaponInfo.itemInfo.config.WeaponType != WeaponType.Knife)
        {
            weaponComponent.ChangeWeapon();
            weaponComponent.commit();
        }
        // Example: with ChangeTarget 20, a roll below 20 gives SearchCd a new random value.
        if(Utils.CountRoundRandom(0f, 100f) < thisData.player.aIConfig.ChangeTarget)
        {
            thisData.SearchCd = Utils.CountRoundRandom(0f, thisData.player.aIConfig.SearchCd);
        }
    }
}

/// <summary>
/// 使用治疗枪
/// </summary>
public class NOD_Weapon_Cure : ChaseBase
{
    public NOD_Weapon_Cure(string name) : base(name)
    {
    }

    /// <summary>
    /// Uses the MediPack instantly and spends one charge. When the count reaches 0 or below, the
    /// weapon is removed from its slot if a slot holds it.
    /// </summary>
    protected override void onEnter(BTWorkData wData)
    {
        AIEntityWorkingData thisData = wData.As<AIEntityWorkingData>();

        WeaponComponent weaponComponent = thisData.player.GetComponent<WeaponComponent>();

        WeaponInfo weaponInfo = weaponComponent.GetWeaponInfoByType(WeaponType.MediPack);
        UseInstant(thisData.player, weaponInfo);
        weaponInfo.Count--;
        if (weaponInfo.Count <= 0)
        {
            WeaponSlot weaponSlot = weaponComponent.GetWeaponSlot(weaponInfo);
            if (weaponSlot != null)
            {
                weaponSlot.weaponInfo = null;
            }
        }
    }

    /// <summary>
    /// Always returns 1, so the node finishes on its first tick after onEnter has done the healing.
    /// </summary>
    protected override int onExecute(BTWorkData wData)
    {
        return 1;
    }

    protected override void onExit(BTWorkData wData, int runningStatus)
    {
    }
}
