/*
 * Shrinking safe zone that damages tracked roles standing outside it. Each map config time step
 * starts a 10-second warning countdown, then a shrink phase whose speed and duration come from
 * that step, and it also switches the damage skill. Every 1.5 seconds hit casts the current skill
 * on each alive tracked role outside the circle, with a level that climbs across consecutive ticks
 * spent outside.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class SafeAreaEntity : TransformEntity
{
    /// <summary>
    /// Per-role record; hit counts consecutive damage ticks and is used as the skill level.
    /// </summary>
    class HitEntityInfo
    {
        public BaseEntity entity;
        public int hit;
        public HitEntityInfo(BaseEntity entity, int hit)
        {
            this.entity = entity;
            this.hit = hit;
        }
    }
    public float minRadius;
    /// <summary>
    /// Starts at 90; the setter fires radius-change with the new value only on a real change.
    /// </summary>
    private float _radius = 90f;
    public float radius { get => _radius; set
        {
            if (_radius != value)
            {
                _radius = value;
                changeProperty(RADIUS_CHANGE, _radius);
            }
        }
    }
    public const string RADIUS_CHANGE = "radius-change";

    private float _safeAreaStartTime;
    public const string SAFE_AREA_START_CHANGE = "safe-area-start";
    /// <summary>
    /// Greater than zero means the warning countdown, below zero means shrinking, and exactly zero
    /// means idle between steps.
    /// </summary>
    public float safeAreaStartTime
    {
        get => _safeAreaStartTime;
        set
        {
            if(_safeAreaStartTime != value)
            {
                _safeAreaStartTime = value;
                changeProperty(SAFE_AREA_START_CHANGE);
            }
           
        }
    }
    private GameApp app;
    private BattleData battleData;
    /// <summary>
    /// Keyed by the entity's unique, so each role is tracked once.
    /// </summary>
    private Dictionary<string, HitEntityInfo> hitEntityData = new Dictionary<string, HitEntityInfo>();
    private FrontSectorInfo frontSectorInfo = new FrontSectorInfo();
    private SkillInfo skill;
    private SkillComponent skillComponent;
    /// <summary>
    /// Seconds accumulated toward the next 1.5-second damage tick.
    /// </summary>
    private float second;
    /// <summary>
    /// Index of the next time step to trigger.
    /// </summary>
    private int step;
    private float duration;
    private float speed;

    /// <summary>
    /// Starts with Skills[0] from the map config at level 1, resolved to its skill config and
    /// effects and added to this entity's SkillComponent.
    /// </summary>
    public SafeAreaEntity(GameApp app, BattleData battleData)
    {
        this.app = app;
        this.battleData = battleData;
        skillComponent = new SkillComponent();
        this.AddComponent(AttributeComponentPool.Get());
        this.AddComponent(skillComponent);
        this.AddComponent(new CurrentAttributeComponent());
        this.AddComponent(new CampElementComponent());
        skill = new SkillInfo(battleData.mapInfo.config.Skills[0], 1);
        skill.skillConfig = app.configData.skillConfigs[skill.id];
        SkillUtils.InitSkillEffects(app, skill);
        skillComponent.AddSkill(skill);
    }

    public override void frameUpdate(float delta)
    {
        // Elapsed battle time in seconds is the tick difference divided by ten million; once it
        // passes the current step's time, the countdown starts and that step's duration and speed
        // are taken.
        if (step < battleData.mapInfo.config.TimeSteps.Count)
        {
            if ((DateTime.Now.Ticks - battleData.startTime.Ticks) / 10000000.0f > battleData.mapInfo.config.TimeSteps[step])
            {
                safeAreaStartTime = 10f;
                duration = battleData.mapInfo.config.Durations[step];
                speed = battleData.mapInfo.config.Speeds[step];
                step++;
                // After the increment Skills[step] belongs to the next step, so the zone shrinking
                // from step 0 already damages with Skills[1]; the final step keeps the last skill
                // loaded.
                if (step < battleData.mapInfo.config.TimeSteps.Count)
                {
                    skillComponent.removeSkill(skill);
                    skill = new SkillInfo(battleData.mapInfo.config.Skills[step], 1);
                    skill.skillConfig = app.configData.skillConfigs[skill.id];
                    SkillUtils.InitSkillEffects(app, skill);
                    skillComponent.AddSkill(skill);
                }
            }
        }
        if (safeAreaStartTime > 0)
        {
            safeAreaStartTime -= delta;
            commit();
        }
        // Shrink phase: speed 2 and delta 0.5 take 1 off the radius per frame until it reaches
        // minRadius, where it is clamped; once duration drops below zero the state returns to
        // idle.
        if (safeAreaStartTime < 0)
        {
            duration -= delta;
            if (radius > minRadius)
            {
                radius -= speed * delta;
                commit();
            }
            else if (radius < minRadius)
            {
                radius = minRadius;
                commit();
            } 
            if(duration < 0)
            {
                // Setting exactly 0 stops both the countdown and shrink branches until the next
                // step triggers.
                safeAreaStartTime = 0;
                commit();
            }
        }
        
        // Uses Unity's frame time rather than the delta argument; leftover time is carried over so
        // ticks stay 1.5 seconds apart.
        second += UnityEngine.Time.deltaTime;
        if (second >= 1.5f)
        {
            second -= 1.5f;
            hit();
        }
        // Dead roles have their consecutive count reset to zero.
        var items = hitEntityData.GetEnumerator();
        while(items.MoveNext())
        {
            HitEntityInfo hitEntity = items.Current.Value;
            if (hitEntity.entity.GetComponent<CurrentAttributeComponent>().IsDead)
                hitEntity.hit = 0;
        }
    }

    /// <summary>
    /// Registers roles for zone damage; uniques already tracked are skipped, and new ones start
    /// with a count of 0.
    /// </summary>
    public void addToHit(List<BattleEntity> roles)
    {
        int count = roles.Count;
        string unique = "";
        for(int i = 0; i < count; i++)
        {
            unique = roles[i].unique;
            if (!hitEntityData.ContainsKey(unique))
            {
                hitEntityData.Add(unique, new HitEntityInfo(roles[i], 0));
            }
        }
    }

    /// <summary>
    /// Refreshes the 360-degree sector to the current center and radius. Each alive role outside it
    /// gets the skill at a level equal to its streak, then the streak grows, so successive ticks
    /// outside give levels 0, 1, 2. Roles inside or dead reset to 0.
    /// </summary>
    private void hit()
    {
        frontSectorInfo.SetData(moveComponent.pos, radius, Vector3.forward, 360.0f);
        var items = hitEntityData.GetEnumerator();
        while (items.MoveNext())
        {
            HitEntityInfo hitEntity = items.Current.Value;
            if (hitEntity.entity.GetComponent<CurrentAttributeComponent>().IsAlive)
            {
                MoveComponent moveComponent = hitEntity.entity.GetComponent<MoveComponent>();
                if (frontSectorInfo.IsNotInRange(moveComponent.pos, moveComponent.r))
                {
                    skill.level = hitEntity.hit;
                    SkillExecutor.ExecuteSkill(this, hitEntity.entity, skill, 0);
                    hitEntity.hit++;
                    // Roles that carry an AI config also get isMove cleared on each damaging tick.
                    if(hitEntity.entity is BattleEntity && (hitEntity.entity as BattleEntity).aIConfig!= null)
                    {
                        hitEntity.entity.GetComponent<RoleStatusComponent>().isMove = 0;
                    }
                }
                else
                    hitEntity.hit = 0;
            }
            else
            {
                hitEntity.hit = 0;
            }
        }

    }
}
