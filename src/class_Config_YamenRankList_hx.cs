using System;
using System.Collections.Generic;
using XLua;

/// <summary>
/// Cross-server yamen rewards: personal brackets have a rank (startRank..endRank); area rewards
/// have no rank and a result (1 = the winning area, 2 = the losing one).
/// </summary>
[Hotfix]
[Serializable]
public class class_Config_YamenRankList_hx
{
    [Serializable]
    [Hotfix]
    public class class_Entry_hx
    {
        public string rank;
        public int result;
        public int startRank;
        public int endRank;
        public List<ThingGroup> rewards = new List<ThingGroup>();
    }

    public class_Entry_hx[] array;
}
