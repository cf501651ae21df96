/*
 * Keeps the player's owned items in one list. It answers lookups by config id, unique id, weapon
 * id and equip part, and each List.Find lookup returns null when nothing matches. AddItem and
 * RemoveItem raise ITEM_CHANGE after touching the list, even when Remove found nothing to take
 * out.
 */
using System;
using System.Collections.Generic;

/// <summary>
/// 玩家的背包, 存在 "item_info" 里
/// </summary>
[Serializable]
public class ItemData : IData
{
    public const string ITEM_CHANGE = "item-change";

    public List<ItemInfo> items = new List<ItemInfo>();

    public void AddItem(ItemInfo item)
    {
        items.Add(item);
        ItemChange();
    }

    public void RemoveItem(ItemInfo item)
    {
        items.Remove(item);
        ItemChange();
    }

    //背包内容或物品状态改变, 刷新红点和列表
    public void ItemChange()
    {
        changeProperty(ITEM_CHANGE);
    }

    public ItemInfo GetItemByConfigId(int id)
    {
        // Returns the first item with that config ID when several copies exist.
        return items.Find(item => item.ID == id);
    }

    //按唯一标识找物品(英雄身上的装备存的是它)
    public ItemInfo GetItemUnique(string unique)
    {
        if (string.IsNullOrEmpty(unique))
        {
            return null;
        }
        return items.Find(item => item.unique == unique);
    }

    public ItemInfo GetWeaponById(int id)
    {
        // Every item needs config set, because the filter reads config.EquipType for each item it
        // checks.
        return items.Find(item => item.ID == id && item.config.EquipType == EquipType.Weapon);
    }

    //某个部位的所有装备(包括穿戴中的)
    public List<ItemInfo> GetEquipsByType(EquipType type)
    {
        return items.FindAll(item => item.config.EquipType == type);
    }

    /// <summary>
    /// 带进战斗的武器: 每种武器取拥有的最高等级(合成链上 id 最大)的一把
    /// </summary>
    public List<ItemInfo> GetMaxLevelWeapons()
    {
        // result keeps the order in which each weapon type first appears, and a higher ID swaps in
        // at the old entry's index. For example, Pistol 201, Knife 101, Pistol 203 gives [Pistol
        // 203, Knife 101]; an equal ID keeps the earlier item.
        Dictionary<WeaponType, ItemInfo> maxByType = new Dictionary<WeaponType, ItemInfo>();
        List<ItemInfo> result = new List<ItemInfo>();
        for (int i = 0; i < items.Count; i++)
        {
            ItemInfo item = items[i];
            if (item.config.EquipType != EquipType.Weapon)
            {
                continue;
            }
            ItemInfo max;
            if (!maxByType.TryGetValue(item.config.WeaponType, out max))
            {
                maxByType.Add(item.config.WeaponType, item);
                result.Add(item);
            }
            else if (item.ID > max.ID)
            {
                maxByType[item.config.WeaponType] = item;
                result[result.IndexOf(max)] = item;
            }
        }
        return result;
    }
}
