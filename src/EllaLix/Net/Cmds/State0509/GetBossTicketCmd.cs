/*
 * Grants the boss ticket locally, with no request sent. Send builds a RewardData holding one of
 * item 20006, resolves its promise at once and stores the current time under "boss_ticket" in
 * local storage.
 */
using System;
using System.Collections.Generic;
using System.Numerics;
using RSG;

public class GetBossTicketCmd : MsgCmd
{
    public GetBossTicketCmd(GameApp _app) : base(_app)
    {
    }

    public override string GetMain()
    {
        return "";
    }

    public override string GetSub()
    {
        return "";
    }

    public override void Receive(params object[] args)
    {
    }

    public override IPromise<object> Send(params object[] args)
    {
        var promise = new Promise<object>();
        var list = new List<RewardInfo>();

        var iten = app.configData.itemConfig[20006];
        var info = new RewardInfo();
        info.ItemId = 20006;
        info.Count = 1;
        info.Level = 0;
        info.Quality = 0;
        list.Add(info);

        var data = new RewardData();
        data.animType = 0;
        data.rewardList = list;
        
        // The promise is resolved before Send returns. Handlers the caller chains on it therefore
        // run afterwards, when the "boss_ticket" time is already stored.
        promise.Resolve(data);

        app.localStorageSystem.SetDate("boss_ticket",DateTime.Now);
        return promise;
    }
}
