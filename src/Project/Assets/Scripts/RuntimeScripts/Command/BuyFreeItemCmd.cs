/*
 * Grants a free shop reward chosen by ShopFreeInfo.id: ids 1 and 2 add configured diamond amounts,
 * 3 adds half of GetGold and 4 adds three times GetGold. Any other id grants nothing, but it still
 * stamps the reward time, saves the free list and resolves at once.
 */
using System;
using Newtonsoft.Json;
using RSG;


public class BuyFreeItemCmd : MsgCmd{
	public BuyFreeItemCmd(GameApp _app) : base(_app) {
    }

    public override string GetMain() {
        return "";
    }

    public override string GetSub() {
        throw new NotSupportedException();
    }

    public override void Receive(params object[] args) {
        
    }

    public override IPromise<object> Send(params object[] args) {
        ShopFreeInfo info = args[0] as ShopFreeInfo;
		Promise<object> cmdPromise = new Promise<object>();

		switch(info.id){
			case 1:
				app.appData.userInfo.diamonds += app.configData.gameConfig[45].Value;
				break;
			case 2:
				app.appData.userInfo.diamonds += app.configData.gameConfig[46].Value;
				break;
			case 3:
				// This is integer BigInteger math, so ×5/10 truncates. For example, a GetGold of 7
				// gives 35/10 = 3.
				var bigInteger = GetGold() * 5 / 10;
				// Coins are stored as a decimal string, so the value is parsed, added to and
				// written back.
				app.appData.userInfo.coin = (System.Numerics.BigInteger.Parse(app.appData.userInfo.coin) + bigInteger).ToString();
				break;
			case 4:
                				 bigInteger = GetGold() * 3;
				app.appData.userInfo.coin = (System.Numerics.BigInteger.Parse(app.appData.userInfo.coin) + bigInteger).ToString();
				break;
		}
		app.appData.userInfo.commit();

		// Stores local time in 100-nanosecond ticks.
		info.lastRewardTime = DateTime.Now.Ticks;
		info.commit();

		//保存临时数据，免费赠送
		string freeInfo = JsonConvert.SerializeObject(app.appData.shopFreeData.list,Formatting.Indented);
		app.localStorageSystem.SetString("shop_free",freeInfo);

		cmdPromise.Resolve(null);
        return cmdPromise;
    }

    /// <summary>
    /// Uses the merge level minus 2, clamped to at least 1, to select item 10000+level. For
    /// example, MergeLevel 5 selects item 10003. With a current price of 500, the result is (500 ×
    /// 95 × 2 + 1000) / 100 = 960.
    /// </summary>
    System.Numerics.BigInteger GetGold() {
        int level = app.appData.mergeData.MergeLevel - 2;
        level = level>=1?level:1;
        ItemConfig config = app.configData.itemConfig[10000 + level];
        return (app.appData.mergeData.GetCurrentPrice(config.ID, config.Gold) * (100 - app.appData.mergeData.MergeLevel) * 2 + 1000)/ 100;
    }
    

}
