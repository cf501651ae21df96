/*
 * Shows the detail panel for one equipment item, which must be set in the public itemInfo field
 * before DoInit runs. DoInit picks the button label from the item's equipped state, loads icon and
 * quality art, and shows the level for non-weapon items above level 0. SetAllGrade then fills the
 * name and fight power, and AddBaseSkill adds the attribute rows. The use button sends EquipOnCmd
 * or EquipOffCmd, then removes this mediator.
 */
using RSG;
using System;
using UnityEngine;
using UnityEngine.UI;

public class EquipDesMediator : BaseMediator
{
    public Button btnUse;
    public Button btnClose;

    public Image ItemBg;
    public Image icon;

    public Image quality;
    public Text equipName;
    public Text zhandouli;

    public Text qualityName;
    
    public ItemInfo itemInfo;
    public Text Operate;

    public GameObject attributeContent;

    public GameObject attributePrefab;

    [SerializeField]
    private Text lvTxt;

    /// <summary>
    /// Cast directly from systemData, so the owning system must supply a RoleAndEquipData.
    /// </summary>
    RoleAndEquipData equipAndShipData;
    public override IPromise DoInit()
    {
        equipAndShipData = (RoleAndEquipData)systemData;
        RoleInfo roleOne = app.appData.roleData.GetRoleInfoById(app.appData.userInfo.roldId);
        app.touchSystem.Regist(btnUse, onUseClick);
        app.touchSystem.Regist(btnClose, onCloseClick);
        // Both branches show the button; only the label text differs with the equipped state.
        if (itemInfo.state)
        {
            Operate.text = "脱下";
            btnUse.gameObject.SetActive(true);
        }
        else {
            Operate.text = "装备";
            btnUse.gameObject.SetActive(true);
        }
        icon.sprite = app.assetSystem.LoadItemIconAsset(itemInfo.config.Icon);
        icon.SetNativeSize();
        ItemBg.sprite = app.assetSystem.LoadItemQualityBgAsset(itemInfo.quality);
        this.quality.sprite = app.assetSystem.LoadItemQualityAsset(itemInfo.quality);
        this.qualityName.text = itemInfo.GetQualityName();

        if(itemInfo.config.EquipType != EquipType.Weapon&& itemInfo.level > 0)
        {
            lvTxt.text = string.Format("{0}级", itemInfo.level);
        }
        else
        {
            lvTxt.text = "";
        }
        
        SetAllGrade();
        AddBaseSkill();
        
        return base.DoInit();
    }

    public override IPromise DoStart()
    {
        return base.DoStart();
    }

    public void SetAllGrade()
    {              
        zhandouli.text = "战斗力:" + itemInfo.fight;
        equipName.text = itemInfo.config.Name;
    }

    /// <summary>
    /// Adds one row per attribute that is non-zero and marked show, from two sources in order.
    /// General attributes come first. Then come each WeaponType's attributes, whose labels start
    /// with the weapon type's localized name. Each row is a new prefab instance under
    /// attributeContent, registered with the system.
    /// </summary>
    public void AddBaseSkill()
    {
        AttributeComponent attributeComponent = itemInfo.GetComponent<AttributeComponent>();
        for (int i = 0; i < attributeComponent.attributes.Count; i++)
        {
            BaseFloatAttribute attribute = attributeComponent.attributes[i];
            if (attribute.value != 0&&attribute.show)
            {
                GameObject go = GameObject.Instantiate( attributePrefab , attributeContent.transform);
                EquipAttrItemMeditor mediator = go.GetComponent<EquipAttrItemMeditor>();
                this.system.AddMediator(mediator);
                mediator.SetAttribute(attribute.type, AppData.languageData.GetString(attribute.GetNameKey()), attribute.value);
            }
           
        }
        var it = System.Enum.GetValues(typeof(WeaponType)).GetEnumerator();
        while (it.MoveNext())
        {
            WeaponType weaponType = (WeaponType)it.Current;
            // The indexer needs an entry for every WeaponType value; a missing one throws
            // KeyNotFoundException.
            WeaponAttributeInfo wai = attributeComponent.attributeByWeapon[weaponType];
            
            for (int i = 0; i < wai.attributes.Count; i++)
            {
                BaseFloatAttribute attribute = wai.attributes[i];
                if (attribute.value != 0&&attribute.show)
                {
                    GameObject go = GameObject.Instantiate(attributePrefab, attributeContent.transform);
                    EquipAttrItemMeditor mediator = go.GetComponent<EquipAttrItemMeditor>();
                    this.system.AddMediator(mediator);
                    mediator.SetAttribute(attribute.type, AppData.languageData.GetString(weaponType.ToString()) + AppData.languageData.GetString(attribute.GetNameKey()), attribute.value);
                }
            }
        }
      
    }

    public override IPromise DoStop()
    {
        GameObject.Destroy(gameObject);
        return base.DoStop();
    }

    void onUseClick()
    {
        
        if (itemInfo.state)
        {
            // An equipped weapon is not taken off; the press only closes the panel.
            if(itemInfo.config.EquipType != EquipType.Weapon)
            {
                new EquipOffCmd(app).Send(itemInfo);
            }      
        }
        else
        {
            // Equips the item on the role currently in use, from userInfo.roldId.
            new EquipOnCmd(app).Send(itemInfo, app.appData.userInfo.roldId);
        }
        onCloseClick();
    }

    void onCloseClick()
    {
        // Removes only this mediator from its system, not the whole system.
        system.RemoveBean(this);
    }
}
