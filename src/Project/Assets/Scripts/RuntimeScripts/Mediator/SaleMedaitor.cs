/*
 * Runs the bulk-sale panel for equipment with EquipType 1–9 whose state flag is false. The list is
 * sorted by level, then quality, both descending. InitItems creates one cell per item once, and
 * refreshes only reuse or hide those cells. The quality and level dropdowns filter what is shown.
 * Any active filter selects every shown item, and with no filter nothing is selected. Each
 * selection commit triggers a recompute of the diamond total and visibility. Selling sends
 * SellEquipCmd for the selection, then reloads the list and resets both filters.
 */
using RSG;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class SaleMedaitor : BaseMediator
{
    [Tooltip ("选择品质下拉列表")]
    public Dropdown Dropdown_Quality;

    [Tooltip ("选择等级下拉列表")]
    public Dropdown Dropdown_Level;
    public GameObject EquipContent;
    public GameObject EquipItem;
    public Button BtnSell;
    public Button BtnClose;
    public Text DiamondsNum;
    public GameObject Effect;
    public GameObject DiamondIcon;
    /// <summary>
    /// Holds the dropdown labels. The position of each label is the threshold the filter compares
    /// against.
    /// </summary>
    List<string> quality_TextContent = new List<string> ();
    List<string> level_TextContent = new List<string> ();
    /// <summary>
    /// All sale candidates, refilled by getInfoList.
    /// </summary>
    List<ItemInfo> equipInfos = new List<ItemInfo>();
    /// <summary>
    /// The candidates left after filtering, in sorted order. Cell i shows entry i.
    /// </summary>
    List<ItemInfo> showInfos = new List<ItemInfo> ();
    /// <summary>
    /// Cells are created once for the initial candidate count. When the list shrinks after a sale,
    /// refreshShowContent hides the extra cells.
    /// </summary>
    List<SaleEquipItemMeditor> saleList = new List<SaleEquipItemMeditor>();
    RoleAndEquipData roleAndEquipData;
    /// <summary>
    /// Running sum of Price over the selected items.
    /// </summary>
    int allDiamond = 0 ;
    /// <summary>
    /// Dropdown index; 0 means no level filter.
    /// </summary>
    private int _level =0;
    /// <summary>
    /// Dropdown index; 0 means no quality filter.
    /// </summary>
    private int _quality  =0;
    public override IPromise DoInit ()
    {
        Dropdown_Quality.options.Clear ();
        Dropdown_Level.options.Clear ();
        AddQualityList ();
        AddLevelOpetions ();
        Dropdown_Quality.AddOptions (quality_TextContent);
        Dropdown_Quality.onValueChanged.AddListener (initContent);
        Dropdown_Level.AddOptions (level_TextContent);
        Dropdown_Level.onValueChanged.AddListener (LevelChangeHandler);
        roleAndEquipData = (RoleAndEquipData) system.systemData;
        // Hooks selection changes to the price display and total.
        regist (systemData, RoleAndEquipData.SELECT_LISTCHANGE, OnSelectListChange);
        app.touchSystem.Regist (BtnClose, onCloseClick);
        app.touchSystem.Regist (BtnSell, onSellClick);
        DiamondsNum.text = "0";
        // 获取数据到列表里显示
        getInfoList ();
        // 需要先获取数据后再创建item
        InitItems ();
        return base.DoInit ();
    }

    private void OnSelectListChange (object[] obj)
    {
        // Visibility is updated first, then the total.
        RefreshPriceUI (obj);
        getAllDiamond (obj);
    }

    public override IPromise DoStart ()
    {
        // Fills the cells once the panel starts.
        RefreshByOption ();
        return base.DoStart ();
    }

    public override IPromise DoStop ()
    {
        Destroy (gameObject);
        return base.DoStop ();
    }

    private void InitItems ()
    {
        for (int i = 0; i < equipInfos.Count; i++)
        {
            var saleItem = Instantiate (EquipItem, EquipContent.transform).GetComponent<SaleEquipItemMeditor> ();
            system.AddMediator (saleItem);
            saleList.Add(saleItem);
        }
    }

    public void initContent (int index)
    {
        _quality = index;
        RefreshByOption();
    }

    void LevelChangeHandler(int index)
    {
        _level = index;
        RefreshByOption();
    }


    
/// <summary>
/// Keeps items at or below each active threshold. For example, quality 3 and level 5 keep items
/// with quality ≤ 3 and level ≤ 5. The selection is then cleared and committed before the cells are
/// redrawn.
/// </summary>
void RefreshByOption()
{
    showInfos.Clear();
    for (int i = 0; i < equipInfos.Count; i++)
    {
        if (_quality == 0 && _level == 0)
        {
            showInfos.Add(equipInfos[i]);
        }
        else if (_quality == 0)
        {
            if (equipInfos[i].level <= _level)
            {
                showInfos.Add(equipInfos[i]);
            }
        }
        else if (_level == 0)
        {
            if (equipInfos[i].quality <= _quality)
            {
                showInfos.Add(equipInfos[i]);
            }
        }
        else
        {
            if (equipInfos[i].quality <= _quality && equipInfos[i].level <= _level)
            {
                showInfos.Add(equipInfos[i]);
            }
        }
    }
    roleAndEquipData.clear();
    roleAndEquipData.commit();
    refreshShowContent();
}

    private void getInfoList ()
    {
        // The EquipType cast keeps values 1 to 9, and items whose state is true are skipped.
        equipInfos = app.appData.itemData.items.FindAll ((item) => (int) item.config.EquipType >= 1 && (int) item.config.EquipType < 10 && !item.state);
        // Sorts level descending, with quality descending as the tie-break.
        equipInfos.Sort ((a, b) => b.level != a.level ? b.level - a.level : b.quality - a.quality);
    }

    public void refreshShowContent ()
    {
        // 清空后重新计算钻石和选中标记
        roleAndEquipData.selectedList.Clear ();
        for (int i = 0; i < saleList.Count; i++)
        {
            var saleItem = saleList[i];
            // Only the first showInfos.Count cells are shown.
            if (i < showInfos.Count)
            {
                saleItem.gameObject.SetActive (true);
                // Auto-selects each shown item only when a filter is active. Each commit fires the
                // listener, so the total grows item by item.
                if (_level != 0 || _quality != 0)
                {
                    roleAndEquipData.Select (showInfos[i]);
                    roleAndEquipData.commit();
                }
                saleItem.SetEquipData (showInfos[i]);
            }
            else
            {
                saleItem.gameObject.SetActive (false);
            }
        }
    }

    private void RefreshPriceUI (object[] arg)
    {
        // With nothing selected, the diamond icon, effect and count are hidden.
        if (roleAndEquipData.selectedList.Count == 0)
        {
            DiamondIcon.SetActive (false);
            Effect.SetActive (false);
            DiamondsNum.gameObject.SetActive (false);
            return;
        }

        DiamondIcon.SetActive (true);
        Effect.SetActive (true);
        DiamondsNum.gameObject.SetActive (true);
    }

    void onCloseClick ()
    {
        app.cpsSystem.EventRequest ("15022", "1");
        roleAndEquipData.selectedList.Clear ();
        stage.RemoveBean (system);
    }

    public void onSellClick ()
    {
        if (roleAndEquipData.selectedList.Count <= 0)
        {//不满足出售条件
            app.tipsSystem.Show("请先勾选物品!");
            return;
        }
        //埋点【15023】资产清理面板出售按钮
        app.cpsSystem.EventRequest ("15023", "1");

        // The command is sent with the selection before the list is cleared on the next line.
        new SellEquipCmd(app).Send(roleAndEquipData.selectedList);
        roleAndEquipData.selectedList.Clear ();
        app.appData.userInfo.ShowDiamondEffect (BtnSell.transform.position);
        app.appData.userInfo.commit();
        DiamondsNum.text = "0";

        // Reloads the candidates and resets both filters to 0, then rebuilds what is shown.
        getInfoList ();
        _quality = 0;
        _level = 0;
        RefreshByOption();
    }

    /// <summary>
    /// Sums the config Price of each selected item. For example, prices 5 and 8 give 13.
    /// </summary>
    public void getAllDiamond (params object[] args)
    {
        allDiamond = 0;
        for (int i = 0; i < roleAndEquipData.selectedList.Count; i++)
        {
            allDiamond += roleAndEquipData.selectedList[i].config.Price;
        }
        updateDiamondNum ();
    }

    public void updateDiamondNum ()
    {
        DiamondsNum.text = allDiamond.ToString ();
    }

    /// <summary>
    /// Builds six labels. Index 0 is the prompt and index i means quality ≤ i in RefreshByOption.
    /// </summary>
    private void AddQualityList ()
    {
        for (int i = 0; i < 6; i++)
        {
            if (i == 0)
            {
                quality_TextContent.Add ("选择品质");
            }
            else if (i == 1)
            {
                quality_TextContent.Add ("<color=white>普通</color>以下");
            }
            else if (i == 2)
            {
                quality_TextContent.Add ("<color=#28CB0D>高级</color>以下");
            }
            else if (i == 3)
            {
                quality_TextContent.Add ("<color=#0066F2>稀有</color>以下");
            }
            else if (i == 4)
            {
                quality_TextContent.Add ("<color=#8E00FB>史诗</color>以下");
            }
            else if (i == 5)
            {
                quality_TextContent.Add ("<color=orange>传奇</color>以下");
            }
        }
    }

    /// <summary>
    /// Builds eleven labels. Index 0 is the prompt and index i means level ≤ i.
    /// </summary>
    private void AddLevelOpetions ()
    {
        for (int i = 0; i <= (int)10; i++)
        {
            if (i == 0)
            {
                level_TextContent.Add("选择等级");
            }else{
        
                level_TextContent.Add(i+"级以下");
            }
           
        }
    }
}
