/*
 * Pickup item entity that records that it has been picked and announces the picking role through
 * the be-pick event.
 */
using UnityEngine;

public class PickItemEntity: TransformEntity {
    public const string BE_PICK = "be-pick";
    public ItemInfo itemInfo;

    private bool bePicked = false;

    internal void BePick(BattleEntity roleEntity)
    {
        bePicked = true;
        changeProperty(BE_PICK, roleEntity);
    }

    internal bool BePicked()
    {
        return bePicked;
    }
}
