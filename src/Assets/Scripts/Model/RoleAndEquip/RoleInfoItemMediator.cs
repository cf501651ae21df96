/*
 * Shows one role as a selectable card with its icon, quality background, lock state and
 * unlock-fragment progress. Assigning role subscribes to that role's status-change event and
 * redraws the card through OnStatusChange. Tapping the card selects the role, sends the use-hero
 * command when the status is 2, counts toward an interstitial ad and commits the user and item
 * data.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 角色信息组件中介
/// </summary>
public class RoleInfoItemMediator : BaseMediator
{
    public Button Btn;
    public Image Icon;
    public GameObject Lock;
    public GameObject ImgMask;
    [SerializeField]
    Image RoleBg;

    /// <summary>
    /// 状态
    /// </summary>
    public Text State;
    public Slider FragmentSlider;
    public Text FragmentCount;

    RoleInfo _role;
    public override RSG.IPromise DoInit()
    {
        app.touchSystem.Regist(Btn, OnClick);
        return base.DoInit();
    }

    public override RSG.IPromise DoStart()
    {
        return base.DoStart();
    }

    public override RSG.IPromise DoStop()
    {
        return base.DoStop();
    }

    void OnClick()
    {
        // Only status 2 sends ChangeUseHeroCmd; with any other status the tap only changes the
        // selection.
        app.appData.userInfo.selectRoleId = role.roleId;
        if(role.status == 2 )
        {
            new ChangeUseHeroCmd(app).Send(role);
        }
        ad();
        app.appData.userInfo.commit();
        app.appData.itemData.ItemChange();
        app.appData.itemData.commit();
    }
    private void ad()
    {
        // Whether to show the ad is read before the count is bumped, so the decision uses the
        // count from earlier taps; showing the ad resets the count.
        bool toad = app.appData.AdcountData.IsShowUserInfoAd();
        app.appData.AdcountData.HeroInfoCountChange();
        if (toad)
        {
            app.appData.AdcountData.RefreshUserInfoCount();
            app.adSystem.ShowScreenInsertion(false);
        }
    }

    public RoleInfo role
    {
        get { return _role; }
        // value must not be null, since its config is read right after the assignment; the old
        // role's listener is removed first.
        set
        {
            if (_role != null)
            {
                unregist(_role, RoleInfo.STATUS_CHANGE, OnStatusChange);
            }
            _role = value;
            Icon.sprite = app.assetSystem.LoadRoleIconAsset(role.config.Icon);
            regist(role, RoleInfo.STATUS_CHANGE, OnStatusChange);
            RoleBg.sprite = app.assetSystem.LoadItemQualityBgAsset(role.config.Quality);
            OnStatusChange(null);

        }
    }

    void OnStatusChange(object[] obj)
    {
        // Status 1 shows the unlocked label and any other value below 2 shows the locked one, both
        // under the mask. A status of 2 or higher drops the lock and mask, and only 3 gets the
        // in-use label.
        if (role.status < 2)
        {
            if (role.status == 1)
            {
                this.Lock.SetActive(false);
                this.ImgMask.SetActive(true);
                this.FragmentSlider.gameObject.SetActive(false);
                this.FragmentCount.text = "";
                this.State.text = "已解锁";
            }
            else
            {
                this.Lock.SetActive(true);
                this.ImgMask.SetActive(true);
                this.State.text = "未解锁";
                // Fragment progress is shown only when UnlockCondition contains 5.
                if (role.config.UnlockCondition.Contains(5))
                {
                    this.FragmentSlider.gameObject.SetActive(true);
                    // Progress is fragment over ConditionValue, so 3 of 10 gives 0.3 and the text
                    // "3/10". Once fragment reaches ConditionValue, the label switches to the
                    // unlockable text.
                    this.FragmentSlider.value = this.role.fragment * 1f / this.role.config.ConditionValue;
                    this.FragmentCount.text = this.role.fragment + "/" + this.role.config.ConditionValue;
                    if (role.fragment >= role.config.ConditionValue)
                    {
                        this.State.text = "可解锁";
                    }
                }
                else
                {
                    this.FragmentSlider.gameObject.SetActive(false);
                    this.FragmentCount.text = "";
                }
            }
        }
        else
        {
            this.Lock.SetActive(false);
            this.ImgMask.SetActive(false);
            this.FragmentSlider.gameObject.SetActive(false);
            this.FragmentCount.text = "";
            this.State.text = role.status == 3 ? "使用中" : "";
            
        }
    }
}
