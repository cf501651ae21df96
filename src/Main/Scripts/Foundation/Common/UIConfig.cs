/*
 * Gives item icons their display scale: equipment stays at full size, and every other item type is
 * shrunk to 0.78.
 */
using UnityEngine;

public static class UIConfig
{
    public const float itemIconScale = 0.78f;
    public static Vector3 GetItemScale(ItemType itemType)
    {
        if (itemType == ItemType.Equip)
            return Vector3.one;
        return Vector3.one * itemIconScale;
    }
}
