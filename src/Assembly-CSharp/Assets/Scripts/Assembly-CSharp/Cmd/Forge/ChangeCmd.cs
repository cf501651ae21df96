/*
 * Swaps the items of the two merge slots whose indexes are args[0] and args[1], through a
 * temporary so neither is lost. It resets both slots' time to 0 and commits them, then saves the
 * whole board through SaveMergeCmd and resolves with null. Swapping with an empty slot moves the
 * item across.
 */
using RSG;

public class ChangeCmd : MsgCmd
{
    public ChangeCmd(GameApp _app) : base(_app)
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
        SlotInfo sourceSlot = app.appData.mergeData.slots[(int)args[0]];
        SlotInfo targetSlot = app.appData.mergeData.slots[(int)args[1]];
        PropItemInfo tempPropItemInfo = sourceSlot.propItemInfo;

        sourceSlot.propItemInfo = targetSlot.propItemInfo;
        sourceSlot.time=0;
        sourceSlot.commit();

        targetSlot.propItemInfo = tempPropItemInfo;
        targetSlot.time=0;
        targetSlot.commit();

        new SaveMergeCmd(app).Send();
        promise.Resolve(null);
        return promise;
    }
}
