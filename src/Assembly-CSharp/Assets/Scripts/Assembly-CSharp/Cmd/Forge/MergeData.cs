/*
 * Data objects for the merge board, plus the view effect that plays a merge. MergeData holds the
 * slot list, MergeLevel, UnlockId and per-item buy counts, and derives buy IDs, prices and total
 * income from them. SlotInfo is one board cell with an index, a tick counter and an optional
 * PropItemInfo, which names an item by type and PropId and carries a config that is not
 * serialized. Setters and helper methods raise changeProperty with each class's event names.
 * MergeEffectMediator hides two slots and plays the merge animation; it either runs MergeCmd at
 * once or, at the current MergeLevel, empties the source later and starts the new-weapon show.
 */
using System.Collections.Generic;
using RSG;
using UnityEngine;
using UnityEngine.UI;

public class MergeData : IData
{
    public const string BUY_Count_CHANGE = "buy-count-change";
    public const string MERGELEVEL_CHANGE = "mergelevel-change";
    private List<SlotInfo> _slots = new List<SlotInfo>();

   
    /// <summary>
    /// Public so the saved JSON carries it; set MergeLevel instead when MERGELEVEL_CHANGE listeners
    /// must hear of the change.
    /// </summary>
    public int _MergeLevel;

    public int UnlockId;

    public bool isInBattleSence;
    public bool isInNewWeaponShow;
    public bool isRefreshBox = true;
    public bool isRefreshVideoBox = true;

    public MergeData()
    {
        
    }

    /// <summary>
    /// The setter raises MERGELEVEL_CHANGE with the new value on every set, even when the value is
    /// unchanged.
    /// </summary>
    public int MergeLevel
    {
        get
        {
            return _MergeLevel;
        }
        set
        {
            _MergeLevel=value;
            changeProperty(MERGELEVEL_CHANGE,value);
        }
    }
    public const string UNLOCK_INDEX_CHANGE = "unlock-change";
    /// <summary>
    /// Starts at 8, the same first locked index GetMergeCmd gives a new board; the setter raises
    /// UNLOCK_INDEX_CHANGE with no value.
    /// </summary>
    private int _unlockIndex = 8;
    public int unlockIndex
    {
        get
        {
            return _unlockIndex;
        }
        set
        {
            _unlockIndex=value;
            changeProperty(UNLOCK_INDEX_CHANGE);
        }
    }

    public List<SlotInfo> slots
    {
        get
        {
            return _slots;
        }
    }

    /// <summary>
    /// Scans in index order and returns the first slot whose item is null, or null when all are
    /// filled. RefreshIncomeCmd and MergeUpCmd check for that null; GetMergeCmd relies on a fresh
    /// board having free slots.
    /// </summary>
    public SlotInfo GetEmptySlot()
    {
        for (int i = 0; i < _slots.Count; i++)
        {
            if(_slots[i].propItemInfo==null)
            return _slots[i];
        }
        return null;
    }
/// <summary>
/// Purchases made per item ID; both price methods read it and ChangeBuyCount raises it.
/// </summary>
public Dictionary<int, int> ItemBuyCount = new Dictionary<int, int>();
    public int GetBuyMaxId()
    {
        // Bounds passed are UnlockId-3 (never below 10001) and UnlockId-1: UnlockId 10008 gives
        // 10005 and 10007. At UnlockId 10003 or less they become 10001 and UnlockId, so 10002
        // gives 10001 and 10002.
        int id = Utils.CountRoundRandom(UnlockId-3>10001?(UnlockId-3):10001,UnlockId-1);
        if(UnlockId<=10003){
            id = Utils.CountRoundRandom(10001, UnlockId);
        }
        return id;
    }

    public System.Numerics.BigInteger GetCurrentPrice(int Id, string price)
    {
        // The coming purchase is counted too, so an ID never bought uses 1.
        int numberOfBuys = ItemBuyCount.ContainsKey(Id)?ItemBuyCount[Id]+1 : 1;
        System.Numerics.BigInteger bprice=System.Numerics.BigInteger.Parse(price);
        // The price grows about 7% per purchase: 1.07 to the power n is scaled by 100, rounded and
        // applied with integer division. For "1000" with no earlier buys, 107 gives 1070; after
        // one buy, 114.49 rounds to 114 and gives 1140.
        double result = System.Math.Pow(1.07f,numberOfBuys)*100;
        return bprice*new System.Numerics.BigInteger(System.Math.Round(result))/100;
    }

