using System;
using XLua;

/// <summary>
/// One member of the alliance member list (RecordManager.unionMemberDetailData).
/// </summary>
[Hotfix]
[Serializable]
public class class_Record_UnionMember_Detail_hx
{
    public string uid;
    public string iconId;
    public int guanzhiLevel;
    public string recordName;
    public long power;
    public int gxLast;
    public int gxSn;
    /// <summary>
    /// A UnionGroup value.
    /// </summary>
    public int group;
    /// <summary>
    /// Id of today's build, null or empty when none.
    /// </summary>
    public string build;
    public long loginTime;
}
