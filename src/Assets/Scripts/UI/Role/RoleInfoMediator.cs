/*
 * Role browser panel. It keeps a pooled list of role cells split between a locked container and an
 * unlocked container, plus a detail area for the selected role with name, description, unlock
 * state, action buttons and attribute rows. Refreshes come from DoStart and from role and
 * selection change events, and the arrow buttons move the selection among selectable roles,
 * committing it and raising an item change. Roles unlock through fragments, through an ad, or
 * through the system chosen by the role's first unlock condition. Guide step 7 locks scrolling.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using RSG;
using UnityEngine;
using UnityEngine.UI;

public class RoleInfoMediator : BaseMediator
{
    [SerializeField]
    private Text Txt_NickName;//角色数据
    [SerializeField]
    private Text Txt_Desc;
    [SerializeField]
    private Text Txt_Lock_State;
    [SerializeField]
    private Text Txt_Lock_Desc;
    [SerializeField]
    private Text Txt_Ad;
    [SerializeField]
    private GameObject Icon_Ad;
    [SerializeField]
    private Text Txt_Way;

    [SerializeField]
    private Button BtnWay;
    [SerializeField]
    private Button BtnAd;//解锁按钮

    [SerializeField]
    private Transform Content;
    [SerializeField]
    private Transform lockedShipContent;//飞船外观父节点
    [SerializeField]
    private Transform unlockShipContent;
    [SerializeField]
    private Transform roleAttributeContent;//飞船属性父节点
    [SerializeField]
    private GameObject roleItemView;//角色预制体
    [SerializeField]
    private GameObject attributePrefab;//属性预制体

    [SerializeField]
    private Button BtnLeft;
    [SerializeField]
    private Button BtnRight;

    [SerializeField]
    private Image LocktipsBg;

    [SerializeField]
    private ScrollRect scrollRect;

    /// <summary>
    /// Pool of cells reused by index across refreshes; it only grows.
    /// </summary>
    private List<RoleInfoItemMediator> roleItems = new List<RoleInfoItemMediator>();

    public override IPromise DoInit()
    {
        app.touchSystem.Regist(BtnAd, OnAdClick);
        app.touchSystem.Regist(BtnWay, OnWayClick);
        app.touchSystem.Regist(BtnLeft, OnBtnLeftClick);
        app.touchSystem.Regist(BtnRight, OnBtnRightClick);
        regist(app.appData.userInfo, UserInfo.SELECT_ROLE_CHANGE, OnSelectRoleChange);
        regist(app.appData.roleData, RoleData.ROLE_CHANGE, RefreshList);

        regist(app.appData.guideData, "show-guide", showGuide);
        regist(app.appData.guideData, "close-guide", closeGuide);
        regist(app.appData.guideData, "close-all", closeAllGuide);

        return base.DoInit();
    }

    public override IPromise DoStart()
    {
        // Builds the list before filling the detail area; both also run on their change events.
        RefreshList(null);
        OnSelectRoleChange(null);
        return base.DoStart();
    }

    public override IPromise DoStop()
    {
        // Destroys the cell template along with the panel.
        Destroy(roleItemView.gameObject);
        Destroy(gameObject);
        return base.DoStop();
    }

    private void OnWayClick()
    {
        RoleInfo roleInfo = app.appData.roleData.GetRoleInfoById(app.appData.userInfo.selectRoleId);
        // Dispatches on the first unlock condition only: 1 opens LevelRewardSystem, 3 opens
        // SignSystem, 5 shows the role's Way text as a tip, and 2, 4 or any other value do
        // nothing.
        switch (roleInfo.config.UnlockCondition[0])
        {
            case 1:
                stage.AddSystem(new LevelRewardSystem());
                break;
            case 2:
            case 4:
                break;
            case 3:
                stage.AddSystem(new SignSystem());
                break;
            case 5:
                //碎片
                app.tipsSystem.Show(roleInfo.config.Way);
                break;
        }
    }

    private void OnAdClick()
    {
        RoleInfo roleInfo = app.appData.roleData.GetRoleInfoById(app.appData.userInfo.selectRoleId);
        // A locked role with fragment condition 5 and enough fragments is unlocked and saved
        // straight away, without an ad. This is the case where the detail view labels the button
        // as unlock.
        if (roleInfo.status == 0 && roleInfo.config.UnlockCondition.Contains(5) && roleInfo.fragment >= roleInfo.config.ConditionValue)
        {
            new UnlockRoleCmd(app).Send(roleInfo.roleId);
            new SaveRoleInfoCmd(app).Send();
            OnSelectRoleChange(null);
            return;
        }
        // Otherwise the button is visible only for a status that is neither 0 nor 2 or more, and
        // the role is granted after a completed rewarded ad.
        app.adSystem.PlayRewardedVideoAd(1, (isOver, adType) =>
        {
            if (isOver)
            {
                // The detail view refreshes only after GetRoleCmd resolves, but the save is sent
                // right away without waiting for it.
                new GetRoleCmd(app).Send(app.appData.userInfo.selectRoleId).Then(v =>
                {
                    OnSelectRoleChange(null);
                });
                new SaveRoleInfoCmd(app).Send();
            }
        });
    }

    private void OnBtnLeftClick()
    {
        // Skips scanning when the selection is already at the lowest configured role id.
        if (app.appData.userInfo.selectRoleId > app.configData.roleConfig.Keys.Min())
        {
            // Scans from the end and takes the first role with status 2 or more and a lower id.
            // That is the nearest lower id when roles is in ascending id order; for example,
            // selection 1003 with selectable roles 1001 and 1002 gives 1002.
            for (int i = app.appData.roleData.roles.Count - 1; i >= 0; i--)
            {
                RoleInfo roleInfo = app.appData.roleData.roles[i];
                if (roleInfo.status >= 2)
                {
                    if (app.appData.userInfo.selectRoleId > roleInfo.roleId)
                    {
                        // Commits the new selection, raises and commits an item change, sends
                        // ChangeUseHeroCmd, then redraws the details.
                        app.appData.userInfo.selectRoleId = roleInfo.roleId;
                        app.appData.userInfo.commit();
                        app.appData.itemData.ItemChange();
                        app.appData.itemData.commit();

                        new ChangeUseHeroCmd(app).Send(roleInfo);

                        OnSelectRoleChange(null);
                        break;
                    }
                }
            }
        }
    }

    private void OnBtnRightClick()
    {
        // Mirrors the left arrow: scans from the start for the first selectable role with a higher
        // id, and does nothing when the selection is already at the highest configured id.
        if (app.appData.userInfo.selectRoleId < app.configData.roleConfig.Keys.Max())
        {
            for (int i = 0; i < app.appData.roleData.roles.Count; i++)
            {
                RoleInfo roleInfo = app.appData.roleData.roles[i];
                if (roleInfo.status >= 2)
                {
                    if (app.appData.userInfo.selectRoleId < roleInfo.roleId)
                    {
                        app.appData.userInfo.selectRoleId = roleInfo.roleId;
                        app.appData.userInfo.commit();
                        app.appData.itemData.ItemChange();
                        app.appData.itemData.commit();

                        new ChangeUseHeroCmd(app).Send(roleInfo);

                        OnSelectRoleChange(null);
                        break;
                    }
                }
            }
        }
    }

    private void RefreshList(object[] obj)
    {
        // Every child is detached first so that each cell can be re-parented to the right
        // container in sorted order.
        lockedShipContent.DetachChildren();
        unlockShipContent.DetachChildren();
        List<RoleInfo> roles = new List<RoleInfo>(app.appData.roleData.roles);
        // Sorts by higher status first, then lower quality, then lower id; statuses 0, 2, 1 sort
        // as 2, 1, 0.
        roles.Sort((a, b) =>
        {
            if (a.status != b.status)
            {
                return b.status - a.status;
            }
            else if (a.config.Quality != b.config.Quality)
            {
                return a.config.Quality - b.config.Quality;
            }
            else
            {
                return a.roleId - b.roleId;
            }


        });
        //刷新列表
        for (int i = 0; i < roles.Count; i++)
        {
            RoleInfoItemMediator item;
            // Reuses the pooled cell at this index if one exists; otherwise instantiates one from
            // the template and registers it with the system.
            if (i < roleItems.Count)
            {
                item = roleItems[i];
            }
            else
            {
                item = Instantiate(roleItemView).GetComponent<RoleInfoItemMediator>();
                roleItems.Add(item);
                system.AddMediator(item);
            }
            item.role = roles[i];
            // Status 0 cells go to the locked container, and every other status goes to the
            // unlocked container.
            if (item.role.status == 0)
            {
                item.transform.SetParent(lockedShipContent);
            }
            else
            {
                item.transform.SetParent(unlockShipContent);
            }
        }
        //刷新滚动方向，禁止死亡抖动
        foreach (RectTransform rts in unlockShipContent.GetComponents<RectTransform>())
        {
            LayoutRebuilder.ForceRebuildLayoutImmediate(rts);
        }
        foreach (RectTransform rts in lockedShipContent.GetComponents<RectTransform>())
        {
            LayoutRebuilder.ForceRebuildLayoutImmediate(rts);
        }
        foreach (RectTransform rts in Content.GetComponents<RectTransform>())
        {
            LayoutRebuilder.ForceRebuildLayoutImmediate(rts);
        }
    }

    private void OnSelectRoleChange(object[] obj)
    {
        RoleInfo roleInfo = app.appData.roleData.GetRoleInfoById(app.appData.userInfo.selectRoleId);
        Txt_NickName.text = roleInfo.config.Name;
        Txt_Desc.text = roleInfo.config.Desc;

        // Status 2 or more, the same status the arrows allow selecting, hides all lock text and
        // both buttons.
        if (roleInfo.status >= 2)
        {
            Txt_Lock_State.text = "";
            Txt_Lock_Desc.text = "";
            LocktipsBg.gameObject.SetActive(false);
            Txt_Way.text = "";

            BtnWay.gameObject.SetActive(false);
            BtnAd.gameObject.SetActive(false);

        }
        else if (roleInfo.status == 0)
        {
            Txt_Lock_State.text = "未解锁";
            Txt_Lock_Desc.text = roleInfo.GetUnlockDesc();
            LocktipsBg.gameObject.SetActive(true);
            if (roleInfo.config.UnlockCondition.Contains(5))
            {
                if (roleInfo.fragment >= roleInfo.config.ConditionValue)
                {
                    BtnWay.gameObject.SetActive(false);
                    BtnAd.gameObject.SetActive(true);
                    Txt_Ad.text = "解锁";
                    Txt_Way.text = "";
                    Icon_Ad.SetActive(false);
                }
                else
                {
                    BtnWay.gameObject.SetActive(true);
                    BtnAd.gameObject.SetActive(false);
                    Txt_Way.text = "查看途径";
                }
            }
            else
            {
                BtnWay.gameObject.SetActive(true);
                BtnAd.gameObject.SetActive(false);
                Txt_Way.text = "查看途径";

            }
        }
        else
        {
            Txt_Lock_State.text = "";
            Txt_Lock_Desc.text = "";
            LocktipsBg.gameObject.SetActive(false);
            Txt_Way.text = "";

            BtnWay.gameObject.SetActive(false);
            Txt_Ad.text = "领取";
            BtnAd.gameObject.SetActive(true);
            Icon_Ad.SetActive(roleInfo.config.Vedio > 0);

        }

        // Destroy is deferred to the end of the frame, so childCount stays the same and every
        // index stays valid during this loop.
        for (int i = 0; i < roleAttributeContent.transform.childCount; i++)
        {
            Destroy(roleAttributeContent.transform.GetChild(i).gameObject);
        }

        // Attributes come from a fresh RoleInfo holding only the selected id and its config, not
        // from the instance fetched above.
        roleInfo = new RoleInfo();
        roleInfo.roleId = app.appData.userInfo.selectRoleId;
        roleInfo.config = app.configData.roleConfig[roleInfo.roleId];
        SkillUtils.InitRoleSkills(app, roleInfo);
        AttributeUtils.RefreshSingleAttribute(roleInfo);
        AttributeComponent attributeComponent = roleInfo.GetComponent<AttributeComponent>();

        for (int i = 0; i < attributeComponent.attributes.Count; i++)
        {
            var attr = attributeComponent.attributes[i];
            // Rows are added only for shown, nonzero attributes whose icon is not 5 or 7.
            if (attr.show && attr.value != 0 && attr.icon != 5 && attr.icon != 7)
            {
                AttributeItemMeditor item = Instantiate(attributePrefab, roleAttributeContent.transform).GetComponent<AttributeItemMeditor>();
                system.AddMediator(item);
                item.SetAttribute(attr.type, AppData.languageData.GetString(attr.GetNameKey()), attr.value, attr.icon);
            }
        }
        // Expects attributeByWeapon to have an entry for every WeaponType; a missing key throws.
        // Weapon rows prefix the localized weapon type name to the attribute name.
        foreach (WeaponType styr in Enum.GetValues(typeof(WeaponType)))
        {

            WeaponAttributeInfo info = attributeComponent.attributeByWeapon[styr];
            for (int i = 0; i < info.attributes.Count; i++)
            {
                var attr = info.attributes[i];
                if (attr.show && attr.value != 0 && attr.icon != 5 && attr.icon != 7)
                {
                    //展示
                    AttributeItemMeditor item = Instantiate(attributePrefab, roleAttributeContent.transform).GetComponent<AttributeItemMeditor>();
                    system.AddMediator(item);
                    item.SetAttribute(attr.type, AppData.languageData.GetString(styr.ToString()) + AppData.languageData.GetString(attr.GetNameKey()), attr.value, attr.icon);
                }
            }

        }
    }

    protected virtual void showGuide(object[] obj)
    {
        // The first event argument is the step as a boxed int. Step 7, which WearEquipItemMediator
        // closes on its equip click, disables scrolling.
        int step = (int)obj[0];
        if (step == 7)
        {
            scrollRect.enabled = false;
        }
    }

    protected virtual void closeGuide(object[] obj)
    {
        // Closing one guide or all guides re-enables scrolling.
        scrollRect.enabled = true;
    }

    protected virtual void closeAllGuide(object[] obj)
    {
        scrollRect.enabled = true;
    }
}
