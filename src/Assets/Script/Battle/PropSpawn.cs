/*
 * State of one prop spawn point, built from its config, that publishes changes to the spawned
 * item, its timer and its pick count.
 */
using LitJson;

public class PropSpawn:IData
{
    public PropSpawnConfig spawnConfig;
   
    public const string SPAWN_ITEM = "spawn-item";
    private ItemInfo _itemInfo;
    public ItemInfo propInfo
    {
        get { return _itemInfo; }
        set {
            if(_itemInfo != value)
            {
                _itemInfo = value;
                changeProperty(SPAWN_ITEM);
            }
        }
    }
    public const string TIMER_CHANGE = "timer-change";
    private float timer;
    /// <summary>
    /// Fires timer-change with the new value, and only when the value differs.
    /// </summary>
    public float Timer { get => timer;
        set
        {
            if(timer != value)
            {
                timer = value;
                changeProperty(TIMER_CHANGE, timer);
            }
        }
    }

    public const string ITEM_BEPICK = "item-bepick";
    private int pickTimes;
    /// <summary>
    /// Write-only trigger: true adds one to pickTimes and fires item-bepick; false does nothing.
    /// </summary>
    public bool BePick { set {
            if (value)
            {
                pickTimes += 1;
                changeProperty(ITEM_BEPICK);
            }
        } }
    public PropSpawn(PropSpawnConfig spawnConfig)
    {
        this.spawnConfig = spawnConfig;
    }
}
