/*
 * Shows one weapon in the depot list and lets the user make it the displayed weapon. Assigning
 * data fills the card, or hides it for null. InitUI draws the icon, quality, name and skill lines,
 * then calls OnStateChange, which the role data's WEAPON_SKIN_CHANGE event also fires.
 * OnStateChange sets the selected look and lock state by comparing this weapon with
 * UIRoleData.CurShowWeaponID. OnBtnUseClick writes the choice to the user info and role data, then
 * saves both user info and depot data.
 */
using UnityEngine;
using System.Collections.Generic;
using RSG;
using UnityEngine.UI;

public class DepotItemMediator : BaseMediator
{

    [SerializeField]
	private Button BtnUse;
	[SerializeField]
	private Image Used;
	[SerializeField]
	private Text Name;
    [SerializeField]
    private GameObject attributeContain;
    [SerializeField]
    private GameObject defaultAttribute;
    [SerializeField]
    private GameObject Lock;
    [SerializeField]
    private Image QualityBg;
    [SerializeField]
    private Image QualityName;
    [SerializeField]
    private Image Icon;
    [SerializeField]
    private GameObject LockMask;
    [SerializeField]
    private Text LockState;
    [SerializeField]
    private Text State;
    [SerializeField]
    private List<Text> attributes;

    private DepotData skinSystemData;

    private ItemConfig weapon;
	public override IPromise DoInit ()
	{
		skinSystemData = systemData as DepotData;
        app.touchSystem.Regist(BtnUse,OnBtnUseClick);
        UIRoleData data = (stage.GetBean<UIRoleSystem>().systemData as UIRoleData);
        regist(data, UIRoleData.WEAPON_SKIN_CHANGE, OnStateChange);
        return base.DoInit ();
	}
	    
	public override IPromise DoStart ()
	{
		return base.DoStart ();
	}

	public override IPromise DoStop()
	{
        AppLog.Log?.Invoke("depoitem DoStop");
        GameObject.Destroy (gameObject);
		return base.DoStop ();
	}

    public ItemConfig data
    {
        set 
        {
            weapon = value;
            if (weapon == null) {
                gameObject.SetActive(false);
                return;
            }
            gameObject.SetActive(true);
            InitUI();
        }
    }
    private void InitUI()
    {
        Icon.sprite = app.assetSystem.LoadItemIconAsset(weapon.Icon);
        QualityBg.sprite = app.assetSystem.LoadItemQualityBgAsset(weapon.Quality);
        QualityName.sprite = app.assetSystem.LoadItemQualityAsset(weapon.Quality);
        Name.text = weapon.Name;
        var itemInfo = app.appData.itemData.GetItemByConfigId(weapon.ID);
        if (itemInfo == null)
        {
            // create item to load skill info
            itemInfo = ItemUtils.CreateItem(app,weapon.ID,1, 0, weapon.Quality);
        }
        // Skills are read from the owned item, or from the temporary one when the weapon is not
        // owned, so locked weapons still list their effects.
        var skillInfos = itemInfo.GetComponent<SkillComponent>().skills;
        if (skillInfos.Count == 0)
        {
            defaultAttribute.SetActive(true);
        }
        else
        {
            defaultAttribute.SetActive(false);
            RefreshAttribute(skillInfos);
        }
        OnStateChange(null);
    }

	private void OnStateChange(object[] args)
	{
        if (weapon == null) return;
        UIRoleData data= (stage.GetBean<UIRoleSystem>().systemData as UIRoleData);
        var roleConfig = app.configData.itemConfig[data.CurShowWeaponID];
        BtnUse.GetComponent<Image>().sprite = roleConfig == weapon ? app.assetSystem.LoadDepotAsset("mission_bg_xuanzhong") : app.assetSystem.LoadDepotAsset("mission_bg");
        Used.gameObject.SetActive(roleConfig == weapon);
        var item=app.appData.itemData.GetItemByConfigId(weapon.ID);
        // The state text is the first string when this weapon is shown, the second when it is not
        // owned, and empty otherwise; the lock visuals depend only on ownership.
        State.text =roleConfig == weapon?$"展示中":item==null? $"待解锁":"";
        Lock.SetActive(item == null);
        LockState.gameObject.SetActive(item == null);
        LockMask.gameObject.SetActive(item == null);
    }
    private void RefreshAttribute(List<SkillInfo> skillInfos)
    {
        // Only battle and desc skills get a line; all others are skipped.
        List<SkillInfo> skillInfos1 = new List<SkillInfo>();
        for (int i = 0; i < skillInfos.Count; i++)
        {
            SkillInfo skillInfo = skillInfos[i];
            if (skillInfo.skillConfig.SkillType == SkillType.battle || skillInfo.skillConfig.SkillType == SkillType.desc)
            {
                skillInfos1.Add(skillInfo);
            }
        }
        // Each slot is hidden first and shown again only if a filtered skill exists at its index.
        // With 3 slots and 2 skills, slots 0 and 1 show and slot 2 stays hidden; skills past the
        // slot count are dropped.
        for (int i = 0; i < attributes.Count; i++)
        {
            attributes[i].gameObject.SetActive(false);
            if (skillInfos1.Count > i)
            {
                attributes[i].gameObject.SetActive(true);
                attributes[i].text = skillInfos1[i].GetEffectDesc(); 
            }
        }
    }

    void OnBtnUseClick()
    {
        if (app.appData.itemData.GetItemByConfigId(weapon.ID) == null)
        {
            // Unowned weapons are blocked unless their ID is 10001 or lower; ID 10005 shows the
            // tip with level 5 and returns.
            var level = weapon.ID - 10000;
            if (weapon.ID > 10001)
            {
                app.tipsSystem.Show($"合成{level}级解锁");
                return;
            }
        }
        // An owned weapon, or one that passes the check, becomes both TrueWeaponID and
        // CurShowWeaponID.
        UIRoleData data= (stage.GetBean<UIRoleSystem>().systemData as UIRoleData);
        app.appData.userInfo.TrueWeaponID = weapon.ID;
        app.appData.userInfo.commit();
        data.CurShowWeaponID = weapon.ID;
        data.commit();
        new SaveUserInfoCmd(app).Send();
        new SaveDepotDataCmd(app).Send();
    }
}
