/*
 * Loads the role roster from the "role_info" key. Each role is relinked to configData.roleConfig,
 * its skills and attributes are rebuilt, and each equip slot is reattached to its item by unique
 * id through itemData, so items must be loaded first. Any config role missing from storage is
 * appended, and on first run every config role is created, except that addRole skips Boss entries.
 * The roster is saved on both paths.
 */
using Newtonsoft.Json;
using RSG;

public class GetRoleInfoCmd : MsgCmd
{
    public GetRoleInfoCmd(GameApp _app) : base(_app)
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

        string roleStr = app.localStorageSystem.GetString("role_info");
        
        if(!string.IsNullOrEmpty(roleStr))
        {
            app.appData.roleData = JsonConvert.DeserializeObject<RoleData>(roleStr);

            foreach(var role in app.appData.roleData.roles)
            {
                role.config = app.configData.roleConfig[role.roleId];
                
                SkillUtils.InitRoleSkills(app,role);
                AttributeUtils.RefreshSingleAttribute(role);
                role.commit();

                for (int i = 0; i < role.equipInfos.Count; i++)
                {
                    var eqInfo = role.equipInfos[i];
                    eqInfo.itemInfo = app.appData.itemData.GetItemUnique(eqInfo.unique);
                    eqInfo.commit();
                }
            }

            //如果本地配置有之前没有的新的默认角色则需要添加旧的角色信息
            foreach (var config in app.configData.roleConfig.Values)
            {
                // Boss configs are never added, so they are missing on every load; addRole is
                // called for them each time and returns early.
                var roleInfo = app.appData.roleData.roles.Find(v=> v.config.ID == config.ID);
                if (roleInfo == null)
                {
                    addRole(config); ;
                }
            }

        }
        else
        {
            app.appData.roleData = new RoleData();
            foreach(var config in app.configData.roleConfig.Values)
            {
                addRole(config);
            }
        }
        new SaveRoleInfoCmd(app).Send();
        AppLog.Log?.Invoke("加载角色数据");
        app.cpsSystem.EventRequest("2006", "1");
        promise.Resolve(null);
        return promise;
    }

    private void addRole(RoleConfig config)
    {
        if (config.Career  == CareerType.Boss)
        {
            return;
        }
        RoleInfo roleInfo = new RoleInfo();
        roleInfo.roleId = config.ID;
        roleInfo.config = config;
        roleInfo.fragment = 0;
        roleInfo.status = RoleStatus.NoOpen;
        // Role 101 starts in use, matching the roldId and selectRoleId that GetUserInfoCmd gives a
        // new player. Every other role starts as NoOpen.
        if (roleInfo.roleId == 101)
        {
            roleInfo.status = RoleStatus.Use;
        }

        // Every new role gets six equip slots, indexed 0 to 5.
        for (int i = 0; i < 6; i++)
        {
            roleInfo.equipInfos.Add(new EquipInfo(i));
        }

        SkillUtils.InitRoleSkills(app, roleInfo);
        AttributeUtils.RefreshSingleAttribute(roleInfo);
        roleInfo.commit();
        app.appData.roleData.roles.Add(roleInfo);
    }
}
