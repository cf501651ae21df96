/*
 * Shows one equipment cell in the bulk-sale list, with the item's icon, quality background and
 * badge, and level. Tapping the cell toggles the item in the shared RoleAndEquipData selection.
 * The selected marker is always re-derived from selectedList membership, so a reused cell shows
 * the right state.
 */
using RSG;
using UnityEngine;
using UnityEngine.UI;

public class SaleEquipItemMeditor : BaseMediator
{
    public Button btnEquip;
    public Image Icon;
    public Image img_bg;
    public Image img_quality;
    public Image img_selected;
    [SerializeField]
    Text lvTxt;
    ItemInfo equipInfo;
    RoleAndEquipData equipAndShipData;

    public override IPromise DoInit()
    {
        // This is the same RoleAndEquipData object the sale panel filters and sells from.
        equipAndShipData = (RoleAndEquipData) system.systemData;
        app.touchSystem.Regist(btnEquip, onEquipClick);
        return base.DoInit();
    }

    public override IPromise DoStart()
    {
        return base.DoStart();
    }

    public override IPromise DoStop()
    {
        return base.DoStop();
    }

    public void SetEquipData(ItemInfo eInfo){
        equipInfo = eInfo;
        img_selected.gameObject.SetActive(equipAndShipData.selectedList.IndexOf(equipInfo)>=0);
        Icon.sprite = app.assetSystem.LoadItemIconAsset(equipInfo.config.Icon);
        Icon.SetNativeSize();
        img_bg.sprite = app.assetSystem.LoadItemQualityBgAsset(equipInfo.quality);
        // Cleared first so that a reused cell does not keep a previous item's level.
        lvTxt.text = "";
        // Quality 0 hides the badge; only the background still shows.
        if(equipInfo.quality>0) {
           img_quality.sprite = app.assetSystem.LoadItemQualityAsset(equipInfo.quality);
           img_quality.gameObject.SetActive(true);
        } else {
           img_quality.gameObject.SetActive(false);
        }
        
        if (eInfo.level>0)
        {
            lvTxt.text = eInfo.level + "级";
        }
    }

    void onEquipClick()
    {
        // A cell that was never given an item ignores taps.
        if (equipInfo == null) return;
        equipAndShipData.Select(equipInfo);
        // Commit notifies listeners such as the price total. The marker is re-read afterwards
        // because Select may add the item or remove it.
        equipAndShipData.commit();
        img_selected.gameObject.SetActive(equipAndShipData.selectedList.IndexOf(equipInfo)>=0);
    }

}
