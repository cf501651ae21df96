/*
 * Drives the popup shown when a merge reaches a new weapon level. setData raises the stored slot's
 * PropId by one, shows the name, the diamond reward and a random multiplier, and starts the merge
 * animation. A timed callback then reveals the weapon and plays the light and dragon armatures.
 * Continue pays the base diamonds; Double pays the multiplied amount, but only after a finished
 * video. Both then run UpWeaponGrade, which sends MergeUpCmd and removes the system. DoStop
 * cancels pending invokes and destroys the view.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Numerics;
using DG.Tweening;
using DragonBones;
using RSG;

public class NewWeaponMediator : BaseMediator
{
    [SerializeField] Text                   PropName; 
    [SerializeField] GameObject            content;
    [SerializeField] Button                 btnDouble;
    [SerializeField] Button                 btnContinue;
    [SerializeField] GameObject             ImgWeapon;
    [SerializeField] Text                   RewardNum;
    [SerializeField] Text                   rateTxt;
    [SerializeField] UnityEngine.Animation mergeAnim;
    [SerializeField] GameObject mergeDragonNode;
    [SerializeField] UnityArmatureComponent mergeDragon;
    [SerializeField] GameObject mergeNode;
    [SerializeField] Image source;
    [SerializeField] Image target;
    [SerializeField] Image result;
    public UnityArmatureComponent lightArmature;

    private SlotInfo _slotInfo;
    /// <summary>
    /// The starting value is replaced by the random roll in setData before any button can use it.
    /// </summary>
    private int _rate = 3;
    
    public override IPromise DoInit()
    {
        // The SlotInfo that NewWeaponSystem passed to AddSystemData.
        _slotInfo = (SlotInfo)this.systemData;

        app.touchSystem.Regist(btnDouble, OnBtnUpClick);
        app.touchSystem.Regist(btnContinue, OnBtnContinueClick);

        ImgWeapon.SetActive(false);
        result.gameObject.SetActive(false);

        return base.DoInit();
    }

    public override IPromise DoStart()
    {
        // setData changes the shared slot, so each call advances its level by one more step.
        setData(_slotInfo);
        ItemConfig item = app.configData.itemConfig[_slotInfo.propItemInfo.PropId];

        return base.DoStart();
    }
    
    public void setData(SlotInfo slotInfo)
    {
        // The slot is fetched from mergeData by index, so the level-up lands on the stored slot
        // and _slotInfo is switched to it. Example: PropId 10004 becomes 10005, which is weapon
        // level 5.
        var slot = app.appData.mergeData.slots[slotInfo.index];
        slot.propItemInfo.PropId += 1;
        slot.propItemInfo.config = app.configData.itemConfig[slot.propItemInfo.PropId];
        var item = app.configData.itemConfig[slot.propItemInfo.PropId];

        slot.time = 0;

        _slotInfo = slot;

        // The multiplier shown here is the same value getRateReward later multiplies by.
        _rate = Utils.CountRoundRandom(3, 7);

        rateTxt.text = _rate + "倍钻石";

        PropName.text = item.Name;

        RewardNum.text = item.RewardDiamond.ToString();

        source.sprite = app.assetSystem.LoadItemIconAsset(slot.propItemInfo.config.Icon);
        target.sprite = app.assetSystem.LoadItemIconAsset(slot.propItemInfo.config.Icon);

        mergeNode.SetActive(true);

        // Removing the handler first keeps repeated setData calls from stacking duplicate COMPLETE
        // handlers on the light armature.
        lightArmature.RemoveEventListener(EventObject.COMPLETE, OnLightAnimationEventHandler);
        lightArmature.AddEventListener(EventObject.COMPLETE,OnLightAnimationEventHandler);


        mergeAnim.Play();
        // The weapon reveal runs by name after 0.15 seconds; CancelInvoke in DoStop drops it if
        // the popup closes first.
        Invoke("OnAnimationComplete", 0.15f);

        app.audioSystem.PlaySound("reward");
    }

    void OnBtnUpClick()
    {
        var adid = app.configData.gameConfig[99].Value;       
        // The reward is granted only when the video reports it ran to the end; otherwise the popup
        // stays open.
        app.adSystem.PlayRateVideoAd(adid, 1,(isOver, adType) =>
        {
            if (isOver)   
                getRateReward();   
        });  

    }

    void getRateReward()
    {
        var item = app.configData.itemConfig[_slotInfo.propItemInfo.PropId];
        app.cpsSystem.EventRequest("60001", "1");
        // The event id is offset by the weapon level; e.g. ID 10005 gives 7399 + 5 = "7404".
        app.cpsSystem.EventRequest((7399 + item.ID - 10000).ToString(), "1");
        // Example: a multiplier of 5 and a RewardDiamond of 20 add 100 diamonds.
        app.appData.userInfo.diamonds += _rate * item.RewardDiamond;
        // The local commit runs only once the save command's promise resolves.
        new SaveUserInfoCmd(app).Send().Then((v) =>
        {
            app.appData.userInfo.commit();
        });

        UpWeaponGrade();

        reportEvent(item);
    }

    void OnBtnContinueClick()
    {
        var item = app.configData.itemConfig[_slotInfo.propItemInfo.PropId];
        app.appData.userInfo.diamonds += item.RewardDiamond;
        new SaveUserInfoCmd(app).Send().Then((v) =>
        {
            app.appData.userInfo.commit();
        });

        UpWeaponGrade();

        reportEvent(item);
        app.cpsSystem.EventRequest((7299 + item.ID - 10000).ToString(), "1");
    }

    void reportEvent(ItemConfig weapon)
    {
        // Only weapon levels up to 10 are reported; e.g. ID 10005 sends "weapon_lv5".
        if (weapon.ID - 10000 <= 10)
        {
            app.platformSystem.reportEvent("weapon_lv" + (weapon.ID - 10000));                       
        }
    }


    void UpWeaponGrade()
    {
        app.appData.mergeData.isInNewWeaponShow = false;
        app.appData.mergeData.unlockIndex = app.appData.mergeData.unlockIndex;
        app.appData.mergeData.commit();
        // The upgraded slot is sent on without waiting for the command, and the popup is removed
        // straight after.
        new MergeUpCmd(app).Send(_slotInfo, false);
        stage.RemoveBean(system);
    }

    public override IPromise DoStop()
    {
        CancelInvoke();
        
        // While the guide's close index is at most 5, closing this popup moves the guide to step
        // 6.
        if (app.appData.guideData.closeIndex <= 5)
        {
            app.appData.guideData.guideIndex = 6;
            app.appData.guideData.commit();
        }

        Destroy(this.gameObject);

        return base.DoStop();
    }


    public void OnAnimationComplete()
    {
        ImgWeapon.SetActive(true);

        // Plays the light armature's "start" animation once; its COMPLETE event then switches it
        // to "wait".
        lightArmature.animation.Play("start", 1);

        // This listener stays on the dragon armature until the "end" frame event removes it.
        mergeDragon.AddDBEventListener(EventObject.FRAME_EVENT, this.OnAnimationEventHandler);
        mergeDragon.animation.GotoAndPlayByTime("shang", 0.0f, 1);
        mergeDragonNode.SetActive(true);
    }

    private void OnAnimationEventHandler(string type, EventObject obj)
    {
        // On the "end" frame the dragon is rewound to time 0 and its nodes are hidden, closing the
        // merge animation.
        if (obj.name == "end")
        {
            mergeDragon.animation.GotoAndStopByTime("shang", 0.0f);
            mergeDragon.RemoveDBEventListener(EventObject.FRAME_EVENT, this.OnAnimationEventHandler);
            mergeDragonNode.SetActive(false);
            mergeNode.SetActive(false);

        }
    }

    void OnLightAnimationEventHandler(string type, EventObject obj)
    {
        // Runs after the "start" animation completes and keeps "wait" playing on the light
        // armature.
        lightArmature.animation.Play("wait", -1);
    }
}
