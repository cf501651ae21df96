/*
 * Groups weapon-skin records by weapon type and finds a skin by id, using the skin config's Type
 * to choose the group first.
 */
using System;
using System.Collections.Generic;

/// <summary>
/// 武器皮肤, 按武器种类分组, 存在 "WeaponSkin" 里
/// </summary>
[Serializable]
public class WeaponSkinData : IData
{
    public Dictionary<WeaponType, List<WeaponSkinInfo>> weaponSkins = new Dictionary<WeaponType, List<WeaponSkinInfo>>();

    public static WeaponSkinInfo GetSkinById(List<WeaponSkinInfo> skins, int id)
    {
        return skins.Find(skin => skin.ID == id);
    }

    //按配置里的武器种类找到分组, 再找皮肤
    public WeaponSkinInfo GetSkinById(GameApp app, int id)
    {
        SkinConfig config;
        List<WeaponSkinInfo> skins;
        // Returns null when the id has no skin config or its weapon type has no group; otherwise
        // Find yields null if the group lacks the id.
        if (!app.configData.skinConfigs.TryGetValue(id, out config) || !weaponSkins.TryGetValue(config.Type, out skins))
        {
            return null;
        }
        return GetSkinById(skins, id);
    }
}
