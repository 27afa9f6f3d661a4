using System;
using XLua;

/// <summary>
/// One production slot (business, agriculture or soldiers). lastUpdateTime is stamped locally.
/// </summary>
[Hotfix]
[Serializable]
public class Record_Produce
{
    public int sum;
    public int daySum;
    public int times;
    public long time;
    public long lastUpdateTime;
}