    public int GetDiamondPrice(int Id, int price,int config = 10)
    {
        // The diamond price grows linearly: base 50, config 10 and two earlier buys give 50 + 3 *
        // 10 = 80.
        int numberOfBuys = ItemBuyCount.ContainsKey(Id) ? ItemBuyCount[Id] + 1 : 1;
        return price + (numberOfBuys*config);
    }
    
    /// <summary>
    /// Sums ProduceGold for every filled slot whatever its item type, so each item config must hold
    /// a parsable number string.
    /// </summary>
    public System.Numerics.BigInteger GetTotalIncome()
    {
        System.Numerics.BigInteger totalIncome=0;
        for (int i = 0; i < slots.Count; i++)
        {
            if(slots[i].propItemInfo!=null)
                totalIncome+=System.Numerics.BigInteger.Parse(slots[i].propItemInfo.config.ProduceGold);
        }
        return totalIncome;
    }
    /// <summary>
    /// The first buy of an ID stores 1; each later buy adds one, and BUY_Count_CHANGE is raised
    /// without a value.
    /// </summary>
    public void ChangeBuyCount(int id)
    {
        if(ItemBuyCount.ContainsKey(id))
        {
            ItemBuyCount[id]+=1;
        }
        else
        {
            ItemBuyCount.Add(id, 1);
        }
        changeProperty(BUY_Count_CHANGE);
    }
    public const string SHOW_NEW_WEAPON = "show-new-weapon";
    public void ShowNewWeapon(ItemConfig weapon)
    {
        changeProperty(SHOW_NEW_WEAPON, weapon);
    }
}

public class SlotInfo : IData
{
    public const string WEAP_CHANGE = "Weap-change";
    public const string ADD_MONEY = "add-money";
    public const string SELECTED = "selected";
    public const string HIGHT_LIGHT = "high-light";
    public const string SHOW = "show";
    public const string LOCK_CHANGE = "lock-change";
    /// <summary>
    /// Position of this cell in the slots list; MergeUpCmd and MergeEffectMediator use it to find
    /// the board slot.
    /// </summary>
    public int index;
    /// <summary>
    /// Ticks since the last payout or item change; RefreshIncomeCmd adds one per tick, and merges,
    /// swaps and payouts reset it to 0.
    /// </summary>
    public int time;

    private PropItemInfo _propItemInfo;

    /// <summary>
    /// The setter raises WEAP_CHANGE with the new item, and with null when the slot is emptied.
    /// </summary>
    public PropItemInfo propItemInfo
    {
        get { return _propItemInfo; }
        set
        {
            _propItemInfo = value;
            changeProperty(WEAP_CHANGE,value);
        }
    }
    public void HighLight(bool value)
    {
        changeProperty(HIGHT_LIGHT,value);
    }
    public void Selected(bool value)
    {
        changeProperty(SELECTED,value);
    }

    public void ShowInCome(System.Numerics.BigInteger gold)
    {
        changeProperty(ADD_MONEY,gold);
    }
    public void Hide()
    {
        changeProperty(SHOW,false);
    }
    public void Show()
    {
        changeProperty(SHOW,true);
    }
}

public class PropItemInfo : IData
{
    public static string WEAP_CHANGE = "PROP_WEAP_CHANGE";
    public ItemType propType;
    private int _propId;

    /// <summary>
    /// The event is raised only when the value differs, so the += 1 in MergeCmd always raises it.
    /// </summary>
    public int PropId
    {
        get { return _propId; }
        set { 
            if(_propId != value){
                _propId=value;
                changeProperty(WEAP_CHANGE, value);
            }
            }
    }

    public int count;
    

    /// <summary>
    /// Restored by GetMergeCmd from itemConfig after loading, since JSON leaves it out.
    /// </summary>
    [System.NonSerialized]
    public ItemConfig config;

    public PropItemInfo(ItemType propType,int PropId,int count)
    {
        this.propType=propType;
        this.PropId=PropId;
        this.count=count;
    }
    /// <summary>
    /// True only for the same runtime type, PropId and propType; count is not compared, and null
    /// gives false.
    /// </summary>
    public bool IsSameProp(object obj)
    {
        if (obj == null || GetType() != obj.GetType())
        {
            return false;
        }

        PropItemInfo propItemInfo=obj as PropItemInfo;
        if(PropId!=propItemInfo.PropId)
        {
            return false;
        }
        if(propType!=propItemInfo.propType)
        {
            return false;
        }
        return true;
    }
}

public class MergeEffectMediator : BaseMediator
{
    public GameObject mergeNode;

    public Image source;
    public Image target;
    public Image result;

    public Animation mergeAnim;
    public GameObject mergeDragonNode;
    public DragonBones.UnityArmatureComponent mergeDragon;


    private SlotMediator sourceSlot;
    private SlotMediator targetSlot;
    private bool levelUp;

