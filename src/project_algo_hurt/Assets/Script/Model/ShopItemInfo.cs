/*
 * One limited-time shop item with its rolled item id, level and quality. Setting id or
 * receiveStatus raises ITEM_CHANGE, but only when the value changes. config is left out of JSON
 * and restored from the config table by id on load.
 */
using Newtonsoft.Json;
using UnityEngine;


public class ShopItemInfo : IData
{
    public static string ITEM_CHANGE = "item-change";
    private int _id;
    /// <summary>
    /// 0 while the item can be bought, 1 once it is bought.
    /// </summary>
    private int _receiveStatus;
    public int itemId;
    public int level;
    public int quality;

    [JsonIgnore] public ShopItemConfig config;


    public int id
    {
        get { return _id; }
        set
        {
            if (_id != value)
            {
                _id = value;
                changeProperty(ITEM_CHANGE);
            }
        }
    }

    public int receiveStatus
    {
        get { return _receiveStatus; }
        set
        {
            if (_receiveStatus != value)
            {
                _receiveStatus = value;
                changeProperty(ITEM_CHANGE);
            }
        }
    }
}
