/*
 * Keeps a boss health bar and its text in step with the boss's current HP, refreshing on each
 * hp-change event from the boss's CurrentAttributeComponent.
 */
using UnityEngine;
using UnityEngine.UI;

public class BossHead : BaseMediator
{
    [SerializeField]
    private Slider HpSlider;
    [SerializeField]
    private Text HPText;

    BattleData battleData;
    CurrentAttributeComponent currentAttributeComponent;
    AttributeComponent attributeComponent;

    override public IPromise DoInit()
    {
        battleData = (BattleData)stageData;
        return base.DoInit();
    }

    public override IPromise DoStart()
    {
        attributeComponent = battleData.bossInfo.GetComponent<AttributeComponent>();
        currentAttributeComponent = battleData.bossInfo.GetComponent<CurrentAttributeComponent>();
        regist(currentAttributeComponent, "hp-change", OnHPChange);
        // Called once directly so the bar is right before the first hp-change event arrives.
        OnHPChange(null);
        return base.DoStart();
    }

    public override IPromise DoStop()
    {
        return base.DoStop();
    }

    void OnHPChange(object[] obj)
    {
        HpSlider.maxValue = attributeComponent.maxHpValue;
        HpSlider.value = currentAttributeComponent.hp;
        // Both numbers round up, so 12.2 of 100 HP reads "13/100".
        HPText.text = string.Format("{0}/{1}", Mathf.CeilToInt(currentAttributeComponent.hp), Mathf.CeilToInt(attributeComponent.maxHpValue));
    }
}
