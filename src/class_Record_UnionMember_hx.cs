using System;
using XLua;

/// <summary>
/// One member in the alliance information: gxSn = contribution.
/// </summary>
[Hotfix]
[Serializable]
public class class_Record_UnionMember_hx
{
    public int gxSn;
}
