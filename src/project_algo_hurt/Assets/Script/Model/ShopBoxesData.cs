/*
 * Shared chest-shop state: the chest list, purchase counts per chest position, the award count and
 * the refresh deadline woodTime. Setting woodTime to a new value raises TIME_CHANGE, which each
 * ChestItemMediator uses to redraw.
 */
using System.Collections.Generic;
using Newtonsoft.Json;
using UnityEngine;

public class ShopBoxesData : IData
{
    public static string TIME_CHANGE = "time-change";
    public readonly Dictionary<int, ShopItemConfig> shopItemConfigs;
    public List<ShopBoxInfo> list;
    public Dictionary<int, int> boxBuyRecord;
    
    public int ShopBox2AwardCount;
    
    

    private long _woodTime;
    
    public ShopBoxesData(Dictionary<int, ShopItemConfig> shopItemConfigs)
    {
        this.shopItemConfigs = shopItemConfigs;
    }
    
    public long woodTime
    {
        get { return _woodTime; }
        set
        {
            if (_woodTime != value)
            {
                _woodTime = value;
                changeProperty(TIME_CHANGE);
            }
        }
    }
}
