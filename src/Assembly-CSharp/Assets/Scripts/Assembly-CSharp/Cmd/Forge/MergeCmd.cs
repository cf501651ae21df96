/*
 * Commands that load, change and save the merge board kept in app.appData.mergeData, plus a
 * per-second ticker that pays slot income and drops boxes. GetMergeCmd rebuilds the board from the
 * "merge_info" local storage string, or builds a fresh 12-slot board when that string is empty.
 * MergeCmd, MergeUpCmd and DelWeaponCmd change slots, commit each changed object, then write the
 * board back under the same key, mostly through SaveMergeCmd. Merge results whose ID has no item
 * yet are added to app.appData.itemData. RefreshIncomeCmd's secondUpdate advances slot timers,
 * pays coin and runs two box timers.
 */
using System.Numerics;
using Newtonsoft.Json;
using RSG;
using UnityEngine;


public class GetMergeCmd : MsgCmd
{
     
    public GetMergeCmd(GameApp _app) : base(_app)
    {
    }

    public override string GetMain()
    {
        return "";
    }

    public override string GetSub()
    {
        return "";
    }

    public override void Receive(params object[] args)
    {
        
    }

    public override IPromise<object> Send(params object[] args)
    {
        Promise<object> promise = new Promise<object>();
        // The saved board is JSON under "merge_info"; a missing or empty string takes the else
        // branch and builds a new board.
        string mergeStr = app.localStorageSystem.GetString("merge_info");
        if (!string.IsNullOrEmpty(mergeStr))
        {
            app.appData.mergeData = JsonConvert.DeserializeObject<MergeData>(mergeStr);
            // Cleared on every load so a saved true value does not carry over; MergeEffectMediator
            // starts a new-weapon show only while this is false.
            app.appData.mergeData.isInNewWeaponShow = false;
            for (int i = 0; i < app.appData.mergeData.slots.Count; i++)
            {
                SlotInfo slot = app.appData.mergeData.slots[i];
                if (slot.propItemInfo != null)
                {
                    // config is marked NonSerialized and so is absent from the saved JSON; each
                    // loaded item gets it back from itemConfig by its PropId.
                    slot.propItemInfo.config = app.configData.itemConfig[slot.propItemInfo.PropId];
                }
            }
        }
        else
        {
            app.appData.mergeData = new MergeData();
            app.appData.mergeData.UnlockId = 10001;
            app.appData.mergeData.MergeLevel = 1;
            app.appData.mergeData.unlockIndex = 8;
            // A fresh board has 12 slots indexed 0 to 11; slots 8 to 11 start with a Merge_Lock
            // item 20005, matching unlockIndex 8, so only slots 0 to 7 are empty.
            for (int i = 0; i < 12; i++)
            {
                SlotInfo slot = new SlotInfo();
                slot.index = i;
                app.appData.mergeData.slots.Add(slot);
                if (i >= 8)
                {
                    slot.propItemInfo = new PropItemInfo(ItemType.Merge_Lock, 20005, 1);
                    slot.propItemInfo.config = app.configData.itemConfig[slot.propItemInfo.PropId];
                }
            }

            // The starting weapon 10001 is created only when no item with that config ID exists,
            // and item data is saved only in that case.
            ItemInfo weaponInfo = app.appData.itemData.items.Find(item=>item.config.ID == 10001);
            if(weaponInfo == null)
            {
                weaponInfo = ItemUtils.CreateItem(app, 10001, 1 ,0, 0);
                app.appData.itemData.AddItem(weaponInfo);
                app.appData.itemData.commit();
                new SaveItemInfoCmd(app).Send();
            }

            // GetEmptySlot returns the first slot without an item, which on a fresh board is slot
            // 0, so the starting weapon lands there.
            SlotInfo newSlot = app.appData.mergeData.GetEmptySlot();
            PropItemInfo propItemInfo = new PropItemInfo(ItemType.Equip, weaponInfo.ID, 1);
            propItemInfo.config = weaponInfo.config;
            newSlot.propItemInfo = propItemInfo;
            newSlot.time = 0;
            newSlot.commit();

            // Saving at once means the next load takes the deserialize branch instead of
            // rebuilding.
            new SaveMergeCmd(app).Send();
        }
        AppLog.Log("加载合成数据");
        // Both branches reach this event call and resolve with null; the board is read from
        // app.appData, not from the promise.
        app.cpsSystem.EventRequest("2004", "1");
        promise.Resolve(null);
        return promise;
    }
}

public class MergeCmd : MsgCmd
{
    public MergeCmd(GameApp _app) : base(_app)
    {
    }

    public override string GetMain()
    {
        return "";
    }

