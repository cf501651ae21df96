/*
 * Shows a trial popup for either a hero (trial ItemType 2) or a weapon skin (any other type). The
 * popup shows icon, quality frames, description, fragment progress and an attribute list. DoInit
 * takes RoleTrialData from systemData, and the view methods read it. Use plays a rewarded video,
 * and only a finished video grants one fragment and starts a battle with the trial loadout in
 * battleLoadingData. Close opens WeaponTrialSystem with the same battle type and removes this
 * system.
 */
using System.Numerics;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using System;

public class RoleTrialMediator : BaseMediator
{
    [SerializeField]
    Text title;
    [SerializeField]
    Button BtnClose;
    [SerializeField]
    Button BtnUse;
    [SerializeField]
    Image IconBg;
    [SerializeField]
    Image Icon;
    [SerializeField]
    Image qualityImg;
    [SerializeField]
    Text Name;
    [SerializeField]
    Text descTxt;
    [SerializeField]
    GameObject progress;
    [SerializeField]
    Text progressTxt;
    [SerializeField]
    Slider progressSlider;
    [SerializeField]
    Transform attributeContent;
    [SerializeField]
    GameObject preAttrItem;
    /// <summary>
    /// Starts as the player's current role. In hero mode updateRoleInfo replaces it with the trial
    /// hero, whose roleId and fragment GetReward then uses.
    /// </summary>
    private RoleInfo _roleInfo;
    
    /// <summary>
    /// Collects the trial hero, weapon or skin ids and the battle type that battle() hands to
    /// BattleLoadingStage.
    /// </summary>
    BattleLoadingData battleLoadingData = new BattleLoadingData();
    private RoleTrialData trialData;
    /// <summary>
    /// A value of 2 selects the hero view and attributes; any other value selects the weapon-skin
    /// view.
    /// </summary>
    private int _trialType =1;

    public override RSG.IPromise DoInit()
    {
        trialData = systemData as RoleTrialData;
        app.touchSystem.Regist(BtnClose, OnBtnCloseClick);
        app.touchSystem.Regist(BtnUse, OnBtnUseClick);
        _roleInfo = app.appData.roleData.GetRoleInfoById(app.appData.userInfo.roldId);
   
        // Copied before initView, because both the view and SetAttribute branch on it.
        _trialType = trialData.trialconfig.ItemType;
        battleLoadingData.battleType = trialData.battleType ;
        initView();
        return base.DoInit();
    }

    void initView()
    {
        var config = trialData.trialconfig;
        if(_trialType == 2)
        {
            updateRoleInfo(config);
        }else
        {
            updateWeaponInfo(config);
        }
    }
    
    /// <summary>
    /// Progress is shown only for heroes whose UnlockCondition contains 5. That is the same
    /// condition under which addRoleFragment adds the fragment the "(+1)" previews.
    /// </summary>
    void updateRoleInfo(TrialConfig trailConfig)
    {
        title.text="英雄试用";
        _roleInfo = app.appData.roleData.GetRoleInfoById(trailConfig.Id);
        Icon.sprite = app.assetSystem.LoadRoleIconAsset(_roleInfo.config.Icon);
        Name.text = _roleInfo.config.Name;
        descTxt.text = _roleInfo.config.Desc;
        qualityImg.overrideSprite = app.assetSystem.LoadItemQualityAsset(_roleInfo.config.Quality);
        IconBg.overrideSprite = app.assetSystem.LoadItemQualityBgAsset(_roleInfo.config.Quality);
        if(_roleInfo.config.UnlockCondition.Contains(5))
        {
            progressSlider.maxValue = _roleInfo.config.ConditionValue;
            progressSlider.value = _roleInfo.fragment;
            progressTxt.text = $"{_roleInfo.fragment}/{_roleInfo.config.ConditionValue} (+1)";
            progress.SetActive(true);
        }else
        {
            progress.SetActive(false);
        }
        SetAttribute();
    }

    /// <summary>
    /// The fragment count comes from the owned item with the skin's PartId and is 0 when none is
    /// owned. For example, 3 owned of 10 needed shows "3/10 (+1)".
    /// </summary>
    void updateWeaponInfo(TrialConfig trailConfig)
    {
         title.text="武器皮肤试用";
        var config = app.configData.skinConfigs[trailConfig.Id];
        Icon.sprite = app.assetSystem.LoadItemIconAsset(config.Icon);
        int fragNum = 0;
        ItemInfo item = app.appData.itemData.GetItemByConfigId(config.PartId);
        if(item != null)
        {
            fragNum = item.count;
        }
        Name.text = config.Name;
        descTxt.text = config.Desc;
        qualityImg.overrideSprite = app.assetSystem.LoadItemQualityAsset(config.Quality);
        IconBg.overrideSprite = app.assetSystem.LoadItemQualityBgAsset(config.Quality);
        progressSlider.maxValue = config.Fragment;
        progressSlider.value = fragNum;
        progressTxt.text = $"{fragNum}/{config.Fragment} (+1)";
        progress.SetActive(true);
        SetAttribute();
    }

