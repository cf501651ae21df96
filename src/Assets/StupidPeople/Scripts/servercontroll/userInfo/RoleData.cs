/*
 * Holds all heroes in one list. GetRoleInfoById returns the first hero with that roleId, or null.
 * RoleChange raises ROLE_CHANGE when a caller invokes it.
 */
using System;
using System.Collections.Generic;

/// <summary>
/// 所有英雄, 存在 "role_info" 里
/// </summary>
[Serializable]
public class RoleData : IData
{
    public const string ROLE_CHANGE = "role-change";

    public List<RoleInfo> roles = new List<RoleInfo>();

    public RoleInfo GetRoleInfoById(int id)
    {
        return roles.Find(role => role.roleId == id);
    }

    //英雄状态或装备改变
    public void RoleChange()
    {
        changeProperty(ROLE_CHANGE);
    }
}
