using System;
using XLua;

/// <summary>
/// One activity run: start and end in server seconds, status an ActivityStatus value.
/// </summary>
[Hotfix]
[Serializable]
public class class_Record_ActivityDetail_hx
{
    public long start;
    public long end;
    public int status;
}