    public override IPromise DoInit()
    {

        return base.DoInit();
    }

    public override IPromise DoStart()
    {
        return base.DoStart();
    }

    public override IPromise DoStop()
    {
        Object.Destroy(gameObject);
        return base.DoStop();
    }

    /// <summary>
    /// When the source's PropId minus 10000 equals MergeLevel (two 10005 items at level 5),
    /// MergeCmd is not sent and levelUp defers the work to OnAnimationComplete. Otherwise MergeCmd
    /// changes the board before the animation starts.
    /// </summary>
    public void SetData(SlotMediator sourceSlot, SlotMediator targetSlot)
    {
        this.sourceSlot = sourceSlot;
        this.targetSlot = targetSlot;
        source.overrideSprite = app.assetSystem.LoadItemIconAsset(sourceSlot.slotInfo.propItemInfo.config.Icon);
        target.overrideSprite = app.assetSystem.LoadItemIconAsset(targetSlot.slotInfo.propItemInfo.config.Icon);
        // Both slots are hidden while this effect's own images show the two icons.
        sourceSlot.slotInfo.Hide();
        sourceSlot.slotInfo.commit();
        targetSlot.slotInfo.Hide();
        targetSlot.slotInfo.commit();
        if(sourceSlot.slotInfo.propItemInfo.PropId-10000 == app.appData.mergeData.MergeLevel)
        {
            levelUp=true;
        }
        else
        {
            new MergeCmd(app).Send(sourceSlot.slotInfo.index, targetSlot.slotInfo.index);
        }
        transform.localPosition = targetSlot.transform.localPosition - Vector3.up * 0f + Vector3.left * 2;
        mergeNode.SetActive(true);
        mergeAnim.Play();
        // Invoke calls by method name after 0.15 seconds, so renaming OnAnimationComplete would
        // stop it running without a compile error.
        Invoke("OnAnimationComplete", 0.15f);
    }

    /// <summary>
    /// Shows the target again and takes the result icon from its current item, which MergeCmd has
    /// already upgraded on a normal merge.
    /// </summary>
    public void OnAnimationComplete()
    {
        targetSlot.slotInfo.Show();
        targetSlot.slotInfo.commit();
        result.sprite = app.assetSystem.LoadItemIconAsset(targetSlot.slotInfo.propItemInfo.config.Icon);
        mergeDragon.AddDBEventListener(DragonBones.EventObject.FRAME_EVENT, OnAnimationEventHandler);
        mergeDragon.animation.GotoAndPlayByTime("shang",0,1);
        // OnShangEnd sends a synthetic "end" event after one second, so cleanup reaches the same
        // handler as a real frame event named end.
        Invoke("OnShangEnd", 1f);
        mergeDragonNode.SetActive(true);
        // The source is emptied here instead of by MergeCmd. A target PropId already above
        // MergeLevel is logged and ends the method without a show.
        if(levelUp && !app.appData.mergeData.isInNewWeaponShow)
        {
            sourceSlot.slotInfo.propItemInfo=null;
            sourceSlot.slotInfo.commit();
            if(targetSlot.slotInfo.propItemInfo.PropId-10000 > app.appData.mergeData.MergeLevel)
            {
                AppLog.Log("====== 合成新武器异常 ====== 武器id:"+targetSlot.slotInfo.propItemInfo.PropId);
                return;
            }
            // Setting isInNewWeaponShow keeps another level-up merge from starting a second show
            // until GetMergeCmd clears it on the next load.
            stage.AddSystem(new NewWeaponSystem(targetSlot.slotInfo));
            app.appData.mergeData.isInNewWeaponShow = true;
            app.appData.mergeData.ShowNewWeapon(targetSlot.slotInfo.propItemInfo.config);
            app.appData.mergeData.commit();

        }
    }

    void OnShangEnd()
    {
        OnAnimationEventHandler(DragonBones.EventObject.FRAME_EVENT, new DragonBones.EventObject { name = "end" });
    }

    /// <summary>
    /// On "end" the animation is rewound, the listener removed, both nodes hidden and this mediator
    /// removed from its system, and DoStop then destroys the game object.
    /// </summary>
    void OnAnimationEventHandler(string type, DragonBones.EventObject obj)
    {
        if(obj.name == "end")
        {
            mergeDragon.animation.GotoAndStopByTime("shang",0);
            mergeDragon.RemoveDBEventListener(DragonBones.EventObject.FRAME_EVENT, OnAnimationEventHandler);
            mergeNode.SetActive(false);
            mergeDragonNode.SetActive(false);
            system.RemoveBean(this);

        }

    }
}
