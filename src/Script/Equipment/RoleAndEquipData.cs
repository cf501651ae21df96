/*
 * Holds shared state for the role and equipment screens: the starting index and a multi-select
 * list of items. Select toggles an item in or out and clear empties the list, and both raise
 * SELECT_LISTCHANGE without committing. changeEquip raises CHANGE_EQUIP and commits.
 */
using System;
using System.Collections.Generic;

public class RoleAndEquipData : IData
{
    public static string SELECT_LISTCHANGE = "selectListChange";
    public static string CHANGE_EQUIP = "CHANGE_EQUIP";
    public int initIndex;
    public List<ItemInfo> selectedList = new List<ItemInfo>();
    public RoleAndEquipData(int index)
    {
        this.initIndex = index;
    }

    public void changeEquip()
    {
        changeProperty(CHANGE_EQUIP);
        commit();
    }

    public void Select(ItemInfo equipInfo)
    {
        if (selectedList.IndexOf(equipInfo) < 0)
        {
            selectedList.Add(equipInfo);
        }
        else
        {
            selectedList.Remove(equipInfo);
        }
        changeProperty(SELECT_LISTCHANGE);
    }

    public void clear()
    {
        for (int i = selectedList.Count - 1; i >= 0; i--)
        {
            selectedList.Remove(selectedList[i]);
        }
        changeProperty(SELECT_LISTCHANGE);
    }
}