    public override string GetSub()
    {
        return "";
    }

    public override void Receive(params object[] args)
    {
        
    }

    /// <summary>
    /// Merges slot args[0] into slot args[1]: the source is emptied and the target's PropId rises
    /// by one, so two items of 10003 leave one 10004 in the target slot. Both args must be int
    /// indexes, and the target must hold an item, or the increment dereferences null.
    /// </summary>
    public override IPromise<object> Send(params object[] args)
    {
        Promise<object> promise = new Promise<object>();
        SlotInfo sourceSlot = app.appData.mergeData.slots[(int)args[0]];
        SlotInfo targetSlot = app.appData.mergeData.slots[(int)args[1]];
        sourceSlot.propItemInfo = null;
        sourceSlot.commit();

        targetSlot.propItemInfo.PropId += 1;
        // config is looked up again for the new PropId, so the icon and ProduceGold follow the
        // upgraded item.
        targetSlot.propItemInfo.config = app.configData.itemConfig[targetSlot.propItemInfo.PropId];
        targetSlot.propItemInfo = targetSlot.propItemInfo;
        targetSlot.time = 0;
        targetSlot.commit();

        // MergeLevel follows the highest PropId minus 10000 seen so far: a result of 10006 with
        // MergeLevel 5 sets it to 6, while lower results leave it as it is.
        if (targetSlot.propItemInfo.PropId - 10000 > app.appData.mergeData.MergeLevel)
        {
            app.appData.mergeData.MergeLevel = targetSlot.propItemInfo.PropId-10000;
            app.appData.mergeData.commit();
        }

        // UnlockId stays no more than three below the highest result: with UnlockId 10001, a
        // result of 10005 exceeds 10004 and sets UnlockId to 10002. GetBuyMaxId draws its range
        // from this value.
        if (targetSlot.propItemInfo.PropId > (app.appData.mergeData.UnlockId + 3))
        {
            app.appData.mergeData.UnlockId = (targetSlot.propItemInfo.PropId-3);
            app.appData.mergeData.commit();
        }
        // Daily_New_Merge counts only when the result ID has no item yet; Daily_Merge_Count below
        // counts every merge.
        ItemInfo weapon = app.appData.itemData.items.Find(item=>item.config.ID == targetSlot.propItemInfo.PropId);
        if(weapon == null){
            weapon = ItemUtils.CreateItem(app, targetSlot.propItemInfo.PropId, 1, 0, 0);
            app.appData.itemData.AddItem(weapon);
            app.appData.itemData.commit();
            new UpdateTaskCmd(app).Send(TaskConditionType.Daily_New_Merge, 0, 1);
            new SaveItemInfoCmd(app).Send();
        }

        new UpdateTaskCmd(app).Send(TaskConditionType.Daily_Merge_Count, 0, 1);

        new SaveMergeCmd(app).Send();
        promise.Resolve(null);
        return promise;
    }
}

public class MergeUpCmd : MsgCmd
{
    public MergeUpCmd(GameApp _app) : base(_app)
    {
    }

    public override string GetMain()
    {
        return "";
    }

    public override string GetSub()
    {
        return "";
    }

    public override void Receive(params object[] args)
    {
        
    }

    /// <summary>
    /// Applies an already upgraded item: args[0] is a SlotInfo whose propItemInfo holds the new
    /// PropId, and args[1] says whether a copy also goes into the first empty slot. The item is
    /// written into the board slot with the same index, so args[0] need not be the board's own
    /// object. MergeLevel and UnlockId are raised by the same rules as in MergeCmd.
    /// </summary>
    public override IPromise<object> Send(params object[] args)
    {
        Promise<object> promise = new Promise<object>();
        SlotInfo slot = args[0] as SlotInfo;
        bool changeSlot = (bool)args[1];
        if (slot.propItemInfo.PropId - 10000 > app.appData.mergeData.MergeLevel)
        {
            app.appData.mergeData.MergeLevel = slot.propItemInfo.PropId-10000;
            app.appData.mergeData.commit();
        }

        if (slot.propItemInfo.PropId > (app.appData.mergeData.UnlockId + 3))
        {
            app.appData.mergeData.UnlockId = (slot.propItemInfo.PropId-3);
            app.appData.mergeData.commit();
        }
        AddWeapons(slot);

        app.appData.mergeData.slots[slot.index].propItemInfo=slot.propItemInfo;
        app.appData.mergeData.slots[slot.index].time=0;
        app.appData.mergeData.slots[slot.index].commit();
        new UpdateTaskCmd(app).Send(TaskConditionType.Daily_Merge_Count, 0, 1);
        // When no slot is empty the copy is not placed and only the main slot is saved.
        if(changeSlot){
            SlotInfo emptyslot=app.appData.mergeData.GetEmptySlot();
            if(emptyslot!=null){
                PropItemInfo propItemInfo = new PropItemInfo(ItemType.Equip, slot.propItemInfo.PropId, 1);
                propItemInfo.config = app.configData.itemConfig[slot.propItemInfo.PropId];
                emptyslot.propItemInfo = propItemInfo;
                emptyslot.time = 0;
                emptyslot.commit();
                AddWeapons(emptyslot);
            }

        }
        new SaveMergeCmd(app).Send();
        promise.Resolve(null);
        return promise;
    }

