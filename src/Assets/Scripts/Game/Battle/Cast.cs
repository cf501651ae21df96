/*
 * Binds pooled visual objects to warning and bullet entities during a battle. At init,
 * CastMediator loads every projectile prefab named in config into CastPool. On add-warn or
 * add-bullet events it takes an item from the pool by the entity's url, registers it and assigns
 * the entity through CarnEntity. On remove events it finds the item bound to that entity,
 * unregisters it and returns it to the pool. The CarnEntity setter moves the item's subscriptions
 * from the old entity's move, scale and skill components to the new entity's.
 */
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

public class CastItemMediator: FxItemMediator {
    /// <summary>
    /// The entity being shown; null while the item is unbound.
    /// </summary>
    protected CastEntity castEntity;
    private BattleData battleData;

    public override RSG.IPromise DoInit()
    {
        battleData = stageData as BattleData;
        return base.DoInit();
    }

    public override RSG.IPromise DoStart()
    {
        return base.DoStart();
    }

    public override RSG.IPromise DoStop()
    {
        return base.DoStop();
    }

    public CastEntity CarnEntity {
        get {
            return castEntity;
        }
        set {
            // Listeners on the previous entity must be removed first, or its events would still
            // drive this reused object.
            if (castEntity != null)
            {
                unregist(castEntity.skill, "skill-interrupt", OnSkillInterrupt);
                unregist(moveComponent, "pos-change", OnPosChange);
                unregist(moveComponent, "direction-change", OnDirectionChange);
                unregist(scaleCompent, "scale-change", ScaleChange);
                unregist(scaleCompent, ScaleCompent.EDN_CHANGE, OnEndChange);
                // Clearing the components along with the entity means that assigning null leaves
                // the item holding no battle references.
                scaleCompent = null;
                moveComponent = null;
            }
            castEntity = value;
            if (castEntity != null)
            {
                moveComponent = castEntity.GetComponent<MoveComponent>();
                scaleCompent = castEntity.GetComponent<ScaleCompent>();
                regist(moveComponent, "pos-change", OnPosChange);
                regist(moveComponent, "direction-change", OnDirectionChange);
                regist(scaleCompent, "scale-change", ScaleChange);
                regist(scaleCompent, ScaleCompent.EDN_CHANGE, OnEndChange);
                regist(castEntity.skill, "skill-interrupt", OnSkillInterrupt);

                // Calling both handlers once with null applies the new entity's current position
                // and direction at once, without waiting for its first change event.
                OnPosChange(null);
                OnDirectionChange(null);

                // Particles are replayed each time an entity is bound.
                for (int i = 0; i < particleSystems.Length; i++)
                {
                    particleSystems[i].Play();
                }
            }
        }
    }

    protected void OnSkillInterrupt(object[] obj)
    {
        // When the owning skill is interrupted, this item is removed from its system.
        system.RemoveBean(this);
    }

    /// <summary>
    /// The empty body makes plain casts ignore the scale-end event; StretchItemMediator overrides
    /// it to redraw its line.
    /// </summary>
    protected override void OnEndChange(object[] obj)
    {
    }


}

public class CastMediator : BaseMediator {
    
    public Transform CastRoot;
    public Transform WarnRoot;
    public Transform BulletRoot;
    

    /// <summary>
    /// Items that are currently bound to an entity, searched in order on removal.
    /// </summary>
    private List < CastItemMediator > usedCasts = new List < CastItemMediator >();
    private Dictionary<string, Transform> castTransforms = new Dictionary<string, Transform>();
    private BattleData battleData; 

    public override RSG.IPromise DoInit()
    {
        battleData = stageData as BattleData;

        // Warnings and bullets share the same add and remove handlers; both events carry the
        // entity as their first argument.
        regist(battleData.warnComponent, "add-warn", OnAddCast);
        regist(battleData.warnComponent, "remove-warn", OnRemoveCast);
        regist(battleData.bulletComponent, "add-bullet", OnAddCast);
        regist(battleData.bulletComponent, "remove-bullet", OnRemoveCast);

        //抛射物资源初始化
        foreach(ProjectileConfig config in app.configData.projectileConfigs.Values) {
            // A Res of the literal text "null" gets no pool.
            if (config.Res == "null")
                continue;
            GameObject source = app.assetSystem.LoadGameObject(config.Res);
            // Each pool is keyed by its resource path, and OnAddCast fetches by the entity's url,
            // so the two must match.
            CastPool.Init(config.Res, source, BulletRoot, config.Pool);
        }

        return base.DoInit();
    }

    public override RSG.IPromise DoStart()
    {

        return base.DoStart();
    }

    public override RSG.IPromise DoStop()
    {
        CastPool.Destroy();
        return base.DoStop();
    }

    private void OnAddCast(object[] obj){
        // The entity is read as a WarnEntity, and its url selects the pool.
        WarnEntity entity = obj[0] as WarnEntity;
        CastItemMediator item = CastPool.Get(entity.url);
        system.AddMediator(item);
        item.CarnEntity = entity;
        usedCasts.Add(item);
    }

    private void OnRemoveCast(object[] obj) {
        for (int i = 0; i < usedCasts.Count; i++) {
            CastItemMediator item = usedCasts[i];
            // The entity is matched by reference, and only the first match is handled.
            if (item.CarnEntity == obj[0]) {
                system.RemoveBean(item);
                usedCasts.Remove(item);
                // Release must come before CarnEntity is set to null, because the pool key is read
                // from the bound entity's url.
                CastPool.Release(item.CarnEntity.url, item);
                item.CarnEntity = null;
                return;
            }
        }
    }

}
