/*
 * Shows one reward slot on the dial. setData looks up the item config for a lottery entry and
 * loads its icon. Fragment items also get the quality background and fragment marker, and the
 * count label shows only when the count is above one.
 */
using RSG;
using System;
using UnityEngine;
using UnityEngine.UI;

public class DialItemMetiator : BaseMediator
{
    [SerializeField]
    private Image itemIcon;
    [SerializeField]
    private Text itemNum;
    [SerializeField]
    private Image FragmentItemBg;

    [SerializeField]
    private GameObject Fragment;

    

    public override IPromise DoInit()
    {
        return base.DoInit();
    }

    public void setData(LotteryConfig lotteryInfo)
    {
        ItemConfig itemConfig = app.configData.itemConfig[lotteryInfo.ItemId];

        // Both fragment decorations are hidden first, so a slot reused for a non-fragment item
        // does not keep them.
        Fragment.SetActive(false);
        FragmentItemBg.gameObject.SetActive(false);

        if (itemConfig != null) {
            itemIcon.sprite = app.assetSystem.LoadItemIconAsset(itemConfig.Icon);
            itemIcon.SetNativeSize();
            if (itemConfig.Type == ItemType.Fragment)
            {
                FragmentItemBg.gameObject.SetActive(itemConfig.Type == ItemType.Fragment);
                Fragment.SetActive(itemConfig.Type == ItemType.Fragment);
                FragmentItemBg.overrideSprite = app.assetSystem.LoadItemQualityBgAsset(itemConfig.Quality);
                // Fragment icons take their scale from UIConfig for the item type; every other
                // item is reset to scale one.
                itemIcon.transform.localScale = UIConfig.GetItemScale(itemConfig.Type);
            }
            else
            {
                itemIcon.transform.localScale = Vector3.one;
            } 
        }

        // A count of 1 or less leaves the label empty.
        itemNum.text = lotteryInfo.ItemNum > 1 ? lotteryInfo.ItemNum.ToString() : "";
    }

    

    public override IPromise DoStart()
    {
        return base.DoStart();
    }
    public override IPromise DoStop()
    {
        GameObject.Destroy(gameObject);
        return base.DoStop();
    }

}
