/*
 * Loads assets from Resources and caches each result by its path in a per-type dictionary, so a
 * repeated request returns the stored object without calling Resources.Load again. Most public
 * methods pair a fixed atlas path with a sprite name and pass both to LoadSpriteBySpriteAtlas.
 * That method gets the atlas through the cached LoadSpriteAtlasAsset and then asks it for the
 * named sprite. The plain loaders return null for a missing asset, but the atlas route throws when
 * either the atlas or the sprite is missing.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.U2D;

public class AssetSystem
{
    /// <summary>
    /// These caches are public and keyed by the exact Resources path string; this class never
    /// removes entries.
    /// </summary>
    public Dictionary<string, GameObject> gameObjectDic = new Dictionary<string, GameObject>();

    public Dictionary<string, TextAsset> textDic = new Dictionary<string, TextAsset>();

    public Dictionary<string, Sprite> spriteDic = new Dictionary<string, Sprite>();

    public Dictionary<string, SpriteAtlas> SpriteAtlasDic = new Dictionary<string, SpriteAtlas>();

    /// <summary>
    /// Prefix only: LoadDanIconAsset appends "big" or "small" to it.
    /// </summary>
    private static string DAN_ICON = "Texture/DanIcon/";

    /// <summary>
    /// A full atlas path, used as it stands, unlike the DAN_ICON prefix.
    /// </summary>
    private static string BATTLE_DAN_ICON = "Texture/DanIcon/battle";

    private static string SKILL_ICON = "Texture/SkillIcon";

    private static string NEWBIE_EQUIP = "NewbieEquip/NewbieEquip";

    private static string DEPOT = "Depot/Depot";

    private static string RANK = "RANK/RANK";

    private static string ITEM_ICON = "Texture/ItemIcon";

    private static string ITEM_QUALITY = "Texture/QualityIcon";

    private static string ROLE_ICON = "Texture/RoleIcon";

    private static string WEAPON_ICON = "Texture/WeaponIcon";

    private static string WEAPON_TRIAL_ICON = "WeaponTrial/WeaponTrial";

    private static string TASK_ICON = "Task/Task";

    private static string BATTLE = "Battle/Battle";

    private static string BATTLE_TIPS = "Battle/Tips";

    private static string REWARD = "Reward/Reward";

    private static string BATTLE_MODEL = "BattleModel/BattleModel";

    private static string DAN_REWARD = "DanReward/DanReward";

    private static string DIAL = "Dial/Dial";

    private static string LOBBY = "Lobby/Lobby";

    private static string Offline_Earnings = "OfflineEarnings/OfflineEarnings";

    private static string ROLE_AND_EQUIP = "RoleAndEquip/RoleAndEquip";

    private static string SIGN = "Sign/Sign";

    private static string SIGN1 = "Sign1/Sign1";

    private static string SHOP = "Shop/Shop";

    private static string LEVEL_REWARD = "LevelReward/LevelReward";

    /// <summary>
    /// A failed load is cached as null under its path, so later calls return null without trying
    /// again.
    /// </summary>
    public GameObject LoadGameObject(string path)
    {
        if (gameObjectDic.ContainsKey(path))
        {
            return gameObjectDic[path];
        }
        gameObjectDic.Add(path, Resources.Load<GameObject>(path));
        return gameObjectDic[path];
    }

    /// <summary>
    /// Same caching pattern as LoadGameObject, applied to TextAsset.
    /// </summary>
    public TextAsset LoadTextAsset(string path)
    {
        if (textDic.ContainsKey(path))
        {
            return textDic[path];
        }
        textDic.Add(path, Resources.Load<TextAsset>(path));
        return textDic[path];
    }

    /// <summary>
    /// Loads a standalone Sprite by path; it does not look inside atlases.
    /// </summary>
    public Sprite LoadSpriteAsset(string path)
    {
        if (spriteDic.ContainsKey(path))
        {
            return spriteDic[path];
        }
        spriteDic.Add(path, Resources.Load<Sprite>(path));
        return spriteDic[path];
    }

    /// <summary>
    /// isSamll selects the atlas Texture/DanIcon/small; otherwise Texture/DanIcon/big is used. Both
    /// are looked up by the icon name.
    /// </summary>
    public Sprite LoadDanIconAsset(string icon, bool isSamll = false)
    {
        string path = DAN_ICON + "big";
        if (isSamll) path = DAN_ICON + "small";

        return LoadSpriteBySpriteAtlas(path, icon);
    }
    internal Sprite LoadBattleDanIconAsset(string dan)
    {
        return LoadSpriteBySpriteAtlas(BATTLE_DAN_ICON, dan);
    }

    public Sprite LoadSkillIconAsset(string icon)
    {
        return LoadSpriteBySpriteAtlas(SKILL_ICON, icon);
    }

    public Sprite loadNewbieEquipAsset(string icon)
    {
        return LoadSpriteBySpriteAtlas(NEWBIE_EQUIP, icon);
    }

    public Sprite LoadDepotAsset(string icon)
    {
        return LoadSpriteBySpriteAtlas(DEPOT, icon);
    }

    public Sprite loadRankAsset(string icon)
    {
        return LoadSpriteBySpriteAtlas(RANK, icon);
    }

    public Sprite LoadItemIconAsset(string icon)
    {
        return LoadSpriteBySpriteAtlas(ITEM_ICON, icon);
    }

    /// <summary>
    /// The sprite name is built from the number: quality 3 gives "bg3".
    /// </summary>
    public Sprite LoadItemQualityBgAsset(int quality)
    {
        return LoadSpriteBySpriteAtlas(ITEM_QUALITY, "bg" + quality);
    }

    /// <summary>
    /// Uses the same atlas as the backgrounds; quality 3 gives "quality_3".
    /// </summary>
    public Sprite LoadItemQualityAsset(int quality)
    {
        return LoadSpriteBySpriteAtlas(ITEM_QUALITY, "quality_" + quality);
    }

    public Sprite LoadRoleIconAsset(string icon)
    {
        return LoadSpriteBySpriteAtlas(ROLE_ICON, icon);
    }

    public Sprite LoadWeaponIconAsset(string icon)
    {
        return LoadSpriteBySpriteAtlas(WEAPON_ICON, icon);
    }

    public Sprite LoadWeaponTrialIconAsset(string icon)
    {
        return LoadSpriteBySpriteAtlas(WEAPON_TRIAL_ICON, icon);
    }

    public Sprite LoadTaskSpriteAsset(string icon)
    {
        return LoadSpriteBySpriteAtlas(TASK_ICON, icon);
    }

    public Sprite LoadBattleSpriteAsset(string name)
    {
        return LoadSpriteBySpriteAtlas(BATTLE, name);
    }

    public Sprite LoadBattleTipsAsset(string tip)
    {
        return LoadSpriteBySpriteAtlas(BATTLE_TIPS, tip);
    }

    public Sprite LoadRewardSpriteAsset(string name)
    {
        return LoadSpriteBySpriteAtlas(REWARD, name);
    }

    public Sprite loadBattleModelAsset(string name)
    {
        return LoadSpriteBySpriteAtlas(BATTLE_MODEL, name);
    }

    public Sprite LoadDanRewardSpriteAsset(string name)
    {
        return LoadSpriteBySpriteAtlas(DAN_REWARD, name);
    }

    public Sprite LoadDialSpriteAsset(string name)
    {
        return LoadSpriteBySpriteAtlas(DIAL, name);
    }

    public Sprite LoadLobbySpriteAsset(string name)
    {
        return LoadSpriteBySpriteAtlas(LOBBY, name);
    }

    public Sprite LoadOfflineEarningsSpriteAsset(string name)
    {
        return LoadSpriteBySpriteAtlas(Offline_Earnings, name);
    }

    public Sprite LoadRoleAndEquipSpriteAsset(string name)
    {
        return LoadSpriteBySpriteAtlas(ROLE_AND_EQUIP, name);
    }

    public Sprite LoadSignSpriteAsset(string name)
    {
        return LoadSpriteBySpriteAtlas(SIGN, name);
    }

    public Sprite LoadSign1SpriteAsset(string name)
    {
        return LoadSpriteBySpriteAtlas(SIGN1, name);
    }

    internal Sprite LoadShopAsset(string asset)
    {
        return LoadSpriteBySpriteAtlas(SHOP, asset);
    }

    internal Sprite LoadLevelRewardAsset(string asset)
    {
        return LoadSpriteBySpriteAtlas(LEVEL_REWARD, asset);
    }

    /// <summary>
    /// Cached like the other loaders, so a missing atlas is stored as null; LoadSpriteBySpriteAtlas
    /// then throws for that path.
    /// </summary>
    public SpriteAtlas LoadSpriteAtlasAsset(string path)
    {
        if (SpriteAtlasDic.ContainsKey(path))
        {
            return SpriteAtlasDic[path];
        }
        SpriteAtlasDic.Add(path, Resources.Load<SpriteAtlas>(path));
        return SpriteAtlasDic[path];
    }

    /// <summary>
    /// Every icon helper above goes through this method. It either returns a non-null sprite or
    /// throws. One message names both the atlas path and the sprite when the atlas lacks that
    /// sprite; the other names only the path when the atlas failed to load. Only the atlas is
    /// cached here, so each call asks the atlas for the sprite again.
    /// </summary>
    public Sprite LoadSpriteBySpriteAtlas(string SpriteAtlasPath, string spriteName)
    {
        SpriteAtlas spriteAtlas = LoadSpriteAtlasAsset(SpriteAtlasPath);
        if (spriteAtlas != null)
        {
            Sprite sprite = spriteAtlas.GetSprite(spriteName);
            if (sprite != null)
            {
                return sprite;
            }
            throw new Exception(string.Format("图集[ {0} ]中不存在纹理 【 {1} 】", SpriteAtlasPath, spriteName));
        }
        throw new Exception("图集不存在 :" + SpriteAtlasPath);
    }

}
