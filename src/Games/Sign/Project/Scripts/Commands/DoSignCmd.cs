/*
 * Performs a daily sign-in locally and builds its reward. Send advances the day and stamps the
 * current time. It then commits and stores the sign data under the key SaveSignCmd also writes.
 * Finally it turns the new day's sign config into a RewardData and resolves with it before
 * returning.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;

public class DoSignCmd : MsgCmd {
    public DoSignCmd(GameApp _app) : base(_app) { }

    public override string GetMain () {
        return "api/doSgin";
    }

    public override string GetSub () {
        throw new NotImplementedException();
    }

    public override void Receive ( params object[] args ) {

    }

    public override RSG.IPromise<object> Send ( params object[] args ) {
        var p = new RSG.Promise<object> ();

        app.appData.signInfo.day += 1;
        app.appData.signInfo.lastSignTime = DateTime.Now.Ticks;
        app.appData.signInfo.commit ();
        // The event id is the prefix followed by the new day, so day 3 reports "11103".
        app.cpsSystem.EventRequest("1110" + app.appData.signInfo.day,"1");
        app.localStorageSystem.SetString ( "sign_info", JsonConvert.SerializeObject ( app.appData.signInfo, Formatting.Indented ) );
        RewardData data = new RewardData ();
        data.rewardList = new List<RewardInfo> ();
        SignConfig signCfg;
        // The sign config must contain the new day, because its first item is read right after.
        app.configData.signConfig.TryGetValue ( app.appData.signInfo.day, out signCfg );
        // Only the first configured item picks the branch. Item ids are paid out one by one, while
        // a role id gives a single reward of count 1 with rewardParam 1.
        if ( app.configData.itemConfig.ContainsKey ( signCfg.Items[ 0 ] ) ) {
            for ( int i = 0, count = signCfg.Items.Count; i < count; i++ ) {
                RewardInfo reward = new RewardInfo ();
                reward.Count = signCfg.Nums[ i ];
                reward.ItemId = signCfg.Items[ i ];
                ItemConfig itemConfig;
                app.configData.itemConfig.TryGetValue ( reward.ItemId, out itemConfig );
                // Chests are opened into their contents instead of being granted. A chest with
                // BoxAnim above 0 sets the animation and box type, and the last such chest wins.
                if ( itemConfig != null && itemConfig.Type == ItemType.Chest ) {
                    if ( itemConfig.BoxAnim > 0 ) {
                        data.animType = itemConfig.BoxAnim;
                        data.boxType = itemConfig.Res;
                    }
                    getRewardInfo ( ( int ) reward.Count, reward.ItemId, data );
                } else {
                    data.rewardList.Add ( reward );
                }
            }
        } else if ( app.configData.roleConfig.ContainsKey ( signCfg.Items[ 0 ] ) ) {
            RewardInfo reward = new RewardInfo ();
            reward.Count = 1;
            reward.ItemId = signCfg.Items[ 0 ];
            data.rewardParam = 1;
            data.rewardList.Add ( reward );
        }
        p.Resolve ( data );
        return p;
    }

    /// <summary>
    /// Rolls count times over each box id in the chest's Param. Each roll picks one weighted entry
    /// among those whose LevelRange is empty or holds the player level. For example, count 2 with
    /// three box ids gives six rolls, and rolls landing on ItemId 0 add nothing.
    /// </summary>
    private void getRewardInfo ( int count, int itemId, RewardData data ) {
        ItemConfig itemCfg = app.configData.itemConfig[ itemId ];
        for ( int j = 0; j < count; j++ ) {
            for ( int i = 0; i < itemCfg.Param.Count; i++ ) {
                RewardInfo reward = new RewardInfo ();
                BoxConfig boxCfg = Utils.GetItemByWeight ( app.configData.boxByBoxIdConfigs[ itemCfg.Param[ i ] ].FindAll ( box =>
                     ( box.LevelRange.Count == 0 || ( box.LevelRange.IndexOf ( app.appData.userInfo.level ) >= 0 ) ) ) );
                if ( boxCfg.ItemId != 0 ) {
                    reward.ItemId = boxCfg.ItemId;
                    reward.Count = boxCfg.ItemNum;
                    reward.Level = boxCfg.Level;
                    reward.Quality = boxCfg.Quality;
                    data.rewardList.Add ( reward );
                }
            }
        }
    }
}
