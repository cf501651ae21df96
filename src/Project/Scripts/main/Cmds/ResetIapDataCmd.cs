/*
 * Reapplies the role unlock for every completed order whose goods_name is "product_2". Each role
 * whose status is below CanUse is raised to CanUse, and the roster is saved. The check relies on
 * RoleStatus ordering, so NoOpen must sort below CanUse for locked roles to change. The work runs
 * once per matching order.
 */
using RSG;

public class ResetIapDataCmd : MsgCmd
{
    public ResetIapDataCmd(GameApp _app) : base(_app)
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
        Promise<object> promise = new Promise<object>();

        app.appData.iapData.orders.ForEach(o =>
        {
            if(o.game_status == OrderState.Complete && o.goods_name == "product_2")
            {
                AppLog.Log?.Invoke("解锁英雄");
                app.appData.roleData.roles.ForEach(r =>
                {
                    if(r.status < RoleStatus.CanUse) 
                    {
                        r.status = RoleStatus.CanUse;
                        r.commit();
                    }
                });
                new SaveRoleInfoCmd(app).Send();
            }
        });

        promise.Resolve(null);
        return promise;
    }
}
