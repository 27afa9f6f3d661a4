using System;
using System.Collections.Generic;
using XLua;

/// <summary>
/// The jail record of the player (rec.jailMap).
/// </summary>
[Hotfix]
[Serializable]
public class class_Record_JailMap_hx
{
    /// <summary>
    /// Ids of the prisoners held.
    /// </summary>
    public List<string> List = new List<string>();
}
