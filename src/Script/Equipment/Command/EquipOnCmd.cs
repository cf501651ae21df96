/*
 * Equips an item on the role whose ID is args[1]. The item is flagged equipped, and AddEquip puts
 * it in the slot for its EquipType. Saves are then sent and the item data committed, and the
 * promise resolves immediately.
 */
using RSG;
public class EquipOnCmd : MsgCmd
{
    public EquipOnCmd(GameApp _app) : base(_app)
    {
    }

    public override string GetMain()
    {
        return "";
    }

    public override void Receive(params object[] args)
    {
    }

    public override IPromise<object> Send(params object[] args)
    {
        Promise<object> p = new Promise<object>();
        ItemInfo itemInfo = args[0] as ItemInfo;
        itemInfo.state = true;
        itemInfo.commit();
        RoleInfo roleInfo = app.appData.roleData.GetRoleInfoById((int)args[1]);
        // AddEquip returns the item it displaced, which is then flagged unequipped, or null when
        // the slot was empty.
        ItemInfo lastItemInfo = roleInfo.AddEquip(itemInfo.config.EquipType, itemInfo);
        if (lastItemInfo != null)
        {
            lastItemInfo.state = false;
            lastItemInfo.commit();
        }
        
        new SaveItemInfoCmd(app).Send();
        new SaveRoleInfoCmd(app).Send();
        app.appData.itemData.ItemChange();
        app.appData.itemData.commit();

        p.Resolve(null);

        return p;
    }
}
