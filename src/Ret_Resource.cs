using System;
using System.Collections.Generic;
using XLua;

/// <summary>
/// Resource totals of a reply, by player record field name (gold, copper, food, soldier ...).
/// </summary>
[Hotfix]
[Serializable]
public class Ret_Resource : Dictionary<string, long>
{
    /// <summary>
    /// Takes the totals into the player record.
    /// </summary>
    public void Set()
    {
        RecordManager.Inst.func_SetRes_hx(this);
    }
}
