using System;
using System.Collections.Generic;
using XLua;

/// <summary>
/// Run times of the activities (RecordManager.activityRunLog), by activity id.
/// </summary>
[Hotfix]
[Serializable]
public class class_Record_ActivityRunLog_hx
{
    public Dictionary<string, class_Record_ActivityDetail_hx> list = new Dictionary<string, class_Record_ActivityDetail_hx>();
}
