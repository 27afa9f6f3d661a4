using System;
using System.Collections.Generic;
using XLua;

/// <summary>
/// The marriage record of the player (rec.marryMap).
/// </summary>
[Hotfix]
[Serializable]
public class class_Record_MarryMap_hx
{
    /// <summary>
    /// Marriages made, by child id.
    /// </summary>
    public Dictionary<string, Record_OthersChild> marrySuc = new Dictionary<string, Record_OthersChild>();
}
