/*
 * Unequips an item by clearing its equipped flag and emptying each role's equip slot whose unique
 * matches it. Item and role saves are sent before the item data is flagged changed and committed.
 * The promise resolves at once.
 */
using RSG;
public class EquipOffCmd : MsgCmd
{
    public EquipOffCmd(GameApp _app) : base(_app)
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
        itemInfo.state = false;
        itemInfo.commit();
        for (int i = 0; i < app.appData.roleData.roles.Count; i++)
        {
            // Find returns only the first matching slot of each role.
            EquipInfo equipInfo = app.appData.roleData.roles[i].equipInfos.Find((EquipInfo e) => e.unique == itemInfo.unique);
            if (equipInfo != null)
            {
                equipInfo.unique = null;
                equipInfo.itemInfo = null;
                equipInfo.commit();
            }
        }
        new SaveItemInfoCmd(app).Send();
        new SaveRoleInfoCmd(app).Send();

        app.appData.itemData.ItemChange();
        app.appData.itemData.commit();

        p.Resolve(null);

        return p;
    }
}
