using System;
using Newtonsoft.Json;

/// <summary>
/// 一个武器皮肤, 存在 "WeaponSkin" 里
/// </summary>
[Serializable]
public class WeaponSkinInfo
{
    //皮肤id, 即 SkinConfig.ID
    public int ID;
    //0 未拥有, 1 已拥有
    public int state;

    [JsonIgnore]
    public SkinConfig config;

    [JsonConstructor]
    private WeaponSkinInfo()
    {
    }

    public WeaponSkinInfo(SkinConfig config)
    {
        this.ID = config.ID;
        this.config = config;
    }
}
