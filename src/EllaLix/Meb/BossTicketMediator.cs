/*
 * Runs the boss ticket panel: DoInit binds both buttons, and a finished rewarded video grants the
 * ticket through GetBossTicketCmd and opens a RewardSystem with it. Either button's path ends by
 * removing the owning system from the stage.
 */
using RSG;
using UnityEngine.UI;

public class BossTicketMediator : BaseMediator
{
    public Button BtnNormal;
    public Button BtnClose;
    public override IPromise DoInit()
    {
        app.touchSystem.Regist(BtnNormal,BtnNormalClick);
        app.touchSystem.Regist(BtnClose,BtnCloseClick);
        return base.DoInit();
    }

    public override IPromise DoStart()
    {
        
        return base.DoStart();
    }
    public override IPromise DoStop()
    {
        Destroy(gameObject);
        return base.DoStop();
    }

    private void BtnCloseClick()
    {
        stage.RemoveBean(system);
    }

    private void BtnNormalClick()
    {
        app.adSystem.PlayRewardedVideoAd(4, (isOver, adType) =>
        {
            // If the video is not finished, nothing is granted and the panel stays open.
            if (isOver)
            {
                app.cpsSystem.EventRequest("51016","1");
                new GetBossTicketCmd(app).Send().Then(rewardData =>
                {
                    stage.AddSystem(new RewardSystem(rewardData as RewardData));
                    stage.RemoveBean(system);
                });
            }
        });
    }
    
}
