/*
 * One chest slot. Changing its id raises ITEM_CHANGE; config is left out of JSON and restored from
 * the config table by id.
 */
using Newtonsoft.Json;

public class ShopBoxInfo : IData
{
    public static string ITEM_CHANGE = "item-change";
    private int _id;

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
}