    /// <summary>
    /// Runs once per view build. Rows are appended under attributeContent without clearing earlier
    /// ones.
    /// </summary>
    private void SetAttribute() {
        if(_trialType == 2)
        {
            setRoleAttribute();
        }else
        {
            setWeaponAttribute();
        }
    }

    /// <summary>
    /// Adds one row per attribute that is shown, non-zero and whose icon is not 5 or 7. General
    /// attributes come first, then each weapon type's attributes prefixed with that type's
    /// localized name.
    /// </summary>
    void setRoleAttribute()
    {
        var attributeComponent = _roleInfo.GetComponent<AttributeComponent>();
        for(int i =0;i<attributeComponent.attributes.Count;i++)
        {
            var attr =attributeComponent.attributes[i];
            if(attr.show && attr.value!=0 && attr.icon != 5 && attr.icon != 7)
            {
                var attrItem = Instantiate(preAttrItem,attributeContent.transform).GetComponent<TrialAttrItemMeditor>();
                attrItem.SetAttribute(attr.type,AppData.languageData.GetString(attr.GetNameKey()),attr.value);
            }
        }
        // Looks up attributeByWeapon for every WeaponType value, so each value needs an entry.
        foreach (WeaponType type in Enum.GetValues(typeof(WeaponType)))
        {
            var attributeInfo = attributeComponent.attributeByWeapon[type];
            for(int j=0;j<attributeInfo.attributes.Count;j++)
            {
                var attr =attributeInfo.attributes[j];
                if(attr.show && attr.value!=0 && attr.icon != 5 && attr.icon != 7)
                {
                    var attrItem = Instantiate(preAttrItem,attributeContent.transform).GetComponent<TrialAttrItemMeditor>();
                    attrItem.SetAttribute(attr.type,AppData.languageData.GetString(type.ToString()) + AppData.languageData.GetString(attr.GetNameKey()),attr.value);
                }
            }
        }
    }

    void setWeaponAttribute()
    {
        WeaponSkinInfo skinInfo = app.appData.weaponSkinData.GetSkinById(app,trialData.trialconfig.Id);
        var attributeComponent = createWeaponAttribute(skinInfo);
        for(int i =0;i<attributeComponent.attributes.Count;i++)
        {
            var attr =attributeComponent.attributes[i];
            if(attr.show && attr.value!=0 && attr.icon != 5 && attr.icon != 7)
            {
                var attrItem = Instantiate(preAttrItem,attributeContent.transform).GetComponent<TrialAttrItemMeditor>();
                attrItem.SetAttribute(attr.type,AppData.languageData.GetString(attr.GetNameKey()),attr.value);
            }
        }
        foreach (WeaponType type in Enum.GetValues(typeof(WeaponType)))
        {
            var attributeInfo = attributeComponent.attributeByWeapon[type];
            for(int j=0;j<attributeInfo.attributes.Count;j++)
            {
                var attr =attributeInfo.attributes[j];
                if(attr.show && attr.value!=0 && attr.icon != 5 && attr.icon != 7)
                {
                    var attrItem = Instantiate(preAttrItem,attributeContent.transform).GetComponent<TrialAttrItemMeditor>();
                    attrItem.SetAttribute(attr.type,AppData.languageData.GetString(type.ToString()) + AppData.languageData.GetString(attr.GetNameKey()),attr.value);
                }
            }
        }
    }

    /// <summary>
    /// Builds a throwaway entity with a SkillComponent and a pooled AttributeComponent. Skill i is
    /// initialised at SkillLevels[i], so Skills and SkillLevels must line up by index.
    /// RefreshSingleAttribute then computes the attributes from those skills.
    /// </summary>
    private AttributeComponent createWeaponAttribute(WeaponSkinInfo skinInfo)
    {
        BaseEntity entity = new BaseEntity();
        SkillComponent skillComponent = new SkillComponent();
        entity.AddComponent<SkillComponent>(skillComponent);
        AttributeComponent attributeComponent = AttributeComponentPool.Get();
        entity.AddComponent(attributeComponent);

        for(int i = 0;i<skinInfo.config.Skills.Count;i++)
        {
            var skillId = skinInfo.config.Skills[i];
            SkillInfo skill = SkillUtils.InitSkill(app, skillId, skinInfo.config.SkillLevels[i], app.configData.skillConfigs[skillId]);
            skillComponent.AddSkill(skill);
        }
        AttributeUtils.RefreshSingleAttribute(entity);
        return attributeComponent;
    }
    public void OnBtnUseClick()
    {
        // The configured value is passed to the ad system as the first argument. The reward only
        // runs when the callback reports the video as finished.
        int count = app.configData.gameConfig[98].Value;
        app.adSystem.PlayRateVideoAd(count,1,(isOver,adType)=>{
            if(isOver)
            {
                app.cpsSystem.EventRequest("100011","1");
                GetReward();
            }
        });
    }

