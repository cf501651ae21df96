/*
 * Icon texture folder prefixes, each ending in a slash so an icon file name can be appended
 * directly.
 */
using UnityEngine;

public class FolderPath
{
    
    public static string Ship = "Texture/ShipIcons/";
    public static string Equip = "Texture/ItemIcon/";
    public static string Chest = "Texture/ShopBoxIcon/";
    public static string Quaility = "Texture/QualityIcon/";
    public static string Skill = "Texture/SkillIcon/";
    public static string Attribute = "Texture/AttributrIcon_num/";
}
