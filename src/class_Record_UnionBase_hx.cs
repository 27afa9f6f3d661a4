using System;
using System.Collections.Generic;
using XLua;

/// <summary>
/// Alliance information (reply of UnionHandler _base, RecordManager.unionBaseData).
/// </summary>
[Hotfix]
[Serializable]
public class class_Record_UnionBase_hx
{
    /// <summary>
    /// One request to join the alliance.
    /// </summary>
    [Hotfix]
    [Serializable]
    public class class_ApplyEntry_hx
    {
        public string recordName;
        public int guanzhiLevel;
        public long power;
    }

    public int id;
    public string name;
    public string pw;
    public int mode;
    public string wx;
    public string qq;
    public string notify;
    public string xuanyan;
    public int level;
    public long wealth;
    /// <summary>
    /// Members by uid.
    /// </summary>
    public Dictionary<string, class_Record_UnionMember_hx> members = new Dictionary<string, class_Record_UnionMember_hx>();
    /// <summary>
    /// Join requests by the asking player's uid.
    /// </summary>
    public Dictionary<string, class_ApplyEntry_hx> apply = new Dictionary<string, class_ApplyEntry_hx>();

    /// <summary>
    /// The member with that uid, or null.
    /// </summary>
    public class_Record_UnionMember_hx FindUser(string uid)
    {
        class_Record_UnionMember_hx member = null;
        if (members != null && uid != null)
        {
            members.TryGetValue(uid, out member);
        }
        return member;
    }
}
