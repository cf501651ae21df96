/*
 * Shows the support box offer. The close button removes the system. The other button plays
 * rewarded ad type 4 and, only when it reports isOver, builds the box reward and shows it.
 */
using UnityEngine.UI;

public class SupportBoxMediator : BaseMediator {

    public Button BtnNormal;
    public Button BtnClose;

    public override RSG.IPromise DoInit () {
        app.touchSystem.Regist ( BtnNormal, BtnNormalClick );
        app.touchSystem.Regist ( BtnClose, BtnCloseClick );
        return base.DoInit ();
    }

    public override RSG.IPromise DoStart () {
        app.cpsSystem.EventRequest("100024","1");
        return base.DoStart ();
    }

    public override RSG.IPromise DoStop () {
        Destroy ( gameObject );
        return base.DoStop ();
    }

    void BtnCloseClick () {
        stage.RemoveBean ( system );
    }

    void BtnNormalClick () {
        app.adSystem.PlayRewardedVideoAd ( 4, ( bool isOver, int adType ) => {
            if ( isOver ) {
                app.cpsSystem.EventRequest("100025","1");
                new GetSupportBoxCmd ( app ).Send ().Then ( rewardData => {
                    stage.AddSystem ( new RewardSystem ( rewardData as RewardData ) );
                    // The system is removed only after the reward screen has been added.
                    stage.RemoveBean ( system );
                } );
            }
        } );
    }
}
