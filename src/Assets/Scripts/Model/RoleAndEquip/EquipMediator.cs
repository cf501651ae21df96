/*
 * Drives the equipment screen: the worn-equipment slots, a bag list of owned equips of one type
 * chosen by six toggles, the role's attribute panel with total fight, and per-slot red points.
 * Selecting a role, through the select-role-change event or the left/right buttons, rebinds the
 * slots to that role's equip infos and subscribes to each one's "EQUIP_CHANGE" event. It then
 * refreshes attributes and red points and rebuilds the bag list, which any "item-change" on the
 * item data also rebuilds. Attribute rows come from a pool of 16 made once in InitAttribute and
 * are afterwards only filled, shown or hidden.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 装备界面中介
/// </summary>
public class EquipMediator : BaseMediator
{
    /// <summary>
    /// 出售按钮
    /// </summary>
    public Button btnSale;

    /// <summary>
    /// attributes is the fixed row pool; usedAttributes holds, in display order, the rows filled by
    /// the last showAllAttributeContent.
    /// </summary>
    List<EquipAttrItemMeditor> attributes = new List<EquipAttrItemMeditor>();
    List<EquipAttrItemMeditor> usedAttributes = new List<EquipAttrItemMeditor>();

    /// <summary>
    /// 装备物体
    /// </summary>
    public GameObject preEquipItem;

    /// <summary>
    /// 装备容器
    /// </summary>
    public GameObject equipContent;

    /// <summary>
    /// 属性容器
    /// </summary>
    public GameObject attributeContent;

    /// <summary>
    /// 穿戴的装备视图
    /// </summary>
    public List<WearEquipItemMediator> equips;

    /// <summary>
    /// 属性Prefab
    /// </summary>
    public GameObject attributePrefab;

    /// <summary>
    /// 总战斗力
    /// </summary>
    public Text allZhandouli;

    EquipType _equipType = EquipType.Weapon;
    /// <summary>
    /// Write-only: every assignment, even of the same value, rebuilds the bag list, so assigning
    /// _equipType back to itself works as a refresh.
    /// </summary>
    private EquipType equipType
    {
        set
        {
            _equipType = value;
            for (int i = 0; i < equipContent.transform.childCount; i++)
            {
                var child = equipContent.transform.GetChild(i);
                system.RemoveBean(child.GetComponent<EquipItemMediator>());
            }
            var equips = app.appData.itemData.GetEquipsByType(_equipType);
            // Ascending by quality: items of quality 3, 1, 2 are laid out as 1, 2, 3.
            equips.Sort((a, b) =>
                {
                    return a.quality - b.quality;
                });
            for (int i = 0; i < equips.Count; i++)
            {
                var itemInfo = equips[i];
                var go = Instantiate(preEquipItem, equipContent.transform);
                var itemMediator = go.GetComponent<EquipItemMediator>();
                system.AddMediator(itemMediator);
                itemMediator.SetItemData(itemInfo);
            }

        }
    }

    RectTransform equipAtrRectTra;

    public Button BtnAttribute1;
    public Button BtnAttribute2;

    public Toggle BtnCloth;
    public Toggle BtnLegs;
    public Toggle BtnShoes;
    public Toggle BtnHelm;
    public Toggle BtnBelt;
    public Toggle BtnJewelry;

    [SerializeField]
    private List<GameObject> redPoints;

    /// <summary>
    /// Whether the attribute panel is expanded; when collapsed it shows only the first four used
    /// rows.
    /// </summary>
    private bool isShowAttribute = false;
    [SerializeField]
    private Button BtnLeft;
    [SerializeField]
    private Button BtnRight;
    public override RSG.IPromise DoInit()
    {
        InitWearEquip();
        InitAttribute();
        regist(app.appData.itemData, "item-change", OnItemChange);
        // Each toggle listener acts only on true, so a toggle turning off never changes the equip
        // type.
        BtnCloth.onValueChanged.AddListener(v =>
        {
            if (v)
            {
                this.equipType = EquipType.Clothes;
            }
        });
        BtnLegs.onValueChanged.AddListener(v =>
        {
            if (v)
            {
                this.equipType = EquipType.Legs;
            }
        });
        BtnShoes.onValueChanged.AddListener(v =>
        {
            if (v)
            {
                this.equipType = EquipType.Shoes;
            }
        });
        BtnHelm.onValueChanged.AddListener(v =>
        {
            if (v)
            {
                this.equipType = EquipType.Helm;
            }
        });
        BtnBelt.onValueChanged.AddListener(v =>
        {
            if (v)
            {
                this.equipType = EquipType.Belt;
            }
        });
        BtnJewelry.onValueChanged.AddListener(v =>
        {
            if (v)
            {
                this.equipType = EquipType.Jewelry;
            }
        });
        app.touchSystem.Regist(BtnAttribute1, OnAttributeClick);
        app.touchSystem.Regist(BtnAttribute2, OnAttributeClick);
        app.touchSystem.Regist(btnSale, onSaleClick);
        app.touchSystem.Regist(BtnLeft, OnBtnLeftClick);
        app.touchSystem.Regist(BtnRight, OnBtnRightClick);
        regist(app.appData.userInfo, UserInfo.SELECT_ROLE_CHANGE, OnSelectRoleChange);
        return base.DoInit();
    }

    public override RSG.IPromise DoStart()
    {
        isShowAttribute = false;
        BtnAttribute1.gameObject.SetActive(true);
        BtnAttribute2.gameObject.SetActive(false);
        return base.DoStart();
    }
    public override RSG.IPromise DoStop()
    {
        Destroy(gameObject);
        return base.DoStop();
    }

    void InitWearEquip()
    {
        for (int i = 0; i < this.equips.Count; i++)
        {
            system.AddMediator(equips[i]);
        }
    }

    void InitAttribute()
    {
        // Sixteen pooled rows, all hidden until showAllAttributeContent fills them; this count
        // caps how many attributes can be listed.
        for (int i = 0; i < 16; i++)
        {
            var child = Instantiate(attributePrefab, attributeContent.transform);
            var attr = child.GetComponent<EquipAttrItemMeditor>();
            child.SetActive(false);
            attributes.Add(attr);
        }
    }

    /// <summary>
    /// Set only by OnSelectRoleChange; OnEquipChange and showRedPoint read it, so they depend on a
    /// role having been selected first.
    /// </summary>
    RoleInfo currentRole;
    void OnSelectRoleChange(object[] obj)
    {
        // Drops the listeners on the previous role's equip infos so their changes no longer
        // refresh this screen.
        if (currentRole != null)
        {
            foreach (var item in currentRole.equipInfos)
            {
                unregist(item, "EQUIP_CHANGE", OnEquipChange);
            }
        }
        currentRole = app.appData.roleData.GetRoleInfoById(app.appData.userInfo.roldId);
        foreach (var item in currentRole.equipInfos)
        {
            regist(item, "EQUIP_CHANGE", OnEquipChange);
        }
        // Slots and equip infos are paired by index, so currentRole.equipInfos needs at least as
        // many entries as the equips list.
        for (int i = 0; i < equips.Count; i++)
        {
            equips[i].SetEquipData(currentRole.equipInfos[i]);
        }
        OnEquipChange();
        // Reassigning the current type rebuilds the bag list for the newly bound role.
        equipType = _equipType;

    }

    void OnItemChange(object[] obj)
    {
        equipType = _equipType;
    }

    void OnEquipChange(params object[] args)
    {
        // Recomputes the role's attributes before they are shown, so the panel and total fight
        // reflect the current equipment.
        AttributeUtils.RefreshAllAttribute(currentRole);
        showAllAttributeContent(currentRole);

        showRedPoint();
    }

    void OnAttributeClick()
    {
        isShowAttribute = !isShowAttribute;
        BtnAttribute1.gameObject.SetActive(!isShowAttribute);
        BtnAttribute2.gameObject.SetActive(isShowAttribute);

        RefreshShowAttribute();
    }
    void onSaleClick()
    {
        app.cpsSystem.EventRequest("15021", "1");
        this.stage.AddSystem(new SaleSystem(), new IData[] { systemData });
    }

    void RefreshShowAttribute()
    {
        for (int i = 0; i < usedAttributes.Count; i++)
        {
            var attr = usedAttributes[i];
            if (isShowAttribute)
            {
                attr.gameObject.SetActive(true);
            }
            else
            {
                // Collapsed view: rows 0 to 3 stay visible and later ones hide, so with 7 used
                // rows 4 are shown.
                if (i >= 4)
                {
                    attr.gameObject.SetActive(false);
                }
                else
                {
                    attr.gameObject.SetActive(true);
                }
            }
        }
        // Forces the layout to recompute now so the container resizes in the same frame the rows
        // change.
        LayoutRebuilder.ForceRebuildLayoutImmediate(attributeContent.GetComponent<RectTransform>());
    }


    void showAllAttributeContent(RoleInfo role)
    {
        allZhandouli.text = "" + role.fight;
        usedAttributes.Clear();
        var idx = 0;
        var attributeComponent = role.GetComponent<AttributeComponent>();
        for (int i = 0; i < attributeComponent.attributes.Count; i++)
        {
            var at = attributeComponent.attributes[i];
            // A row is used only for a displayable, non-zero attribute whose icon is not
            // attributesPer; rows are taken from the pool in order starting at 0.
            if (at.show && at.value != 0 && at.icon != (int)RoleAttrIcon.attributesPer)
            {
                var attributeName = getAttributeName(at);
                var eam = setMediator(idx, attributeComponent, at, attributeName);
                usedAttributes.Add(eam);
                idx++;
            }
        }
        // With two or fewer used rows, the pooled rows at the attributesDef and attributesEvd
        // indices are added as placeholder entries with type -1, an empty name and value 0.
        if (usedAttributes.Count <= 2)
        {
            var eam = attributes[(int)RoleAttrIcon.attributesDef];
            eam.SetAttribute(-1, "", 0);
            usedAttributes.Add(eam);
            eam = attributes[(int)RoleAttrIcon.attributesEvd];
            eam.SetAttribute(-1, "", 0);
            usedAttributes.Add(eam);
        }
        // Any pool row not in usedAttributes is hidden, so rows left over from a previous, longer
        // list disappear.
        for (int i = 0; i < attributes.Count; i++)
        {
            if (usedAttributes.IndexOf(attributes[i]) < 0)
            {
                attributes[i].gameObject.SetActive(false);
            }
        }
        RefreshShowAttribute();
    }

    EquipAttrItemMeditor setMediator(int index, AttributeComponent attributeComponent, BaseFloatAttribute attribute, string attributeName)
    {
        var eam = attributes[index];
        // Move-speed and CD-reduction rows show the component's moveSpeedValue and
        // attackSpeedValue instead of the attribute's own value.
        if (attribute.icon == (int)RoleAttrIcon.moveSpeed)
        {
            eam.SetAttribute(attribute.type, attributeName, attributeComponent.moveSpeedValue);
        }
        else if (attribute.icon == (int)RoleAttrIcon.reduceCD)
        {
            eam.SetAttribute(attribute.type, attributeName, attributeComponent.attackSpeedValue);
        }
        else
        {
            eam.SetAttribute(attribute.type, attributeName, attribute.value);
        }
        return eam;
    }
    string getAttributeName(BaseFloatAttribute attribute)
    {
        return AppData.languageData.GetString(attribute.GetNameKey());
    }

    /// <summary>
    /// Overload that puts the localized weapon type name in front of the localized attribute name.
    /// </summary>
    string getAttributeName(BaseFloatAttribute attribute, WeaponType weaponType)
    {
        return AppData.languageData.GetString(weaponType.ToString()) + AppData.languageData.GetString(attribute.GetNameKey());
    }

    void OnBtnLeftClick()
    {
        // Stops at the smallest configured role id. Otherwise it scans roles from the end of the
        // list and selects the first one with status at least 2 and an id below the current
        // selection; for example, with selection 3 and eligible roles 1, 2 and 4, role 2 is
        // chosen.
        int min = app.configData.roleConfig.Keys.Min();
        if (app.appData.userInfo.selectRoleId <= min)
        {
            return;
        }
        for (int i = app.appData.roleData.roles.Count - 1; i >= 0; i--)
        {
            var role = app.appData.roleData.roles[i];
            if (role.status >= 2 && app.appData.userInfo.selectRoleId > (role.roleId))
            {
                app.appData.userInfo.selectRoleId = role.roleId;
                // The selection and item data are committed in turn before the use-hero command is
                // sent and this screen is rebuilt through OnSelectRoleChange.
                app.appData.userInfo.commit();
                app.appData.itemData.ItemChange();
                app.appData.itemData.commit();
                new ChangeUseHeroCmd(app).Send(role);
                OnSelectRoleChange(null);
                break;
            }
        }
    }

    void OnBtnRightClick()
    {
        // Mirrors the left button. It stops at the largest configured id and, scanning from the
        // start of the list, picks the first role with status at least 2 and an id above the
        // selection.
        int max = app.configData.roleConfig.Keys.Max();
        if (app.appData.userInfo.selectRoleId >= max)
        {
            return;
        }

        for (int i = 0; i < app.appData.roleData.roles.Count; i++)
        {
            var role = app.appData.roleData.roles[i];
            if (role.status >= 2 && app.appData.userInfo.selectRoleId < (role.roleId))
            {
                app.appData.userInfo.selectRoleId = role.roleId;
                app.appData.userInfo.commit();
                app.appData.itemData.ItemChange();
                app.appData.itemData.commit();
                new ChangeUseHeroCmd(app).Send(role);
                OnSelectRoleChange(null);
                break;
            }
        }
    }
    /// <summary>
    /// A slot's red point is on when owned equips of its type exist and the slot is either empty or
    /// holds a worn item with less fight than the best one; for example, worn 80 against best 100
    /// lights it.
    /// </summary>
    void showRedPoint()
    {
        ItemInfo temp = null;
        // redPoints[i] pairs with currentRole.equipInfos[i], so there must be at least as many
        // equip infos as red points.
        for (int i = 0; i < redPoints.Count; i++)
        {
            temp = null;
            var equip = currentRole.equipInfos[i];
            var type = EquipInfo.GetTypeByPos(equip.pos);
            var items = app.appData.itemData.GetEquipsByType(type);
            // Descending by fight, so items[0] is the strongest owned item of this type.
            items.Sort((a, b) =>
            {
                return b.fight - a.fight;
            });
            if (items.Count > 0)
            {
                if (equip.itemInfo == null || equip.itemInfo.fight < items[0].fight)
                {
                    temp = items[0];
                }
            }
            redPoints[i].SetActive(temp != null);
        }
    }
}
