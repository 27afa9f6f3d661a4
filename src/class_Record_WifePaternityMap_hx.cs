using System;
using XLua;

/// <summary>
/// Energy for calling wives: times left, the limit, and the server time the count was taken.
/// lastUpdateTime is stamped locally when a reply arrives.
/// </summary>
[Hotfix]
[Serializable]
public class class_Record_WifePaternityMap_hx
{
    public int times;
    public int limit;
    public long time;
    public long lastUpdateTime;
}
