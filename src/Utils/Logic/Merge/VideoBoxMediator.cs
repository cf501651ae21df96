/*
 * Popup that offers a weapon in exchange for watching a video. setData builds a new SlotInfo at
 * the given slot's index holding the weapon two levels below the current merge level. It creates
 * that item record if the player lacks it and fills in the icon, name, quality and level. After a
 * finished video, Reward commits the slot, sends MergeUpCmd, flags the video box for refresh and
 * closes the popup. Close simply removes the system.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Numerics;
using DG.Tweening;
using RSG;
using System.Linq;

public class VideoBoxMediator : BaseMediator
{
    [SerializeField] 
    Text DescTxt;
    
    [SerializeField]
    GameObject content;
    [SerializeField]
    Button btnGetReward;
    [SerializeField]
    Button btnClose;
    [SerializeField]
    Text TxtContinue;
    [SerializeField]
    Image ImgWeapon;
    [SerializeField]
    Image ImgWeaponBg;
    [SerializeField]
    Text TxtweaponName;
    [SerializeField]
    Image qulity;

    [SerializeField]
    Text lv;

    SlotInfo _slotInfo;

    public override IPromise DoInit()
    {
        _slotInfo = (SlotInfo)this.systemData;

        app.touchSystem.Regist(btnGetReward, OnBtnGetRewardClick);
        app.touchSystem.Regist(btnClose, OnBtnCloseClick);

        return base.DoInit();
    }

    public override IPromise DoStart()
    {
        setData(_slotInfo);
        UpdateUI();
        return base.DoStart();
    }
    
    public void setData(SlotInfo slotInfo)
    {
        SlotInfo thisSlotInfo = new SlotInfo();
        thisSlotInfo.index = slotInfo.index;
        // Example: MergeLevel 7 gives propid 10005, a level 5 weapon.
        int propid = app.appData.mergeData.MergeLevel - 2 + 10000;
        PropItemInfo info = new PropItemInfo(ItemType.Equip, propid, 1);
        
        thisSlotInfo.propItemInfo = info;
        var item = app.configData.itemConfig[thisSlotInfo.propItemInfo.PropId];

        thisSlotInfo.propItemInfo.PropId = propid;
        thisSlotInfo.propItemInfo.config = app.configData.itemConfig[thisSlotInfo.propItemInfo.PropId];

        thisSlotInfo.time = 0;

        _slotInfo = thisSlotInfo;
        // An item record is created only when the player has no weapon with this id yet.
        if(app.appData.itemData.GetWeaponById(thisSlotInfo.propItemInfo.PropId) == null){
            ItemUtils.CreateItem(app, thisSlotInfo.propItemInfo.PropId, 1, 0, 0);
        }
        item = app.configData.itemConfig.Values.ToList().Find(config => config.ID == thisSlotInfo.propItemInfo.PropId);

        ImgWeapon.sprite = app.assetSystem.LoadItemIconAsset(item.Icon);
        TxtweaponName.text = item.Name;
        ImgWeaponBg.sprite = app.assetSystem.LoadItemQualityBgAsset(item.Quality);
        qulity.sprite = app.assetSystem.LoadItemQualityAsset(item.Quality);
        lv.text = (propid - 10000).ToString() + "级";
    }

    void OnBtnGetRewardClick()
    {
        var adid = app.configData.gameConfig[108].Value;
        app.adSystem.PlayRateVideoAd(adid, 1,(isOver, adType) =>
        {
            if (isOver)   
                Reward();   
        });   
    }

    void Reward()
    {
        app.cpsSystem.EventRequest("100015", "1");
        // The slot is committed before it is passed to MergeUpCmd.
        _slotInfo.commit();
        new MergeUpCmd(app).Send(_slotInfo, false);
        app.appData.mergeData.isRefreshVideoBox = true;

        stage.RemoveBean(system);
    }

    /// <summary>
    /// Closes the popup without granting anything.
    /// </summary>
    void OnBtnCloseClick()
    {
        stage.RemoveBean(system);
    }

    private void UpdateUI()
    {
        // The level in the text is PropId minus 10000, matching the lv label set in setData.
        DescTxt.text = string.Format("立即获得一把<size=48><color=#FFCE2A>{0}</color></size>级武器", _slotInfo.propItemInfo.PropId - 10000);
    }

    public override IPromise DoStop()
    {
        Destroy(this.gameObject);
        return base.DoStop();
    }


}
