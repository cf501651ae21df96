/*
 * Writes the whole level reward data as indented JSON under "level_reward", the key
 * GetLevelRewardCmd reads; config is skipped by JsonIgnore. The promise resolves immediately.
 */
using System;
using Newtonsoft.Json;

public class SaveLevelRewardCmd : MsgCmd {
    public SaveLevelRewardCmd(GameApp _app) : base(_app) {
    }


    public override string GetMain() {
        return "";
    }

    public override void Receive(params object[] args) {
    }

    public override IPromise<Object> Send(params Object[] args) {
        Promise<Object> promise = new Promise<object>();

        var info = JsonConvert.SerializeObject(app.appData.levelRewardData, Formatting.Indented);

        app.localStorageSystem.SetString("level_reward",info);

        promise.Resolve(null);
        return promise;
    }
}