    /// <summary>
    /// Branches on trialData.type, while the view branched on the config's ItemType. The hero
    /// branch also draws a weighted random weapon from the ItemType 1 trials so the battle has a
    /// weapon.
    /// </summary>
    void GetReward()
    {
        if(trialData.type == 2)//role
        {
            battleLoadingData.trialHeroID = _roleInfo.roleId;
            //随机武器
            List<TrialConfig> weaponList = new List<TrialConfig>();
            foreach (TrialConfig config in app.configData.trialConfigs.Values)
            {
                if (config.ItemType == 1)
                {
                    weaponList.Add(config);
                }
            }
            TrialConfig getWeapon = Utils.GetItemByWeight<TrialConfig>(weaponList);
            // The trial's Id, cast to int, is used as the item config key, and that config's ID
            // becomes the trial weapon.
            ItemConfig itemConfig= app.configData.itemConfig[(int)getWeapon.Id];
            battleLoadingData.trialWeaponId = itemConfig.ID;
            addRoleFragment();
        }else
        {
            battleLoadingData.trialEquipSkin = trialData.trialconfig.Id;
            app.cpsSystem.EventRequest("70002","1");
            addWeaponSkinFragment();
        }
        battle();
    }
    /// <summary>
    /// Adds a fragment only under the same unlock condition the progress bar checks, then saves the
    /// role.
    /// </summary>
    private void addRoleFragment()
    {
        if(_roleInfo.config.UnlockCondition.Contains(5))
        {
            _roleInfo.fragment++;
            _roleInfo.commit();
            new SaveRoleInfoCmd(app).Send();
        }
    }

    /// <summary>
    /// Creates the fragment item with count 1 when absent, otherwise adds one to it. Either way the
    /// item data is committed and saved.
    /// </summary>
    void addWeaponSkinFragment(){
        var skinConfig = app.configData.skinConfigs[trialData.trialconfig.Id];
        var it = app.appData.itemData.GetItemByConfigId(skinConfig.PartId);
        if(it == null)
        {
            it = ItemUtils.CreateItem(app, skinConfig.PartId, 1, 0, 0);
            app.appData.itemData.AddItem(it);
        }else
        {
            it.count ++;
            it.commit();
        }
         app.appData.itemData.commit(); 
         new SaveItemInfoCmd(app).Send();
    }

    void battle()
  {
        // Shows transition type 2 with a random tip text before loading the battle stage.
        app.transitionSystem.Show(2,Utils.GetRandomInList(app.configData.tipsConfigs).Tips);
        // Re-reads battleType from systemData just before the stage starts.
        battleLoadingData.battleType = (systemData as RoleTrialData).battleType;
        app.RunWithStage(new BattleLoadingStage(),battleLoadingData);
  }

    public override RSG.IPromise DoStart()
    {
        return base.DoStart();
    }

    public override RSG.IPromise DoStop()
    {
        Destroy(gameObject);
        return base.DoStop();
    }



    /// <summary>
    /// The same battle type is passed on so the weapon trial opens in the same context.
    /// </summary>
    public void OnBtnCloseClick()
    {
        stage.AddSystem(new WeaponTrialSystem(),new WeaponTrialData(trialData.battleType));
        stage.RemoveBean(system);
    }
}

/// <summary>
/// Renders one attribute row as text.
/// </summary>
public class TrialAttrItemMeditor : BaseMediator
{
    [SerializeField]
    Text attrTxt;

    /// <summary>
    /// Type -1 gives an empty row and type 2 is a percentage, so 0.125 shows "12.5%". Other values
    /// with a fractional part use one decimal, so 1.5 shows "1.5", and whole numbers print as they
    /// are. Negative fractions fall through to the plain format, because value % 1 is negative.
    /// </summary>
    public void SetAttribute(int type, string name , float value)
    {
        if(type == -1)
        {
            attrTxt.text = "";
        }else if(type == 2)//百分比
        {
            attrTxt.text = $"{name}:  {(value*100).ToString("#0.0")}%";
        }else if(value%1>0)
        {
             attrTxt.text = $"{name}:  {value.ToString("#0.0")}";
        }else
        {
            attrTxt.text = $"{name}:  {value}";
        } 
    }

    public override RSG.IPromise DoInit()
    {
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
}
