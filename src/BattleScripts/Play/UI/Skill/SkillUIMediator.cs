/*
 * Sets up the skill bar. It registers each skill button with the system, binds button i to the
 * player's weapon slot i and registers the attack button. Keys 1, 2 and 3 trigger the first three
 * buttons.
 */
using RSG;
using UnityEngine;

/// <summary>
/// 技能UI管理器
/// </summary>
public class SkillUIMediator : BaseMediator
{
    #region 数据
    // 战斗数据
    private BattleData battleData;
    #endregion
    #region ui
    public PressButtonMediator BtnAttack;
    public SkillItemMediator[] SkillBtns;
    #endregion

    /// <summary>
    /// 初始化
    /// </summary>
    public override IPromise DoInit()
    {
        this.battleData = (this.stageData as BattleData);
        WeaponComponent weaponComponent = battleData.playerInfo.GetComponent<WeaponComponent>();
        for (int i = 0; i < SkillBtns.Length; i++)
        {
            // Each button is registered before its data is assigned. The slots list must have at
            // least as many entries as SkillBtns.
            this.system.AddMediator(this.SkillBtns[i]);
            this.SkillBtns[i].data = weaponComponent.slots[i];
        }
        this.system.AddMediator(this.BtnAttack);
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

    public void Update()
    {
        // Key presses go through OnSkillClick, so they face the same checks as a touch.
        if (Input.GetKeyUp(KeyCode.Alpha1))
        {
            SkillBtns[0].OnSkillClick();
        }
        if (Input.GetKeyUp(KeyCode.Alpha2))
        {
            SkillBtns[1].OnSkillClick();
        }
        if (Input.GetKeyUp(KeyCode.Alpha3))
        {
            SkillBtns[2].OnSkillClick();
        }
    }
}
