using System;
using System.Collections.Generic;
using XLua;

/// <summary>
/// Which roles (config_RoleTable) can be met in which building on a visit.
/// </summary>
[Hotfix]
[Serializable]
public class class_Config_VisitTable_hx
{
    [Serializable]
    [Hotfix]
    public class class_Entry_hx
    {
        public string role_id;
        public string build;
    }

    public class_Entry_hx[] array;

    /// <summary>
    /// Role ids of that building, in table order.
    /// </summary>
    public List<string> FindRolesByBuilding(string buildingId)
    {
        List<string> roles = new List<string>();
        for (int i = 0; i < array.Length; i++)
        {
            if (array[i].build == buildingId)
                roles.Add(array[i].role_id);
        }
        return roles;
    }
}
