/*
 * Loads weapon skin data from local storage key WeaponSkin. When nothing is stored, it keeps the
 * existing app data and saves it. In both paths, createWeaponSkins then adds a WeaponSkinInfo,
 * grouped by weapon type, for each skin config not yet present.
 */
using Newtonsoft.Json;
using RSG;
using System;
using System.Collections.Generic;
using UnityEngine;

public class GetDepotDataCmd : MsgCmd
{
    public GetDepotDataCmd(GameApp _app) : base(_app)
    {
    }

    public override string GetMain()
    {
        throw new System.NotImplementedException();
    }

    public override string GetSub()
    {
        throw new System.NotImplementedException();
    }

    public override void Receive(params object[] args)
    {
        throw new System.NotImplementedException();
    }

    public override IPromise<object> Send(params object[] args)
    {
        var result = new Promise<object>();
        string weaponSkinDataStr = app.localStorageSystem.GetString("WeaponSkin");
        if (!string.IsNullOrEmpty(weaponSkinDataStr))
        {
            app.appData.weaponSkinData = JsonConvert.DeserializeObject<WeaponSkinData>(weaponSkinDataStr);
            app.appData.weaponSkinData.commit();
            foreach (var item in app.appData.weaponSkinData.weaponSkins)
            {
                for (int i = 0; i < item.Value.Count; i++)
                {
                    // Each stored skin is relinked to its skin config by ID.
                    item.Value[i].config = app.configData.skinConfigs[item.Value[i].ID];
                }
            }
            createWeaponSkins(app.appData.weaponSkinData.weaponSkins);
        }
        else
        {
            var defaultData = app.appData.weaponSkinData.weaponSkins;
           
            createWeaponSkins(defaultData);
            new SaveDepotDataCmd(app).Send();
        }
        AppLog.Log?.Invoke("武器皮肤数据");
        result.Resolve(null);
        return result;
    }

    private void createWeaponSkins(Dictionary<WeaponType, List<WeaponSkinInfo>> weaponSkins)
    {
        foreach (var data in app.configData.skinConfigs.Values)
        {
            // A type without a list gets an empty one before the lookup, so the index below never
            // misses.
            if (!weaponSkins.ContainsKey(data.Type))
            {
                weaponSkins[data.Type] = new List<WeaponSkinInfo>();
            }
            // Existing skins are kept. If stored data has skin 1 and the configs have skins 1 and
            // 2 of that type, only skin 2 is added.
            if (WeaponSkinData.GetSkinById(weaponSkins[data.Type], data.ID) == null)
            {
                var skin = new WeaponSkinInfo(data);
                weaponSkins[data.Type].Add(skin);
            }
        }
    }
}
