using System;
using XLua;

/// <summary>
/// The affairs record (reply of enter_master, rec.masterMap). lastUpdateTime is stamped locally.
/// </summary>
[Hotfix]
[Serializable]
public class Record_Master
{
    public long lastUpdateTime;
}
