using System;
using XLua;

/// <summary>
/// One line of the alliance log: who (name), when, the kind (tp) and its detail (extra).
/// </summary>
[Hotfix]
[Serializable]
public class class_Record_UnionLogEntry_hx
{
    public string name;
    public long time;
    public int tp;
    public string extra;
}
