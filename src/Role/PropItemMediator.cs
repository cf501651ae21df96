/*
 * One scene prop pickup bound to a PropSpawn. On start and on each spawn-item event, it activates
 * the buff visual that matches the prop's config ID and shows itself. When a collider tagged
 * Player or Enemy hits it, each skill in the prop's SkillComponent is queued as an InstantOrder
 * for the touched role. The pickup then hides, and the spawn's timer is reset to its configured
 * spawn time before commit.
 */
using System.Collections.Generic;
using UnityEngine;
using RSG;

public class PropItemMediator : BaseMediator
{
    BattleData battleData;
    public List<GameObject> buffs;
    GameObject currentBuff;
    PropSpawn _prop;



    public override IPromise DoInit()
    {
        battleData = (BattleData)stageData;
        return base.DoInit();
    }

    public override IPromise DoStart()
    {
        OnSpawnChange(null);
        return base.DoStart();
    }

    public override IPromise DoStop()
    {
        return base.DoStop();
    }

    #region PUBLIC
    public PropSpawn prop
    {
        set
        {
            _prop = value;
            regist(_prop, "spawn-item", OnSpawnChange);
        }
    }
    #endregion

    #region PRIVATE

    void OnSpawnChange(object[] obj)
    {
        // Config IDs 8, 9 and 10 select buffs entries 0, 1 and 2, so buffs needs at least three
        // entries. Any other ID leaves currentBuff as it was.
        switch (_prop.propInfo.config.ID)
        {
            case 8:
                currentBuff = buffs[0];
                break;
            case 9:
                currentBuff = buffs[1];
                break;
            case 10:
                currentBuff = buffs[2];
                break;
        }
        currentBuff.SetActive(true);
        gameObject.SetActive(true);
    }

    void OnCollisionEnter(Collision other)
    {
        // Collisions are ignored until prop has been assigned.
        if (_prop == null)
        {
            return;
        }
        string tag = other.collider.tag;
        if (tag == "Player"|| tag == "Enemy")
        {

            SkillComponent skillComponent = _prop.propInfo.GetComponent<SkillComponent>();
            for (int i = 0; i < skillComponent.skills.Count; i++)
            {
                // The role is read from a RoleItemMediator on the colliding object, so every
                // tagged collider that can touch a prop must carry one.
                AddOrder(other.gameObject.GetComponent<RoleItemMediator>().roleEntity, skillComponent.skills[i]);
            }
            currentBuff.SetActive(false);
            gameObject.SetActive(false);
            _prop.Timer = _prop.spawnConfig.SpawnTime;
            _prop.commit();
        }
    }

    void AddOrder(BattleEntity target, SkillInfo skill)
    {
        // The order object comes from the target's GetOrder and is cleared before reuse, so fields
        // from an earlier use do not carry over. It is then queued through AddAction on
        // battleData.playerInfo.
        InstantOrder order = target.GetOrder<InstantOrder>();
        order.clear();
        order.skill = skill;
        battleData.playerInfo.AddAction(order);
    }
    /// <summary>
    /// Builds a pre-cast order from the player's reusable order object, with its duration taken
    /// from the skill's PreCastTime.
    /// </summary>
    PreCastOrder CreatePreCastAction(SkillInfo skill)
    {
        PreCastOrder preCastAction = battleData.playerInfo.GetOrder<PreCastOrder>();
        InitPreCastActionData(skill, preCastAction);
        return preCastAction;
    }
    private static void InitPreCastActionData(SkillInfo skill, PreCastOrder preCastAction)
    {
        preCastAction.clear();
        preCastAction.skill = skill;
        preCastAction.duration = skill.skillConfig.PreCastTime;
    }
    #endregion
}
