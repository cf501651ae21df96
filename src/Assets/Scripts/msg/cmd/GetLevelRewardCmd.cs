/*
 * Loads the level reward state from local storage and reattaches each entry's config by its ID.
 * When nothing is stored yet, it builds one entry per player experience config with both flags
 * false and saves them. The returned promise is already resolved with null.
 */
using System;
using Newtonsoft.Json;

public class GetLevelRewardCmd : MsgCmd {
    public GetLevelRewardCmd(GameApp _app) : base(_app) {
    }


    public override string GetMain() {
        return "";
    }

    public override void Receive(params object[] args) {
    }

    public override IPromise<Object> Send(params Object[] args) {
        Promise<Object> promise = new Promise<object>();

        var info = app.localStorageSystem.GetString("level_reward");

        if (!string.IsNullOrEmpty(info)) {
            // Replaces the whole levelRewardData object, so any earlier list is dropped.
            app.appData.levelRewardData = JsonConvert.DeserializeObject<LevelRewardData>(info);
            for (int i = 0; i < app.appData.levelRewardData.list.Count; i++) {
                var model = app.appData.levelRewardData.list[i];
                model.config = app.configData.playerExpConfigs[model.ID];
            }
        }
        else {
            for (int i = 0; i < app.configData.playerExpConfigs.Values.Count; i++) {
                var model = new LevelRewardInfo();
                // Looks up configs by the keys 1 through Count, which only works if the config ids
                // are consecutive from 1.
                model.config = app.configData.playerExpConfigs[i+1];
                model.ID = model.config.ID;
                model.state = false;
                model.state2 = false;

                model.commit();

                // Appends to the existing list, which is expected to be the empty default at this
                // point.
                app.appData.levelRewardData.list.Add(model);
            }

            new SaveLevelRewardCmd(app).Send();
        }
        app.cpsSystem.EventRequest("2008","1");
        promise.Resolve(null);
        return promise;
    }
}
