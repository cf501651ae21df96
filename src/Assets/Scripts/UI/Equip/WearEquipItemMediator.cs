/*
 * Shows one equipment slot of the current role and suggests a better piece. SetEquipData stores
 * the slot and refreshes it, and each item-change event refreshes it again. A refresh compares the
 * equipped item's fight with the strongest owned item of the slot's type and sets the red point
 * and button art from the result. A click equips the suggestion, with an interstitial when the ad
 * counter allows; without a suggestion it opens the detail window for the equipped item. A click
 * during guide step 7 closes that step.
 */
using System;
using System.Collections.Generic;
using RSG;
using UnityEngine;
using UnityEngine.UI;

public class WearEquipItemMediator : BaseMediator
{
    public Button btnEquip;
    public Image Icon;
    public Image img_bg;
    public Image Quality;
    public Image RedPoint;
    [SerializeField]
    private Text lvTxt;

    /// <summary>
    /// The slot being shown. SetEquipData must be called before the first item-change event
    /// arrives, because the refresh reads its pos.
    /// </summary>
    private EquipInfo equipInfo;

    /// <summary>
    /// Strongest owned item of the slot's type when it beats the equipped one, otherwise null; the
    /// click handler reads it.
    /// </summary>
    private ItemInfo newItem;

    public override IPromise DoInit()
    {
        app.touchSystem.Regist(btnEquip, onEquipClick);
        regist(app.appData.itemData, "item-change", OnEquipChange);
        return base.DoInit();
    }

    public override IPromise DoStart()
    {
        return base.DoStart();
    }

    public override IPromise DoStop()
    {
        equipInfo = null;
        return base.DoStop();
    }

    public void SetEquipData(EquipInfo equipInfo)
    {
        this.equipInfo = equipInfo;
        OnEquipChange(null);
    }

    private void OnEquipChange(object[] args)
    {
        newItem = null;
        RoleInfo roleInfo = app.appData.roleData.GetRoleInfoById(app.appData.userInfo.roldId);
        EquipType type = EquipInfo.GetTypeByPos(equipInfo.pos);

        List<ItemInfo> itemInfos = app.appData.itemData.GetEquipsByType(type);
        // Sorts in place by fight, highest first, so index 0 is the strongest candidate.
        itemInfos.Sort((a, b) =>
        {
            return b.fight - a.fight;
        });
        if (itemInfos.Count > 0)
        {
            // An empty slot takes any candidate, but a filled slot only takes a strictly stronger
            // one, so equal fight gives no suggestion.
            if (equipInfo.itemInfo == null || equipInfo.itemInfo.fight < itemInfos[0].fight)
            {
                newItem = itemInfos[0];
            }
        }
        RedPoint.gameObject.SetActive(newItem != null);

        // Picks the button art by whether a suggestion exists.
        string spriteName = newItem != null ? "no_off" : "no_light";
        btnEquip.GetComponent<Image>().sprite = app.assetSystem.LoadRoleAndEquipSpriteAsset(spriteName);

        if (equipInfo.itemInfo != null && equipInfo.itemInfo.config != null)
        {
            img_bg.gameObject.SetActive(true);
            Icon.gameObject.SetActive(true);
            Quality.gameObject.SetActive(true);

            // The level text is written only for a positive level.
            if (equipInfo.itemInfo.level > 0)
            {
                lvTxt.text = equipInfo.itemInfo.level + "级";
            }

            Icon.sprite = app.assetSystem.LoadItemIconAsset(equipInfo.itemInfo.config.Icon);
            Icon.SetNativeSize();
            // A quality of 0 or less falls back to quality 1 art.
            if (equipInfo.itemInfo.quality > 0)
            {
                img_bg.sprite = app.assetSystem.LoadItemQualityBgAsset(equipInfo.itemInfo.quality);

                Quality.sprite = app.assetSystem.LoadItemQualityAsset(equipInfo.itemInfo.quality);
            }
            else
            {
                img_bg.sprite = app.assetSystem.LoadItemQualityBgAsset(1);
                Quality.sprite = app.assetSystem.LoadItemQualityAsset(1);
            }
        }
        else
        {
            img_bg.gameObject.SetActive(false);
            Quality.gameObject.SetActive(false);
            Icon.gameObject.SetActive(false);

            // An empty slot clears the level text and hides the icon, frame and background.
            lvTxt.text = "";
        }
    }

    private void onEquipClick()
    {
        // A press during guide step 7 records that step as closed, saves and commits the guide
        // data, and sends an event before handling the click.
        if (app.appData.guideData.isInStep(7))
        {
            app.appData.guideData.closeIndex = 7;
            new SaveGuideDataCmd(app).Send();
            app.appData.guideData.commit();

            app.cpsSystem.EventRequest("21", "1");
        }
        // With a suggestion, the click equips it on the current role instead of opening details;
        // an empty slot without a suggestion does nothing.
        if (newItem != null)
        {
            ad();
            new EquipOnCmd(app).Send(newItem, app.appData.userInfo.roldId);
        }
        else
        {
            if (equipInfo.itemInfo == null)
            {
                return;
            }

            GameObject view = Instantiate(app.assetSystem.LoadGameObject("RoleAndEquip/Prefabs/WinEquipDes"));
            app.layerSystem.addToUILayer(view.GetComponent<RectTransform>());
            EquipDesMediator itemMediator = view.GetComponent<EquipDesMediator>();
            itemMediator.itemInfo = equipInfo.itemInfo;
            system.AddMediator(itemMediator);
        }
    }

    private void ad()
    {
        // No interstitial is shown during the guide. Otherwise one is shown only when AutoEquip is
        // set, after AutoEquilpChange is called.
        if (app.appData.guideData.isGuide)
        {
            return;
        }
        if (app.appData.AdcountData.AutoEquip)
        {
            app.appData.AdcountData.AutoEquilpChange();
            app.adSystem.ShowScreenInsertion(false);
        }
    }
}
