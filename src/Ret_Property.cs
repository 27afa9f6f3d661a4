using System;
using System.Collections.Generic;
using XLua;

/// <summary>
/// Player values changed by a reply, by player record field name.
/// </summary>
[Hotfix]
[Serializable]
public class Ret_Property : Dictionary<string, long>
{
    /// <summary>
    /// Takes the values into the player record.
    /// </summary>
    public void Set()
    {
        RecordManager.Inst.func_SetPlayerRec_hx(this);
    }
}
