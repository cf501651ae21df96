/*
 * Shows a depot panel as a grid of item cells, then fills them from a weapon list filtered by two
 * toggles. The grid has one cell per item config with MergeType 1. DoInit wires the toggles and
 * close button, creates the cells under contain and registers each with the owning system. DoStart
 * then switches on the toggle that matches the DepotData's defaultShowType, and that toggle's
 * listener sets showType, which refills the cells. The close button removes the whole system from
 * the stage.
 */
using DG.Tweening;
using RSG;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class DepotMediator : BaseMediator
{
    private List<DepotItemMediator> mediators = new List<DepotItemMediator>();
    [SerializeField]
    private Button BtnClose;
    [SerializeField]
    private Toggle toggle1;
    [SerializeField]
    private Toggle toggle2;
    [SerializeField]
    private Toggle toggle3;
   
    [SerializeField]
    private GameObject red1;
    [SerializeField]
    private GameObject red2;
    [SerializeField]
    private GameObject red3;

    [SerializeField]
    private Transform contain;
   
    [SerializeField]
    private GameObject itemPrefab;

    private DepotData skinSystemData;
    /// <summary>
    /// Last value given to showType. It starts at -1 so the first toggle event always refills the
    /// cells; later repeats of the same value are ignored.
    /// </summary>
    int selected = -1;


    public override IPromise DoInit()
    {
        skinSystemData = systemData as DepotData;

        toggle1.onValueChanged.AddListener((v) =>
        {
            if (v)
            {
                showType = 1;
            }
        });
        toggle2.onValueChanged.AddListener((v) => {
            if (v)
            {
                showType = 0;
            }
        });
       

        app.touchSystem.Regist(BtnClose, OnBtnCloseClick);
        int count = 0;

        foreach (var item in app.configData.itemConfig.Values)
        {
            if (item.MergeType == 1) {
                count++;
            }
        }

        // DetachChildren unparents whatever sits under contain, so only the cells created below
        // stay in the grid.
        contain.DetachChildren();
        for (int i = 0; i < count; i++)
        {
            GameObject obj = GameObject.Instantiate(itemPrefab) as GameObject;
            obj.transform.SetParent(contain);
            var mediator = obj.GetComponent<DepotItemMediator>();
            system.AddMediator(mediator);
            mediators.Add(mediator);
        }

        return base.DoInit();

    }

    /// <summary>
    /// Write-only property that rebuilds the filtered list and hands each cell one entry by index,
    /// with null for cells past the end. For example, with 5 cells and 3 matching configs, cells 0
    /// to 2 get configs and cells 3 and 4 get null.
    /// </summary>
    int showType
    {
        set {
            if (selected == value)
            {
                return;
            }
            selected = value;
           
            List<ItemConfig> skillList = new List<ItemConfig>();
            foreach (var item in app.configData.itemConfig.Values)
            {
                // Keeps weapons whose MotionType is not the enum default, whose MergeType equals
                // the selected show type and whose WeaponType is not Roll.
                if (item.EquipType == EquipType.Weapon && item.MotionType != default(MotionType)
                    && item.MergeType == selected && item.WeaponType != WeaponType.Roll)
                {
                    skillList.Add(item);
                }
            }
            for (int i = 0; i < mediators.Count; i++)
            {
                mediators[i].data = (skillList.Count > i) ? skillList[i] : null;
            }

        }
    }
    
    public override IPromise DoStart()
    {
        // A defaultShowType other than 0 or 1 turns on neither toggle, so the cells keep no data
        // until the player picks one.
        switch (skinSystemData.defaultShowType)
        {
            case 0:
                toggle2.isOn = true;
                break;
            case 1:
                toggle1.isOn = true;
                break;
        }
        return base.DoStart();
    }

    public override IPromise DoStop()
    {
        GameObject.Destroy(gameObject);
        GameObject.Destroy(itemPrefab);
        return base.DoStop();
    }


    void OnBtnCloseClick()
    {
        stage.RemoveBean(system);
    }
}
