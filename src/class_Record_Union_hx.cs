using System;
using System.Collections.Generic;
using XLua;

/// <summary>
/// The player's alliance state (rec.LMMap): id 0 = in no alliance; time = when the player last
/// left one.
/// </summary>
[Hotfix]
[Serializable]
public class class_Record_Union_hx
{
    /// <summary>
    /// Seconds after leaving an alliance before another can be joined.
    /// </summary>
    public const long UNION_CD = 86400L;

    [Hotfix]
    [Serializable]
    public class class_JoinInfo_hx
    {
        /// <summary>
        /// Ids of the alliances the player has asked to join.
        /// </summary>
        public List<string> req = new List<string>();
    }

    public int id;
    public int group;
    public int gx;
    public string build;
    public long time;
    public class_JoinInfo_hx joinInfo = new class_JoinInfo_hx();
    /// <summary>
    /// Alliance store items bought, by store entry id.
    /// </summary>
    public Dictionary<string, int> store = new Dictionary<string, int>();

    public bool IsInUnionCD()
    {
        return NetConfigManager.Inst.SimServerTime < time + UNION_CD;
    }
}
