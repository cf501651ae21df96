/*
 * A combat character that owns its buff, skill, attribute, weapon and status components, drives
 * them every frame and runs skill casts through an interruptible order queue. The constructor
 * registers the components and builds one instance each of four order objects. Callers fetch these
 * by type with GetOrder and push them onto orderQueue with AddOrder, while cacheOrders separately
 * holds skills waiting to be issued. frameUpdate ticks actions, the order timeline, buffs, skills,
 * weapon and then the optional behavior tree in a fixed order. die stops current work before
 * setting dead state, and revive only acts on an entity whose hp marks it dead.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

// 角色类
[Serializable]
public class BattleEntity : TransformEntity, UpdateAble
{
    /// <summary>
    /// A non-null value makes CleanAction reset the attack motion; with null it is left alone.
    /// </summary>
    public AIConfig aIConfig { get; private set; }
    [SerializeField]
    private BuffComponent buffComponent;//buff
    [SerializeField]
    private SkillComponent skillComponent;//技能
    [SerializeField]
    private AttributeComponent attributeComponent;//属性
    [NonSerialized]
    public FSMComponent fSMComponent;//状态机组件,存储了状态机能够用到的数据 
    public RoleConfig roleConfig;//角色流程配置
    RoleStatusComponent roleStatusComponent;//角色状态
    RoleMoveAction roleMoveAction;
    RoleRotateAction roleRotateAction;
    /// <summary>
    /// The constructor does not create this one, unlike the move and rotate actions, yet
    /// frameUpdate calls it unconditionally, so it must be assigned before the first frame.
    /// </summary>
    public RoleMotionAction roleMotionAction;//角色动作

    public WeaponComponent weaponComponent;//武器
    /// <summary>
    /// Holds the running SkillOrder timeline; GetCurrentOrder reads its current entry, and both
    /// CleanOrders and CleanAction empty it.
    /// </summary>
    InterruptSequenceQueue orderQueue = new InterruptSequenceQueue();
    /// <summary>
    /// Skills waiting to be issued, read oldest first: GetCacheOrder only peeks at index 0, so an
    /// entry stays until RemoveCacheOrder or ClearCache drops it.
    /// </summary>
    List<SkillInfo> cacheOrders = new List<SkillInfo>();
    /// <summary>
    /// The constructor fills this once with one order of each kind, and GetOrder hands out these
    /// same instances instead of new ones.
    /// </summary>
    List<UpdateAble> orders = new List<UpdateAble>();
    public List<ItemInfo> drops = new List<ItemInfo>();
    public bool FirstSkill = true;
    public BTAction behaviorTree;
    public AIEntityWorkingData workingData;
    /// <summary>
    /// Event keys that the four effect methods below pass to changeProperty, so listeners can tell
    /// the effect requests apart.
    /// </summary>
    public const string PLAYER_BULLET_FX = "player-fx";
    public const string PLYA_FOLLOW_FX = "play-follow-fx";
    public const string PLYA_SKILL_FOLLOW_FX = "play-skill-follow-fx";
    public const string LINK_TWO_POS_FX = "link-two-pos-fx";

    /// <summary>
    /// 实体构造
    /// </summary>
    /// <param name="battleData">战斗所有实体信息</param>
    /// <param name="aIConfig">怪物数据</param>
    public BattleEntity(BattleData battleData, AIConfig aIConfig)
    {
        this.aIConfig = aIConfig;
        //初始化各种组件
        skillComponent = new SkillComponent();//技能
        buffComponent = new BuffComponent();//buff
        roleStatusComponent = new RoleStatusComponent();//状态
        attributeComponent = AttributeComponentPool.Get();//属性
        AddComponent(new HeroModelComponent());//模型id
        AddComponent(skillComponent);//技能
        AddComponent(attributeComponent);//属性
        weaponComponent = new WeaponComponent(this);//武器
        AddComponent(weaponComponent);
        AddComponent(buffComponent);//buff
        AddComponent(new CurrentAttributeComponent());//当前属性
        AddComponent(roleStatusComponent);//状态
        AddComponent(new SoundComponent());//音效
        AddComponent(new PropComponent());//道具
        AddComponent(new CampElementComponent());//阵营
        AddComponent(new DamageStatisticSelementComponent());//伤害统计
        //初始化活动组件
        roleMoveAction = new RoleMoveAction(this, battleData);//角色移动
        roleRotateAction = new RoleRotateAction(this);//角色转向
        // Exactly one order per type is added, which GetOrder relies on because it returns the
        // first match.
        orders.Add(new PreCastOrder(battleData, this));//前摇
        orders.Add(new CastOrder(battleData, this));//施法
        orders.Add(new SpasticityOrder(battleData, this));//僵直
        orders.Add(new InstantOrder(battleData, this));
    }

    /// <summary>
    /// A linear scan returns the first order whose runtime type is T or derives from it; with no
    /// match it returns default(T), which is null for reference types.
    /// </summary>
    public T GetOrder<T>()
    {
        for (int i = 0; i < orders.Count; i++)
        {
            if (orders[i] is T)
            {
                return (T)orders[i];
            }
        }
        return default(T);
    }
    public SkillOrder GetCurrentOrder()
    {
        // Yields null when the queue's current entry is null or is not a SkillOrder.
        return orderQueue.current as SkillOrder;
    }
    public void CleanOrders()
    {
        orderQueue.clean();
    }
    public void AddOrder(SkillOrder order)
    {
        orderQueue.addAction(order);
    }
    public void AddToCacheOrder(SkillInfo skill)
    {
        cacheOrders.Add(skill);
    }
    public SkillInfo GetCacheOrder()
    {
        SkillInfo cache = null;
        if (cacheOrders.Count > 0)
        {
            cache = cacheOrders[0];
        }
        return cache;
    }
    public void ClearCache()
    {
        cacheOrders.Clear();
    }
    public void RemoveCacheOrder(SkillInfo skill)
    {
        cacheOrders.Remove(skill);
    }

    // 重写实体中止函数
    public override void CleanAction()
    {
        // This local shadows the field with the registered component, and the lines below expect
        // it to have a CurrentWeapon with a currentSkill and skillConfig.
        WeaponComponent weaponComponent = GetComponent<WeaponComponent>();
        weaponComponent.CurrentWeapon.isUpdateCd = true;
        // Only charge-keep skills are interrupted and committed here; any other skill type running
        // on the weapon is left as it is.
        if (weaponComponent.CurrentWeapon.currentSkill.skillConfig.SkillType == SkillType.charge_kepp)
        {
            weaponComponent.CurrentWeapon.currentSkill.SkillBeInterrupt();
            weaponComponent.CurrentWeapon.currentSkill.commit();
        }

        //恢复角色状态
        RoleStatusComponent roleStatusComponent = GetComponent<RoleStatusComponent>();
        //玩家需要播放喷火动画 
        if (aIConfig != null)
        {
            // Only entities with an aIConfig get this reset; others keep their current attack
            // motion.
            roleStatusComponent.attackMotion = MotionState.None;
        }
        //中止角色移动
        actionQueue.interrupt();//其他动作

        // Both the order timeline and the cached skills are dropped, so no pending cast resumes
        // after the abort.
        orderQueue.clean();//订单队列
        cacheOrders.Clear();//缓存订单
    }

    public override void frameUpdate(float delta)
    {
        // Each frame runs in a fixed order: rotation, movement and motion first, then the generic
        // action queue, then the order timeline. Buffs, skills and weapon come last, so those
        // three see the state this frame's orders left.
        roleRotateAction.frameUpdate(delta);
        roleMoveAction.frameUpdate(delta);
        roleMotionAction.frameUpdate(delta);
        actionQueue.frameUpdate(delta);//执行其他动作
        orderQueue.frameUpdate(delta);//订单时间轴 前摇->施法->sleep
        buffComponent.frameUpdate(delta);
        skillComponent.frameUpdate(delta);
        weaponComponent.frameUpdate(delta);
        // The behavior tree is optional; each frame Evaluate decides whether the current state
        // keeps running through Update or hands over through Transition, never both.
        if (behaviorTree != null)
        {
            //先更新当前状态
            if (behaviorTree.Evaluate(workingData))
            {
                behaviorTree.Update(workingData);
            }
            //因为满足当前状态就把更新和转移写在了里面
            //如果不满足，就可以执行转移状态，可以跳出循环 
            else
            {
                behaviorTree.Transition(workingData);
            }
        }
    }

    public override void secondUpdate()
    {
    }

    /// <summary>
    /// Stops shooting, then notifies and commits the skill and removes its buffs through
    /// RemoveAllBuffBySkill. It then sets the weapon's ChargeTime to -1, commits the weapon and
    /// resets the current weapon's skill from this entity's attributes.
    /// </summary>
    internal void InterruptSkill(SkillInfo skill)
    {
        roleStatusComponent.isShoting = false;
        skill.SkillBeInterrupt();
        skill.commit();
        buffComponent.RemoveAllBuffBySkill(skill);
        weaponComponent.ChargeTime = -1;//有些人可能会交替点射和蓄力射击
        weaponComponent.commit();//一定要提交 不提交VM层收不到
        weaponComponent.CurrentWeapon.ResetSkill(attributeComponent);
    }
    public const string s1 = "roleRotateAction";
    public const string s2 = "roleMoveAction";
    public const string s3 = "roleMotionAction";
    public const string s4 = "actionQueue";
    public const string s5 = "orderQueue";
    public const string s6 = "buffComponent";
    public const string s7 = "skillComponent";
    public const string s8 = "weaponComponent";
    public const string s9 = "behaviorTree Evaluate";
    public const string s10 = "behaviorTree Update";

    // 重写角色死亡函数
    public override void die()
    {
        // CleanAction runs first so the running skill and queued orders stop before the dead flag
        // and death motion are set.
        CleanAction();//恢复角色默认状态
        setDeadData();//设置状态死亡属性
        CleanDedBuff();//清除死亡BUFF,脱离迷雾状态等等
    }

    internal void CleanDedBuff()
    {
        buffComponent.CleanDedBuff();
    }

    /// <summary>
    /// Each component is committed right after its change; DeadCount's setter raises no change
    /// event, so after the increment (for example 2 to 3) the only step left is the commit.
    /// </summary>
    private void setDeadData()
    {
        //死亡状态改变
        roleStatusComponent.isDead = true;
        roleStatusComponent.commit();

        // 死亡动作改变
        MotionComponent motionComponent = GetComponent<MotionComponent>();
        motionComponent.motion = MotionState.Die;
        motionComponent.commit();

        //播放死亡音效
        SoundComponent sc = GetComponent<SoundComponent>();
        sc.soundId = "death";
        sc.commit();
        //死亡索引
        CurrentAttributeComponent currentAttributeComponent = GetComponent<CurrentAttributeComponent>();
        int deadCount = currentAttributeComponent.DeadCount;
        currentAttributeComponent.DeadCount = deadCount + 1;
        currentAttributeComponent.commit();
    }

    public void PlayerPosFx(string fx, Vector3 direction, Vector3 pos, float duration)
    {
        changeProperty(PLAYER_BULLET_FX, fx, direction, pos, duration);
    }
    public void PlayerFollowFx(string fx, float duration)
    {
        // Passes the MoveComponent object itself instead of a position, unlike PlayerPosFx and
        // LinkTwoPosFx, which pass fixed vectors.
        changeProperty(PLYA_FOLLOW_FX, fx, GetComponent<MoveComponent>(), duration);
    }
    public void PlayerSkillFollowFx(string fx, float duration, SkillInfo skill)
    {
        changeProperty(PLYA_SKILL_FOLLOW_FX, fx, GetComponent<MoveComponent>(), duration, skill, GetComponent<RoleStatusComponent>());
    }
    public void LinkTwoPosFx(string fx, Vector3 startPos, Vector3 targetPos, float duration)
    {
        changeProperty(LINK_TWO_POS_FX, fx, startPos, targetPos, duration);
    }

    /// <summary>
    /// Does nothing unless hp is below 1. Otherwise it restores hp to maxHpValue, adds one to
    /// SkillCount and sends GetSelectWeaponsCmd for a player only. It then clears the dead flag,
    /// recomputes attributes, revives buffs and notifies the map.
    /// </summary>
    public void revive(BattleData battleData, GameApp app)
    {
        CurrentAttributeComponent currentAttributeComponent = GetComponent<CurrentAttributeComponent>();
        if (currentAttributeComponent.IsDead)
        {
            AttributeComponent attributeComponent = GetComponent<AttributeComponent>();
            currentAttributeComponent.hp = attributeComponent.maxHpValue;
            currentAttributeComponent.SkillCount++;
            currentAttributeComponent.commit();

            // 玩家需要刷选择列表
            if (battleData.IsPlayer(this))
            {
                new GetSelectWeaponsCmd(app).Send(this, battleData);
            }

            RoleStatusComponent roleStatusComponent = GetComponent<RoleStatusComponent>();
            roleStatusComponent.isDead = false;
            roleStatusComponent.commit();
            AttributeUtils.RefreshSingleAttribute(this);
            //清除buff
            BuffComponent buffComponent = GetComponent<BuffComponent>();
            buffComponent.revive();
            buffComponent.commit();

            battleData.mapInfo.rebirthChange();
            battleData.mapInfo.commit();//地图信息 刷新
        }
    }
}
