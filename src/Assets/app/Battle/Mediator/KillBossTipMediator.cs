/*
 * Shows a kill-boss notice with a name, removes itself from its system two seconds after start,
 * and destroys its object on stop.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class KillBossTipMediator : BaseMediator
{
    [SerializeField]
    private Text Nick;

    BattleData battleData;

    public override IPromise DoInit()
    {
        battleData = (BattleData)stageData;

        return base.DoInit();
    }

    public override IPromise DoStart()
    {
        // Invoke looks up hide by name, so renaming that method breaks the timeout.
        Invoke("hide", 2);
        return base.DoStart();
    }

    public override IPromise DoStop()
    {
        Destroy(gameObject);
        return base.DoStop();
    }

    public void setName(string name)
    {
        Nick.text = name;
    }

    public void hide()
    {
        system.RemoveBean(this);
    }
}
