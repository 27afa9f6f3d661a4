using System;
using System.Collections.Generic;
using XLua;

/// <summary>
/// The feast record of the player (rec.PartyMap): feasts left today, feast points, store refreshes,
/// the feast store, the player's own feasts and the guests who came.
/// </summary>
[Hotfix]
[Serializable]
public class class_Record_PartyMap_hx
{
    /// <summary>
    /// One slot of the feast store: the store entry id, the price in per-mille of the list price,
    /// status 1 = bought.
    /// </summary>
    [Hotfix]
    [Serializable]
    public class class_StoreItem_hx
    {
        public string id;
        public int per;
        public int status;
    }

    /// <summary>
    /// A guest of the player's feasts, by uid.
    /// </summary>
    [Hotfix]
    [Serializable]
    public class class_Visitor_hx
    {
        public string recordName;
        public int score;
    }

    public int times;
    public int integral;
    public int rtimes;
    public long refresh;
    public List<class_StoreItem_hx> store = new List<class_StoreItem_hx>();
    public List<class_Record_PartyInst_hx> myparty = new List<class_Record_PartyInst_hx>();
    public Dictionary<string, class_Visitor_hx> visitor = new Dictionary<string, class_Visitor_hx>();
}
