/*
 * Sets the role with ID args[0] to status 2, commits it, and flags the role data changed and
 * commits it. No save is sent, and the returned promise is already resolved.
 */
using RSG;
using System.Numerics;
public class GetRoleCmd : MsgCmd {
    public GetRoleCmd(GameApp _app) : base(_app) {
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
        RoleInfo roleInfo = app.appData.roleData.GetRoleInfoById((int)args[0]);
        roleInfo.status = 2;
        roleInfo.commit();
        app.appData.roleData.RoleChange();
        app.appData.roleData.commit();
        p.Resolve(null);
        return p;
    }
}
