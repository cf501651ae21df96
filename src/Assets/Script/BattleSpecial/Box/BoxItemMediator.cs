/*
 * Drives one box's scene object from its BoxEntity. Assigning boxEntity caches the entity's
 * motion, attribute, move and sound components, subscribes handlers to their events and to the
 * entity's drop events, and pushes the object's position into the move component. start-drop plays
 * the fall animation. drop-complete idles the box, enables its collider and fires its first
 * moment-type skill at roles found within 1.4 units. An hp change to dead opens the box, disables
 * the collider and queues an InterruptDelayAction of 1.8 seconds.
 */
using UnityEngine;
using System.Collections.Generic;
using RSG;

public class BoxItemMediator : BaseMediator
{
    public Animator boxAnimator;
    public AudioSource audioSource;
    BattleData battleData;
    MotionComponent motionComponent;
    CurrentAttributeComponent attributeComponent;
    MoveComponent moveComponent;
    SoundComponent soundComponent;

    public override IPromise DoInit()
    {
        battleData = (BattleData)stageData;
        return base.DoInit();
    }

    public override IPromise DoStart()
    {
        return base.DoStart();
    }

    public override IPromise DoStop()
    {
        return base.DoStop();
    }

    BoxEntity _boxEntity;

    public BoxEntity boxEntity
    {
        get
        {
            return _boxEntity;
        }
        set
        {
            _boxEntity = value;
            // Each component is cached before its regist call below, so the handlers can read the
            // cached fields.
            motionComponent = _boxEntity.GetComponent<MotionComponent>();
            attributeComponent = _boxEntity.GetComponent<CurrentAttributeComponent>();
            moveComponent = _boxEntity.GetComponent<MoveComponent>();
            soundComponent = _boxEntity.GetComponent<SoundComponent>();
            regist(motionComponent, MotionComponent.MOTION_CHANGE, OnMotionChange);
            regist(attributeComponent, "hp-change", OnBoxHpChange);
            regist(moveComponent, "pos-change", OnPositionChange);
            regist(soundComponent, SoundComponent.PLAY_SOUND, OnPlaySound);
            regist(_boxEntity, "start-drop", StartDrop);
            regist(_boxEntity, "drop-complete", DropComplete);
            // Copies the object's placed position into the entity, so the entity starts where the
            // box object sits in the scene.
            moveComponent.pos = this.transform.position;
            moveComponent.commit();
        }
    }

    void StartDrop(object[] obj)
    {
        boxAnimator.SetTrigger("Down");
    }

    void DropComplete(object[] obj)
    {
        boxAnimator.SetTrigger("Idle");
        // The collider is turned on only after landing, so physics queries cannot hit the box
        // while it falls.
        this.GetComponent<BoxCollider>().enabled = true;
        UseSkill();
    }

    void OnPositionChange(object[] obj)
    {
        transform.position = moveComponent.pos;
    }

    void OnPlaySound(object[] obj)
    {
        // The first event argument is the sound id, which the audio system resolves to a clip.
        string id = (obj[0] as string);
        audioSource.PlayOneShot(app.audioSystem.GetClipById(id));
    }

    void OnBoxHpChange(object[] obj)
    {
        // Only the death case reacts; other hp changes leave the box unchanged.
        if (_boxEntity.GetComponent<CurrentAttributeComponent>().IsDead)
        {
            boxAnimator.SetTrigger("Open");
            this.GetComponent<BoxCollider>().enabled = false;
            // The entity's action is cleared and given a 1.8 second delay before being added back.
            InterruptDelayAction action = boxEntity.GetAction<InterruptDelayAction>();
            action.clear();
            action.SetDelay(1.8f);
            boxEntity.AddAction(action);
        }
    }

    void OnMotionChange(object[] obj)
    {
        if (motionComponent.motion == MotionState.Hited)
        {
            boxAnimator.SetTrigger("Hited");
        }
    }

    public List<BattleEntity> SearchAround()
    {
        List<BattleEntity> friendRoles = new List<BattleEntity>();
        Vector3 centerPosition = moveComponent.pos;
        // The sphere is centred on the entity position held by the move component, with a radius
        // of 1.4 units.
        Collider[] cols = Physics.OverlapSphere(centerPosition, 1.4f);
        foreach (Collider col in cols)
        {
            // A collider counts only if its own transform carries a RoleItemMediator. Each such
            // collider adds its role, with no check for repeats.
            RoleItemMediator roleMediator = col.transform.GetComponent<RoleItemMediator>();
            if (roleMediator != null)
            {
                friendRoles.Add(roleMediator.roleEntity);
            }
        }
        return friendRoles;
    }

    void UseSkill()
    {
        SkillComponent com = boxEntity.GetComponent<SkillComponent>();
        SkillInfo skill = null;
        // Takes the first moment skill in list order; any later moment skills are ignored.
        for (int i = 0; i < com.skills.Count; i++)
        {
            if (com.skills[i].skillConfig.SkillType == SkillType.moment)
            {
                skill = com.skills[i];
                break;
            }
        }
        // Without a moment skill, the drop completes with no effect on nearby roles.
        if (skill == null)
            return;
        List<BattleEntity> targets = SearchAround();
        for (int i = 0; i < targets.Count; i++)
        {
            // The skill runs once per collected role, so an empty search executes nothing.
            SkillExecutor.ExecuteSkill(boxEntity, targets[i], skill);
        }
    }
}