    /// <summary>
    /// Creates the weapon for the slot's PropId when GetWeaponById finds none, saves item data and
    /// counts one Daily_New_Merge step; a weapon that already exists is left unchanged.
    /// </summary>
    private void AddWeapons(SlotInfo slotInfo)
    {
        ItemInfo weapon = app.appData.itemData.GetWeaponById(slotInfo.propItemInfo.PropId);
        if(weapon == null){
            weapon = ItemUtils.CreateItem(app, slotInfo.propItemInfo.PropId, 1, 0, 0);
            app.appData.itemData.AddItem(weapon);
            app.appData.itemData.commit();
            new SaveItemInfoCmd(app).Send();
            new UpdateTaskCmd(app).Send(TaskConditionType.Daily_New_Merge, 0, 1);
        }
    }
}

public class DelWeaponCmd : MsgCmd
{
    public DelWeaponCmd(GameApp _app) : base(_app)
    {
    }

    public override string GetMain()
    {
        return "";
    }

    public override string GetSub()
    {
        return "";
    }

    public override void Receive(params object[] args)
    {
        
    }

    /// <summary>
    /// Sells the item in slot args[0]: its config.Gold is added to the coin balance and the slot is
    /// emptied. Both values are decimal strings parsed as BigInteger, so totals beyond the long
    /// range still add up; "1500" plus "250" stores "1750". The slot must hold an item with a
    /// config.
    /// </summary>
    public override IPromise<object> Send(params object[] args)
    {
        Promise<object> promise = new Promise<object>();
        SlotInfo slotInfo = app.appData.mergeData.slots[(int)args[0]];

        app.appData.userInfo.coin = (BigInteger.Parse(app.appData.userInfo.coin) + BigInteger.Parse( slotInfo.propItemInfo.config.Gold)).ToString();
        app.appData.userInfo.commit();
        slotInfo.propItemInfo=null;
        slotInfo.commit();
        
        // Writes the board to the same key SaveMergeCmd uses, then saves user info for the new
        // coin balance.
        app.localStorageSystem.SetString("merge_info", JsonConvert.SerializeObject(app.appData.mergeData));
        new SaveUserInfoCmd(app).Send();
        promise.Resolve(null);
        return promise;
    }
}

public class SaveMergeCmd : MsgCmd
{
    public SaveMergeCmd(GameApp _app) : base(_app)
    {
    }

    public override string GetMain()
    {
        return "";
    }

    public override string GetSub()
    {
        return "";
    }

    public override void Receive(params object[] args)
    {
        
    }

    /// <summary>
    /// Serializes the whole mergeData to JSON under "merge_info", the key GetMergeCmd reads; item
    /// configs are left out and restored on load. Callers in this file ignore the returned promise.
    /// </summary>
    public override IPromise<object> Send(params object[] args)
    {
        Promise<object> promise = new Promise<object>();
        app.localStorageSystem.SetString("merge_info", JsonConvert.SerializeObject(app.appData.mergeData));
        return promise;
    }
}

/// <summary>
/// Ticker driven through UpdateAble; Send returns null and only secondUpdate does work. Every timer
/// here counts secondUpdate calls, not real seconds.
/// </summary>
public class RefreshIncomeCmd : MsgCmd,UpdateAble
{
    /// <summary>
    /// Number of ticks a weapon slot waits between payouts, read from gameConfig entry 38 when the
    /// command is built.
    /// </summary>
    private float timeInterval;
    private static int INTERVAL_VIDEO_TIME = 60;
    private int refreshTime;
    private int index;
   
    /// <summary>
    /// Tick counts at which a drop box may appear; index picks one of them at random after each
    /// drop, starting at 90.
    /// </summary>
    private int[] timesList = new int[]{90,120,150,180};
    private int refreshVideoBoxTime;
    private int video_index;
    /// <summary>
    /// The same kind of targets for the video box, chosen through video_index and starting at 75.
    /// </summary>
    private int[] videotimesList = new int[]{75,105,135,165};
    /// <summary>
    /// Set when any slot pays during the current tick, so user info is saved at most once per
    /// secondUpdate.
    /// </summary>
    bool isChange = false;
    public RefreshIncomeCmd(GameApp _app) : base(_app)
    {
        timeInterval = app.configData.gameConfig[38].Value;
    }

