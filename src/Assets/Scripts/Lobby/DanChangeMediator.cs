/*
 * Shows the icon of the player's current dan. After 4.6 seconds it asks its system to remove it,
 * and its DoStop then advances the dan in the shared FightUIData, commits it and destroys the
 * object.
 */
using DG.Tweening;
using RSG;
using UnityEngine;
using UnityEngine.UI;

public class DanChangeMediator : BaseMediator
{
    [SerializeField] private Image DanIcon;
    public override IPromise DoInit()
    {

        DanRewardInfo danRewardInfo = app.appData.danRewardData.GetDanRewardInfoById(app.appData.userInfo.Dan);
        DanIcon.overrideSprite = app.assetSystem.LoadDanIconAsset(danRewardInfo.config.Icon, false);
        DanIcon.SetNativeSize();
        return base.DoInit();
    }

    public override IPromise DoStart()
    {
        // 4600F / 1000F gives 4.6 seconds as a float.
        Invoke("stop", 4600F/1000F);
        return base.DoStart();
    }

    public override IPromise DoStop()
    {
        
        FightUIData fightUIData = (FightUIData) systemData;
        fightUIData.addDan();
        fightUIData.commit();
        Destroy(gameObject);
        return base.DoStop();
    }

    private void stop()
    {
        system.RemoveBean(this);
        
    }
}
