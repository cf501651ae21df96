/*
 * Builds the weapon shop list. DoInit adapts the panel to the banner and notch space, gathers the
 * weapon configs with MergeType 1, sorts them and spawns one WeaponShopItemMediator per weapon.
 * Each row is registered with the system before setData is called on it. The close button removes
 * the whole system from the stage.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public class WeaponShopMediator : BaseMediator
{
    [SerializeField]
    private RectTransform adapter;
    [SerializeField]
    private Button closeBtn;
    [SerializeField]
    private Text titleTxt;
    [SerializeField]
    private ScrollRect scrollRect;
    [SerializeField]
    private GameObject content;
    [SerializeField]
    private GameObject preItem;
    [SerializeField]
    private CurrencyViewMediator currenctMediator;
    public override IPromise DoInit()
    {
        ScreenAdapter.BottomAdapter(adapter, -Config.BannerHeight);
        ScreenAdapter.TopAddAdapter(adapter, -Config.NotchHeight);
        var weapons = app.configData.itemConfig.Values.ToList().FindAll(item => item.EquipType == EquipType.Weapon && item.MergeType == 1);
        SortList(weapons);
        int num = weapons.Count;
        for (int i = 0; i < num; i++)
        {
            WeaponShopItemMediator item = Instantiate(preItem, content.transform).GetComponent<WeaponShopItemMediator>();
            system.AddMediator(item);
            item.setData(weapons[i]);
        }
        app.touchSystem.Regist(closeBtn, onCloseClick);
        system.AddMediator(currenctMediator);
        return base.DoInit();
    }

    private void SortList(List<ItemConfig> list)
    {
        list.Sort((a, b) =>
        {
            // Unlocked weapons (ID at or below UnlockId) come first in descending ID order, and
            // locked ones follow in ascending order. For example, with UnlockId 10005 the IDs
            // 10003, 10005, 10006, 10008 sort as 10005, 10003, 10006, 10008.
            if (a.ID > app.appData.mergeData.UnlockId != b.ID > app.appData.mergeData.UnlockId)
            {
                return a.ID > app.appData.mergeData.UnlockId ? 1 : -1;
            }

            return a.ID > app.appData.mergeData.UnlockId ? a.ID - b.ID : b.ID - a.ID;
        });
    }

    public override IPromise DoStart()
    {
        return base.DoStart();
    }
    public override IPromise DoStop()
    {
        Destroy(gameObject);
        return base.DoStop();
    }

    void onCloseClick()
    {
        stage.RemoveBean(system);
    }

}
