/*
 * Hosts the combined role and equipment screen. It adds the role, equipment and currency child
 * mediators, switches between the first two with a pair of toggles, and rotates the shared role
 * preview by dragging. While open it marks UIRoleData as out of the lobby and keeps the equipment
 * tab's red point in step with item and role changes. On stop it restores the lobby flag, resets
 * selectRoleId to roldId and moves the guide forward.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// 角色和装备界面中介
/// </summary>
public class RoleAndEquipMediator : BaseMediator, IDragHandler
{
    public RectTransform adapter;
    /// <summary>
    /// 关闭按钮
    /// </summary>
    public Button btnClose;

    /// <summary>
    /// 英雄界面按钮
    /// </summary>
    public Toggle roleToggle;

    /// <summary>
    /// 装备界面按钮
    /// </summary>
    public Toggle equipToggle;

    [SerializeField]
    GameObject equipRed;

    /// <summary>
    /// 背景图
    /// </summary>
    public RawImage role;

    /// <summary>
    /// 装备界面中介
    /// </summary>
    public EquipMediator equipMediator;

    /// <summary>
    /// 角色信息界面中介
    /// </summary>
    public RoleInfoMediator roleMediator;

    /// <summary>
    /// 货币界面
    /// </summary>
    public CurrencyViewMediator currenctMediator;

    RoleAndEquipData roleAndEquipData;
    public override RSG.IPromise DoInit()
    {
        // Adjusts the adapter for the banner and notch heights before anything is shown.
        ScreenAdapter.BottomAdapter(adapter, -Config.BannerHeight);
        ScreenAdapter.TopAddAdapter(adapter, -Config.NotchHeight);
        roleAndEquipData = systemData as RoleAndEquipData;
        app.touchSystem.Regist(btnClose, onCloseClick);
        roleToggle.onValueChanged.AddListener(OnRoleToggleChange);
        equipToggle.onValueChanged.AddListener(OnEquipToggleChange);
        system.AddMediator(roleMediator);
        system.AddMediator(equipMediator);
        system.AddMediator(currenctMediator);
        var uiRoleData = stage.GetBean<UIRoleSystem>().systemData as UIRoleData;
        uiRoleData.InLobby = false;
        uiRoleData.commit();
        updateEquipRed(null);
        return base.DoInit();
    }

    public override RSG.IPromise DoStart()
    {
        regist(app.appData.itemData, "item-change", updateEquipRed);
        regist(app.appData.roleData, RoleData.ROLE_CHANGE, updateEquipRed);
        // Opening straight on the equipment tab (initIndex 1) while the guide index is 6 or less
        // moves the guide to 7 and saves it.
        if (app.appData.guideData.guideIndex <= 6 && roleAndEquipData.initIndex == 1)
        {
            app.appData.guideData.guideIndex = 7;
            new SaveGuideDataCmd(app).Send();
            app.appData.guideData.commit();
        }
        // Both panels are hidden first; turning a toggle on then fires its listener, which shows
        // only the chosen panel.
        roleMediator.gameObject.SetActive(false);
        equipMediator.gameObject.SetActive(false);
        if (roleAndEquipData.initIndex == 0)
        {
            app.cpsSystem.EventRequest("14001", "1");
            roleToggle.isOn = true;
        }
        else
        {
            app.cpsSystem.EventRequest("15001", "1");
            equipToggle.isOn = true;
        }
        return base.DoStart();
    }

    public override RSG.IPromise DoStop()
    {
        // Leaving the screen puts the guide index at 8 or higher.
        if (app.appData.guideData.guideIndex < 8)
        {
            app.appData.guideData.guideIndex = 8;
            new SaveGuideDataCmd(app).Send();
            app.appData.guideData.commit();
        }
        // selectRoleId, which the equipment tab's arrows move, is reset to roldId before leaving.
        app.appData.userInfo.selectRoleId = app.appData.userInfo.roldId;
        app.appData.userInfo.commit();
        var uiRoleData = stage.GetBean<UIRoleSystem>().systemData as UIRoleData;
        uiRoleData.InLobby = true;
        uiRoleData.commit();
        Destroy(gameObject);
        return base.DoStop();
    }

    /// <summary>
    /// Turning the role tab on makes the role for roldId the selected one.
    /// </summary>
    private void OnRoleToggleChange(bool arg0)
    {
        roleMediator.gameObject.SetActive(arg0);
        if (arg0)
        {
            app.cpsSystem.EventRequest("15003", "1");
            var role = app.appData.roleData.GetRoleInfoById(app.appData.userInfo.roldId);
            app.appData.userInfo.selectRoleId = role.roleId;
            app.appData.userInfo.commit();
        }
    }

    private void OnEquipToggleChange(bool arg0)
    {
        equipMediator.gameObject.SetActive(arg0);
        if (arg0)
        {
            app.cpsSystem.EventRequest("14003", "1");
            var role = app.appData.roleData.GetRoleInfoById(app.appData.userInfo.roldId);
            app.appData.userInfo.selectRoleId = app.appData.userInfo.roldId;
            app.appData.userInfo.commit();
        }
        // Runs whether the toggle turns on or off: when guide step 8 is active, it marks that step
        // closed, advances to 9 and saves.
        if (app.appData.guideData.isInStep(8))
        {
            app.appData.guideData.closeIndex = 8;
            app.appData.guideData.guideIndex = 9;
            new SaveGuideDataCmd(app).Send();
            app.appData.guideData.commit();
            app.cpsSystem.EventRequest("22", "1");
        }
    }

    void onCloseClick()
    {
        app.cpsSystem.EventRequest("15002", "1");
        stage.RemoveBean(system);
    }

    #region 设置人物旋转
    public void OnDrag(PointerEventData eventData)
    {
        var uiRoleData = stage.GetBean<UIRoleSystem>().systemData as UIRoleData;
        // Dragging 10 pixels to the right turns the preview by -10 around Y; vertical movement is
        // ignored.
        uiRoleData.localEulerAngles += new Vector3(0f, -eventData.delta.x, 0f);
        uiRoleData.commit();
    }
    #endregion

    /// <summary>
    /// Lights the equipment tab's red point when a slot position has owned equips of its type and
    /// is either empty or holds an item with less fight than the best one. The scan stops at the
    /// first such slot.
    /// </summary>
    void updateEquipRed(object[] args)
    {
        RoleInfo role = app.appData.roleData.GetRoleInfoById(app.appData.userInfo.roldId);
        bool hasEquip = false;
        for (int i = 0; i < role.equipInfos.Count; i++)
        {
            var type = EquipInfo.GetTypeByPos(i);
            var items = app.appData.itemData.GetEquipsByType(type);
            if (items.Count > 0)
            {
                if (role.equipInfos[i].itemInfo == null)
                {
                    hasEquip = true;
                    break;
                }
                items.Sort((a, b) =>
                {
                    return b.fight - a.fight;
                });
                if (role.equipInfos[i].itemInfo.fight < items[0].fight)
                {
                    hasEquip = true;
                    break;
                }
            }
        }
        equipRed.gameObject.SetActive(hasEquip);
    }
}
