/*
 * Switches the hero in use. The current role, found by userInfo.roldId, goes to status 2 and the
 * given role to status 3. The user's role ID then points at the new role, the role data is flagged
 * changed and committed, and role and user saves are sent. The promise resolves without waiting
 * for them.
 */
using RSG;
public class ChangeUseHeroCmd : MsgCmd {
    public ChangeUseHeroCmd(GameApp _app) : base(_app) {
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
        RoleInfo roleInfo = args[0] as RoleInfo;
        Promise<object> p = new Promise<object>();
        
        // The previous role must be looked up before roldId is overwritten; in the other order the
        // old role would keep status 3.
        RoleInfo lastRoleInfo = app.appData.roleData.GetRoleInfoById(app.appData.userInfo.roldId);
        lastRoleInfo.status = 2;
        lastRoleInfo.commit();
        roleInfo.status = 3;
        roleInfo.commit();
        app.appData.userInfo.roldId = roleInfo.roleId;
        app.appData.userInfo.commit();
        app.appData.roleData.RoleChange();
        app.appData.roleData.commit();

        
        new SaveRoleInfoCmd(app).Send();
        new SaveUserInfoCmd(app).Send();

        p.Resolve(null);
        return p;

    }
}