    public override string GetMain()
    {
        return "";
    }

    public override string GetSub()
    {
        return "";
    }

    public override void Receive(params object[] args)
    {

    }

    public override IPromise<object> Send(params object[] args)
    {
        return null;
    }

    public void frameUpdate(float delta)
    {
        
    }

    public void secondUpdate()
    {
        isChange = false;
        app.appData.mergeData.slots.ForEach(slot=>{
            // Every slot's time grows, including empty ones, but only items whose EquipType is
            // Weapon pay. With timeInterval 5, a weapon pays on its fifth tick after time was
            // reset to 0; merges and swaps also reset time, so the wait starts over.
            slot.time+=1;
            if(slot.propItemInfo!=null&&slot.propItemInfo.config.EquipType==EquipType.Weapon&& slot.time >= timeInterval)
            {
                isChange = true;
                slot.time=0;
                BigInteger gold = BigInteger.Parse(slot.propItemInfo.config.ProduceGold); 
                app.appData.userInfo.coin = (BigInteger.Parse(app.appData.userInfo.coin) + gold).ToString();
                app.appData.userInfo.commit();
                slot.ShowInCome(gold);
                slot.commit();
            }
        });
        refreshDropBox();
        refreshVideoBox();
        if (isChange)
        {
            new SaveUserInfoCmd(app).Send();
        }
    }

    private void refreshDropBox()
    {
        refreshTime+=1;
        // A drop needs an empty slot, MergeLevel of at least 5, no battle, and refreshTime exactly
        // at the chosen target. If another condition fails on that tick, the counter keeps rising
        // until it passes 180 and wraps to 0.
        if(app.appData.mergeData.GetEmptySlot()!=null && app.appData.mergeData.MergeLevel>=5 && !app.appData.mergeData.isInBattleSence && refreshTime==timesList[index])
        {
            // At most two Weapon_Box items stay on the board; when two are already there,
            // refreshTime is not reset at the target.
            if(app.appData.mergeData.slots.FindAll(slot => (slot.propItemInfo!=null && slot.propItemInfo.config.Type==ItemType.Weapon_Box )).Count < 2)
            {
                SlotInfo slotInfo = app.appData.mergeData.GetEmptySlot();
                // Random.Range with int bounds excludes the upper bound, so the next target is one
                // of the four entries 90, 120, 150 or 180.
                index = Random.Range(0,4);
                refreshTime = 0;
                
                slotInfo.propItemInfo = new PropItemInfo(ItemType.Weapon_Box,20004,1);
                slotInfo.propItemInfo.config = app.configData.itemConfig[slotInfo.propItemInfo.PropId];
                slotInfo.commit();
                new SaveMergeCmd(app).Send();
            }
        }
        // Wrapping past the largest target lets a missed target be hit again in the next cycle
        // instead of never.
        if(refreshTime > timesList[3])
        {
            refreshTime = 0;
        }
    }

    private void refreshVideoBox()
    {
        refreshVideoBoxTime+=1;
        // Same scheme as refreshDropBox, with targets 75 to 165 and item Solid_Box 20003; a
        // successful drop also clears isRefreshVideoBox.
        if(app.appData.mergeData.GetEmptySlot()!=null && app.appData.mergeData.MergeLevel>=5 && !app.appData.mergeData.isInBattleSence && refreshVideoBoxTime==videotimesList[video_index])
        {
            if(app.appData.mergeData.slots.FindAll(slot => (slot.propItemInfo!=null && slot.propItemInfo.config.Type==ItemType.Solid_Box )).Count < 2)
            {
                SlotInfo slotInfo = app.appData.mergeData.GetEmptySlot();
                video_index = Random.Range(0,4);
                refreshVideoBoxTime = 0;
                
                PropItemInfo videoitem = new PropItemInfo(ItemType.Solid_Box,20003,1);
                slotInfo.propItemInfo = videoitem;
                slotInfo.propItemInfo.config = app.configData.itemConfig[slotInfo.propItemInfo.PropId];
                slotInfo.commit();
                app.appData.mergeData.isRefreshVideoBox=false;
                new SaveMergeCmd(app).Send();
            }
        }
        if(refreshVideoBoxTime > videotimesList[3])
        {
            refreshVideoBoxTime = 0;
        }
    }
}
