/*
 * Keeps a pooled effect object in step with an FxEntity. Assigning the FxEntity property
 * subscribes to that entity's MoveComponent and ScaleCompent events, then copies position,
 * direction and scale onto this transform whenever they change. DoInit must run before an entity
 * is assigned, because the setter plays the particle systems that DoInit collects. Assigning null
 * drops the subscriptions without stopping the particles. DoStop cancels any pending Invoke calls.
 */
using UnityEngine;
using RSG;
public class FxItemMediator : BaseMediator
{
    protected MoveComponent moveComponent;
    protected ScaleCompent scaleCompent;
    /// <summary>
    /// Collected once in DoInit from this object and its children. The FxEntity setter loops over
    /// it, so the array is null until DoInit has run.
    /// </summary>
    protected ParticleSystem[] particleSystems;
    TransformEntity source;
    protected FxEntity fxEntity;
    public override IPromise DoInit()
    {
        particleSystems = GetComponentsInChildren<ParticleSystem>();
        return base.DoInit();
    }

    public override IPromise DoStart()
    {
        return base.DoStart();
    }

    public override IPromise DoStop()
    {
        CancelInvoke();
        return base.DoStop();
    }

    public FxEntity FxEntity
    {
        get
        {
            return fxEntity;
        }
        set
        {
            // Unsubscribes through the components fetched for the previous entity, so the handlers
            // stop following it before the field is replaced.
            if(fxEntity!=null)
            {
                unregist(moveComponent, "pos-change", OnPosChange);
                unregist(moveComponent, "direction-change", OnDirectionChange);
                unregist(scaleCompent, "scale-change", ScaleChange);
                unregist(scaleCompent, ScaleCompent.EDN_CHANGE, OnEndChange);

            }
            fxEntity = value;
            if (fxEntity != null)
            {
                moveComponent = fxEntity.GetComponent<MoveComponent>();
                regist(moveComponent, "pos-change", OnPosChange);
                regist(moveComponent, "direction-change", OnDirectionChange);

                scaleCompent = fxEntity.GetComponent<ScaleCompent>();
                regist(scaleCompent, "scale-change", ScaleChange);
                regist(scaleCompent, ScaleCompent.EDN_CHANGE, OnEndChange);
                // Applies the entity's current position and direction at once instead of waiting
                // for the first change event.
                OnPosChange(null);
                OnDirectionChange(null);
                for (int i = 0; i < particleSystems.Length; i++)
                {
                    particleSystems[i].Play();
                }

            }
            
        }
    }

    protected virtual void OnDirectionChange(object[] obj)
    {
        // A zero forward vector gives no direction to face, so the transform keeps its last
        // heading.
        if (moveComponent.forward!=Vector3.zero)
        {
            transform.forward = moveComponent.forward;
        }
    }

    protected void OnPosChange(object[] obj)
    {
        transform.position = moveComponent.pos;
    }

    protected void ScaleChange(object[] obj)
    {
        // The event's first argument is expected to be the new scale as a Vector3.
        transform.localScale = (Vector3)obj[0];
    }

    protected virtual void OnEndChange(object[] obj)
    {

    }
}
