using System;
using System.Collections.Generic;
using XLua;

/// <summary>
/// One wife of the player (value of rec.wifeMap).
/// </summary>
[Hotfix]
[Serializable]
public class class_Record_Wife_hx
{
    public int meet;
    public int intimacy;
    public int exp;
    public int attraction;
    public int chidrenSn;
    /// <summary>
    /// A Wife.IsLock value: 1 = unlocked.
    /// </summary>
    public int islock;
    public Dictionary<string, class_Record_WifeSkill_hx> skillMap = new Dictionary<string, class_Record_WifeSkill_hx>();
}
