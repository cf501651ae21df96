/*
 * Builds the support box reward locally and resolves with it at once. It makes one weighted roll
 * per box id in item 1014's Param, drawn from entries whose LevelRange is empty or holds the
 * player level.
 */
using System;
using System.Collections.Generic;

public class GetSupportBoxCmd : MsgCmd {
    public GetSupportBoxCmd(GameApp _app) : base(_app) { }

    public override string GetMain () {
        return "";
    }

    public override string GetSub () {
        throw new NotImplementedException();
    }

    public override void Receive ( params object[] args ) {

    }
  
    public override RSG.IPromise<object> Send ( params object[] args ) {

        var p = new RSG.Promise<object> ();

        List<RewardInfo> list = new List<RewardInfo> ();

        ItemConfig itemCfg = app.configData.itemConfig[ 1014 ];

        for ( int i = 0; i < itemCfg.Param.Count; i++ ) {
            RewardInfo reward = new RewardInfo ();
            BoxConfig boxCfg = Utils.GetItemByWeight ( app.configData.boxByBoxIdConfigs[ itemCfg.Param[ i ] ].FindAll ( box =>
                 ( box.LevelRange.Count == 0 || ( box.LevelRange.IndexOf ( app.appData.userInfo.level ) >= 0 ) ) ) );
            // Rolls landing on ItemId 0 add no reward, so the list can be shorter than Param.
            if ( boxCfg.ItemId != 0 ) {
                reward.ItemId = boxCfg.ItemId;
                reward.Count = boxCfg.ItemNum;
                reward.Level = boxCfg.Level;
                reward.Quality = boxCfg.Quality;
                list.Add ( reward );
            }
        }

        var rewardData = new RewardData ();
        // The animation type comes from the item config, while boxType is always the fixed "1003".
        rewardData.animType = itemCfg.BoxAnim;
        rewardData.rewardList = list;
        rewardData.boxType = "1003";

        p.Resolve ( rewardData );

        return p;
    }
}
