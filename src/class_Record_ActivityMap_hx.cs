using System;
using System.Collections.Generic;
using XLua;

/// <summary>
/// The running activity of the player record (rec.activityMap).
/// </summary>
[Hotfix]
[Serializable]
public class class_Record_ActivityMap_hx
{
    public string activityId = string.Empty;
    /// <summary>
    /// Activity task statistics by statistics type.
    /// </summary>
    public Dictionary<string, long> tasksn = new Dictionary<string, long>();
}
