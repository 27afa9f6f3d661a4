using System;
using XLua;

/// <summary>
/// Visit energy (rec.visitMap): times left, the limit, the luck value and the server time the count was taken.
/// </summary>
[Hotfix]
[Serializable]
public class class_Record_Visit_hx
{
    public int times;
    public int limit;
    public int luck;
    public long time;
}
