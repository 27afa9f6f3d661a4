/*
 * Data container for the whole player state: identity and level fields, resource counts, and one
 * map or record object per game system. It has no logic of its own; all reading and writing is
 * done by other code.
 */
using System;
using System.Collections.Generic;
using XLua;

/// <summary>
/// The player record as the server sends it (field names are the JSON keys).
/// </summary>
[Hotfix]
[Serializable]
public class class_PlayerRecord_Main_hx
{
    // identity
    public string uid;
    public string id;
    public string recordName;
    public string iconId;
    public string Clothes;
    public string playerIdc;
    public int vipLevel;
    public int guanzhiLevel;
    public long guanzhiExp;
    public long lastUpdateTime;

    // resources
    public long gold;
    /// <summary>
    /// Resource amounts, like gold above, are long, so values beyond the int range are held
    /// exactly.
    /// </summary>
    public long copper;
    public long food;
    public long soldier;

    // maps
    public Dictionary<string, int> propsMap = new Dictionary<string, int>();
    /// <summary>
    /// Each map and record object starts out empty rather than null, so reading one before any data
    /// has filled it gives an empty value.
    /// </summary>
    public Dictionary<string, List<string>> clothesMap = new Dictionary<string, List<string>>();
    public Dictionary<string, class_Record_Hero_hx> heroMap = new Dictionary<string, class_Record_Hero_hx>();
    public Dictionary<string, class_Record_Wife_hx> wifeMap = new Dictionary<string, class_Record_Wife_hx>();
    public class_Record_WifePaternityMap_hx wifePaternityMap = new class_Record_WifePaternityMap_hx();
    public class_Record_Visit_hx visitMap = new class_Record_Visit_hx();
    public class_Record_VipMap_hx VipMap = new class_Record_VipMap_hx();
    /// <summary>
    /// Renaming any field here changes which key fills it, so names such as chidrenMap and
    /// chidrenSeatMap must stay as written.
    /// </summary>
    public Dictionary<string, class_Record_Child_hx> chidrenMap = new Dictionary<string, class_Record_Child_hx>();
    public Record_ChildSeatMap chidrenSeatMap = new Record_ChildSeatMap();
    public class_Record_MarryMap_hx marryMap = new class_Record_MarryMap_hx();
    public class_Record_JailMap_hx jailMap = new class_Record_JailMap_hx();
    public Record_CollegeMap collegeMap = new Record_CollegeMap();
    public Record_Battle battleMap = new Record_Battle();
    public Record_Master masterMap = new Record_Master();
    public Record_ProduceMap produceMap = new Record_ProduceMap();
    public class_Record_TaskMap_hx taskMap = new class_Record_TaskMap_hx();
    public class_Record_ActivityMap_hx activityMap = new class_Record_ActivityMap_hx();
    public class_Record_Union_hx LMMap = new class_Record_Union_hx();
    public class_Record_PartyMap_hx PartyMap = new class_Record_PartyMap_hx();
    public class_Record_PlotMap_hx PlotMap = new class_Record_PlotMap_hx();
    public class_Record_YamenMap_hx yamenMap = new class_Record_YamenMap_hx();
    public class_Record_gvgYamenMap_hx gvgMap = new class_Record_gvgYamenMap_hx();
    /// <summary>
    /// Unlike most systems here, this one is a dictionary of records keyed by string, so it can
    /// hold several personal records at once, one per key.
    /// </summary>
    public Dictionary<string, class_Record_XgsrPersonal_hx> XgsrPersonalData = new Dictionary<string, class_Record_XgsrPersonal_hx>();
}
