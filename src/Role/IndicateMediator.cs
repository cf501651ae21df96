/*
 * Listens to the local player's IndicateComponent. Each show-indicate event carries a SkillInfo,
 * for which the handler first picks a target using the player's MoveComponent and the battle data,
 * then uses the skill.
 */
using UnityEngine;
using RSG;
using UnityEngine.UI;
using DG.Tweening;

public class IndicateMediator : BaseMediator
{
    public Button btn;
    BattleData battleData;
    IndicateComponent indicateComponent;
    MoveComponent moveComponent;

    
    public override IPromise DoInit()
    {
        battleData = (BattleData)stageData;
        // Both components are read from playerInfo once at init, so the mediator follows only the
        // player entity present at that time.
        indicateComponent = battleData.playerInfo.GetComponent<IndicateComponent>();
        moveComponent = battleData.playerInfo.GetComponent<MoveComponent>();
        regist(indicateComponent, "show-indicate", OnShowIndicate);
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

    void OnShowIndicate(object[] obj)
    {
        SkillInfo skillInfo = obj[0] as SkillInfo;
        SkillUtils.SetSkillTarget(skillInfo, moveComponent, battleData, battleData.playerInfo);
        SkillUtils.UseSkill(skillInfo,battleData.playerInfo);
    }
}
