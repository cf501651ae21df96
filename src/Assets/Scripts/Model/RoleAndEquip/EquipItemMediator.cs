/*
 * Shows one owned equipment item as a tile in a list and opens its description window when tapped.
 * SetItemData binds the tile to an ItemInfo, subscribes to that item's "state-change" event and
 * draws it through updateItem, which reruns on each such event. DoStop drops that subscription
 * before destroying the object, so neither a rebinding nor a stop leaves a listener on an old
 * item.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 装备物品中介
/// </summary>
public class EquipItemMediator : BaseMediator
{
    public Button btnEquip;

    public Image Icon;
    public Image img_bg;

    public Image img_quality;

    public GameObject RedPoint;

    public GameObject use;

    [SerializeField]
    Text lvTxt;

    ItemInfo itemInfo;
    public override RSG.IPromise DoInit()
    {
        app.touchSystem.Regist(btnEquip, onEquipClick);
        return base.DoInit();
    }

    public override RSG.IPromise DoStart()
    {
        return base.DoStart();
    }

    public override RSG.IPromise DoStop()
    {
        if (itemInfo != null)
        {
            unregist(itemInfo, "state-change", updateItem);
        }
        Destroy(gameObject);
        return base.DoStop();
    }

    /// <summary>
    /// Unsubscribes from the previous item first so only the current one can trigger updateItem,
    /// then redraws at once.
    /// </summary>
    public void SetItemData(ItemInfo eInfo)
    {
        if (itemInfo != null)
        {
            unregist(itemInfo, "state-change", updateItem);
        }
        itemInfo = eInfo;
        regist(itemInfo, "state-change", updateItem);
        updateItem();
    }

    public void updateItem(params object[] args)
    {
        // With no item bound, the tile shows as empty with the quality-1 background and frame.
        if (itemInfo == null)
        {
            use.gameObject.SetActive(false);
            Icon.gameObject.SetActive(false);
            lvTxt.text = "";
            img_bg.sprite = app.assetSystem.LoadItemQualityBgAsset(1);

            img_quality.sprite = app.assetSystem.LoadItemQualityAsset(1);
            return;
        }
        Icon.gameObject.SetActive(true);
        Icon.sprite = app.assetSystem.LoadItemIconAsset(itemInfo.config.Icon);
        Icon.SetNativeSize();

        img_bg.sprite = app.assetSystem.LoadItemQualityBgAsset(itemInfo.quality);

        img_quality.sprite = app.assetSystem.LoadItemQualityAsset(itemInfo.quality);
        if (itemInfo.config.EquipType != EquipType.Weapon && itemInfo.level > 0)
        {
            lvTxt.text = itemInfo.level + "级";
        }
        use.SetActive(itemInfo.state);
        // The red point marks an upgrade by comparing this item with the entry GetMaxFightByType
        // returns for its equip type. An empty entry recommends any item and a missing entry
        // recommends none. Otherwise, for example, a worn fight of 120 against this item's 150
        // lights it.
        var maxFight = app.appData.roleData.GetRoleInfoById(app.appData.userInfo.roldId).GetMaxFightByType(itemInfo.config.EquipType);
        var isRecommended = false;
        if (maxFight != null && maxFight.itemInfo == null)
        {
            isRecommended = true;
        }
        else if (maxFight == null)
        {
            isRecommended = false;
        }
        else
        {
            isRecommended = maxFight.itemInfo.fight < itemInfo.fight;
        }
        RedPoint.SetActive(isRecommended);

    }

    void onEquipClick()
    {
        if (itemInfo == null)
            return;

        // Each tap creates a new description window on the UI layer; tapping an empty tile does
        // nothing.
        var prefeb = app.assetSystem.LoadGameObject("RoleAndEquip/Prefabs/WinEquipDes");
        var gameObject = Instantiate(prefeb);
        app.layerSystem.addToUILayer(gameObject.GetComponent<RectTransform>());
        var roleDesMediator = gameObject.GetComponent<EquipDesMediator>();
        roleDesMediator.itemInfo = itemInfo;
        system.AddMediator(roleDesMediator);
    }
}
