using System;
using System.Collections.Generic;
using XLua;

/// <summary>
/// The report of a finished feast.
/// </summary>
[Hotfix]
[Serializable]
public class class_Record_PartyEnd_hx
{
    /// <summary>
    /// One guest and the points they brought.
    /// </summary>
    [Hotfix]
    [Serializable]
    public class class_Guest_hx
    {
        public string uid;
        public string recordName;
        public int score;
    }

    public int up;
    public int joins;
    public int score;
    public int integral;
    public List<class_Guest_hx> joinMap = new List<class_Guest_hx>();
}
